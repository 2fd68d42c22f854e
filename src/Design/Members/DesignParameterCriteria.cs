using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Members
{
    /// <summary>
    ///  'DesignParameterCriteria' class holds the Criteria for 'ParameterFactory' class, so we can have one parameter rather than a bunch of each.
    /// </summary>
    public class DesignParameterCriteria
    {
        private static readonly DesignParameterCriteria mDefault;

        public static DesignParameterCriteria Default => mDefault;
        
        private readonly LoadCaseSummary mCaseSummary;
        private readonly bool mUseMetricRebar;

        static DesignParameterCriteria()
        {
            // The default pairs an empty load summary with non-metric rebar; Read uses it, so
            // reloaded builders start from this criteria rather than the project's.
            mDefault = new DesignParameterCriteria(LoadCaseSummary.Default, false);
        }
        
        public DesignParameterCriteria(LoadCaseSummary caseSummary, bool useMetricRebar)
        {
            Debugging.AssertObject(caseSummary, "caseSummary sent to DesignParameterCriteria");

            mCaseSummary = caseSummary;
            mUseMetricRebar = useMetricRebar;
        }

        public LoadCaseSummary CaseSummary => mCaseSummary;
        public bool UseMetricRebar => mUseMetricRebar;
    }

    public class LoadCaseSummary
    {
        private static readonly LoadCaseSummary mDefault;

        public static LoadCaseSummary Default => mDefault;
        
        private readonly bool mHaveStrengthResults;
        private readonly bool mHaveAllowableResults;
        private readonly bool mHaveStrengthLoads;
        private readonly bool mHaveAllowableLoads;

        static LoadCaseSummary()
        {
            // The default claims no results and no loads, so both design methods report that they
            // make sense.
            mDefault = new LoadCaseSummary(false, false, false, false);
        }
        
        public LoadCaseSummary(bool haveStrengthResults, bool haveAllowableResults, bool haveStrengthLoads, bool haveAllowableLoads)
        {
            mHaveStrengthResults = haveStrengthResults;
            mHaveAllowableResults = haveAllowableResults;
            mHaveStrengthLoads = haveStrengthLoads;
            mHaveAllowableLoads = haveAllowableLoads;
        }

        public bool HaveStrengthResults => mHaveStrengthResults;
        public bool HaveAllowableResults => mHaveAllowableResults;
        public bool HaveStrengthLoads => mHaveStrengthLoads;
        public bool HaveAllowableLoads => mHaveAllowableLoads;

        /// <summary>
        /// Strength design is offered when strength results exist, or when there are no allowable
        /// loads to contradict it; for example, no results and only allowable loads gives false.
        /// </summary>
        public bool LRFDDesignMakesSense => HaveStrengthResults || !HaveAllowableLoads;
        /// <summary>
        /// Allowable design mirrors the strength rule: offered with allowable results, or when no
        /// strength loads exist.
        /// </summary>
        public bool ASDDesignMakesSense => HaveAllowableResults || !HaveStrengthLoads;
    }
}
