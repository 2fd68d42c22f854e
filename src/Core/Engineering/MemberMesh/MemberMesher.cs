using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Pipeline;

namespace IXRARIX.Core.Engineering.MemberMesh
{
    /// <summary>
    /// Divides the members (beams and walls) where the plate mesh has nodes on them, so that the
    /// members and the plates share those nodes.
    /// </summary>
    public static class MemberMesher
    {
        //--------------------------------------------------------------------------
        /// <summary>
        /// For each member, the ratios (0 at Node1, 1 at Node2, ends left out, ascending, one for
        /// each place) where a mesh node lies on it within tolerance and, when it connects crossings,
        /// where another member crosses it. A member of no length has no ratios.
        /// </summary>
        public static MemberMeshResult Run(IEnumerable<IMember> members, IEnumerable<IPoint3D> meshNodes, double tolerance)
        {
            var all = members.ToList();
            var nodes = meshNodes.ToList();
            var ratios = new Dictionary<int, IReadOnlyList<double>>();
            foreach (var member in all)
            {
                var line = new Line3D(member.Node1, member.Node2);
                if (line.Length <= tolerance)
                    continue;
                var points = nodes.Where(n => line.IsOnSegment(n, false, tolerance));
                if (member.ConnectCrossings)
                {
                    points = points.Concat(all.Where(o => o != member)
                        .Select(o => new Line3D(o.Node1, o.Node2))
                        .Select(o => Crossing(line, o, tolerance))
                        .Where(at => at != null));
                }
                var distinct = new List<double>();
                foreach (double r in points.Select(p => line.RatioFromStart(p, true)).OrderBy(r => r))
                {
                    if (distinct.Count == 0 || (r - distinct[distinct.Count - 1]) * line.Length > tolerance)
                        distinct.Add(r);
                }
                ratios[member.ID] = distinct;
            }
            return new MemberMeshResult(TaskInfo.Default, ratios);
        }

        /// <summary>
        /// Where other crosses line within both (the ends of line left out); null when it does not.
        /// </summary>
        private static IPoint3D Crossing(Line3D line, Line3D other, double tolerance)
        {
            IPoint3D at = line.InfiniteIntersection(other, tolerance);
            return at != null && line.IsOnSegment(at, false, tolerance) && other.IsOnSegment(at, true, tolerance) ? at : null;
        }
    }
}
