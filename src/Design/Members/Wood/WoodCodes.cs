using System;
using System.Collections.Generic;
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Members.Wood
{
    /// <summary>
    /// The wood design specifications: each NDS edition in its allowable (ASD) and strength
    /// (LRFD) format.
    /// </summary>
    public static class WoodCodes
    {
        /// <summary>
        /// Saved files hold the number of the value: add new values at the end only.
        /// </summary>
        public enum Specification { NDS2005_ASD, NDS2005_LRFD, NDS2012_ASD, NDS2012_LRFD, NDS2015_ASD, NDS2015_LRFD, NDS2018_ASD, NDS2018_LRFD }

        private static readonly Lazy<IReadOnlyList<Specification>> mSpecifications = EnumHelpers.BuildLazyCollection<Specification>();

        public static IReadOnlyList<Specification> Specifications => mSpecifications.Value;

        /// <summary>
        /// "NDS 2018 (ASD)".
        /// </summary>
        public static string Name(Specification s)
        {
            string[] parts = s.ToString().Split('_');
            return $"NDS {parts[0].Substring(3)} ({parts[1]})";
        }
    }
}
