using System.IO;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Interfaces;
using IXRARIX.Data;
using IXRARIX.VisualPlate.Data.Structure.Model;

namespace IXRARIX.VisualPlate.Data.Loads
{
    /// <summary>
    /// A load of a service case (its Parent) on one object of the model. It goes with its case and
    /// with its object when either is deleted.
    /// </summary>
    public abstract class Load : BaseData
    {
        private LoadCase mParent;

        protected Load(string name)
            : base(name)
        {
        }

        protected Load(Load toCopy)
            : base(toCopy)
        {
            mParent = toCopy.mParent;
        }

        /// <summary>
        /// The load case holding the load; a copy (template) keeps its original's.
        /// </summary>
        public LoadCase Parent => mParent;

        /// <summary>
        /// The model object the load is on, null for none.
        /// </summary>
        protected abstract BaseData LoadedObject { get; }

        /// <summary>
        /// Why the load cannot be on model: its object is not in it; null when it can.
        /// </summary>
        public virtual string MissingObject(IReadonlyModel model) => null;

        //--------------------------------------------------------------------------
        /// <summary>
        /// The case takes the load: deleting the case (or the load's object) deletes the load.
        /// </summary>
        internal void Join(LoadCase parent)
        {
            mParent = parent;
            parent.ChangeEvent += OnReferenceNotification;
            if (LoadedObject != null)
                LoadedObject.ChangeEvent += OnReferenceNotification;
        }

        public override void PrivateProjectDelete()
        {
            base.PrivateProjectDelete();
            if (mParent != null)
                mParent.ChangeEvent -= OnReferenceNotification;
            if (LoadedObject != null)
                LoadedObject.ChangeEvent -= OnReferenceNotification;
        }
    }

    /// <summary>
    /// A load given by its components out of the plate's plane: a force along Z and moments about
    /// X and Y (a point load, or a line load per length).
    /// </summary>
    public abstract class ComponentLoad : Load
    {
        private const int cVersion = 20240601;

        private double mFz, mMx, mMy;

        protected ComponentLoad(string name, double fz, double mx, double my)
            : base(name)
        {
            mFz = fz;
            mMx = mx;
            mMy = my;
        }

        protected ComponentLoad(ComponentLoad toCopy)
            : base(toCopy)
        {
            mFz = toCopy.mFz;
            mMx = toCopy.mMx;
            mMy = toCopy.mMy;
        }

        public double Fz
        {
            get { return mFz; }
            set { CheckID(); mFz = value; }
        }

        public double Mx
        {
            get { return mMx; }
            set { CheckID(); mMx = value; }
        }

        public double My
        {
            get { return mMy; }
            set { CheckID(); mMy = value; }
        }

        /// <summary>
        /// The component along dof: Fz for DZ, Mx for RX, My for RY, zero for the others.
        /// </summary>
        public double Component(GlobalDOF dof)
        {
            switch (dof)
            {
                case GlobalDOF.DZ: return mFz;
                case GlobalDOF.RX: return mMx;
                case GlobalDOF.RY: return mMy;
                default: return 0.0;
            }
        }

        protected static readonly GlobalDOF[] Directions = { GlobalDOF.DZ, GlobalDOF.RX, GlobalDOF.RY };

        public override string IsValid()
        {
            if (mFz == 0.0 && mMx == 0.0 && mMy == 0.0)
                return "A load needs a force or a moment.";
            return base.IsValid();
        }

        public override void PrivateProjectAssignment(IBaseData data)
        {
            base.PrivateProjectAssignment(data);
            if (data is ComponentLoad load)
            {
                mFz = load.mFz;
                mMx = load.mMx;
                mMy = load.mMy;
            }
        }

        public override void Write(BinaryWriter stream)
        {
            stream.Write(cVersion);
            base.Write(stream);
            stream.Write(mFz);
            stream.Write(mMx);
            stream.Write(mMy);
            stream.Write(cVersion);
        }

        public override void Read(BinaryReader stream, IReadReference project)
        {
            int version = stream.CheckVersion(nameof(ComponentLoad), cVersion);
            base.Read(stream, project);
            mFz = stream.ReadDouble();
            mMx = stream.ReadDouble();
            mMy = stream.ReadDouble();
            stream.DoubleCheckVersion(version);
        }
    }
}
