using IXRARIX.Core.Engineering.Results;
using IXRARIX.FEA.Model;

namespace IXRARIX.FEA.Results.Engine
{
    /// <summary>
    /// A plate's results in one load case.
    /// </summary>
    public class PlateResult
    {
        public PlateResult(Plate plate, ImmutablePlateResult core)
        {
            Plate = plate;
            Core = core;
        }

        public Plate Plate { get; }
        public ImmutablePlateResult Core { get; }
    }

    /// <summary>
    /// A member's results in one load case. A removed member (one the analysis took out) has no
    /// meaningful results.
    /// </summary>
    public class MemberResult
    {
        public MemberResult(Member member, bool isRemoved, IMemberResult core)
        {
            Member = member;
            IsRemoved = isRemoved;
            Core = core;
        }

        public Member Member { get; }
        public bool IsRemoved { get; }
        public IMemberResult Core { get; }
    }

    /// <summary>
    /// A spring's result in one load case: the force (or moment) it puts on its node along (or
    /// about) its axis.
    /// </summary>
    public class SpringResult
    {
        public SpringResult(Spring spring, ImmutableSpringResult core)
        {
            Spring = spring;
            Core = core;
        }

        public Spring Spring { get; }
        public ImmutableSpringResult Core { get; }
        public double LocalForce => Core.LocalForce;
    }
}
