using System.Collections.Generic;
using IXRARIX.FEA.Model;

namespace IXRARIX.FEA.Load
{
    /// <summary>
    /// A static load case of a model: nodal, plate and member loads, and self-weight
    /// accelerations (in g, per global axis) that load every member and plate by its weight.
    /// </summary>
    public class StaticLoadCase
    {
        private readonly List<CombinationCase> mComboInfo = new List<CombinationCase>();
        private readonly List<NodalLoad> mNodalLoads = new List<NodalLoad>();
        private readonly List<PlateLoad> mPlateLoads = new List<PlateLoad>();
        private readonly List<MemberLoad> mMemberLoads = new List<MemberLoad>();
        private readonly double[] mGravity = new double[3];

        public StaticLoadCase(string name, StructuralModel model)
        {
            ID = ModelObject.NextID();
            Name = name;
            Model = model;
        }

        public int ID { get; }
        public string Name { get; }
        internal StructuralModel Model { get; }

        internal IReadOnlyList<NodalLoad> NodalLoads => mNodalLoads;
        internal IReadOnlyList<PlateLoad> PlateLoads => mPlateLoads;
        internal IReadOnlyList<MemberLoad> MemberLoads => mMemberLoads;

        /// <summary>
        /// The self-weight accelerations along global X, Y and Z.
        /// </summary>
        internal IReadOnlyList<double> Gravity => mGravity;

        public void AddComboInfo(CombinationCase info) => mComboInfo.Add(info);
        public void AddNodalLoad(NodalLoad load) => mNodalLoads.Add(load);
        public void AddPlateLoad(PlateLoad load) => mPlateLoads.Add(load);
        public void AddMemberLoad(MemberLoad load) => mMemberLoads.Add(load);

        //--------------------------------------------------------------------------
        public void GravityFactors(double[] accelerations)
        {
            for (int i = 0; i < 3; i++)
            {
                mGravity[i] = accelerations[i];
            }
        }
    }
}
