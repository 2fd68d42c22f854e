using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Engineering.MemberMesh;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using NetTopologySuite.Algorithm.Locate;
using NetTopologySuite.Geometries;
using NetTopologySuite.Index.KdTree;
using NetTopologySuite.Index.Strtree;
using NetTopologySuite.Operation.Union;
using NetTopologySuite.Triangulate;
using NetTopologySuite.Triangulate.QuadEdge;

namespace IXRARIX.Core.Mesher
{
    using Geometry = NetTopologySuite.Geometries.Geometry;

    /// <summary>
    /// Meshes regions that lie in one plane, across the vertical direction, into triangles. The
    /// mesh keeps the regions' outlines and holes, the member lines and the given points: each point
    /// is a node, and each line is a run of element sides. The triangulation is a conforming
    /// Delaunay one (NetTopologySuite) of the lines and of a lattice of points sized from each
    /// region's MeshElementMaximumArea. It is then refined, point by point, until no element is
    /// larger than its region, or the zone of a refined point, allows, and its smallest corner
    /// angles reach the region's MesherOptions where a few passes can get there; the lattice is
    /// smoothed as the options ask.
    /// </summary>
    public class Mesher3D
    {
        // Lattice triangles hold 1 / cFill of the largest element area, so that the element count
        // comes near the one that the largest area was worked out from.
        private const double cFill = 1.5;
        private const int cMaximumPasses = 60;
        private const int cQualityPasses = 8;
        private const double cMaximumElements = 1e6;

        private class Region
        {
            public MeshArea Area;
            public Polygon Shape;
            public IndexedPointInAreaLocator Locator;
            public double MaximumArea;

            public bool Contains(Coordinate c) => Locator.Locate(c) == Location.Interior;

            public bool Covers(Coordinate c) => Locator.Locate(c) != Location.Exterior;
        }

        private class Triangle
        {
            public Coordinate[] Corners;
            public Region Owner;
            public double Area;
            public double Limit;
        }

        private class Neighbours
        {
            public Region Owner;
            public List<Coordinate> Around;
        }

        private readonly GeometryFactory mFactory = new GeometryFactory();
        private readonly List<MeshArea> mAreas;
        private readonly List<IPoint3D> mPoints;
        private readonly RefinedPoint[] mRefinedPoints;
        private readonly List<IMember> mMembers;
        private readonly double mTolerance;
        private readonly int mVertical;
        private readonly double mMaximumDimension;
        private readonly bool mMeshHoles;
        private readonly bool mConformToMembers;

        private List<Region> mRegions;
        private List<Region> mZones;
        private STRtree<LineSegment> mSegmentIndex;
        private double mLongestSegment;
        private Geometry mConstraints;

        /// <param name="nodes">points that become nodes where they fall in a region</param>
        /// <param name="refinedPoints">points that become nodes, each with its refinement zone</param>
        /// <param name="members">members whose lines become element sides where they cross a region</param>
        /// <param name="tolerance">points closer than this are one node</param>
        /// <param name="vertical">the axis across the regions' plane</param>
        /// <param name="maximumDimension">the largest size of the model, that scales the
        /// triangulation's own snapping</param>
        /// <param name="meshHoles">holes are meshed as well (their outlines are still kept)</param>
        /// <param name="conformToMembers">member lines become element sides</param>
        public Mesher3D(List<MeshArea> areas, IEnumerable<IPoint3D> nodes, RefinedPoint[] refinedPoints, IEnumerable<IMember> members,
            double tolerance, Cartesian vertical, double maximumDimension, bool meshHoles, bool conformToMembers)
        {
            mAreas = areas;
            mPoints = nodes.ToList();
            mRefinedPoints = refinedPoints;
            mMembers = members.ToList();
            mTolerance = tolerance;
            mVertical = (int)vertical;
            mMaximumDimension = maximumDimension;
            mMeshHoles = meshHoles;
            mConformToMembers = conformToMembers;
        }

        public EventTaskProgress ProgressReporter { get; set; }

