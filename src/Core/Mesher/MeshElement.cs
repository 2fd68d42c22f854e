using System.Collections.Generic;

namespace IXRARIX.Core.Mesher
{
    /// <summary>
    /// A mesh element: its corner nodes, anticlockwise in plan.
    /// </summary>
    public class MeshElement
    {
        private readonly MeshNode[] mCorners;

        public MeshElement(params MeshNode[] corners)
        {
            mCorners = corners;
        }

        public IEnumerable<MeshNode> CornerPoints => mCorners;
    }
}
