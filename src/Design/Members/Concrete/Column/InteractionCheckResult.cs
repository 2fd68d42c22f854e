/*
 * A check result for an interaction check; it carries the InteractionDemand behind the unity along
 * with the type, point and unity kept by CheckResult.
 */
using IXRARIX.Design.Members.Results;
using IXRARIX.Design.Results;
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Members.Concrete.Column
{
    public class InteractionCheckResult : CheckResult
    {
        private readonly InteractionDemand demand;
        public InteractionDemand Demand => demand;

        /// <summary>
        /// The demand goes through Debugging.AssertObject before it is stored, and Demand exposes
        /// it read-only.
        /// </summary>
        public InteractionCheckResult(CheckType type, CheckPoint point, CheckUnity unity, InteractionDemand demand) : base(type, point, unity)
        {
            Debugging.AssertObject(demand, "demand sent to InteractionCheckResult");
            this.demand = demand;
        }
    }
}