        //--------------------------------------------------------------------------
        /// <summary>
        /// False when the regions give no element. checkCancel is called between the passes.
        /// Throws IXRARIXException when the mesh cannot be made as asked.
        /// </summary>
        public bool MeshIt(Action checkCancel, out Mesh mesh)
        {
            mesh = null;
            Report("Preparing the areas", 0.0);
            mRegions = mAreas.Where(a => a.Boundary.IsWellDefined)
                .Select(a => MakeRegion(a, ToPolygon(a.Boundary, mMeshHoles ? Enumerable.Empty<IPolygon3D>() : a.Holes), a.MeshElementMaximumArea))
                .ToList();
            if (mRegions.Count == 0)
                return false;
            if (mRegions.Any(r => !(r.MaximumArea > 0) || double.IsInfinity(r.MaximumArea)))
                throw new IXRARIXException("The mesh element size is not set.");
            if (mRegions.Sum(r => r.Shape.Area / r.MaximumArea) > cMaximumElements)
                throw new IXRARIXException("The mesh settings ask for more than " + cMaximumElements + " elements.");

            mZones = mRefinedPoints.Where(p => p.Zone != null && p.Zone.IsWellDefined && p.MaximumElementArea > 0)
                .Select(p => MakeRegion(null, ToPolygon(p.Zone, Enumerable.Empty<IPolygon3D>()), p.MaximumElementArea))
                .OrderBy(z => z.MaximumArea)
                .ToList();

            var domain = Node(() => UnaryUnionOp.Union(mRegions.Select(r => (Geometry)r.Shape).ToList()));
            var domainLocator = new IndexedPointInAreaLocator(domain);
            checkCancel();

            var segments = ConstraintSegments(domain);
            var sites = new List<Coordinate>();
            var free = new List<Coordinate>();
            var taken = new KdTree<object>();
            foreach (var point in mPoints.Concat(mRefinedPoints).Select(ToPlan)
                .Where(c => domainLocator.Locate(c) != Location.Exterior || domain.IsWithinDistance(mFactory.CreatePoint(c), mTolerance)))
            {
                if (!SplitAt(segments, point) && !IsNear(taken, point, mTolerance))
                {
                    taken.Insert(point);
                    sites.Add(point);
                }
            }
            segments = segments.SelectMany(Subdivide).ToList();
            mSegmentIndex = new STRtree<LineSegment>();
            mLongestSegment = segments.Max(s => s.Length);
            foreach (var s in segments)
            {
                mSegmentIndex.Insert(new Envelope(s.P0, s.P1), s);
                taken.Insert(s.P0);
                taken.Insert(s.P1);
            }
            mConstraints = mFactory.BuildGeometry(segments.Select(s => s.ToGeometry(mFactory)).ToList());

            foreach (var zone in mZones)
                AddLattice(zone, c => mRegions.Any(r => r.Contains(c)) && zone.Contains(c), taken, free);
            foreach (var region in mRegions)
                AddLattice(region, c => region.Contains(c) && !mZones.Any(z => z.MaximumArea < region.MaximumArea && z.Contains(c)), taken, free);

            var triangles = Refine(sites, free, checkCancel);
            int smoothing = mRegions.Max(r => r.Area.Options.SmoothingPasses);
            for (int pass = 0; pass < smoothing; pass++)
            {
                Report("Smoothing", (pass + 1.0) / (smoothing + 1.0));
                Smooth(triangles, free, pass);
                triangles = Refine(sites, free, checkCancel);
            }

            mesh = MakeMesh(triangles);
            return mesh.Elements.Any();
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The outlines, the holes and the member lines within the regions, noded where they cross.
        /// </summary>
        private List<LineSegment> ConstraintSegments(Geometry domain)
        {
            var lines = new List<Geometry>();
            foreach (var region in mRegions)
            {
                lines.Add(region.Shape.Boundary);
                if (mMeshHoles)
                    lines.AddRange(region.Area.Holes.Where(h => h.IsWellDefined).Select(h => ToPolygon(h, Enumerable.Empty<IPolygon3D>()).Boundary));
            }
            if (mConformToMembers)
            {
                foreach (var member in mMembers)
                {
                    Coordinate a = ToPlan(member.Node1), b = ToPlan(member.Node2);
                    if (a.Distance(b) > mTolerance)
                        lines.Add(Node(() => domain.Intersection(mFactory.CreateLineString(new[] { a, b }))));
                }
            }
            var noded = Node(() => UnaryUnionOp.Union(lines));
            var segments = new List<LineSegment>();
            foreach (LineString line in NetTopologySuite.Geometries.Utilities.LinearComponentExtracter.GetLines(noded))
            {
                var c = line.Coordinates;
                for (int i = 1; i < c.Length; i++)
                {
                    if (!c[i - 1].Equals2D(c[i]))
                        segments.Add(new LineSegment(c[i - 1], c[i]));
                }
            }
            return segments;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// A point within the tolerance of a segment end is that end; one within the tolerance of a
        /// segment moves onto it and splits it. True when the point is so taken by a segment.
        /// </summary>
        private bool SplitAt(List<LineSegment> segments, Coordinate point)
        {
            if (segments.Any(s => s.P0.Distance(point) <= mTolerance || s.P1.Distance(point) <= mTolerance))
                return true;
            int i = segments.FindIndex(s => s.Distance(point) <= mTolerance);
            if (i < 0)
                return false;
            var on = segments[i].ClosestPoint(point);
            segments.Add(new LineSegment(on, segments[i].P1));
            segments[i] = new LineSegment(segments[i].P0, on);
            return true;
        }

        /// <summary>
        /// The segment in equal pieces no longer than the lattice spacing of its coarser part, each
        /// halved again where a finer spacing reaches it.
        /// </summary>
        private IEnumerable<LineSegment> Subdivide(LineSegment segment)
        {
            var areas = new[] { segment.P0, segment.MidPoint, segment.P1 }.Select(MaximumAreaAt).Where(a => !double.IsInfinity(a)).ToList();
            int n = areas.Count == 0 ? 1 : Math.Max(1, (int)Math.Ceiling(segment.Length / Spacing(areas.Max())));
            return Enumerable.Range(0, n)
                .Select(i => new LineSegment(segment.PointAlong((double)i / n), i + 1 == n ? segment.P1 : segment.PointAlong((double)(i + 1) / n)))
                .SelectMany(Halve);
        }

        private IEnumerable<LineSegment> Halve(LineSegment segment)
        {
            double area = new[] { segment.P0, segment.MidPoint, segment.P1 }.Min(MaximumAreaAt);
            if (double.IsInfinity(area) || segment.Length <= Spacing(area))
                return new[] { segment };
            var middle = segment.MidPoint;
            return Halve(new LineSegment(segment.P0, middle)).Concat(Halve(new LineSegment(middle, segment.P1)));
        }

        /// <summary>
        /// Adds the points of a triangular lattice over the region where inside holds, that are not
        /// close to a point or a line the mesh already keeps.
        /// </summary>
        private void AddLattice(Region region, Func<Coordinate, bool> inside, KdTree<object> taken, List<Coordinate> free)
        {
            double s = Spacing(region.MaximumArea), h = s * Math.Sqrt(3.0) / 2.0;
            var box = region.Shape.EnvelopeInternal;
            for (int row = 0; box.MinY + row * h <= box.MaxY; row++)
            {
                for (double x = box.MinX + (row % 2 == 0 ? 0.0 : s / 2.0); x <= box.MaxX; x += s)
                {
                    var c = new Coordinate(x, box.MinY + row * h);
                    double here = Spacing(MaximumAreaAt(c));
                    if (inside(c) && !IsNear(taken, c, 0.55 * here) && !IsNearLine(c, 0.45 * here))
                    {
                        taken.Insert(c);
                        free.Add(c);
                    }
                }
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Triangulates and adds points until no element is too large; while the quality passes
        /// last, points are also added at the circumcentres of elements with too small an angle.
        /// </summary>
        private List<Triangle> Refine(List<Coordinate> sites, List<Coordinate> free, Action checkCancel)
        {
            for (int pass = 0; ; pass++)
            {
                checkCancel();
                Report("Triangulating", Math.Min(pass / 10.0, 0.9));
                var triangles = Triangulate(sites.Concat(free));
                var added = new KdTree<object>();
                int count = 0;
                foreach (var t in triangles)
                {
                    bool large = t.Area > t.Limit;
                    if (!large && (pass >= cQualityPasses || SmallestAngle(t.Corners) >= t.Owner.Area.Options.MinimumAngle))
                        continue;
                    // A circumcentre that encroaches on a kept line is left out: the line would be
                    // split for it, and at a sharp corner between lines that splitting never ends.
                    var c = NetTopologySuite.Geometries.Triangle.Circumcentre(t.Corners[0], t.Corners[1], t.Corners[2]);
                    if (!t.Owner.Contains(c) || Encroaches(c))
                    {
                        if (!large)
                            continue;
                        c = NetTopologySuite.Geometries.Triangle.Centroid(t.Corners[0], t.Corners[1], t.Corners[2]);
                    }
                    if (!IsNear(added, c, 0.5 * ShortestSide(t.Corners)))
                    {
                        added.Insert(c);
                        free.Add(c);
                        count++;
                    }
                }
                if (count == 0)
                    return triangles;
                if (pass >= cMaximumPasses)
                    throw new IXRARIXException("The mesher could not make the elements as small as the mesh settings ask.");
            }
        }

        /// <summary>
        /// Moves each lattice and added point to the mean of its neighbours, where that stays well
        /// inside its region.
        /// </summary>
        private void Smooth(List<Triangle> triangles, List<Coordinate> free, int pass)
        {
            var neighbours = new Dictionary<Coordinate, Neighbours>();
            foreach (var t in triangles)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (!neighbours.TryGetValue(t.Corners[i], out var n))
                        neighbours[t.Corners[i]] = n = new Neighbours { Owner = t.Owner, Around = new List<Coordinate>() };
                    n.Around.Add(t.Corners[(i + 1) % 3]);
                    n.Around.Add(t.Corners[(i + 2) % 3]);
                }
            }
            for (int i = 0; i < free.Count; i++)
            {
                if (!neighbours.TryGetValue(free[i], out var n) || n.Owner.Area.Options.SmoothingPasses <= pass)
                    continue;
                var mean = new Coordinate(n.Around.Average(c => c.X), n.Around.Average(c => c.Y));
                if (n.Owner.Contains(mean) && !IsNearLine(mean, 0.25 * Spacing(MaximumAreaAt(mean))))
                    free[i] = mean;
            }
        }

        /// <summary>
        /// The conforming Delaunay triangles that lie in a region, each with its owner and its
        /// largest allowed area.
        /// </summary>
        private List<Triangle> Triangulate(IEnumerable<Coordinate> sites)
        {
            var builder = new ConformingDelaunayTriangulationBuilder
            {
                Constraints = mConstraints,
                Tolerance = Math.Max(mMaximumDimension, 0.0) * 1e-10
            };
            builder.SetSites(mFactory.CreateMultiPointFromCoords(sites.ToArray()));
            IList<Coordinate[]> all;
            try
            {
                all = Flipped(builder.GetSubdivision().GetTriangleCoordinates(false));
            }
            catch (Exception e) when (e is ConstraintEnforcementException || e is LocateFailureException)
            {
                throw new IXRARIXException("The mesher could not triangulate the areas: " + e.Message, e);
            }
            var triangles = new List<Triangle>();
            foreach (var c in all)
            {
                // Three corners on one side, split where floating point puts the middle one a hair
                // inside, make a triangle of no area along the outline: it is no element.
                double area = NetTopologySuite.Geometries.Triangle.Area(c[0], c[1], c[2]);
                double longest = Math.Max(c[0].Distance(c[1]), Math.Max(c[1].Distance(c[2]), c[2].Distance(c[0])));
                if (area <= 1e-9 * longest * longest)
                    continue;
                var corners = new[] { c[0], c[1], c[2] };
                var centroid = NetTopologySuite.Geometries.Triangle.Centroid(c[0], c[1], c[2]);
                var owner = mRegions.FirstOrDefault(r => r.Contains(centroid));
                if (owner == null)
                    continue;
                if (NetTopologySuite.Algorithm.Orientation.Index(c[0], c[1], c[2]) == NetTopologySuite.Algorithm.OrientationIndex.Clockwise)
                    corners = new[] { c[0], c[2], c[1] };
                triangles.Add(new Triangle
                {
                    Corners = corners,
                    Owner = owner,
                    Area = area,
                    Limit = Math.Min(owner.MaximumArea, mZones.Where(z => z.Contains(centroid)).Select(z => z.MaximumArea).DefaultIfEmpty(double.PositiveInfinity).Min())
                });
            }
            return triangles;
        }

        /// <summary>
        /// The triangles, counter-clockwise, with each side that is no kept line flipped until it is
        /// Delaunay (Lawson's flips). The triangulation can leave a side whose far corners lie in
        /// each other's circumcircles, and then a point added at a triangle's circumcentre is a
        /// node already, and the triangle never gets smaller.
        /// </summary>
        private List<Coordinate[]> Flipped(IList<Coordinate[]> all)
        {
            var triangles = all.Select(c => NetTopologySuite.Algorithm.Orientation.Index(c[0], c[1], c[2]) == NetTopologySuite.Algorithm.OrientationIndex.Clockwise
                ? new[] { c[0], c[2], c[1] } : new[] { c[0], c[1], c[2] }).ToList();
            var sides = new Dictionary<LineSegment, int>();
            var check = new Stack<LineSegment>();
            for (int i = 0; i < triangles.Count; i++)
            {
                for (int k = 0; k < 3; k++)
                {
                    var side = new LineSegment(triangles[i][k], triangles[i][(k + 1) % 3]);
                    sides[side] = i;
                    check.Push(side);
                }
            }
            while (check.Count > 0)
            {
                var ab = check.Pop();
                if (!sides.TryGetValue(ab, out int i) || !sides.TryGetValue(new LineSegment(ab.P1, ab.P0), out int j))
                    continue;
                Coordinate a = ab.P0, b = ab.P1;
                Coordinate c = triangles[i].First(p => !p.Equals2D(a) && !p.Equals2D(b)), d = triangles[j].First(p => !p.Equals2D(a) && !p.Equals2D(b));
                var centre = NetTopologySuite.Geometries.Triangle.Circumcentre(a, b, c);
                if (d.Distance(centre) >= (1.0 - 1e-9) * a.Distance(centre) || IsNearLine(ab.MidPoint, 1e-9 * ab.Length)
                    || NetTopologySuite.Algorithm.Orientation.Index(a, d, c) != NetTopologySuite.Algorithm.OrientationIndex.CounterClockwise
                    || NetTopologySuite.Algorithm.Orientation.Index(d, b, c) != NetTopologySuite.Algorithm.OrientationIndex.CounterClockwise)
                    continue;
                sides.Remove(ab);
                sides.Remove(new LineSegment(b, a));
                triangles[i] = new[] { a, d, c };
                triangles[j] = new[] { d, b, c };
                foreach (int t in new[] { i, j })
                {
                    for (int k = 0; k < 3; k++)
                        sides[new LineSegment(triangles[t][k], triangles[t][(k + 1) % 3])] = t;
                }
                check.Push(new LineSegment(a, d));
                check.Push(new LineSegment(d, b));
                check.Push(new LineSegment(b, c));
                check.Push(new LineSegment(c, a));
            }
            return triangles;
        }

        private Mesh MakeMesh(List<Triangle> triangles)
        {
            double elevation = mRegions.SelectMany(r => r.Area.Boundary.CornerPoints).Average(p => Get(p, mVertical));
            var nodes = new Dictionary<Coordinate, MeshNode>();
            var elements = new List<MeshElement>();
            foreach (var t in triangles)
            {
                elements.Add(new MeshElement(t.Corners.Select(c =>
                {
                    if (!nodes.TryGetValue(c, out var node))
                    {
                        var xyz = new double[3];
                        xyz[(mVertical + 1) % 3] = c.X;
                        xyz[(mVertical + 2) % 3] = c.Y;
                        xyz[mVertical] = elevation;
                        nodes[c] = node = new MeshNode(xyz[0], xyz[1], xyz[2]);
                    }
                    return node;
                }).ToArray()));
            }
            return new Mesh(nodes.Values.ToList(), elements);
        }

        //--------------------------------------------------------------------------
        private Region MakeRegion(MeshArea area, Polygon shape, double maximumArea)
        {
            return new Region { Area = area, Shape = shape, Locator = new IndexedPointInAreaLocator(shape), MaximumArea = maximumArea };
        }

        /// <summary>
        /// The smallest largest element area that the regions and zones covering c allow;
        /// infinity outside them all.
        /// </summary>
        private double MaximumAreaAt(Coordinate c)
        {
            return mRegions.Concat(mZones).Where(r => r.Covers(c)).Select(r => r.MaximumArea).DefaultIfEmpty(double.PositiveInfinity).Min();
        }

        /// <summary>
        /// The side of the lattice triangles that hold 1 / cFill of the given area.
        /// </summary>
        private static double Spacing(double maximumArea) => Math.Sqrt(4.0 * maximumArea / (cFill * Math.Sqrt(3.0)));

        private static bool IsNear(KdTree<object> points, Coordinate c, double distance)
        {
            var box = new Envelope(c.X - distance, c.X + distance, c.Y - distance, c.Y + distance);
            return points.Query(box).Any(n => n.Coordinate.Distance(c) < distance);
        }

        private bool IsNearLine(Coordinate c, double distance)
        {
            var box = new Envelope(c.X - distance, c.X + distance, c.Y - distance, c.Y + distance);
            return mSegmentIndex.Query(box).Any(s => s.Distance(c) < distance);
        }

        /// <summary>
        /// c lies within the circle on a kept line's segment as diameter.
        /// </summary>
        private bool Encroaches(Coordinate c)
        {
            var box = new Envelope(c.X - mLongestSegment / 2, c.X + mLongestSegment / 2, c.Y - mLongestSegment / 2, c.Y + mLongestSegment / 2);
            return mSegmentIndex.Query(box).Any(s => s.MidPoint.Distance(c) < s.Length / 2);
        }

        private static double ShortestSide(Coordinate[] c) => Math.Min(c[0].Distance(c[1]), Math.Min(c[1].Distance(c[2]), c[2].Distance(c[0])));

        /// <summary>
        /// In degrees.
        /// </summary>
        private static double SmallestAngle(Coordinate[] c)
        {
            double smallest = 180.0;
            for (int i = 0; i < 3; i++)
                smallest = Math.Min(smallest, NetTopologySuite.Algorithm.AngleUtility.ToDegrees(
                    NetTopologySuite.Algorithm.AngleUtility.AngleBetween(c[(i + 1) % 3], c[i], c[(i + 2) % 3])));
            return smallest;
        }

        private Geometry Node(Func<Geometry> overlay)
        {
            try
            {
                return overlay();
            }
            catch (TopologyException e)
            {
                throw new IXRARIXException("The mesher could not join the areas and lines: " + e.Message, e);
            }
        }

        private Polygon ToPolygon(IPolygon3D outline, IEnumerable<IPolygon3D> holes)
        {
            return mFactory.CreatePolygon(ToRing(outline), holes.Where(h => h.IsWellDefined).Select(ToRing).ToArray());
        }

        private LinearRing ToRing(IPolygon3D polygon)
        {
            var c = polygon.CornerPoints.Select(ToPlan).ToList();
            c.Add(c[0].Copy());
            return mFactory.CreateLinearRing(c.ToArray());
        }

        private Coordinate ToPlan(IPoint3D p) => new Coordinate(Get(p, (mVertical + 1) % 3), Get(p, (mVertical + 2) % 3));

        private static double Get(IPoint3D p, int axis) => axis == 0 ? p.X : axis == 1 ? p.Y : p.Z;

        private void Report(string message, double fraction)
        {
            ProgressReporter?.ReportProgress(message, fraction);
        }
    }
}
