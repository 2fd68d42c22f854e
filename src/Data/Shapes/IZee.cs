/*
 * Exposes a zee cross-section's flange thickness, web thickness, flange width and derived kdes as
 * read-only values on top of the shared section-property and analysis-blob contracts. Each
 * dimension carries attributes that give its unit kind, label, description and grouping.
 */
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;
using System.ComponentModel;
using System.Linq;

namespace IXRARIX.Data.Shapes
{
    public interface IZee : ICrossSectionProperties, IAnalysisBlob
    {
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [DisplayName("Flange Thickness")]
        [Description("Thickness of the top and bottom flanges, length units.")]
        [Category("Dimensions")]
        [Abbreviation("tf")]
        double FlangeThickness { get; }

        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [DisplayName("Web Thickness")]
        [Description("Thickness of the web, length units.")]
        [Category("Dimensions")]
        [Abbreviation("tw")]
        double WebThickness { get; }

        /// <summary>
        /// Described as the length of one flange, not of both flanges together.
        /// </summary>
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [DisplayName("Flange Width")]
        [Description("Length of one flange, length units.")]
        [Category("Dimensions")]
        [Abbreviation("bf")]
        double FlangeWidth { get; }

        /// <summary>
        /// Declared without the positive-range tag that the three dimensions above use, and with no
        /// abbreviation.
        /// </summary>
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [DisplayName("kdes")]
        [Description("Design distance from the outer face of the flange to the intersection of the web and fillet, length units.")]
        [Category("Derived Dimensions")]
        double Kdes { get; }
    }
}
