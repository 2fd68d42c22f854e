/*
 * Tests that add, refuse, delete, reshape, cut and merge slab and hole areas, then check each
 * area's type, size, vertices and net area. Some tests use the model's own calls with a change,
 * and others go through a controller. Tests that act on the current selection use this class's
 * controller with a new project, because selecting, inserting and merging go through it.
 */
using System;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Mesher;
using IXRARIX.Data;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Inspectors.Model;
using IXRARIX.VisualPlate.Management;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;
using RecordingUI = VisualPlate.Tests.Shell.ShellTests.RecordingUI;

namespace VisualPlate.Tests.Model
{
    /// <summary>
    /// Slabs and holes: adding each kind of area, editing, deleting, inserting and moving
    /// vertices, holes and merging.
    /// </summary>
    [Collection("Model")]
    public class AreaTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own recording UI and
        /// controller.
        /// </summary>
        private readonly RecordingUI mUI = new RecordingUI();
        private readonly Controller mController = new Controller();

        /// <summary>
        /// The model of a new project in the controller, for the edits that go through it.
        /// </summary>
        private IXRARIX.VisualPlate.Data.Structure.Model.Model ControllerModel()
        {
            // The UI is attached and its save answer is set before NewProject, so that call
            // already runs against this UI.
            mController.SetUI(mUI);
            mUI.SaveAnswer = false;
            mController.NewProject();
            return mController.Project.Model;
        }

        [Fact]
        public void AddsEachShapeWithItsVertices()
        {
            var model = NewModel();
            Assert.True(ControllerOf(model).AddRectangleBoundary(new Point3D(10, 5), 20, 10));
            Assert.True(ControllerOf(model).AddCircleBoundary(new Point3D(40, 5), 5));
            Assert.True(ControllerOf(model).AddEqualSidePolygon(new Point3D(60, 5), 4, 6, 0));
            Assert.True(ControllerOf(model).AddArea(Square(80, 0, 10)));

            var (rectangle, circle, hexagon, drawn) = (model.Areas[0], model.Areas[1], model.Areas[2], model.Areas[3]);
            Assert.Equal(Area.AreaType.Rectangle, rectangle.Type);
            // A 20 x 10 rectangle gives a net area of 20 x 10 = 200.
            Assert.Equal((20.0, 10.0, 200.0), (rectangle.Width, rectangle.Height, rectangle.NetArea));
            Assert.Equal(Area.AreaType.Circle, circle.Type);
            // The circle of radius 5 has an exact area of 25π ≈ 78.54, and the check allows it to
            // be off by up to 1%, about 0.79.
            Assert.Equal(Math.PI * 25, circle.NetArea, 0.01 * Math.PI * 25);
            Assert.Equal(4.0, hexagon.SideLength, 9);
            // A regular hexagon of side 4 has an area of 3√3/2 · 4² ≈ 41.57.
            Assert.Equal(3 * Math.Sqrt(3) / 2 * 16, hexagon.NetArea, 9);
            Assert.Equal(Area.AreaType.Polygon, drawn.Type);
            Assert.Null(drawn.Center);
            // Four corners and a center for each shape, six for the hexagon, four for the drawn one.
            Assert.Equal(5 + 5 + 7 + 4, model.Vertices.Count);

            // The minimum thickness raises the default 12 only when it is larger.
            Assert.All(model.Areas, a => Assert.Equal(12.0, a.Mesh.Thickness));
            // The extra argument, 14, is above the default 12, so the new area takes 14 as its
            // thickness.
            Ok(c => model.AddArea(Square(100, 0, 10), 14, c));
            Assert.Equal(14.0, model.Areas[4].Mesh.Thickness);
        }

        [Fact]
        public void RefusesShapesWithoutSize()
        {
            var model = NewModel();
            // Each refused shape comes back with its error message, and none of them adds an area,
            // as the check on Areas below shows.
            Assert.Equal("Rectangle width is not greater than zero", Edit(c => model.AddRectangleBoundary(P(0, 0), 0, 5, 8, c)).ErrorMsg);
            Assert.Equal("Circle radius is not greater than zero", Edit(c => model.AddCircleBoundary(P(0, 0), -1, 8, c)).ErrorMsg);
            Assert.Equal("Not enough sides for generation", Edit(c => model.AddEqualSidePolygonBoundary(P(0, 0), 2, 1, 0, 8, c)).ErrorMsg);
            // Three points on the line y = 0 enclose no area, and they are refused with this
            // message.
            Assert.Contains("at least three corners", Edit(c => model.AddArea(new[] { P(0, 0), P(5, 0), P(10, 0) }, 8, c)).ErrorMsg);
            Assert.Empty(model.Areas);
        }

        [Fact]
        public void DeletingAnAreaOrAVertexOfItTakesTheAreaOut()
        {
            var model = NewModel();
            Assert.True(ControllerOf(model).AddArea(Square(0, 0, 10)));
            Assert.True(ControllerOf(model).AddArea(Square(20, 0, 10)));

            // The returned change lists what the removal took out, and that list includes the area
            // itself.
            var change = Ok(c => c.Remove(model.Areas[0]));
            Assert.Single(model.Areas);
            Assert.Contains(change.Removed, d => d is Area);

            // A vertex's areas go with it.
            var area = model.Areas[0];
            // Removing one corner of the remaining square also takes that square's area, so the
            // change holds two removed items.
            change = Ok(c => c.Remove(area.Vertices[0]));
            Assert.Empty(model.Areas);
            Assert.Equal(2, change.Removed.Count());
        }

