/*
 * Describes a tee cross-section as read-only values layered on ICrossSectionProperties and
 * IAnalysisBlob. The two thicknesses carry the same attribute set as the spandrel contract, and a
 * derived kdes dimension is added.
 */
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;
using System.ComponentModel;

namespace IXRARIX.Data.Shapes
{
    public interface ITee : ICrossSectionProperties, IAnalysisBlob
    {
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [DisplayName("Flange Thickness")]
        [Description("Average thickness of the flange, length units.")]
        [Category("Dimensions")]
        [Abbreviation("tf")]
        double FlangeThickness { get; }

        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [DisplayName("Web Thickness")]
        [Description("Average thickness of the web, length units.")]
        [Category("Dimensions")]
        [Abbreviation("tw")]
        double WebThickness { get; }

        /// <summary>
        /// Unlike the thicknesses, Kdes is tagged without the positive range and without an
        /// abbreviation, and it sits under Derived Dimensions rather than Dimensions.
        /// </summary>
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [DisplayName("kdes")]
        [Description("Design distance from the outer face of the flange to the intersection of the web and fillet, length units.")]
        [Category("Derived Dimensions")]
        double Kdes { get; }
    }
}
