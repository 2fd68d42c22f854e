using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.FEA.Model
{
    /// <summary>
    /// The nodes, members, plates and springs of an analysis model.
    /// </summary>
    public class StructuralModel
    {
        private readonly double mNodeTolerance;
        private readonly List<Node> mNodes = new List<Node>();
        private readonly List<Plate> mPlates = new List<Plate>();
        private readonly List<Spring> mSprings = new List<Spring>();
        private readonly Dictionary<int, Member> mMembers = new Dictionary<int, Member>();

        /// <param name="nodeTolerance">the distance within which Find takes a node to be at a point</param>
        public StructuralModel(double nodeTolerance)
        {
            mNodeTolerance = nodeTolerance;
        }

        public IEnumerable<Node> Nodes => mNodes;
        public IEnumerable<Member> Members => mMembers.Values;
        public IEnumerable<Plate> Plates => mPlates;
        public IEnumerable<Spring> Springs => mSprings;

        public void Add(Node node) => mNodes.Add(node);
        public void Add(Member member) => mMembers.Add(member.ID, member);
        public void Add(Plate plate) => mPlates.Add(plate);
        public void Add(Spring spring) => mSprings.Add(spring);

        //--------------------------------------------------------------------------
        /// <summary>
        /// The first node within the node tolerance of a point, or null.
        /// </summary>
        public Node Find(IPoint3D point) => mNodes.FirstAt(point, mNodeTolerance);

        //--------------------------------------------------------------------------
        /// <summary>
        /// The node closest to a point (null in an empty model).
        /// </summary>
        public Node NearestNode(IPoint3D point) => mNodes.OrderBy(n => n.DistanceSquaredTo(point)).FirstOrDefault();

        public Member FindMember(int id) => mMembers.TryGetValue(id, out Member member) ? member : null;
    }
}
