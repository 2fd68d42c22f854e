using IXRARIX.Core.Interfaces;

namespace IXRARIX.VisualPlate.Data.Structure
{
    /// <summary>
    /// An end point of beams and walls; the members that end at it observe it.
    /// </summary>
    public class Node : PlanPoint, IMutablePoint2D, Core.Engineering.MemberMesh.INode
    {
        public Node()
            : base("node")
        {
        }

        public Node(IPoint3D location, string name)
            : base(name, location)
        {
        }

        public Node(double x, double y, string name)
            : base(x, y, name)
        {
        }

        public Node(Node toCopy)
            : base(toCopy)
        {
        }

        protected override string Kind => nameof(Node);

        /// <summary>
        /// Moves the node to location.
        /// </summary>
        public void Set(IPoint3D location)
        {
            CheckID();
            mX = location.X;
            mY = location.Y;
            mZ = location.Z;
        }

        IMutablePoint2D IMutablePoint2D.Clone() => new Node(this);

        /// <summary>
        /// The analysis node here, without support.
        /// </summary>
        internal FEA.Model.Node ToFEA() => new FEA.Model.Node(Name, this, false);
    }
}
