namespace IXRARIX.Core.Mesher
{
    /// <summary>
    /// Where a point falls against a region: in it, in one of its holes, or outside.
    /// </summary>
    public enum ETAreaHit
    {
        NO_HIT,
        AREA_HIT,
        HOLE_HIT
    }

    /// <summary>
    /// The project's choice of mesh size: a named density sets the approximate element count.
    /// </summary>
    public enum MeshDensityType
    {
        Coarse,
        Normal,
        Fine,
        UserDefined
    }
}
