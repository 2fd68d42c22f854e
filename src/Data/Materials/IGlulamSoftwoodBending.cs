/*
 * Describes the read-only allowable stresses and moduli of a softwood glued-laminated timber rated
 * for bending, adding them to what IGlulam gives. Values are split by strong-axis (x) and
 * weak-axis (y) action. Each numeric property is tagged through its Units attribute as a positive
 * stress, and DisplayName and Description supply the label and tip text shown with it.
 */
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Units;
using System.ComponentModel;

namespace IXRARIX.Data.Materials
{
    public interface IGlulamSoftwoodBending : IGlulam
    {
        /// <summary>
        /// Per its Description, the label packs Fbx in units of 100 psi and Ex in units of 1e6 psi.
        /// For example, Fbx of 2400 psi with Ex of 1.8e6 psi reads 24F-1.8E.
        /// </summary>
        [Description("{Fbx/(100 psi)}F-{Ex/(1e6 psi)}E")]
        [DisplayName("Stress Class")]
        string StressClass { get; }
        [DisplayName("Combination Symbol")]
        string CombinationSymbol { get; }
        string Species { get; }
        /// <summary>
        /// The plus and minus strong-axis bending values differ in which zone of the layup is put
        /// in tension, so each bending direction has its own allowable.
        /// </summary>
        [Description("Bending about the strong axis, tension zone stressed in tension")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [DisplayName("Fbx+")]
        double Fbxplus { get; }
        [DisplayName("Fbx-")]
        [Description("Bending about the strong axis, compression zone stressed in tension")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fbxminus { get; }
        /// <summary>
        /// FcpxT and FcpxC give the same perpendicular-to-grain bearing check for the two faces the
        /// reaction can bear on: the tension face or the compression face.
        /// </summary>
        [Description("Allowable compression stress perpendicular to the grain, reaction parallel to weak axis (bearing on tension face).")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double FcpxT { get; }
        [Description("Allowable compression stress perpendicular to the grain, reaction parallel to weak axis (bearing on compression face).")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double FcpxC { get; }
        [Description("Allowable flexural shear stress, strong axis bending")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fvx { get; }
        [Description("Modulus of elasticity, strong axis bending")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Ex { get; }
        /// <summary>
        /// Exmin and Eymin are the moduli meant for buckling checks, kept apart from Ex and Ey,
        /// which serve bending.
        /// </summary>
        [Description("Modulus of elasticity for stability calculations, buckling about strong axis")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Exmin { get; }
        [Description("Bending about the weak axis")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fby { get; }
        [Description("Allowable compression stress perpendicular to the grain, reaction parallel to strong axis")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fcpy { get; }
        [Description("Allowable flexural shear stress, weak axis bending")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fvy { get; }
        [Description("Modulus of elasticity, weak axis bending")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Ey { get; }
        [Description("Modulus of elasticity for stability calculations, buckling about weak axis")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Eymin { get; }
        /// <summary>
        /// Fc has no axis suffix, so compression parallel to grain is a single value for both axes.
        /// </summary>
        [Description("Allowable compression stress parallel to the grain")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        double Fc { get; }
    }
}
