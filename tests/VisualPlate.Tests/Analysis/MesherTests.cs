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
using Xunit;

namespace VisualPlate.Tests.Analysis
{
    public class MesherTests
    {
        private const double cTolerance = 1.0 / 16;

        // A beam as the mesher and the member mesher see it (the program's Member is not in the
        // build yet).
        private class Beam : IMember
        {
            public Beam(int id, Node node1, Node node2)
            {
                ID = id;
                Node1 = node1;
                Node2 = node2;
            }

            public int ID { get; }

            public INode Node1 { get; }

            public INode Node2 { get; }

            public bool ConnectCrossings => true;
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
            return boundary.MeshAreas.ToList();
        }

        private static double PlanArea(MeshElement e) => new Polygon3D(e.CornerPoints).PlanArea();

        private static Mesh MeshIt(List<MeshArea> areas, IEnumerable<IPoint3D> nodes, IEnumerable<IRefine> points, IEnumerable<IMember> members)
        {
            var mesher = new Mesher3D(areas, nodes, Refine.Work(points).ToArray(), members, cTolerance, Cartesian.Z, 240, false, true)
            {
                ProgressReporter = new EventTaskProgress()
            };
            Assert.True(mesher.MeshIt(() => { }, out Mesh mesh));
            return mesh;
        }

        [Fact]
        public void ASlabWithAHoleABeamAndAColumnMeshesWithinTheSizesAndKeepsTheirNodes()
        {
            var areas = SlabWithHole(500);
            double maximumArea = areas[0].MeshElementMaximumArea;
            var column = new PointSupport("C1", new Point3D(180, 30, 0)) { Refinement = new MeshRefinement(4.0) };
            Node n1 = new Node(100, 20, "N1"), n2 = new Node(200, 100, "N2");
            var beam = new Beam(7, n1, n2);

            Mesh mesh = MeshIt(areas, new[] { n1, n2 }, new IRefine[] { column }, new[] { beam });

            var elements = mesh.Elements.ToList();
            var hole = new Polygon3D(new[] { new Point3D(40, 40, 0), new Point3D(80, 40, 0), new Point3D(80, 80, 0), new Point3D(40, 80, 0) });
            foreach (var e in elements)
            {
                var centroid = new Point3D(e.CornerPoints.Average(p => p.X), e.CornerPoints.Average(p => p.Y), 0);
                Assert.True(centroid.X > 0 && centroid.X < 240 && centroid.Y > 0 && centroid.Y < 120);
                Assert.False(hole.Contains(centroid, true, 0.0, out _));
                Assert.True(PlanArea(e) <= maximumArea * (1 + 1e-9));
                if (centroid.DistanceTo(column) < 2.0)
                    Assert.True(PlanArea(e) <= 4.0 * (1 + 1e-9));
                Assert.All(e.CornerPoints, p => Assert.Equal(0.0, p.Z));
            }
            Assert.Equal(240 * 120 - 40 * 40, elements.Sum(PlanArea), 6);
            Assert.InRange(elements.Count, 350, 1000);

            Assert.Contains(mesh.Nodes, p => p.IsClose(column, 1e-9));
            Assert.Contains(mesh.Nodes, p => p.IsClose(n1, 1e-9));

            // The beam is a run of element sides, through the nodes the member mesh finds on it.
            var ratios = MemberMesher.Run(new[] { beam }, mesh.Nodes, cTolerance).Results(7);
            Assert.NotEmpty(ratios);
            var line = new Line3D(n1, n2);
            var along = new[] { 0.0 }.Concat(ratios).Append(1.0).Select(r => line.PointAtRatio(r)).ToList();
            var sides = elements.SelectMany(e =>
            {
                var c = e.CornerPoints.ToList();
                return c.Select((p, i) => (p, q: c[(i + 1) % c.Count]));
            }).ToList();
            for (int i = 1; i < along.Count; i++)
            {
                Assert.Contains(sides, s => (s.p.IsClose(along[i - 1], 1e-6) && s.q.IsClose(along[i], 1e-6)) || (s.q.IsClose(along[i - 1], 1e-6) && s.p.IsClose(along[i], 1e-6)));
            }
        }
        [Fact]
        public void AreasOfDifferentThicknessShareTheNodesAlongTheirCommonSide()
        {
            Area thick = Rectangle("A", 0, 0, 120, 100, false), thin = Rectangle("B", 120, 0, 240, 100, false);
            thin.Mesh.Thickness = thick.Mesh.Thickness / 2;
            var boundary = new ModelBoundary();
            boundary.UpdateBoundary(300, new[] { thick, thin }, Concrete.Default);
            var areas = boundary.MeshAreas.ToList();
            Assert.Equal(2, areas.Count);

            var elements = MeshIt(areas, new IPoint3D[0], new IRefine[0], new IMember[0]).Elements.ToList();

            Assert.Equal(240 * 100, elements.Sum(PlanArea), 6);
            // A side that only one element has lies on the outline: none hangs along x = 120.
            var sides = elements.SelectMany(e =>
            {
                var c = e.CornerPoints.ToList();
                return c.Select((p, i) => new HashSet<MeshNode> { p, c[(i + 1) % c.Count] });
            }).GroupBy(pair => pair, HashSet<MeshNode>.CreateSetComparer());
            foreach (var side in sides.Where(g => g.Count() == 1).Select(g => g.Key.ToList()))
            {
                bool onOutline = side.All(p => p.X == 0) || side.All(p => p.X == 240) || side.All(p => p.Y == 0) || side.All(p => p.Y == 100);
                Assert.True(onOutline);
            }
            Assert.All(sides, g => Assert.InRange(g.Count(), 1, 2));
        }

