/*
 * Names each kind of member check. The explicit int base maps the 23 members to 0 through 22 in
 * declared order, so inserting one shifts all later values.
 */
namespace IXRARIX.Design.Members.Results
{
    public enum CheckType : int
    {
        StrongDeflection,

        WeakDeflection,

        Combined,

        Axial,

        StrongFlexure,

        WeakFlexure,

        StrongShear,

        WeakShear,

        CompositeBeam,

        Torsion,

        CombinedTorsion,

        SeismicCompact,
        
        TorsionShear,

        TorsionNormal,

        ShearAngleY,

        ShearAngleX,

        MinLongSteel,

        MinTransArea,

        MinTransSpacing,

        MaxSizeConstraint,

        MinSizeConstraint,

        WoodBearing,

        BiaxialShear
    }
}
