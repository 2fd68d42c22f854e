/*
 * An immutable record of a metal deck profile: its name, rib geometry and weight. The attributes
 * give each measured property a description, a unit and an allowed range, and the rib height and
 * width also get the short names hr and wr.
 */
using System.ComponentModel;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;

namespace IXRARIX.Data.Shapes.Database
{
    /// <summary>
    /// A metal deck profile of the shape database, with the rib geometry a composite beam reads.
    /// </summary>
    public sealed class SteelDeck
    {
        public SteelDeck(string name, double ribHeight, double ribWidth, double ribSpacing, double weight)
        {
            Name = name;
            RibHeight = ribHeight;
            RibWidth = ribWidth;
            RibSpacing = ribSpacing;
            Weight = weight;
        }

        public string Name { get; }

        [DisplayName("hr")]
        [Description("Nominal rib height")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double RibHeight { get; }

        [DisplayName("wr")]
        [Description("Average rib width")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double RibWidth { get; }

        [Description("Spacing of the ribs")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double RibSpacing { get; }

        /// <summary>
        /// Weight uses a pressure unit, and unlike the rib sizes, which must be positive, it may be
        /// zero.
        /// </summary>
        [Description("Weight of the deck")]
        [Units(ETUnit.PRESSURE_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE)]
        public double Weight { get; }
    }
}
