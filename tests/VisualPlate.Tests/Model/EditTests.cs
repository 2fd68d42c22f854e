/*
 * Tests that run the controller's model-wide and selection edits on a drawn slab with columns,
 * then check the resulting coordinates, counts, names and errors. Moves, rotations, copy patterns,
 * beam data painting, added column lines and renaming all go through the controller. Several tests
 * call ChangeSelection first to say what an edit acts on. For refused edits, the tests compare the
 * project's bytes before and after and check the errors the recording UI received.
 */
using System;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Data;
using IXRARIX.Data.Management;
using IXRARIX.Data.Shapes;
using IXRARIX.Data.UI;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Management;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;
using RecordingUI = VisualPlate.Tests.Shell.ShellTests.RecordingUI;

namespace VisualPlate.Tests.Model
{
    /// <summary>
    /// The edits of the selection or the whole model: grid lines, move, rotate, copy patterns,
    /// beam data, column lines and renaming.
    /// </summary>
    [Collection("Model")]
    public class EditTests
    {
        private readonly RecordingUI mUI = new RecordingUI();
        private readonly Controller mController = new Controller();

        /// <summary>
        /// xUnit builds a new instance for each test, so each one starts from its own new project.
        /// </summary>
        public EditTests()
        {
            mController.SetUI(mUI);
            mController.NewProject();
        }

        /// <summary>
        /// A drawn 20 x 10 slab with three fixed columns, so that it stands, in the controller's
        /// project.
        /// </summary>
        private IXRARIX.VisualPlate.Data.Structure.Model.Model StandingSlab()
        {
            FixedSupports();
            Assert.True(mController.AddArea(new[] { P(0, 0), P(20, 0), P(20, 10), P(0, 10) }));
            // With the slab running from (0,0) to (20,10), the columns sit at (2,2), on the right
            // edge at (20,5), and at (2,8).
            foreach (var p in new[] { P(2, 2), P(20, 5), P(2, 8) })
                Assert.True(mController.AddPointSupport(p));
            return mController.Project.Model;
        }

        /// <summary>
        /// This replaces the controller's selection with the given items; passing no items gives an
        /// empty selection.
        /// </summary>
        private void Select(params BaseData[] items) => mController.ChangeSelection(items);

        [Fact]
        public void MovesTheModelOrTheSelection()
        {
            var model = StandingSlab();
            // The geometric centre (10,5) moves to the origin, so the lowest corner goes from
            // (0,0) to (-10,-5) and the first column goes to (-8,-3).
            Assert.True(mController.MoveModel(0, 0, StructureObject.MoveMethod.EntireModelToGeometricCenter));
            Assert.Equal((-10.0, -5.0), (model.MinimumCoordinates.X, model.MinimumCoordinates.Y));

            Select(model.PointSupports[0]);
            // Only the selected column moves by (1,1), from (-8,-3) to (-7,-2), while the second
            // column stays at X = 10.
            Assert.True(mController.MoveModel(1, 1, StructureObject.MoveMethod.Selected));
            Assert.Equal((-7.0, -2.0), (model.PointSupports[0].X, model.PointSupports[0].Y));
            Assert.Equal(10.0, model.PointSupports[1].X);
        }

        [Fact]
        public void RotatesShapesAndPointsAboutAPoint()
        {
            var model = StandingSlab();
            Assert.True(mController.AddRectangleBoundary(new Point3D(5, 5), 4, 2));
            // A turn of π/2 about the origin maps (x, y) to (-y, x): the rectangle's centre (5,5)
            // goes to (-5,5) and the column (20,5) goes to (-5,20).
            Assert.True(mController.RotateModel(P(0, 0), Math.PI / 2, false));

            var rectangle = model.Areas[1];
            Assert.Equal((-5.0, 5.0), (Math.Round(rectangle.Center.X, 9), Math.Round(rectangle.Center.Y, 9)));
            Assert.Equal(Math.PI / 2, rectangle.Theta, 9);
            // The turn shows in Theta, while the width and height keep their values of 4 and 2.
            Assert.Equal((4.0, 2.0), (Math.Round(rectangle.Width, 9), Math.Round(rectangle.Height, 9)));
            Assert.Equal((-5.0, 20.0), (Math.Round(model.PointSupports[1].X, 9), Math.Round(model.PointSupports[1].Y, 9)));
            // All shapes turn together, so the total area stays 20 x 10 = 200.
            Assert.Equal(200.0, model.Boundary.NetArea, 6);
        }

