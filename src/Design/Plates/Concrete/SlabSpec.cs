/*
 * Declares a concrete slab specification covering flexure, minimum steel, spacing and one-way
 * shear checks per direction. It also covers a required steel area per unit length and inner and
 * outer punching shear capacities. Alongside it sit enums for minimum-steel, spacing, exposure,
 * restraint and punching-location choices.
 */
using System;

using IXRARIX.Core.Utility;
using IXRARIX.Core.Geometry;
using IXRARIX.Data.Materials;
using IXRARIX.Core.Units;
using IXRARIX.Core.Engineering;
using IXRARIX.Design.Results;

namespace IXRARIX.Design.Plates.Concrete
{
    /// <summary>
    /// CheckFlexure returns both a CheckUnity and FlexureDetails. It takes gamma as a delegate
    /// rather than a value, so the spec decides whether and when to call it.
    /// </summary>
    public interface IConcreteSlabSpec
    {
        (CheckUnity, FlexureDetails) CheckFlexure(double mu, bool xDirection, double thickness, IXRARIX.Data.Materials.Concrete concrete, ConcreteSlabParameters parameters, bool containsSeismic, Func<IXRARIX.Core.Utility.Return<double>> getGamma);

        CheckUnity CheckMinimumSteel(bool isTop, bool xDirection, double thickness, ConcreteSlabParameters parameters);
        string FlexuralAsMinSpecRef { get; }
        CheckUnity CheckFlexuralMinimumSteel(bool isTop, bool xDirection, double thickness, ConcreteSlabParameters parameters);

        CheckUnity CheckSpacingLimits(bool isTop, bool xDirection, double thickness, ConcreteSlabParameters parameters);

        CheckUnity CheckFlexuralShear(double vu, double mu, bool isXDirection, double thickness, IXRARIX.Data.Materials.Concrete concrete, ConcreteSlabParameters parameters);

        /// <summary>
        /// Nullable return, so callers must handle a missing steel area.
        /// </summary>
        double? AsPerUnitLength_Required(double mu, double d, double fc, double fy);

        SpecCapacity PhiVnPunchingInner(TwoWayShearInput input, TwoWayShearSlab slab, bool isHighSeismic, bool neglectSizeEffect, double Vu);

        /// <summary>
        /// Takes PunchingReinforcement and a b0 value instead of the TwoWayShearInput used by the
        /// inner check.
        /// </summary>
        SpecCapacity PhiVnPunchingOuter(PunchingReinforcement reinf, TwoWayShearSlab slab, double b0, bool isHighSeismic, bool neglectSizeEffect, double Vu);
    }

    public enum MinimumSteelOption
    {
        SlabST,

        Wall,

        UserSpecifiedRatio,

        None
    }

    public enum SpacingCheckOption
    {
        ONEWAYSLAB,

        WALL,

        TWOWAYSLAB,

        NONE
    }

    public enum EnvironmentalExposure
    {
        None,
        Normal,
        Severe
    }

    public enum EnvironmentalRestraint
    {
        Reduced,
        Normal,
        Maximum
    }

    public enum PunchingLocation
    {
        Interior,
        Edge,
        Corner
    }
}
