/*
 * Sets up a controller with a recording UI and a new project holding two areas: a 60 by 60
 * rectangle at the origin and a circle of radius 30 at x = 200. The tests check how selection
 * calls change which objects are selected. ToggleSelection adds or removes one object and leaves
 * the others as they are. SelectColumnLine moves the selection from the objects to a column line.
 * Both tests then read the last change the UI recorded, whose type and modified list tell the
 * views what to redraw.
 */
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Data.UI;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Management;
using Xunit;
using static VisualPlate.Tests.Shell.ShellTests;

namespace VisualPlate.Tests.Graphics
{
    /// <summary>
    /// What a click in the graphic views asks of the controller.
    /// </summary>
    [Collection("Model")]
    public class GraphicsControllerTests
    {
        private readonly RecordingUI mUI = new RecordingUI();
        private readonly Controller mController = new Controller();

        public GraphicsControllerTests()
        {
            mController.SetUI(mUI);
            mController.NewProject();
            mController.AddRectangleBoundary(new Point3D(0, 0, 0), 60, 60);
            mController.AddCircleBoundary(new Point3D(200, 0, 0), 30);
        }

        [Fact]
        public void AControlClickAddsAnObjectToTheSelectionAndASecondTakesItAway()
        {
            var (first, second) = (mController.Project.Areas[0], mController.Project.Areas[1]);
            mController.ChangeSelection(first);

            mController.ToggleSelection(second);
            Assert.True(first.IsSelected && second.IsSelected);

            mController.ToggleSelection(first);
            Assert.False(first.IsSelected);
            Assert.True(second.IsSelected);
            // The last recorded change is a Selection change, not a data edit.
            Assert.Equal(ChangeType.Selection, mUI.Changes.Last().Type);
        }

        [Fact]
        public void AClickedColumnLineBecomesTheSelectionInPlaceOfTheObjects()
        {
            var area = mController.Project.Areas[0];
            mController.ChangeSelection(area);
            ColumnLines lines = mController.Project.ColumnLines;
            // The line is built against the project's ColumnLines, which SelectColumnLine then
            // marks as holding the selected line.
            var line = new ColumnLineXY(new Point3D(0, -10), 80, ColumnLineXY.ETGridLineXYDir.Y, "1", lines);

            mController.SelectColumnLine(line);

            Assert.Same(line, lines.SelectedGridLine);
            Assert.False(area.IsSelected);
            Change change = mUI.Changes.Last();
            Assert.Contains(lines, change.Modified);
            // The change lists both the column lines and the area that lost its selection, so both
            // get redrawn.
            Assert.Contains(area, change.Modified);
        }
    }
}
