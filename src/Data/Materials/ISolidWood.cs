/*
 * Adds to IMaterial the stability modulus and the single allowable stresses that solid wood types
 * share: tension, compression parallel and perpendicular to grain, bending and shear. ILumber,
 * ITimber and IPilesAndPoles build on it.
 */
using System.ComponentModel;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Materials
{
    public interface ISolidWood : IMaterial
    {
        /// <summary>
        /// Each value is tagged as a positive stress, and none is split by axis, unlike the glulam
        /// and composite lumber interfaces.
        /// </summary>
        [Description("Modulus of elasticity for stability calculations")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Emin { get; }
        [Description("Allowable tension stress")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Ft { get; }
        [Description("Allowable compression stress parallel to the grain")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fc { get; }
        [Description("Allowable bending stress")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fb { get; }
        [Description("Allowable shear stress")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fv { get; }
        [Description("Allowable compression stress perpendicular to the grain")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fcp { get; }
    }
}
