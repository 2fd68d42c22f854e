using System;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Data.UI;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Inspectors.Model;
using IXRARIX.VisualPlate.Management;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;
using RecordingUI = VisualPlate.Tests.Shell.ShellTests.RecordingUI;

namespace VisualPlate.Tests.Inspectors
{
    /// <summary>
    /// The inspectors of the selected model objects, as the inspector panel drives them: a row is
    /// edited, then the inspector commits the edit through the program's controller.
    /// </summary>
    [Collection("VP.Controller")]
    public class ModelInspectorTests : IDisposable
    {
        private readonly RecordingUI mUI = new RecordingUI();
        private readonly Controller mController = VP.Controller;

        /// <summary>
        /// The 20 x 10 slab (corner at the origin) with a beam from (0, 5) to (10, 5) and a load
        /// point, nothing selected.
        /// </summary>
        public ModelInspectorTests()
        {
            mUI.SaveAnswer = false;
            Loads.ControllerLoadTests.Start(mController, mUI);
        }

        /// <summary>
        /// The program's controller is left with a new project not modified, as the other tests
        /// that use it start from one.
        /// </summary>
        public void Dispose() => mController.NewProject();

        private Project Project => mController.Project;

        private Change LastEdit() => mUI.Changes.Last(c => c.Type == ChangeType.Data);

        [Fact]
        public void TheAreaInspectorCommitsAnEditAsOneChangeAndAWrongOneIsRefused()
        {
            Area area = Project.Areas[0];
            mController.ChangeSelection(area);
            var inspector = AreaInspector.TryConstruct();
            mUI.Changes.Clear();

            Set(inspector, "Width", 30.0);
            Assert.Equal(30.0, area.Width, 9);
            Assert.Equal("(-5,0) (-5,10) (25,0) (25,10)", Corners(area.OutsideBoundary));
            Change change = Assert.Single(mUI.Changes, c => c.Type == ChangeType.Data);
            Assert.Contains(area, change.Modified);
            // The shape's vertices are made anew, and the model's boundary with them.
            Assert.Equal(4, change.Removed.OfType<Vertex>().Count());
            Assert.Equal(5, Project.Vertices.Count);
            Assert.Equal(300.0, Project.Model.Boundary.NetArea, 9);
            Assert.True(mController.IsModified);
            Assert.True(area.IsSelected);

            // A flexible support needs a subgrade modulus.
            Set(inspector, "Support", Area.AreaSupport.Flexible);
            Assert.Equal(Area.AreaSupport.None, area.Support);
            Assert.Equal($"The subgrade modulus of area {area.Name} must be greater than zero.", mUI.Errors.Single());
        }

        [Fact]
        public void AnAreaCenterMoveMovesTheAreaAndAMeshEditKeepsItsShape()
        {
            Area area = Project.Areas[0];
            mController.ChangeSelection(area);
            var inspector = AreaInspector.TryConstruct();

            Set(inspector, "X", 12.0);
            Assert.Equal("(2,0) (2,10) (22,0) (22,10)", Corners(area.OutsideBoundary));

            // On the change the panel inspects the selection anew.
            inspector = AreaInspector.TryConstruct();
            Set(inspector, "MeshThickness", 10.0);
            Assert.Equal(10.0, area.Mesh.Thickness);
            Assert.Equal("(2,0) (2,10) (22,0) (22,10)", Corners(area.OutsideBoundary));
            Assert.Contains(area, LastEdit().Modified);
            Assert.Empty(mUI.Errors);
        }

        [Fact]
        public void TheVertexInspectorRenamesAndMovesAVertexAndShowsTheDistanceOfTwo()
        {
            // A corner of the slab, which moves as a whole, is renamed without moving.
            mController.ChangeSelection(Project.Vertices[0]);
            Set(VertexInspector.TryConstruct(), "Name", "Corner");
            Assert.Equal("Corner", Project.Vertices[0].Name);

            // A user drawn area, so that its vertices move on their own.
            Assert.True(mController.AddArea(new[] { P(30, 0), P(40, 0), P(40, 10) }));
            Vertex[] corners = Project.Vertices.Where(v => v.X >= 30).OrderBy(v => v.X).ThenBy(v => v.Y).ToArray();
            mController.ChangeSelection(corners.Take(2));
            var inspector = VertexInspector.TryConstruct();
            Assert.Equal(new[] { "Name", "CoordinateSystem", "X", "Y", "VertexDistance" }, inspector.Items().Select(r => r.ID));
            Assert.Equal(Unit.show(ETUnit.LENGTH_LARGE_UNIT, 10.0, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT), inspector.Items().Last().GetValue());

            mController.ChangeSelection(corners[2]);
            inspector = VertexInspector.TryConstruct();
            Set(inspector, "Y", 12.0);
            Assert.Equal("(30,0) (40,0) (40,12)", Corners(Project.Areas.Last().OutsideBoundary));
        }