        [Fact]
        public void InsertsAVertexBetweenTwoSelectedCorners()
        {
            // This test uses the class's controller, because InsertVertex acts on the controller's
            // selection.
            var model = ControllerModel();
            Assert.True(mController.AddArea(Square(0, 0, 10)));
            Assert.True(mController.AddRectangleBoundary(new Point3D(25, 5), 10, 10));
            var drawn = model.Areas[0];
            mController.ChangeSelection(new BaseData[] { drawn.Vertices[0], drawn.Vertices[1] });
            Assert.True(mController.InsertVertex());
            // The new vertex lands halfway between the corners (0,0) and (10,0), at (5,0), and
            // takes its place between them in the vertex order.
            Assert.Equal(new[] { (0.0, 0.0), (5.0, 0.0), (10.0, 0.0) }, drawn.Vertices.Take(3).Select(v => (v.X, v.Y)));

            // A rectangle that gets another corner is drawn from then on.
            var rectangle = model.Areas[1];
            mController.ChangeSelection(new BaseData[] { rectangle.Vertices[1], rectangle.Vertices[2] });
            Assert.True(mController.InsertVertex());
            Assert.Equal(Area.AreaType.Polygon, rectangle.Type);
            Assert.Equal(5, rectangle.Vertices.Count);
            // The added corner does not change the enclosed region, so the 10 x 10 area stays 100.
            Assert.Equal(100.0, rectangle.NetArea, 9);

            // Two vertices of different areas, or two corners of one that are not neighbours, are
            // refused and change nothing.
            mController.ChangeSelection(new BaseData[] { drawn.Vertices[0], rectangle.Vertices[0] });
            Assert.False(mController.InsertVertex());
            // The recorded changes are cleared here, so the check below covers only the second
            // refused insertion.
            mUI.Changes.Clear();
            mController.ChangeSelection(new BaseData[] { drawn.Vertices[0], drawn.Vertices[3] });
            Assert.False(mController.InsertVertex());
            Assert.Equal("Select two vertices of one area.", mUI.Errors.Last());
            Assert.DoesNotContain(mUI.Changes, c => c.Type == ChangeType.Data);
        }

        [Fact]
        public void MovingACornerOfARectangleMovesTheWholeRectangle()
        {
            var model = NewModel();
            Assert.True(ControllerOf(model).AddRectangleBoundary(new Point3D(25, 5), 10, 10));
            var rectangle = model.Areas[0];

            var rectangleCorner = rectangle.Vertices[0];
            // Only the X of the first corner moves, by 5.
            var shifted = new Vertex(rectangleCorner) { X = rectangleCorner.X + 5 };
            Ok(c => model.ModifyVertices(new ModificationSet<Vertex> { ModificationPair.Create(rectangleCorner, shifted) }, c));
            // The centroid goes from (25,5) to (30,5) and the area stays 100, so the whole
            // rectangle shifts by 5 rather than being skewed.
            Assert.Equal((30.0, 5.0), (rectangle.Centroid.X, rectangle.Centroid.Y));
            Assert.Equal(100.0, rectangle.NetArea, 9);
        }

        [Fact]
        public void AHoleAreaCutsTheSlab()
        {
            var model = Slab();
            // Setting IsHole on the area template makes the next added area a hole.
            Set(new TemplateAreaInspector(ControllerOf(model).AreaTemplate), "IsHole", true);
            Assert.True(ControllerOf(model).AddArea(Square(4, 3, 3)));

            Assert.True(model.Areas[1].IsHole);
            // The asserted points fit a 3 x 3 hole from (4,3) to (7,6): (5,4) falls inside it and
            // (15,4) does not.
            Assert.True(model.InAHole(P(5, 4)));
            Assert.False(model.InAHole(P(15, 4)));
            Assert.Single(model.Boundary.MeshAreas.Single().Holes);
            // The result of 191 is the slab's net area less the 3 x 3 = 9 of the hole.
            Assert.Equal(191.0, model.Boundary.NetArea, 9);
            Assert.Equal(ETAreaHit.HOLE_HIT, model.Boundary.HitTest(P(5, 4)));
        }

        [Fact]
        public void MergesOverlappingAreasAndMakesTheEnclosedGapAHole()
        {
            var model = ControllerModel();
            Assert.True(mController.AddArea(Square(0, 0, 10)));
            Assert.True(mController.AddArea(Square(5, 5, 10)));
            mController.ChangeSelection(model.Areas.ToArray());
            Assert.True(mController.MergeAreas());
            Assert.Single(model.Areas);
            // The two 10 x 10 squares share a 5 x 5 part, so their union is 100 + 100 - 25 = 175.
            Assert.Equal(175.0, model.Areas[0].NetArea, 6);
            // The merged outline has the six outer corners of the two squares plus the two points
            // where their edges cross, which makes eight vertices.
            Assert.Equal(8, model.Vertices.Count);

            // Four slabs round a gap.
            model = ControllerModel();
            // The four rectangles form a 30 x 30 ring around the 10 x 10 gap from (10,10) to
            // (20,20).
            foreach (var (x, y, w, h) in new[] { (0, 0, 30, 10), (0, 20, 30, 10), (0, 10, 10, 10), (20, 10, 10, 10) })
                Assert.True(mController.AddArea(new[] { P(x, y), P(x + w, y), P(x + w, y + h), P(x, y + h) }));
            Assert.True(mController.MergeAreas());
            Assert.Equal(2, model.Areas.Count);
            Assert.True(model.Areas[1].IsHole);
            Assert.True(model.InAHole(P(15, 15)));
            // The ring's net area is 900 - 100 = 800, with the gap not counted.
            Assert.Equal(800.0, model.Boundary.NetArea, 6);

            // Once the ring and its hole are the result of a merge, a further merge reports false.
            Assert.False(mController.MergeAreas());
        }
    }
}
