/*
 * Builds the list of CheckLevel values once, on first use, and maps each value to the text the
 * grid shows.
 */
using System.Collections.Generic;
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Members
{
    /// <summary>
    /// The check levels offered in the grid and their display names.
    /// </summary>
    public static class CheckLevelHelpers
    {
        private static readonly System.Lazy<IReadOnlyList<CheckLevel>> mLevels = EnumHelpers.BuildLazyCollection<CheckLevel>(true);

        public static IReadOnlyList<CheckLevel> Levels => mLevels.Value;

        public static string DisplayName(CheckLevel level)
        {
            switch (level)
            {
                case CheckLevel.ToFailure: return "To Failure";
                case CheckLevel.EachLimitState: return "Each Limit State";
                case CheckLevel.All: return "All";
                // Any value without a case throws, so every new CheckLevel member needs its own
                // case here.
                default: throw new IXRARIXException("Add a new CheckLevel?");
            }
        }
    }
}
