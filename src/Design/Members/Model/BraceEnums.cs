using System.Collections.Generic;
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Members.Model
{
    /// <summary>
    /// The brace arrangements offered in the grid and their display names.
    /// </summary>
    public static class BraceEnums
    {
        private static readonly System.Lazy<IReadOnlyList<BraceType>> mTypes = EnumHelpers.BuildLazyCollection<BraceType>(true);

        public static IReadOnlyList<BraceType> Types => mTypes.Value;

        public static string DisplayName(BraceType type)
        {
            switch (type)
            {
                case BraceType.Unbraced: return "Unbraced";
                case BraceType.Specified: return "Specified Length";
                case BraceType.Fraction: return "Fractions of Length";
                case BraceType.Continuous: return "Continuous";
                case BraceType.MidPoint: return "Mid-Point";
                case BraceType.ThirdPoint: return "Third Points";
                case BraceType.QuarterPoint: return "Quarter Points";
                case BraceType.InteriorNode: return "At Interior Nodes";
                default: throw new IXRARIXException("Add a new BraceType?");
            }
        }
    }

    /// <summary>
    /// The unbraced lengths of a member handed to a design specification. Only named by the
    /// specification interfaces so far: nothing in the tree computes one yet.
    /// </summary>
    public sealed class BracingLengths
    {
    }
}
