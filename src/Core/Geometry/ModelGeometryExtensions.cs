using System;
using System.Linq;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Geometry
{
    /// <summary>
    /// Plan (X, Y) measures of polygons that the model and its mesh regions need.
    /// </summary>
    public static class ModelGeometryExtensions
    {
        /// <summary>
        /// The enclosed area in plan, whatever the corner order.
        /// </summary>
        public static double PlanArea(this IPolygon3D polygon)
        {
            var p = polygon.CornerPoints.ToList();
            double twice = 0.0;
            for (int i = 0; i < p.Count; i++)
            {
                IPoint3D a = p[i], b = p[(i + 1) % p.Count];
                twice += a.X * b.Y - b.X * a.Y;
            }
            return Math.Abs(twice) / 2.0;
        }

        /// <summary>
        /// Whether pt lies inside polygon in plan; a point within tolerance of a side is on the
        /// boundary, and counts as inside only when includeOnBoundary.
        /// </summary>
        public static bool Contains(this IPolygon3D polygon, IPoint3D pt, bool includeOnBoundary, double tolerance, out bool onBoundary)
        {
            var p = polygon.CornerPoints.ToList();
            onBoundary = false;
            bool inside = false;
            for (int i = 0, j = p.Count - 1; i < p.Count; j = i++)
            {
                IPoint3D a = p[j], b = p[i];
                if (DistanceToSegment(pt, a, b) <= tolerance)
                    onBoundary = true;
                if ((b.Y > pt.Y) != (a.Y > pt.Y) && pt.X < (a.X - b.X) * (pt.Y - b.Y) / (a.Y - b.Y) + b.X)
                    inside = !inside;
            }
            return onBoundary ? includeOnBoundary : inside;
        }

        private static double DistanceToSegment(IPoint3D pt, IPoint3D a, IPoint3D b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y, lengthSquared = dx * dx + dy * dy;
            double t = lengthSquared == 0.0 ? 0.0 : Math.Clamp(((pt.X - a.X) * dx + (pt.Y - a.Y) * dy) / lengthSquared, 0.0, 1.0);
            double ex = a.X + t * dx - pt.X, ey = a.Y + t * dy - pt.Y;
            return Math.Sqrt(ex * ex + ey * ey);
        }
    }
}
