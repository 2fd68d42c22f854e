using System.IO;
using IXRARIX.Core.Interfaces;
using IXRARIX.Data;

namespace IXRARIX.VisualPlate.Data.Structure
{
    /// <summary>
    /// The base of the model's points (nodes and vertices): the location, its copy, check and save/load.
    /// </summary>
    public abstract class PlanPoint : StructureObject, IPoint3D
    {
        protected double mX;
        protected double mY;
        protected double mZ;

        protected PlanPoint(string name)
            : base(name)
        {
        }

        protected PlanPoint(string name, IPoint3D location)
            : base(name)
        {
            mX = location.X;
            mY = location.Y;
            mZ = location.Z;
        }

        protected PlanPoint(double x, double y, string name)
            : base(name)
        {
            mX = x;
            mY = y;
        }

        protected PlanPoint(PlanPoint toCopy)
            : base(toCopy)
        {
            mX = toCopy.mX;
            mY = toCopy.mY;
            mZ = toCopy.mZ;
        }

        /// <summary>
        /// What the point is called in messages and in the version stamp check ("Node", "Vertex").
        /// </summary>
        protected abstract string Kind { get; }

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

        public override string IsValid()
        {
            return this.IsUndefined() ? Kind + " " + Name + " has an undefined location." : null;
        }

        public override void PrivateProjectAssignment(IBaseData data)
        {
            base.PrivateProjectAssignment(data);
            var point = (PlanPoint)data;
            mX = point.mX;
            mY = point.mY;
            mZ = point.mZ;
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
            int version = stream.CheckVersion(Kind, cVersion);
            base.Read(stream, project);
            mX = stream.ReadDouble();
            mY = stream.ReadDouble();
            mZ = stream.ReadDouble();
            stream.DoubleCheckVersion(version);
        }
    }
}
