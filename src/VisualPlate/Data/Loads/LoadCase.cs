using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Core.Interfaces;
using IXRARIX.Data;
using IXRARIX.Data.Load;

namespace IXRARIX.VisualPlate.Data.Loads
{
    /// <summary>
    /// Whether a service case loads the model with its own weight.
    /// </summary>
    public enum SelfWeightType
    {
        None,
        /// <summary>The weight acts down the vertical axis.</summary>
        Gravity
    }

    /// <summary>
    /// A case of loads that the views show one at a time: its point, line and area loads.
    /// </summary>
    public abstract class LoadCase : BaseData
    {
        private const int cVersion = 20240601;

        private readonly DataCollection<PointLoad> mNodeLoads = new DataCollection<PointLoad>();
        private readonly DataCollection<MemberLoad> mMemberLoads = new DataCollection<MemberLoad>();
        private readonly DataCollection<AreaLoad> mAreaLoads = new DataCollection<AreaLoad>();

        protected LoadCase(string name)
            : base(name)
        {
        }

        /// <summary>
        /// A copy of the case's settings, without its loads.
        /// </summary>
        protected LoadCase(LoadCase toCopy)
            : base(toCopy)
        {
        }

        public IEnumerable<PointLoad> NodeLoads => mNodeLoads;

        public IEnumerable<MemberLoad> MemberLoads => mMemberLoads;

        public IEnumerable<AreaLoad> AreaLoads => mAreaLoads;

        public IEnumerable<Load> Loads => mNodeLoads.Cast<Load>().Concat(mMemberLoads).Concat(mAreaLoads);

        public int LoadCount => mNodeLoads.Count + mMemberLoads.Count + mAreaLoads.Count;

        public bool IsEmpty => LoadCount == 0;

        /// <summary>
        /// Takes load into the case (and so into the project).
        /// </summary>
        internal void Add(Load load)
        {
            switch (load)
            {
                case PointLoad p: mNodeLoads.Add(p); break;
                case MemberLoad m: mMemberLoads.Add(m); break;
                case AreaLoad a: mAreaLoads.Add(a); break;
            }
            load.Join(this);
        }

        public override void Write(BinaryWriter stream)
        {
            stream.Write(cVersion);
            base.Write(stream);
            mNodeLoads.Write(stream);
            mMemberLoads.Write(stream);
            mAreaLoads.Write(stream);
            stream.Write(cVersion);
        }

        public override void Read(BinaryReader stream, IReadReference project)
        {
            int version = stream.CheckVersion(nameof(LoadCase), cVersion);
            base.Read(stream, project);
            mNodeLoads.Read(stream, project);
            mMemberLoads.Read(stream, project);
            mAreaLoads.Read(stream, project);
            foreach (Load load in Loads)
                load.Join(this);
            stream.DoubleCheckVersion(version);
        }
    }

    /// <summary>
    /// The loads of one kind (its LoadSource) that the factored combinations combine.
    /// </summary>
    public class ServiceCase : LoadCase
    {
        private const int cVersion = 20240601;

        private LoadSource mLoadSource;
        private SelfWeightType mSelfWeightType;
        private string mLoadPattern = string.Empty;
        private bool mIncludeInBuildingCodes = true;
        private bool mIncludeInAnalysis = true;

        public ServiceCase()
            : base("Service Case")
        {
        }

        /// <summary>
        /// A dead load case carries the self weight.
        /// </summary>
        public ServiceCase(string name, LoadSource source)
            : base(name)
        {
            mLoadSource = source;
            mSelfWeightType = source == LoadSource.Dead_Loads ? SelfWeightType.Gravity : SelfWeightType.None;
        }

        public ServiceCase(ServiceCase toCopy)
            : base(toCopy)
        {
            Assign(toCopy);
            Manager = toCopy.Manager;
        }

        /// <summary>
        /// The load manager holding the case; it places the case's area loads on the model.
        /// </summary>
        internal LoadManager Manager { get; set; }

        public LoadSource LoadSource
        {
            get { return mLoadSource; }
            set { CheckID(); mLoadSource = value; }
        }

        public SelfWeightType SelfWeightType
        {
            get { return mSelfWeightType; }
            set { CheckID(); mSelfWeightType = value; }
        }

        public string LoadPattern
        {
            get { return mLoadPattern; }
            set { CheckID(); mLoadPattern = value ?? string.Empty; }
        }

        public bool IncludeInBuildingCodes
        {
            get { return mIncludeInBuildingCodes; }
            set { CheckID(); mIncludeInBuildingCodes = value; }
        }

        public bool IncludeInAnalysis
        {
            get { return mIncludeInAnalysis; }
            set { CheckID(); mIncludeInAnalysis = value; }
        }

        /// <summary>
        /// The self-weight acceleration (in g) along axis: -1 along the vertical axis when the case
        /// carries the self weight, 0 otherwise.
        /// </summary>
        public double SelfWeightFactor(Cartesian axis, Cartesian vertical) =>
            mSelfWeightType == SelfWeightType.Gravity && axis == vertical ? -1.0 : 0.0;

        private void Assign(ServiceCase from)
        {
            mLoadSource = from.mLoadSource;
            mSelfWeightType = from.mSelfWeightType;
            mLoadPattern = from.mLoadPattern;
            mIncludeInBuildingCodes = from.mIncludeInBuildingCodes;
            mIncludeInAnalysis = from.mIncludeInAnalysis;
        }

        public override void PrivateProjectAssignment(IBaseData data)
        {
            base.PrivateProjectAssignment(data);
            if (data is ServiceCase sc)
                Assign(sc);
        }

        public override void Write(BinaryWriter stream)
        {
            stream.Write(cVersion);
            base.Write(stream);
            stream.Write((int)mLoadSource);
            stream.Write((int)mSelfWeightType);
            stream.Write(mLoadPattern);
            stream.Write(mIncludeInBuildingCodes);
            stream.Write(mIncludeInAnalysis);
            stream.Write(cVersion);
        }

        public override void Read(BinaryReader stream, IReadReference project)
        {
            int version = stream.CheckVersion(nameof(ServiceCase), cVersion);
            base.Read(stream, project);
            mLoadSource = (LoadSource)stream.ReadInt32();
            mSelfWeightType = (SelfWeightType)stream.ReadInt32();
            mLoadPattern = stream.ReadString();
            mIncludeInBuildingCodes = stream.ReadBoolean();
            mIncludeInAnalysis = stream.ReadBoolean();
            stream.DoubleCheckVersion(version);
        }
    }
}
