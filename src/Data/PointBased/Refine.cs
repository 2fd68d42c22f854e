using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Mesher;
using IXRARIX.Data.TwoD;

namespace IXRARIX.Data.PointBased
{
    /// <summary>
    /// Turns points that carry a mesh refinement into the points the mesher keeps as nodes, each
    /// with its refinement zone.
    /// </summary>
    public static class Refine
    {
        //--------------------------------------------------------------------------
        /// <summary>
        /// Points at one place (a load point on a support) become one, with the finest of their
        /// refinements. A point's zone is its refinement outline offset by two sides of a refined
        /// element, so that a ring of refined elements surrounds it; a point without a valid
        /// refinement has no zone.
        /// </summary>
        public static IEnumerable<RefinedPoint> Work(IEnumerable<IRefine> points)
        {
            var merged = new List<MergedPoint>();
            foreach (var p in points)
            {
                double area = p.Refinement != null && p.Refinement.IsValid() == null ? p.Refinement.MaximumElementArea : double.PositiveInfinity;
                int i = merged.FindIndex(m => m.Point.IsSamePosition(p));
                if (i < 0)
                    merged.Add(new MergedPoint(p, area));
                else if (area < merged[i].Area)
                    merged[i] = new MergedPoint(p, area);
            }
            return merged.Select(m => double.IsInfinity(m.Area)
                ? new RefinedPoint(m.Point, null, 0.0)
                : new RefinedPoint(m.Point, m.Point.OutlineWithOffset(2.0 * Math.Sqrt(4.0 * m.Area / Math.Sqrt(3.0))), m.Area));
        }

        /// <summary>
        /// The point kept for one place, with the finest refinement area there (infinite for none).
        /// </summary>
        private class MergedPoint
        {
            public readonly IRefine Point;
            public readonly double Area;

            public MergedPoint(IRefine point, double area)
            {
                Point = point;
                Area = area;
            }
        }
    }
}
