using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Data.TwoD
{
    /// <summary>
    /// Merges areas that overlap or touch into one: the selected areas, or all of them when none
    /// is selected (holes take no part). Each group merges into its first area, which takes the
    /// united outline as a user-drawn area; the others are removed. A gap the group encloses
    /// becomes a hole area, and the vertices no area uses any more are removed.
    /// </summary>
    public static class Merger
    {
        public static void Merge<TVertex, TArea>(IEnumerable<TVertex> vertices, IEnumerable<TArea> areas, double tolerance,
            Func<IPoint3D, IChange, IVertex> findOrCreateVertex, Action<IPolygon3D, IChange> addHole, IChange change)
            where TVertex : BaseData, IVertex
            where TArea : BaseData, IArea
        {
            var candidates = areas.Where(a => a.IsSelected && !a.IsHole).ToList();
            if (candidates.Count == 0)
                candidates = areas.Where(a => !a.IsHole).ToList();
            bool merged = false;
            foreach (var piece in Polygon3DClipper.Default.Subtract(candidates.Select(a => a.OutsideBoundary), Enumerable.Empty<IPolygon3D>()))
            {
                var outline = piece.Item1;
                var holes = piece.Item2;
                var group = candidates.Where(a => Within(a.OutsideBoundary.Corner(0), outline, holes, tolerance)).ToList();
                if (group.Count < 2)
                    continue;
                merged = true;
                var corners = outline.CornerPoints.Select(p => findOrCreateVertex(p, change)).ToList();
                if (change.ErrorMsg != null)
                    return;
                group[0].PrivateProjectModifyBoundary(corners);
                change.ErrorMsg = group[0].IsValid();
                if (change.ErrorMsg != null)
                    return;
                change.Modify(group[0]);
                foreach (var other in group.Skip(1))
                    change.Remove(other);
                foreach (var hole in holes)
                {
                    addHole(hole, change);
                    if (change.ErrorMsg != null)
                        return;
                }
            }
            if (!merged)
            {
                change.ErrorMsg = "No areas overlap or touch, so none were merged.";
                return;
            }
            foreach (var v in vertices.Where(v => !areas.Any(a => a.UsesVertex(v))).ToList())
                change.Remove(v);
        }

        private static bool Within(IPoint3D pt, IPolygon3D outline, IEnumerable<IPolygon3D> holes, double tolerance)
        {
            return outline.Contains(pt, true, tolerance, out _) && !holes.Any(h => h.Contains(pt, false, tolerance, out _));
        }
    }
}
