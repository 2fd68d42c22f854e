namespace IXRARIX.FEA.Engine
{
    /// <summary>
    /// The result of a thin-walled section analysis (after Gruttmann): area, centroidal moments
    /// and product of inertia, centroid, shear centre, warping constant Cm and torsion constant
    /// It, in internal units (inches).
    /// </summary>
    public sealed class GruttmannSectionProperties
    {
        public GruttmannSectionProperties(double a, double ix, double iy, double ixy, double xCentroid, double yCentroid,
            double xShearCenter, double yShearCenter, double cm, double it)
        {
            A = a;
            Ix = ix;
            Iy = iy;
            Ixy = ixy;
            XCentroid = xCentroid;
            YCentroid = yCentroid;
            XShearCenter = xShearCenter;
            YShearCenter = yShearCenter;
            Cm = cm;
            It = it;
        }

        public double A { get; }
        public double Ix { get; }
        public double Iy { get; }
        public double Ixy { get; }
        public double XCentroid { get; }
        public double YCentroid { get; }
        public double XShearCenter { get; }
        public double YShearCenter { get; }
        public double Cm { get; }
        public double It { get; }
    }
}
