/*
 * Describes a structural composite lumber material named by product and manufacturer, with
 * allowable stresses given per axis. It declares Emin, Ft and Fc as ISolidWood does, but derives
 * from IMaterial instead and splits bending, shear and bearing into y and z variants.
 */
using IXRARIX.Core.Utility;
using System.ComponentModel;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Materials
{
    public interface ISCL : IMaterial
    {
        string Name { get; }
        string Manufacturer { get; }
        [Description("Modulus of elasticity for stability calculations")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Emin { get; }
        [Description("Allowable tension stress")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Ft { get; }
        [Description("Allowable compression stress parallel to the grain")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fc { get; }
        /// <summary>
        /// Axes here are y and z, where the glulam interface uses x and y; Fbz is the strong-axis
        /// bending stress and Fby the weak-axis one.
        /// </summary>
        [Description("Allowable bending stress, about strong axis")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fbz { get; }
        [Description("Allowable bending stress, about weak axis")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fby  { get; }
        [Description("Allowable flexural shear stress, strong axis bending")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fvy { get; }
        [Description("Allowable flexural shear stress, weak axis bending")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fvz { get; }
        /// <summary>
        /// Fcpz covers bearing with the reaction parallel to the strong axis, and Fcpy covers
        /// bearing with the reaction parallel to the weak axis.
        /// </summary>
        [Description("Allowable compression stress perpendicular to the grain, reaction parallel to strong axis")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fcpz { get; }
        [Description("Allowable compression stress perpendicular to the grain, reaction parallel to weak axis")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fcpy { get; }
    }
}