        [Fact]
        public void ARotationThatTakesAColumnOffTheSlabLeavesTheModelAsItWas()
        {
            var model = StandingSlab();
            Select(model.PointSupports[1]);
            // The project's bytes are taken first, so the comparison below shows that the refused
            // rotation changed nothing.
            byte[] before = mController.Project.ToBytes();
            // Turning the column at (20,5) by π/2 about (10,5) would put it at (10,15), above the
            // slab's top edge at y = 10.
            Assert.False(mController.RotateModel(P(10, 5), Math.PI / 2, true));
            Assert.Equal(before, mController.Project.ToBytes());
            Assert.Single(mUI.Errors);
            Assert.Equal((20.0, 5.0), (mController.Project.Model.PointSupports[1].X, mController.Project.Model.PointSupports[1].Y));
        }

        [Fact]
        public void CopiesTheSelectionInLinearRectangularCircularAndMirrorPatterns()
        {
            var model = StandingSlab();
            var slab = model.Areas[0];
            Select(slab, model.PointSupports[0]);
            var copy = new CopyInformation { Method = CopyInformation.CopyMethod.LinearPattern };
            copy.LinearPattern.Copies = 2;
            // Two copies at a spacing of 20 add slabs from 20 to 40 and from 40 to 60, plus
            // columns at 22 and 42, so the total area becomes 3 x 200 = 600.
            copy.LinearPattern.SpacingX = 20;
            Assert.True(mController.CopySelection(copy));
            Assert.Equal(3, model.Areas.Count);
            // The copied columns come after the three existing ones at 2, 20 and 2.
            Assert.Equal(new[] { 2.0, 20.0, 2.0, 22.0, 42.0 }, model.PointSupports.Select(p => p.X));
            Assert.Equal(600.0, model.Boundary.NetArea, 6);

            Select(slab);
            copy = new CopyInformation { Method = CopyInformation.CopyMethod.RectangularPattern };
            copy.RectangularPattern.CopiesX = 1;
            copy.RectangularPattern.CopiesY = 1;
            copy.RectangularPattern.SpacingX = 60;
            // One copy in each direction fills a 2 x 2 grid, which adds 3 slabs for a total of 3 +
            // 3 = 6 areas.
            copy.RectangularPattern.SpacingY = 10;
            Assert.True(mController.CopySelection(copy));
            Assert.Equal(6, model.Areas.Count);

            // A rectangle turned about the origin stays a rectangle.
            Assert.True(mController.AddRectangleBoundary(new Point3D(10, 40), 4, 2));
            var rectangle = model.Areas.Last();
            Select(rectangle);
            copy = new CopyInformation { Method = CopyInformation.CopyMethod.CircularPattern };
            copy.CircularPattern.Copies = 1;
            // A quarter turn about the origin takes the centre (10,40) to (-40,10).
            copy.CircularPattern.IncrementAngle = Math.PI / 2;
            Assert.True(mController.CopySelection(copy));
            var turned = model.Areas.Last();
            Assert.Equal(Area.AreaType.Rectangle, turned.Type);
            Assert.Equal((-40.0, 10.0), (Math.Round(turned.Center.X, 6), Math.Round(turned.Center.Y, 6)));

            // Mirrored in x = -1: a rectangle, whose centre is mirrored with its corners, then a
            // beam and a column.
            copy = new CopyInformation { Method = CopyInformation.CopyMethod.MirrorCopy };
            // The plane passes through (-1,0) with its normal along X, which maps x to -2 - x: the
            // centre at 10 goes to -12, the beam ends at 0 and 10 go to -2 and -12, and the column
            // at 20 goes to -22.
            copy.MirrorPattern.Plane = new CopyInformation.MirrorPlane(P(-1, 0), Vector3D.GlobalX);
            Select(rectangle);
            Assert.True(mController.CopySelection(copy));
            Assert.Equal((-12.0, 40.0), (Math.Round(model.Areas.Last().Center.X, 6), Math.Round(model.Areas.Last().Center.Y, 6)));
            Assert.True(mController.AddLineStiffener(P(0, 5), P(10, 5)));
            Select(model.LineStiffeners[0], model.PointSupports[1]);
            Assert.True(mController.CopySelection(copy));
            Assert.Equal((-2.0, -12.0), (model.LineStiffeners[1].Node1.X, model.LineStiffeners[1].Node2.X));
            Assert.Equal(-22.0, model.PointSupports.Last().X);

            // A beam whose copy overlaps a beam refuses the copy of the column with it.
            copy = new CopyInformation { Method = CopyInformation.CopyMethod.LinearPattern };
            copy.LinearPattern.Copies = 1;
            // The selection is still the first beam and the column, and shifting the beam from
            // 0..10 by -5 makes it overlap the original, so the whole copy is refused, the
            // column's copy included.
            copy.LinearPattern.SpacingX = -5;
            byte[] before = mController.Project.ToBytes();
            Assert.False(mController.CopySelection(copy));
            Assert.Equal("Line stiffeners cannot overlap.", mUI.Errors.Last());
            Assert.Equal(before, mController.Project.ToBytes());

            // With nothing selected there is nothing to copy, and the copy reports false.
            Select();
            Assert.False(mController.CopySelection(copy));
        }

