using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Mesher
{
    /// <summary>
    /// A corner of mesh elements. Each place in a mesh has one node, shared by the elements there.
    /// </summary>
    public class MeshNode : IPoint3D
    {
        public MeshNode(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }
    }
}
