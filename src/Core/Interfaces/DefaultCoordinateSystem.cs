namespace IXRARIX.Core.Interfaces
{
    /// <summary>
    /// How locations are entered and shown; the Polar systems are cylindrical about the named
    /// axis. Stored as Int16, so the order of the values stays.
    /// </summary>
    public enum DefaultCoordinateSystem
    {
        Cartesian,
        PolarX,
        PolarY,
        PolarZ,
        Spherical
    }
}
