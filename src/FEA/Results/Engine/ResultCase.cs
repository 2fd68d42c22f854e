using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Interfaces;
using IXRARIX.FEA.Load;

namespace IXRARIX.FEA.Results.Engine
{
    /// <summary>
    /// The results of one load case: one result per spring, member and plate of the model, and
    /// the statics check.
    /// </summary>
    public abstract class ResultCase
    {
        protected ResultCase(StaticLoadCase owner, IReadOnlyList<SpringResult> springs, IReadOnlyList<MemberResult> members,
            IReadOnlyList<PlateResult> plates, StaticsCheck statics)
        {
            Owner = owner;
            SpringResults = springs;
            MemberResults = members;
            PlateResults = plates;
            StaticsCheck = statics;
        }

        public StaticLoadCase Owner { get; }
        public string FullName => Owner.Name;

        /// <summary>
        /// The load factor the results are for; 1 once the full load is on.
        /// </summary>
        public abstract double Scale { get; }

        public IReadOnlyList<SpringResult> SpringResults { get; }
        public IReadOnlyList<MemberResult> MemberResults { get; }
        public IReadOnlyList<PlateResult> PlateResults { get; }
        public StaticsCheck StaticsCheck { get; }

        public bool IsEmpty => !SpringResults.Any() && !MemberResults.Any() && !PlateResults.Any();
    }

    /// <summary>
    /// The results of a first-order static analysis, with the total self weight of the model in
    /// the case (weight times the case's accelerations) and the centre of that weight.
    /// </summary>
    public class LinearStaticResultCase : ResultCase
    {
        public LinearStaticResultCase(StaticLoadCase owner, IReadOnlyList<SpringResult> springs, IReadOnlyList<MemberResult> members,
            IReadOnlyList<PlateResult> plates, StaticsCheck statics, IVector3D selfWeight, IPoint3D selfWeightLocation)
            : base(owner, springs, members, plates, statics)
        {
            SelfWeight = selfWeight;
            SelfWeightLocation = selfWeightLocation;
        }

        public override double Scale => 1.0;
        public IVector3D SelfWeight { get; }
        public IPoint3D SelfWeightLocation { get; }
    }
}
