/*
 * Declares the read-only contract for a spandrel cross-section. On top of the inherited section
 * properties and analysis blob, it exposes flange and web thickness, each tagged as a positive
 * small-length value with a display name, description, category and abbreviation.
 */
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;
using System.ComponentModel;

namespace IXRARIX.Data.Shapes
{
    public interface ISpandrel : ICrossSectionProperties, IAnalysisBlob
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
    }
}