        [Fact]
        public void TheCoordinateSystemRowChangesTheCriteriaAndTheLocationRows()
        {
            mController.ChangeSelection(Project.Vertices[0]);
            var inspector = VertexInspector.TryConstruct();
            var system = inspector.Items().Single(r => r.ID == "CoordinateSystem");
            system.SetValue("Polar Z");
            Assert.Equal(DefaultCoordinateSystem.PolarZ, Project.Criteria.CoordinateSystem);
            Assert.Equal(new[] { "Name", "CoordinateSystem", "R", "Theta" }, inspector.Items().Select(r => r.ID));

            // In Polar X, R is the distance from the X axis: a corner given another R keeps its X,
            // and the slab moves along Y only.
            system.SetValue("Polar X");
            mController.ChangeSelection(Project.Vertices.Single(v => v.X == 20 && v.Y == 10));
            Set(VertexInspector.TryConstruct(), "R", 8.0);
            Assert.Equal("(0,-2) (0,8) (20,-2) (20,8)", Corners(Project.Areas[0].OutsideBoundary));
        }

        [Fact]
        public void TheColumnLineInspectorMovesTheLineWithTheModelAndRefusesToLeaveASupportOffTheSlab()
        {
            Assert.True(mController.AddPointSupport(P(20, 5)));
            var line = new ColumnLineXY(new Point3D(20, -5), 20, ColumnLineXY.ETGridLineXYDir.Y, "1", Project.ColumnLines);
            Project.ColumnLines.SelectedGridLine = line;
            var inspector = ColumnLineInspector.TryConstruct();
            Assert.Equal(new[] { "Name", "X" }, inspector.Items().Select(r => r.ID));

            Set(inspector, "X", 24.0);
            Assert.Equal(24.0, line.X);
            // The rectangle moves as a whole, as when one of its corners is moved.
            Assert.Equal("(24,0) (24,10) (4,0) (4,10)", Corners(Project.Areas[0].OutsideBoundary));
            Assert.Equal(24.0, Project.PointSupports[0].X);

            // A line across x moves along y; a support it would take off the slab refuses the move.
            Assert.True(mController.AddPointSupport(P(10, 2)));
            line = new ColumnLineXY(new Point3D(-5, 2), 30, ColumnLineXY.ETGridLineXYDir.X, "A", Project.ColumnLines);
            Project.ColumnLines.SelectedGridLine = line;
            inspector = ColumnLineInspector.TryConstruct();
            Set(inspector, "Y", -3.0);
            Assert.Equal(2.0, line.Y);
            Assert.Equal(2.0, Project.PointSupports[1].Y);
            Assert.Equal("Can not move point support off boundary", mUI.Errors.Single());
        }

        [Fact]
        public void MemberListChainsTheSelectedBeamsInOrderTurningThoseThatRunBackwards()
        {
            Assert.True(mController.AddLineStiffener(P(2, 2), P(6, 2)));
            Assert.True(mController.AddLineStiffener(P(10, 2), P(6, 2)));
            Assert.True(mController.AddLineStiffener(P(10, 2), P(14, 2)));
            Member[] beams = Project.LineStiffeners.Skip(1).ToArray();
            mController.ChangeSelection(beams);

            var list = new MemberList();
            Assert.Equal(beams, list.Members);
            Assert.Equal(new[] { false, true, false }, beams.Select(list.IsReversed));
            Assert.Equal(12.0, list.Length, 9);
            Assert.Equal((2.0, 14.0), (list.Node1.X, list.Node2.X));
            Assert.Equal($"{beams[0].Name}...{beams[2].Name}", list.Name);

            // Beams that do not make one line: the first selected one alone.
            mController.ChangeSelection(new[] { Project.LineStiffeners[0], beams[1] });
            list = new MemberList();
            Assert.Equal(new[] { Project.LineStiffeners[0] }, list.Members);
        }
    }
}
