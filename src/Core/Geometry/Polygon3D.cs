using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Geometry
{
    /// <summary>
    /// A plane polygon holding its own copies of the corners. Normal, area and centroid are
    /// worked out when the corners are set, reversed, or when AddCorner is told the last corner
    /// has come.
    /// </summary>
    public class Polygon3D : IPolygon3D
    {
        private readonly List<Point3D> mCorners = new List<Point3D>();
        private Vector3D mNormal = new Vector3D(0.0, 0.0, 0.0);
        private double mArea;
        private Point3D mCentroid = new Point3D();

        public Polygon3D()
        {
        }

        public Polygon3D(IEnumerable<IPoint3D> corners)
        {
            mCorners.AddRange(corners.Select(c => new Point3D(c)));
            Update();
        }

        /// <summary>
        /// The outline traced by the arcs in turn, each curved arc cut into segmentsPerArc
        /// chords. A corner within mergeTolerance of the corner before it (or, at the end, of the
        /// first corner) is left out. The end of the last arc is added only with addEndPoint.
        /// </summary>
        public Polygon3D(IEnumerable<IArc2D> arcs, int segmentsPerArc, double mergeTolerance, bool addEndPoint)
        {
            var points = arcs.SelectMany(a => Arc2D.Divide(a, segmentsPerArc)).ToList();
            if (addEndPoint && arcs.Any())
            {
                points.Add(new Point3D(arcs.Last().EndPoint.X, arcs.Last().EndPoint.Y));
            }
            foreach (var p in points)
            {
                if (mCorners.Count == 0 || !p.IsClose(mCorners[mCorners.Count - 1], mergeTolerance))
                {
                    mCorners.Add(p);
                }
            }
            if (mCorners.Count > 1 && mCorners[mCorners.Count - 1].IsClose(mCorners[0], mergeTolerance))
            {
                mCorners.RemoveAt(mCorners.Count - 1);
            }
            Update();
        }

        /// <summary>
        /// The polygon of the corners, or null when they do not enclose an area.
        /// </summary>
        public static Polygon3D TryConstructPolygon3D(IEnumerable<IPoint3D> corners)
        {
            var polygon = new Polygon3D(corners);
            return polygon.IsWellDefined ? polygon : null;
        }

        //----------------------------------------------------------------------------------------
        // Corners

        public IEnumerable<IPoint3D> CornerPoints => mCorners;

        public int CornerCount => mCorners.Count;

        public IPoint3D Corner(int index) => mCorners[index];

        public IEnumerable<ILine3D> Sides => mCorners.Select((c, i) => new Line3D(c, mCorners[(i + 1) % mCorners.Count]));

        public void AddCorner(IPoint3D corner, bool lastCorner)
        {
            mCorners.Add(new Point3D(corner));
            if (lastCorner)
            {
                Update();
            }
        }

        public void ReverseCorners()
        {
            mCorners.Reverse();
            Update();
        }

        //----------------------------------------------------------------------------------------
        // Properties of the shape

        /// <summary>
        /// Unit normal, by the right-hand rule on the corner order; zero when there is no area.
        /// </summary>
        public IVector3D Normal => mNormal;

        /// <summary>
        /// The centre of the area; the mean of the corners when there is none.
        /// </summary>
        public IPoint3D Centroid => mCentroid;

        public double Perimeter => Sides.Sum(s => s.Length);

        public bool IsWellDefined => mCorners.Count >= 3 && mArea > 1e-10 * Perimeter * Perimeter;

        public bool HasClockwiseOrdering => mNormal.Z < 0.0;

        public bool Overlaps(IPolygon3D other) => Polygon3DClipper.Default.Intersect(this, other, out _);

        internal double Area => mArea;

        private void Update()
        {
            int n = mCorners.Count;
            // Newell's method: twice the area vector, whose Z is twice the signed area in XY.
            var normal = new Vector3D(0.0, 0.0, 0.0);
            for (int i = 0; i < n; i++)
            {
                Point3D a = mCorners[i], b = mCorners[(i + 1) % n];
                normal.X += (a.Y - b.Y) * (a.Z + b.Z);
                normal.Y += (a.Z - b.Z) * (a.X + b.X);
                normal.Z += (a.X - b.X) * (a.Y + b.Y);
            }
            mArea = Math.Sqrt(normal.Dot(normal)) / 2.0;
            normal.Normalize();
            mNormal = normal;

            // Fan of triangles from the first corner, each weighted by its area along the normal.
            double x = 0.0, y = 0.0, z = 0.0, weight = 0.0;
            for (int i = 1; i + 1 < n; i++)
            {
                Point3D a = mCorners[0], b = mCorners[i], c = mCorners[i + 1];
                double w = new Vector3D(a, b).Cross(new Vector3D(a, c)).Dot(mNormal);
                x += w * (a.X + b.X + c.X);
                y += w * (a.Y + b.Y + c.Y);
                z += w * (a.Z + b.Z + c.Z);
                weight += 3.0 * w;
            }
            mCentroid = mArea > 0.0 && weight != 0.0 ? new Point3D(x / weight, y / weight, z / weight)
                : n == 0 ? new Point3D() : new Point3D(mCorners.Average(c => c.X), mCorners.Average(c => c.Y), mCorners.Average(c => c.Z));
        }
    }
}
