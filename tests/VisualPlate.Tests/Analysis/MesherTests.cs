/*
 * Tests meshing below the project level. MeshController.RunMesher is run on whole models, and
 * Mesher3D directly on the MeshAreas that a ModelBoundary builds from rectangles. The tests check
 * plate areas, the element sizes set by the criteria and by refinement, shared nodes along a
 * common side, refusal of input it cannot mesh, and cancellation through the callback. A last test
 * runs MemberMesher.Run, which divides members where mesh nodes lie on them. The helpers build the
 * rectangles, the beams with IDs that the member mesh keys its results on, a holed slab's regions,
 * and a MeshIt that asserts the mesher succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Engineering.MemberMesh;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Mesher;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Materials;
using IXRARIX.Data.PointBased;
using IXRARIX.Data.TwoD;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Meshing;
using IXRARIX.VisualPlate.Inspectors.Model;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;

namespace VisualPlate.Tests.Analysis
{
    [Collection("Model")]
    public class MesherTests
    {
        /// <summary>
        /// The nodal tolerance given to Mesher3D and MemberMesher; in the member test it decides
        /// which nearby nodes count as lying on a beam.
        /// </summary>
        private const double cTolerance = 1.0 / 16;

        /// <summary>
        /// A beam between two nodes, with the ID by which the member mesh answers for it.
        /// </summary>
        private static Member Beam(int id, Node node1, Node node2)
        {
            var beam = Member.BuildFromTemplate(node1, node2, "B" + id, new Member(MemberSource.LineStiffener));
            // The member mesh looks its results up by this ID, so Results(id) needs it set.
            beam.PrivateProjectSetID(id);
            return beam;
        }

        private static Area Rectangle(string name, double x0, double y0, double x1, double y1, bool hole)
        {
            var corners = new List<Vertex> { new Vertex(x0, y0, "V"), new Vertex(x1, y0, "V"), new Vertex(x1, y1, "V"), new Vertex(x0, y1, "V") };
            return new Area(name, corners) { IsHole = hole };
        }

        /// <summary>
        /// The regions of a 240 x 120 slab with a 40 x 40 hole, as the model's boundary binds them
        /// for about count elements.
        /// </summary>
        private static List<MeshArea> SlabWithHole(int count)
        {
            var boundary = new ModelBoundary();
            boundary.UpdateBoundary(count, new[] { Rectangle("A", 0, 0, 240, 120, false), Rectangle("H", 40, 40, 80, 80, true) }, Concrete.Default);
            // The regions as the boundary builds them for the asked element count, ready for
            // Mesher3D.
            return boundary.MeshAreas.ToList();
        }

        /// <summary>
        /// The plan area of an element, from its corner points.
        /// </summary>
        private static double PlanArea(MeshElement e) => new Polygon3D(e.CornerPoints).PlanArea();

        private static Mesh MeshIt(List<MeshArea> areas, IEnumerable<IPoint3D> nodes, IEnumerable<IRefine> points, IEnumerable<IMember> members)
        {
            var mesher = new Mesher3D(areas, nodes, Refine.Work(points).ToArray(), members, cTolerance, Cartesian.Z, 240, false, true)
            {
                ProgressReporter = new EventTaskProgress()
            };
            // The empty callback never cancels; a failed mesh fails the test here.
            Assert.True(mesher.MeshIt(() => { }, out Mesh mesh));
            return mesh;
        }

        [Fact]
        public void TheMeshKeepsToTheElementCountAndSizesTheCriteriaAndARefinedColumnAsk()
        {
            var criteria = new Criteria { ApproximateElementCount = 300 };
            var model = NewModel(criteria);
            Assert.True(ControllerOf(model).AddRectangleBoundary(new Point3D(10, 5), 20, 10));
            // The support template's maximum element area, 0.25, refines the mesh around the
            // column added next.
            Set(new TemplatePointSupportInspector(ControllerOf(model).PointSupportTemplate), "MaximumElementArea", 0.25);
            Assert.True(ControllerOf(model).AddPointSupport(P(15, 4)));
            // The largest element the region allows, read before meshing, bounds every plate.
            double maximumArea = model.Boundary.MeshAreas.Single().MeshElementMaximumArea;

            var result = MeshController.RunMesher(new MeshingInput(model, criteria), new EventTaskProgress(), () => { });

            Assert.False(result.TaskInfo.HasError);
            var plates = result.Mesh.DataPlates.ToList();
            // The plates cover the whole 20 x 10 slab.
            Assert.Equal(200, plates.Sum(p => p.Area), 6);
            // A relative slack of 1e-9 leaves room for rounding.
            Assert.All(plates, p => Assert.True(p.Area <= maximumArea * (1 + 1e-9)));
            // Away from the column's zone the plates are as large as 300 of them over the slab.
            var away = plates.Where(p => !p.Centroid.IsClose(P(15, 4), 4)).ToList();
            // Worked: 300 elements over 200 would average 0.667 each, and 200 / average falls
            // between 250 and 350.
            Assert.InRange(200 / away.Average(p => p.Area), 250, 350);
            var nearColumn = plates.Where(p => p.Centroid.IsClose(P(15, 4), 1)).ToList();
            Assert.NotEmpty(nearColumn);
            Assert.All(nearColumn, p => Assert.True(p.Area <= 0.25 * (1 + 1e-9)));
            // A mesh node lies at the column itself.
            Assert.Contains(plates, p => p.CornerPoints.Any(c => c.IsClose(P(15, 4), 1e-9)));
        }

        [Fact]
        public void ALoadPointAtTheCentreOfASlabCentredAtTheOriginMeshes()
        {
            var criteria = new Criteria();
            var model = NewModel(criteria);
            // A 60 x 60 slab centred at the origin, 3600 in area, with the load point at its
            // centre.
            Assert.True(ControllerOf(model).AddRectangleBoundary(new Point3D(0, 0), 60, 60));
            Assert.True(ControllerOf(model).AddLoadPoint(P(0, 0)));
            double maximumArea = model.Boundary.MeshAreas.Single().MeshElementMaximumArea;

            var result = MeshController.RunMesher(new MeshingInput(model, criteria), new EventTaskProgress(), () => { });

            Assert.False(result.TaskInfo.HasError);
            var plates = result.Mesh.DataPlates.ToList();
            Assert.Equal(3600, plates.Sum(p => p.Area), 6);
            Assert.All(plates, p => Assert.True(p.Area <= maximumArea * (1 + 1e-9)));
            Assert.Contains(plates, p => p.CornerPoints.Any(c => c.IsClose(P(0, 0), 1e-9)));
        }

        [Fact]
        public void AreasOfDifferentThicknessShareTheNodesAlongTheirCommonSide()
        {
            Area thick = Rectangle("A", 0, 0, 120, 100, false), thin = Rectangle("B", 120, 0, 240, 100, false);
            // The second area is half as thick as the first; they meet along x = 120.
            thin.Mesh.Thickness = thick.Mesh.Thickness / 2;
            var boundary = new ModelBoundary();
            boundary.UpdateBoundary(300, new[] { thick, thin }, Concrete.Default);
            var areas = boundary.MeshAreas.ToList();
            Assert.Equal(2, areas.Count);

            // No nodes, refinements or members, so only the two regions shape the mesh.
            var elements = MeshIt(areas, new IPoint3D[0], new IRefine[0], new IMember[0]).Elements.ToList();

            Assert.Equal(240 * 100, elements.Sum(PlanArea), 6);
            // A side that only one element has lies on the outline: none hangs along x = 120.
            var sides = elements.SelectMany(e =>
            {
                var c = e.CornerPoints.ToList();
                // Each side of an element is the set of its two end nodes, so a side is matched
                // whichever way round it runs.
                return c.Select((p, i) => new HashSet<MeshNode> { p, c[(i + 1) % c.Count] });
            }).GroupBy(pair => pair, HashSet<MeshNode>.CreateSetComparer());
            foreach (var side in sides.Where(g => g.Count() == 1).Select(g => g.Key.ToList()))
            {
                bool onOutline = side.All(p => p.X == 0) || side.All(p => p.X == 240) || side.All(p => p.Y == 0) || side.All(p => p.Y == 100);
                Assert.True(onOutline);
            }
            // No side is shared by more than two elements.
            Assert.All(sides, g => Assert.InRange(g.Count(), 1, 2));
        }

        [Fact]
        public void MeshingRefusesWhatItCannotMeshAndStopsWhenCancelled()
        {
            // With no areas, MeshIt returns false.
            var none = new Mesher3D(new List<MeshArea>(), new IPoint3D[0], new RefinedPoint[0], new IMember[0], cTolerance, Cartesian.Z, 1, false, true);
            Assert.False(none.MeshIt(() => { }, out _));

            // A region made without any element size makes MeshIt throw.
            var unsized = new MeshArea(new Polygon3D(new[] { new Point3D(0, 0, 0), new Point3D(10, 0, 0), new Point3D(10, 10, 0) }));
            var noSize = new Mesher3D(new List<MeshArea> { unsized }, new IPoint3D[0], new RefinedPoint[0], new IMember[0], cTolerance, Cartesian.Z, 10, false, true);
            Assert.Throws<IXRARIXException>(() => noSize.MeshIt(() => { }, out _));

            var cancelled = new Mesher3D(SlabWithHole(500), new IPoint3D[0], new RefinedPoint[0], new IMember[0], cTolerance, Cartesian.Z, 240, false, true);
            // An OperationCanceledException thrown by the callback passes out of MeshIt.
            Assert.Throws<OperationCanceledException>(() => cancelled.MeshIt(() => throw new OperationCanceledException(), out _));
        }

        [Fact]
        public void TheMemberMeshDividesAMemberWhereAnotherCrossesItAndLeavesAMemberOfNoLengthOut()
        {
            // Beam 1 runs from (0, 0) to (100, 0) and beam 2 crosses it at (40, 0); beam 3 has
            // both ends at the origin, so it has no length.
            Node a = new Node(0, 0, "A"), b = new Node(100, 0, "B"), c = new Node(40, -50, "C"), d = new Node(40, 50, "D");
            var members = new[] { Beam(1, a, b), Beam(2, c, d), Beam(3, a, new Node(0, 0, "A2")) };
            // (70, 0.01) lies within 1/16 of beam 1 and (70, 5) does not; (40, 0) is the crossing,
            // and (0, 0) is only an end.
            var meshNodes = new IPoint3D[] { new Point3D(0, 0, 0), new Point3D(70, 0.01, 0), new Point3D(70, 5, 0), new Point3D(40, 0, 0) };

            var result = MemberMesher.Run(members, meshNodes, cTolerance);

            // 40/100 and 70/100 along beam 1, rounded because the near node gives a ratio only
            // close to 0.7; the end node gives no ratio.
            Assert.Equal(new[] { 0.4, 0.7 }, result.Results(1).Select(r => Math.Round(r, 4)));
            // (40, 0) is halfway along beam 2.
            Assert.Equal(new[] { 0.5 }, result.Results(2));
            // The member with no length gets no results, and this still does not count as an
            // error.
            Assert.Null(result.Results(3));
            Assert.False(result.TaskInfo.HasError);
        }
    }
}
