/*
 * Lists the minimum-steel placements and minimum-steel options in the order a drop-down shows
 * them, and gives each value its display text. Both Description methods end in a default branch,
 * so the last listed value shares its label with any value the other cases miss.
 */
using System.Collections.Generic;

namespace IXRARIX.Design.Plates.Concrete
{
    /// <summary>
    /// Display names of the slab design options, in drop-down order.
    /// </summary>
    public static class ConcreteSlabUtility
    {
        /// <summary>
        /// The order of this array is the order shown to the user, so Split, the builder's default,
        /// appears third.
        /// </summary>
        public static IReadOnlyList<MinimumSteelPlacement> MinSteelPlacementTypes { get; } = new[]
            { MinimumSteelPlacement.AllTop, MinimumSteelPlacement.AllBottom, MinimumSteelPlacement.Split, MinimumSteelPlacement.BothTopBottom };

        public static IReadOnlyList<MinimumSteelOption> MinSteelOptionTypes { get; } = new[]
            { MinimumSteelOption.SlabST, MinimumSteelOption.Wall, MinimumSteelOption.UserSpecifiedRatio, MinimumSteelOption.None };

        public static string Description(MinimumSteelPlacement placement)
        {
            switch (placement)
            {
                case MinimumSteelPlacement.AllTop: return "All Top";
                case MinimumSteelPlacement.AllBottom: return "All Bottom";
                case MinimumSteelPlacement.Split: return "Split Top/Bottom";
                // This default covers BothTopBottom and also any placement value the cases above
                // do not name.
                default: return "Both Top and Bottom";
            }
        }

        public static string Description(MinimumSteelOption option)
        {
            switch (option)
            {
                case MinimumSteelOption.SlabST: return "Slab (Shrinkage & Temperature)";
                case MinimumSteelOption.Wall: return "Wall";
                case MinimumSteelOption.UserSpecifiedRatio: return "User Specified Ratio";
                // This default covers None and also any option value the cases above do not name.
                default: return "None";
            }
        }
    }
}
