using System;
using IXRARIX.Core.Geometry;

namespace IXRARIX.Core.Interfaces
{
    /// <summary>
    /// Points along segments, and how segments and their infinite lines meet. Tolerances are
    /// distances.
    /// </summary>
    public static class ILine3DExtensions
    {
        public static Point3D PointAtRatio(this ILine3D line, double ratio)
        {
            IPoint3D s = line.StartPoint, e = line.EndPoint;
            return new Point3D(s.X + ratio * (e.X - s.X), s.Y + ratio * (e.Y - s.Y), s.Z + ratio * (e.Z - s.Z));
        }

        public static Point3D MidPoint(this ILine3D line) => line.PointAtRatio(0.5);

        /// <summary>
        /// Where the foot of pt on the line lies: 0 at the start, 1 at the end; with clamp it is
        /// kept within 0..1. A segment of no length gives 0.
        /// </summary>
        public static double RatioFromStart(this ILine3D line, IPoint3D pt, bool clamp)
        {
            var d = Direction(line);
            double lengthSquared = Dot(d, d);
            if (lengthSquared == 0.0)
            {
                return 0.0;
            }
            double ratio = Dot(Between(line.StartPoint, pt), d) / lengthSquared;
            return clamp ? Math.Clamp(ratio, 0.0, 1.0) : ratio;
        }

        /// <summary>
        /// pt lies on the segment within tolerance; without includeEnds a point within tolerance
        /// of either end is not on it.
        /// </summary>
        public static bool IsOnSegment(this ILine3D line, IPoint3D pt, bool includeEnds, double tolerance = IPoint3DExtensions.Tolerance)
        {
            bool atEnd = pt.IsClose(line.StartPoint, tolerance) || pt.IsClose(line.EndPoint, tolerance);
            if (atEnd)
            {
                return includeEnds;
            }
            double length = line.StartPoint.DistanceTo(line.EndPoint);
            if (length == 0.0)
            {
                return false;
            }
            double along = line.RatioFromStart(pt, false) * length;
            return along >= -tolerance && along <= length + tolerance && line.PointAtRatio(along / length).IsClose(pt, tolerance);
        }

        /// <summary>
        /// The crossing of the two infinite lines, or null when they are parallel or pass further
        /// than tolerance apart. Lines that miss each other within tolerance give the middle of
        /// their nearest points.
        /// </summary>
        public static IPoint3D InfiniteIntersection(this ILine3D a, ILine3D b, double tolerance)
        {
            if (!Nearest(a, b, out double s, out double t))
            {
                return null;
            }
            Point3D p = a.PointAtRatio(s), q = b.PointAtRatio(t);
            if (!p.IsClose(q, tolerance))
            {
                return null;
            }
            return new Point3D((p.X + q.X) / 2, (p.Y + q.Y) / 2, (p.Z + q.Z) / 2);
        }

        /// <summary>
        /// Overlap when the segments lie on one line and share a length; Intersect when they
        /// share one point (crossing, touching, or meeting end to end).
        /// </summary>
        public static SegmentRelation SegmentCompare(this ILine3D a, ILine3D b)
        {
            const double tol = IPoint3DExtensions.Tolerance;
            double lengthA = a.StartPoint.DistanceTo(a.EndPoint), lengthB = b.StartPoint.DistanceTo(b.EndPoint);
            if (lengthA <= tol || lengthB <= tol)
            {
                bool touches = lengthA <= tol ? b.IsOnSegment(a.StartPoint, true) : a.IsOnSegment(b.StartPoint, true);
                return touches ? SegmentRelation.Intersect : SegmentRelation.Disjoint;
            }
            if (!Nearest(a, b, out double s, out double t))
            {
                // Parallel: the segments share points only if b lies on a's line.
                if (a.PointAtRatio(a.RatioFromStart(b.StartPoint, false)).DistanceTo(b.StartPoint) > tol)
                {
                    return SegmentRelation.Disjoint;
                }
                double b0 = a.RatioFromStart(b.StartPoint, false) * lengthA, b1 = a.RatioFromStart(b.EndPoint, false) * lengthA;
                double shared = Math.Min(lengthA, Math.Max(b0, b1)) - Math.Max(0.0, Math.Min(b0, b1));
                return shared > tol ? SegmentRelation.Overlap : shared >= -tol ? SegmentRelation.Intersect : SegmentRelation.Disjoint;
            }
            bool within = s * lengthA >= -tol && s * lengthA <= lengthA + tol && t * lengthB >= -tol && t * lengthB <= lengthB + tol;
            return within && a.PointAtRatio(s).IsClose(b.PointAtRatio(t), tol) ? SegmentRelation.Intersect : SegmentRelation.Disjoint;
        }

        public static bool IsOverlapping(this ILine3D a, ILine3D b) => a.SegmentCompare(b) == SegmentRelation.Overlap;

        //----------------------------------------------------------------------------------------

        /// <summary>
        /// The ratios along a and b of the nearest points of the two infinite lines; false when
        /// the lines are parallel.
        /// </summary>
        private static bool Nearest(ILine3D a, ILine3D b, out double s, out double t)
        {
            double[] d1 = Direction(a), d2 = Direction(b), w = Between(b.StartPoint, a.StartPoint);
            double aa = Dot(d1, d1), ab = Dot(d1, d2), bb = Dot(d2, d2), aw = Dot(d1, w), bw = Dot(d2, w);
            double denominator = aa * bb - ab * ab;
            s = t = 0.0;
            if (denominator <= 1e-12 * aa * bb)
            {
                return false;
            }
            s = (ab * bw - bb * aw) / denominator;
            t = (aa * bw - ab * aw) / denominator;
            return true;
        }

        private static double[] Direction(ILine3D line) => Between(line.StartPoint, line.EndPoint);

        private static double[] Between(IPoint3D from, IPoint3D to) => new[] { to.X - from.X, to.Y - from.Y, to.Z - from.Z };

        private static double Dot(double[] u, double[] v) => u[0] * v[0] + u[1] * v[1] + u[2] * v[2];
    }
}
