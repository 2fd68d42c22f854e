using System.IO;
using IXRARIX.Core.Interfaces;
using IXRARIX.Data;

namespace IXRARIX.VisualPlate.Data.Structure
{
    /// <summary>
    /// An end point of beams and walls; the members that end at it observe it.
    /// </summary>
    public class Node : StructureObject, IMutablePoint2D, Core.Engineering.MemberMesh.INode
    {
        private double mX;
        private double mY;
        private double mZ;

        public Node()
            : base("node")
        {
        }

        public Node(IPoint3D location, string name)
            : base(name)
        {
            mX = location.X;
            mY = location.Y;
            mZ = location.Z;
        }

        public Node(double x, double y, string name)
            : base(name)
        {
            mX = x;
            mY = y;
        }

        public Node(Node toCopy)
            : base(toCopy)
        {
            mX = toCopy.mX;
            mY = toCopy.mY;
            mZ = toCopy.mZ;
        }

        public double X
        {
            get { return mX; }
            set
            {
                CheckID();
                mX = value;
            }
        }

        public double Y
        {
            get { return mY; }
            set
            {
                CheckID();
                mY = value;
            }
        }

        public double Z => mZ;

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

        public override string IsValid()
        {
            return this.IsUndefined() ? "Node " + Name + " has an undefined location." : null;
        }

        public override void PrivateProjectAssignment(IBaseData data)
        {
            base.PrivateProjectAssignment(data);
            var node = (Node)data;
            mX = node.mX;
            mY = node.mY;
            mZ = node.mZ;
        }

        private const int cVersion = 20170622;

        public override void Write(BinaryWriter stream)
        {
            stream.Write(cVersion);
            base.Write(stream);
            stream.Write(mX);
            stream.Write(mY);
            stream.Write(mZ);
            stream.Write(cVersion);
        }

        public override void Read(BinaryReader stream, IReadReference project)
        {
            int version = stream.CheckVersion(nameof(Node), cVersion);
            base.Read(stream, project);
            mX = stream.ReadDouble();
            mY = stream.ReadDouble();
            mZ = stream.ReadDouble();
            stream.DoubleCheckVersion(version);
        }
    }
}
