namespace IXRARIX.FEA.Engine
{
    /// <summary>
    /// The result of a thin-walled section analysis (after Gruttmann): area, centroidal moments
    /// and product of inertia, centroid, shear centre, warping constant Cm and torsion constant
    /// It, in internal units (inches).
    /// </summary>
    public sealed record GruttmannSectionProperties(
        double A,
        double Ix,
        double Iy,
        double Ixy,
        double XCentroid,
        double YCentroid,
        double XShearCenter,
        double YShearCenter,
        double Cm,
        double It);
}
