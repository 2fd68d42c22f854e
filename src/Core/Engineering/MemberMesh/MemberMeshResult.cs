using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Pipeline;

namespace IXRARIX.Core.Engineering.MemberMesh
{
    /// <summary>
    /// The member mesh: for each member (by ID), the ratios along it where it is divided, and how
    /// the meshing task ended.
    /// </summary>
    public class MemberMeshResult
    {
        private readonly IReadOnlyDictionary<int, IReadOnlyList<double>> mRatios;

        public MemberMeshResult(TaskInfo taskInfo, IReadOnlyDictionary<int, IReadOnlyList<double>> ratios)
        {
            TaskInfo = taskInfo;
            mRatios = ratios;
        }

        public TaskInfo TaskInfo { get; }

        /// <summary>
        /// The ratios of a member, null for a member the mesh does not know.
        /// </summary>
        public IReadOnlyList<double> Results(int memberID)
        {
            return mRatios.TryGetValue(memberID, out var ratios) ? ratios : null;
        }

        /// <summary>
        /// The members divided at node.
        /// </summary>
        public IEnumerable<T> MembersAt<T>(INode node, IEnumerable<T> members, double tolerance) where T : IMember
        {
            return members.Where(m => Results(m.ID)?.Any(r => new Geometry.Point3D(
                m.Node1.X + r * (m.Node2.X - m.Node1.X), m.Node1.Y + r * (m.Node2.Y - m.Node1.Y), m.Node1.Z + r * (m.Node2.Z - m.Node1.Z)).IsClose(node, tolerance)) == true);
        }
    }
}
