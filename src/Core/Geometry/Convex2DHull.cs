using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Geometry
{
    /// <summary>
    /// The convex hull of points in the XY plane (Andrew's monotone chain).
    /// </summary>
    public class Convex2DHull
    {
        private readonly List<HullPoint> mPoints = new List<HullPoint>();

        /// <summary>
        /// A point of the plane; points of the same X and Y are equal.
        /// </summary>
        private class HullPoint
        {
            public readonly double X;
            public readonly double Y;

            public HullPoint(double x, double y)
            {
                X = x;
                Y = y;
            }

            public override bool Equals(object obj) => obj is HullPoint p && X.Equals(p.X) && Y.Equals(p.Y);

            public override int GetHashCode() => System.HashCode.Combine(X, Y);
        }

        public void AddPoint(double x, double y)
        {
            mPoints.Add(new HullPoint(x, y));
        }

        /// <summary>
        /// The hull anticlockwise without corners on its sides, or null when the points do not
        /// enclose an area (fewer than three, or all on one line).
        /// </summary>
        public Polygon3D TryGetHull()
        {
            var sorted = mPoints.Distinct().OrderBy(p => p.X).ThenBy(p => p.Y).ToList();
            if (sorted.Count < 3)
            {
                return null;
            }
            var hull = new List<HullPoint>();
            // Lower chain left to right, then upper chain right to left; each drops corners that
            // do not turn left.
            for (int pass = 0; pass < 2; pass++)
            {
                int start = hull.Count;
                foreach (var p in pass == 0 ? sorted : Enumerable.Reverse(sorted))
                {
                    while (hull.Count >= start + 2 && Turn(hull[hull.Count - 2], hull[hull.Count - 1], p) <= 0.0)
                    {
                        hull.RemoveAt(hull.Count - 1);
                    }
                    hull.Add(p);
                }
                hull.RemoveAt(hull.Count - 1);
            }
            return Polygon3D.TryConstructPolygon3D(hull.Select(p => (IPoint3D)new Point3D(p.X, p.Y)));
        }

        private static double Turn(HullPoint o, HullPoint a, HullPoint b)
        {
            return (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
        }
    }
}
