using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Mesher
{
    /// <summary>
    /// Binds overlapping areas into regions of one thickness and material, less the holes. Areas
    /// of the same thickness and material are united; where areas of different ones overlap, the
    /// overlap goes to the one listed first.
    /// </summary>
    public class AreaBinder
    {
        private readonly bool mKeepCollinearCorners;

        /// <param name="keepCollinearCorners">corners on a straight side stay region corners (the
        /// mesher keeps a node there)</param>
        public AreaBinder(bool keepCollinearCorners)
        {
            mKeepCollinearCorners = keepCollinearCorners;
        }

        /// <summary>
        /// shapes: outline, area ID, area name, thickness, material. False when nothing is left.
        /// </summary>
        public bool Bind(List<Tuple<IPolygon3D, int, string, double, IMeshMaterial>> shapes, List<IPolygon3D> holes, out List<MeshArea> boundaries)
        {
            boundaries = new List<MeshArea>();
            var taken = new List<IPolygon3D>(holes);
            var groups = shapes.GroupBy(s => Tuple.Create(s.Item4, s.Item5));
            foreach (var group in groups)
            {
                var outlines = group.Select(s => s.Item1).Where(p => p.IsWellDefined).ToList();
                foreach (var piece in Polygon3DClipper.Default.Subtract(outlines, taken) ?? new List<Tuple<Polygon3D, List<Polygon3D>>>())
                {
                    var region = new MeshArea(mKeepCollinearCorners ? piece.Item1 : Simplify(piece.Item1), group.Key.Item1, group.Key.Item2);
                    piece.Item2.ForEach(region.AddTrustWorthyHole);
                    boundaries.Add(region);
                }
                taken.AddRange(outlines);
            }
            return boundaries.Count > 0;
        }

        /// <summary>
        /// The outline without the corners that lie on the straight line of their neighbours.
        /// </summary>
        private static IPolygon3D Simplify(Polygon3D outline)
        {
            var c = outline.CornerPoints.ToList();
            return new Polygon3D(c.Where((p, i) => !new Line3D(c[(i + c.Count - 1) % c.Count], c[(i + 1) % c.Count]).IsOnSegment(p, false)));
        }
    }
}
