using System.Collections.Generic;
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Members.Steel
{
    /// <summary>
    /// The steel specifications (AISC 360, each edition in its allowable and strength form).
    /// </summary>
    public static class SteelCodes
    {
        /// <summary>
        /// Stored by value in files: append new members at the end.
        /// </summary>
        public enum Specification
        {
            AISC_360_05_ASD, AISC_360_05_LRFD,
            AISC_360_10_ASD, AISC_360_10_LRFD,
            AISC_360_16_ASD, AISC_360_16_LRFD,
            AISC_360_22_ASD, AISC_360_22_LRFD
        }

        private static readonly System.Lazy<IReadOnlyList<Specification>> mSpecifications = EnumHelpers.BuildLazyCollection<Specification>(true);

        public static IReadOnlyList<Specification> Specifications => mSpecifications.Value;

        /// <summary>
        /// For example "AISC 360-16: LRFD".
        /// </summary>
        public static string Name(Specification spec)
        {
            string[] parts = spec.ToString().Split('_');
            return parts[0] + " " + parts[1] + "-" + parts[2] + ": " + parts[3];
        }

        public static bool IsAISC2005(Specification spec) => spec == Specification.AISC_360_05_ASD || spec == Specification.AISC_360_05_LRFD;
        public static bool IsAISC2010(Specification spec) => spec == Specification.AISC_360_10_ASD || spec == Specification.AISC_360_10_LRFD;
        public static bool IsAISC2016(Specification spec) => spec == Specification.AISC_360_16_ASD || spec == Specification.AISC_360_16_LRFD;
        public static bool IsAISC2022(Specification spec) => spec == Specification.AISC_360_22_ASD || spec == Specification.AISC_360_22_LRFD;
    }
}
