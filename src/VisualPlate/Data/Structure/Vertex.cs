using System.IO;
using IXRARIX.Core.Interfaces;
using IXRARIX.Data;

namespace IXRARIX.VisualPlate.Data.Structure
{
    /// <summary>
    /// A corner of the areas (slabs and holes); the areas that use it observe it. Areas that touch share their vertices.
    /// </summary>
    public class Vertex : StructureObject, IMutablePoint2D, IXRARIX.Data.TwoD.IVertex
    {
        private double mX;
        private double mY;
        private double mZ;

        public Vertex()
            : base("vertex")
        {
        }

        public Vertex(string name, IPoint3D location)
            : base(name)
        {
            mX = location.X;
            mY = location.Y;
            mZ = location.Z;
        }

        public Vertex(double x, double y, string name)
            : base(name)
        {
            mX = x;
            mY = y;
        }

        public Vertex(Vertex toCopy)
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

        public IMutablePoint2D Clone() => new Vertex(this);

        public override string IsValid()
        {
            return this.IsUndefined() ? "Vertex " + Name + " has an undefined location." : null;
        }

        public override void PrivateProjectAssignment(IBaseData data)
        {
            base.PrivateProjectAssignment(data);
            var node = (Vertex)data;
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
            int version = stream.CheckVersion(nameof(Vertex), cVersion);
            base.Read(stream, project);
            mX = stream.ReadDouble();
            mY = stream.ReadDouble();
            mZ = stream.ReadDouble();
            stream.DoubleCheckVersion(version);
        }
    }
}
