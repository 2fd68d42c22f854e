using System.Collections.Generic;
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Members.CFS
{
    /// <summary>
    /// The cold-formed steel specifications (AISI S100) and the braced-flange choices.
    /// </summary>
    public static class ColdFormCodes
    {
        /// <summary>
        /// Stored by value in files: append new members at the end.
        /// </summary>
        public enum Specification
        {
            AISI_S100_12_ASD, AISI_S100_12_LRFD,
            AISI_S100_16_ASD, AISI_S100_16_LRFD
        }

        /// <summary>
        /// The flange fastened to deck or sheathing, in the geometric axes of the shape.
        /// </summary>
        public enum BracedFlange { None, Top, Bottom }

        private static readonly System.Lazy<IReadOnlyList<Specification>> mSpecifications = EnumHelpers.BuildLazyCollection<Specification>(true);
        private static readonly System.Lazy<IReadOnlyList<BracedFlange>> mBracedFlangeOptions = EnumHelpers.BuildLazyCollection<BracedFlange>(true);

        public static IReadOnlyList<Specification> Specifications => mSpecifications.Value;
        public static IReadOnlyList<BracedFlange> BracedFlangeOptions => mBracedFlangeOptions.Value;

        /// <summary>
        /// For example "AISI S100-16: LRFD".
        /// </summary>
        public static string Name(Specification spec)
        {
            string[] parts = spec.ToString().Split('_');
            return parts[0] + " " + parts[1] + "-" + parts[2] + ": " + parts[3];
        }
    }
}
