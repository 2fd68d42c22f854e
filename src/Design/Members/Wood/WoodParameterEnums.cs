/*
 * Caches the values of each wood enum as lists and gives them display names. Each list is built by
 * EnumHelpers.BuildLazyCollection inside a Lazy, so it is made on the first read of its property
 * and the same list is returned afterwards. Most names come from GetNiceName; KM and temperature
 * have their own fixed texts.
 */
using System;
using System.Collections.Generic;
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Members.Wood
{
    /// <summary>
    /// The values of the wood enums in display order, and their display names.
    /// </summary>
    public static class WoodParameterEnums
    {
        /// <summary>
        /// Each Lazy builds its list on the first read of Value, not when the class is loaded.
        /// </summary>
        private static readonly Lazy<IReadOnlyList<WoodBeamType>> mBeamTypes = EnumHelpers.BuildLazyCollection<WoodBeamType>();
        private static readonly Lazy<IReadOnlyList<LoadingPattern>> mLoadingPatterns = EnumHelpers.BuildLazyCollection<LoadingPattern>();
        private static readonly Lazy<IReadOnlyList<NotchType>> mNotchTypes = EnumHelpers.BuildLazyCollection<NotchType>();
        private static readonly Lazy<IReadOnlyList<ConditionTreatment>> mConditionTreatments = EnumHelpers.BuildLazyCollection<ConditionTreatment>();
        private static readonly Lazy<IReadOnlyList<WoodKM>> mWoodKMs = EnumHelpers.BuildLazyCollection<WoodKM>();
        private static readonly Lazy<IReadOnlyList<WoodMoisture>> mWoodMoistures = EnumHelpers.BuildLazyCollection<WoodMoisture>();
        private static readonly Lazy<IReadOnlyList<WoodTemp>> mWoodTemps = EnumHelpers.BuildLazyCollection<WoodTemp>();
        private static readonly Lazy<IReadOnlyList<CFactorOption>> mCFactorOptions = EnumHelpers.BuildLazyCollection<CFactorOption>();

        /// <summary>
        /// These return the cached list, so every caller of a property gets the same instance.
        /// </summary>
        public static IReadOnlyList<WoodBeamType> BeamTypes => mBeamTypes.Value;
        public static IReadOnlyList<LoadingPattern> LoadingPatterns => mLoadingPatterns.Value;
        public static IReadOnlyList<NotchType> NotchTypes => mNotchTypes.Value;
        public static IReadOnlyList<ConditionTreatment> ConditionTreatments => mConditionTreatments.Value;
        public static IReadOnlyList<WoodKM> WoodKMs => mWoodKMs.Value;
        public static IReadOnlyList<WoodMoisture> WoodMoistures => mWoodMoistures.Value;
        public static IReadOnlyList<WoodTemp> WoodTemps => mWoodTemps.Value;
        public static IReadOnlyList<CFactorOption> CFactorOptions => mCFactorOptions.Value;

        /// <summary>
        /// GetNiceName is used for every enum here except WoodKM and WoodTemp, whose names below
        /// are written out.
        /// </summary>
        public static string Name(WoodBeamType v) => v.GetNiceName();
        public static string Name(LoadingPattern v) => v.GetNiceName();
        public static string Name(NotchType v) => v.GetNiceName();
        public static string Name(ConditionTreatment v) => v.GetNiceName();
        public static string Name(WoodMoisture v) => v.GetNiceName();
        public static string Name(CFactorOption v) => v.GetNiceName();

        /// <summary>
        /// KM of NDS 4.4.2.1: 1200 for unseasoned wood, 2300 for wood seasoned to 19% or less.
        /// </summary>
        public static string Name(WoodKM v) => v == WoodKM.TwelveHundred ? "1200" : "2300";

        /// <summary>
        /// The sustained temperature ranges of NDS Table 2.3.3.
        /// </summary>
        public static string Name(WoodTemp v)
        {
            // Cool and Warm get their own ranges; every other value, including one outside the
            // enum, falls to the top range.
            switch (v)
            {
                // The upper bound is inclusive: T equal to 100°F counts as Cool.
                case WoodTemp.Cool: return "T <= 100°F";
                case WoodTemp.Warm: return "100°F < T <= 125°F";
                default: return "125°F < T <= 150°F";
            }
        }
    }
}
