/*
 * Defines an I-shaped cross-section's read-only dimensions and warping properties on top of the
 * shared section-property and analysis-blob contracts. Thicknesses and kdes are length-tagged, and
 * the two warping quantities are nullable.
 */
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;
using System.ComponentModel;
using System.Linq;

namespace IXRARIX.Data.Shapes
{
    public interface I_IShape : ICrossSectionProperties, IAnalysisBlob
    {
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [DisplayName("Web Thickness")]
        [Description("Thickness of the web, length units.")]
        [Category("Dimensions")]
        [Abbreviation("tw")]
        double WebThickness { get; }

        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [DisplayName("Flange Thickness")]
        [Description("Average thickness of the flange, length units.")]
        [Category("Dimensions")]
        [Abbreviation("tf")]
        double FlangeThickness { get; }

        /// <summary>
        /// Width carries only the bf abbreviation, with no unit, display name, description or
        /// category attribute like its neighbours.
        /// </summary>
        [Abbreviation("bf")]
        double Width { get; }

        /// <summary>
        /// Nullable, so an implementation can report no value and readers must handle null.
        /// </summary>
        [Units(ETUnit.AREA_SMALL_UNIT)]
        [DisplayName("Wno")]
        [Description("Maximum value of the normalized warping function (see AISC Design Guide 9), length^2 units.")]
        [Category("Cross-Section Properties")]
        double? Wno { get; }

        /// <summary>
        /// Tagged with inertia units to match its length^4 description, and it is nullable like
        /// Wno.
        /// </summary>
        [Units(ETUnit.INERTIA_UNIT)]
        [DisplayName("SwMax")]
        [Description("Maximum value of the warping statical moment function (see AISC Design Guide 9), length^4 units.")]
        [Category("Cross-Section Properties")]
        double? SwMax { get; }

        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [DisplayName("kdes")]
        [Description("Design distance from the outer face of the flange to the intersection of the web and fillet, length units.")]
        [Category("Derived Dimensions")]
        double Kdes { get; }
    }

}