        [Fact]
        public void MeshingRefusesWhatItCannotMeshAndStopsWhenCancelled()
        {
            var none = new Mesher3D(new List<MeshArea>(), new IPoint3D[0], new RefinedPoint[0], new IMember[0], cTolerance, Cartesian.Z, 1, false, true);
            Assert.False(none.MeshIt(() => { }, out _));

            var unsized = new MeshArea(new Polygon3D(new[] { new Point3D(0, 0, 0), new Point3D(10, 0, 0), new Point3D(10, 10, 0) }));
            var noSize = new Mesher3D(new List<MeshArea> { unsized }, new IPoint3D[0], new RefinedPoint[0], new IMember[0], cTolerance, Cartesian.Z, 10, false, true);
            Assert.Throws<IXRARIXException>(() => noSize.MeshIt(() => { }, out _));

            var cancelled = new Mesher3D(SlabWithHole(500), new IPoint3D[0], new RefinedPoint[0], new IMember[0], cTolerance, Cartesian.Z, 240, false, true);
            Assert.Throws<OperationCanceledException>(() => cancelled.MeshIt(() => throw new OperationCanceledException(), out _));
        }

        [Fact]
        public void TheMemberMeshDividesAMemberWhereAnotherCrossesItAndLeavesAMemberOfNoLengthOut()
        {
            Node a = new Node(0, 0, "A"), b = new Node(100, 0, "B"), c = new Node(40, -50, "C"), d = new Node(40, 50, "D");
            var members = new[] { new Beam(1, a, b), new Beam(2, c, d), new Beam(3, a, new Node(0, 0, "A2")) };
            var meshNodes = new IPoint3D[] { new Point3D(0, 0, 0), new Point3D(70, 0.01, 0), new Point3D(70, 5, 0), new Point3D(40, 0, 0) };

            var result = MemberMesher.Run(members, meshNodes, cTolerance);

            Assert.Equal(new[] { 0.4, 0.7 }, result.Results(1).Select(r => Math.Round(r, 4)));
            Assert.Equal(new[] { 0.5 }, result.Results(2));
            Assert.Null(result.Results(3));
            Assert.False(result.TaskInfo.HasError);
        }
    }
}