        [Fact]
        public void CopiesTheTickedDataOfTheFirstBeamOntoTheOthers()
        {
            var model = StandingSlab();
            foreach (var y in new[] { 3.0, 5.0, 7.0 })
                Assert.True(mController.AddLineStiffener(P(0, y), P(10, y)));
            var beams = model.LineStiffeners;
            // The first beam gets an angle of 0.5, an offset of 2 and a parametric section,
            // applied through the controller.
            var first = new Member(beams[0]) { Theta = 0.5, OffsetZ = 2, Section = MemberSection.CreateDefault(ShapeSource.StandardParametric) };
            Assert.True(mController.ModifyLineStiffeners(new ModificationSet<Member> { ModificationPair.Create(beams[0], first) }));

            // The painter copies from beams[0] onto the first two beams only. With AllProperties
            // and CopyBeta off, beams[1] receives the section and offset, but its Theta stays 0.
            var painter = new UIMemberPainter(beams[0], beams.Take(2).ToList()) { AllProperties = false, CopyBeta = false };
            Assert.True(mController.PaintLineStiffeners(painter));
            Assert.Equal((ShapeSource.StandardParametric, 2.0, 0.0), (beams[1].Section.Source, beams[1].OffsetZ, beams[1].Theta));
            // Because beams[2] is not in the painter's list, its offset stays 0.
            Assert.Equal(0.0, beams[2].OffsetZ);
        }

        [Fact]
        public void AddsCustomColumnLinesEachNamedAfterTheLinesAddedBefore()
        {
            var lines = mController.Project.ColumnLines;
            // As the custom column lines dialog makes them: named when enumerated.
            var made = new[] { 0.0, 10.0, 10.0, 20.0 }.Select(y =>
                new ColumnLineXY(new Point3D(0, y), 120, ColumnLineXY.ETGridLineXYDir.X, ((char)('A' + lines.HorizontalLineCount)).ToString(), lines));
            Assert.True(mController.AddColumnLines(made));
            // Four lines at y = 0, 10, 10 and 20 end up with three labels: the repeated line at 10
            // adds nothing, the count does not rise, and the line at 20 takes C.
            Assert.Equal(new[] { "A", "B", "C" }, lines.GridLines.Select(l => l.Label));
        }

        [Fact]
        public void RenamesACollectionInRowOrder()
        {
            var model = StandingSlab();
            // Only these three collections are offered for renaming.
            Assert.Equal(new[] { "Vertices", "Point Supports", "Plates" }, mController.RenameOptions);
            Assert.True(mController.RenameModel(new RenameData { TargetName = "Point Supports", Prefix = "C", StartNumber = 1 }));
            // Row order sorts by Y and then by X, so (2,2) becomes C1, (20,5) becomes C2 and (2,8)
            // becomes C3.
            Assert.Equal(new[] { "C1", "C2", "C3" }, model.PointSupports.OrderBy(p => p.Y).ThenBy(p => p.X).Select(p => p.Name));
            // The last change lists all three renamed columns as modified.
            Assert.Equal(3, mUI.Changes.Last().Modified.Count());

            // A name another vertex keeps refuses the renaming.
            Select(model.Vertices[0]);
            var keep = model.Vertices[1].Name;
            // Trimming the trailing digits splits the kept name into its prefix and number, so the
            // selected vertex would receive exactly the name that vertex 1 keeps.
            var prefix = keep.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
            Assert.False(mController.RenameModel(new RenameData { TargetName = "Vertices", Prefix = prefix, StartNumber = int.Parse(keep.Substring(prefix.Length)), SelectedOnly = true }));
            // The single error contains the clashing name.
            Assert.Contains(keep, mUI.Errors.Single());
        }
    }
}
