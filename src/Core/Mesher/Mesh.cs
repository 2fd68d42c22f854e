using System.Collections.Generic;

namespace IXRARIX.Core.Mesher
{
    /// <summary>
    /// A mesh the mesher made. Once frozen it no longer changes, so that meshing results may share
    /// it.
    /// </summary>
    public class Mesh
    {
        private readonly List<MeshNode> mNodes;
        private readonly List<MeshElement> mElements;

        internal Mesh(List<MeshNode> nodes, List<MeshElement> elements)
        {
            mNodes = nodes;
            mElements = elements;
        }

        public IEnumerable<MeshNode> Nodes => mNodes;

        public IEnumerable<MeshElement> Elements => mElements;

        public bool IsFrozen { get; private set; }

        public void Freeze()
        {
            IsFrozen = true;
        }
    }
}
