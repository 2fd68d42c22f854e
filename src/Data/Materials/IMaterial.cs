/*
 * Defines the common read-only properties of a material: elastic modulus, Poisson's ratio, weight
 * density and thermal expansion coefficient, plus a custom flag. It extends IMeshMaterial.
 */
using IXRARIX.Core.Utility;
using System.ComponentModel;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Materials
{
    public interface IMaterial : IMeshMaterial
    {
        [Description("Modulus of elasticity")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double E { get; }
        /// <summary>
        /// Nu is the only property here tagged with a SPECIFIED_RANGE of 0 to 1 rather than a
        /// positive range.
        /// </summary>
        [DisplayName("ν")]
        [Description("Poisson's ratio")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.SPECIFIED_RANGE, 0, 1)]
        double Nu { get; }
        [Description("Weight density")]
        [Units(ETUnit.DENSITY_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [DisplayName("γ")]
        double Gamma { get; }
        [DisplayName("α")]
        [Units(ETUnit.THERMAL_COEFFICIENT_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("Coefficient of thermal expansion")]
        double Alpha { get; }

        bool IsCustom { get; }
    }
}
