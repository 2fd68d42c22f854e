/*
 * Provides the lists of steel enum values shown as grid choices and the display text for each
 * value. Each list is built once by EnumHelpers, on the first read of its property, and the same
 * list is returned after that. Most Name overloads map each known value through a switch and throw
 * IXRARIXException on any other value, so adding an enum member needs a matching case. The
 * concrete weight name is instead built from the member's own name.
 */
using System.Collections.Generic;
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Members.Steel
{
    /// <summary>
    /// The values of the steel enums offered in the grid and their display names.
    /// </summary>
    public static class SteelParameterEnums
    {
        /// <summary>
        /// Wrapped in Lazy so no list is built until the matching property below is first read.
        /// </summary>
        private static readonly System.Lazy<IReadOnlyList<ConcreteWeight>> mConcreteWeights = EnumHelpers.BuildLazyCollection<ConcreteWeight>(true);
        private static readonly System.Lazy<IReadOnlyList<MetalDeck>> mMetalDecks = EnumHelpers.BuildLazyCollection<MetalDeck>(true);
        private static readonly System.Lazy<IReadOnlyList<TorsionBC>> mTorsionBCs = EnumHelpers.BuildLazyCollection<TorsionBC>(true);
        private static readonly System.Lazy<IReadOnlyList<SeismicCompact2005>> mSeismicCompact2005Types = EnumHelpers.BuildLazyCollection<SeismicCompact2005>(true);
        private static readonly System.Lazy<IReadOnlyList<SeismicDuctility2010>> mSeismicDuctilityTypes = EnumHelpers.BuildLazyCollection<SeismicDuctility2010>(true);
        private static readonly System.Lazy<IReadOnlyList<CompositeConstructionType>> mCompositeConstructionTypes = EnumHelpers.BuildLazyCollection<CompositeConstructionType>(true);

        public static IReadOnlyList<ConcreteWeight> ConcreteWeights => mConcreteWeights.Value;
        public static IReadOnlyList<MetalDeck> MetalDecks => mMetalDecks.Value;
        public static IReadOnlyList<TorsionBC> TorsionBCs => mTorsionBCs.Value;
        public static IReadOnlyList<SeismicCompact2005> SeismicCompact2005Types => mSeismicCompact2005Types.Value;
        public static IReadOnlyList<SeismicDuctility2010> SeismicDuctilityTypes => mSeismicDuctilityTypes.Value;
        public static IReadOnlyList<CompositeConstructionType> CompositeConstructionTypes => mCompositeConstructionTypes.Value;

        /// <summary>
        /// N150 is "Normal Weight (150 pcf)", L110 is "Lightweight (110 pcf)".
        /// </summary>
        public static string Name(ConcreteWeight weight)
        {
            // Substring(1) drops the leading letter and int.Parse reads the digits: N150 gives
            // "150", then 150, then "150 pcf)". A member whose name after the first character is
            // not all digits would make int.Parse throw.
            string pcf = int.Parse(weight.ToString().Substring(1)) + " pcf)";
            // Only N150 is called normal weight; any other value gets the lightweight label,
            // whatever its letter.
            return weight == ConcreteWeight.N150 ? "Normal Weight (" + pcf : "Lightweight (" + pcf;
        }

        public static string Name(MetalDeck deck)
        {
            switch (deck)
            {
                case MetalDeck.None: return "No Deck";
                case MetalDeck.Perpendicular: return "Perpendicular to Beam";
                case MetalDeck.Parallel: return "Parallel to Beam";
                // Reached by any value without a case above, such as a newly added member or an
                // out-of-range number cast from file data.
                default: throw new IXRARIXException("Add a new MetalDeck?");
            }
        }

        public static string Name(TorsionBC bc)
        {
            switch (bc)
            {
                // The labels tie each end condition to its warping state: pinned leaves warping
                // free, fixed restrains it.
                case TorsionBC.Pinned: return "Pinned (Warping Free)";
                case TorsionBC.Fixed: return "Fixed (Warping Restrained)";
                case TorsionBC.Free: return "Free End";
                // Like the other switches, this throws rather than returning a default label for
                // an unlisted value.
                default: throw new IXRARIXException("Add a new TorsionBC?");
            }
        }

        public static string Name(SeismicCompact2005 type)
        {
            switch (type)
            {
                // NoRequirements is the one choice that carries no seismic system.
                case SeismicCompact2005.NoRequirements: return "No Requirements";
                case SeismicCompact2005.SpecialMomentFrame: return "Special Moment Frame";
                case SeismicCompact2005.BucklingRestBracedFrame: return "Buckling-Restrained Braced Frame";
                case SeismicCompact2005.OtherSystem: return "Other Seismic System";
                default: throw new IXRARIXException("Add a new SeismicCompact2005?");
            }
        }

        /// <summary>
        /// Not is an ordinary member, which has no seismic compactness requirement.
        /// </summary>
        public static string Name(SeismicDuctility2010 type)
        {
            // The same throw-on-unknown pattern as the other overloads.
            switch (type)
            {
                case SeismicDuctility2010.Not: return "Ordinary (No Requirements)";
                case SeismicDuctility2010.Highly: return "Highly Ductile";
                case SeismicDuctility2010.Moderate: return "Moderately Ductile";
                default: throw new IXRARIXException("Add a new SeismicDuctility2010?");
            }
        }

        public static string Name(CompositeConstructionType type)
        {
            // Unshored_Approximate is the construction type CompositeBeamParameters.Default starts
            // with.
            switch (type)
            {
                case CompositeConstructionType.Shored: return "Shored";
                case CompositeConstructionType.Unshored_Approximate: return "Unshored (Approximate)";
                case CompositeConstructionType.Unshored_DefinedLoads: return "Unshored (Defined Loads)";
                // Thrown for any value without a case above, so a new construction type needs its
                // label added here.
                default: throw new IXRARIXException("Add a new CompositeConstructionType?");
            }
        }
    }
}
