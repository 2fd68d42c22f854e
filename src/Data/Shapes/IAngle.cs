/*
 * Describes an angle cross section by its leg thickness, the design distance kdes and a
 * mono-symmetry factor, adding these to the general and analysis section properties it inherits.
 */
using IXRARIX.Core.Engineering;
using System.ComponentModel;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Shapes
{
    public interface IAngle : ICrossSectionProperties, IAnalysisBlob
    {
        [Abbreviation("t")]
        [Description("Thickness of the legs, length units.")]
        [Category("Dimensions")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [DisplayName("Thickness")]
        double Thickness { get; }
        [Category("Derived Dimensions")]
        [DisplayName("kdes")]
        [Description("Design distance from the bottom surface of the horizontal leg to the intersection of the vertical leg and center fillet, length units.")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        double Kdes { get; }
        /// <summary>
        /// Beta1 is tagged with a small length unit and, like Kdes, no range argument, so its Units
        /// attribute sets no sign.
        /// </summary>
        [Category("Derived Dimensions")]
        [DisplayName("Β1")]
        [Description("Mono-Symmetry factor about major principal axis.")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        double Beta1 { get; }
    }
}
