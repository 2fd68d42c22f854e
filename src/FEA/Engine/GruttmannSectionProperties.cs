namespace IXRARIX.FEA.Engine
{
    /// <summary>
    /// The result of a thin-walled section analysis (after Gruttmann): area, centroidal moments
    /// and product of inertia, centroid, shear centre, warping constant Cm and torsion constant
    /// It, in internal units (inches). A copy may change a value as it is made (with).
    /// </summary>
    public readonly struct GruttmannSectionProperties
    {
        private readonly double a;
        private readonly double ix;
        private readonly double iy;
        private readonly double ixy;
        private readonly double xCentroid;
        private readonly double yCentroid;
        private readonly double xShearCenter;
        private readonly double yShearCenter;
        private readonly double cm;
        private readonly double it;

        public double A
        {
            get { return a; }
            init { a = value; }
        }

        public double Ix
        {
            get { return ix; }
            init { ix = value; }
        }

        public double Iy
        {
            get { return iy; }
            init { iy = value; }
        }

        public double Ixy
        {
            get { return ixy; }
            init { ixy = value; }
        }

        public double XCentroid
        {
            get { return xCentroid; }
            init { xCentroid = value; }
        }

        public double YCentroid
        {
            get { return yCentroid; }
            init { yCentroid = value; }
        }

        public double XShearCenter
        {
            get { return xShearCenter; }
            init { xShearCenter = value; }
        }

        public double YShearCenter
        {
            get { return yShearCenter; }
            init { yShearCenter = value; }
        }

        public double Cm
        {
            get { return cm; }
            init { cm = value; }
        }

        public double It
        {
            get { return it; }
            init { it = value; }
        }

        public GruttmannSectionProperties(
            double a,
            double ix,
            double iy,
            double ixy,
            double xCentroid,
            double yCentroid,
            double xShearCenter,
            double yShearCenter,
            double cm,
            double it)
        {
            this.a = a;
            this.ix = ix;
            this.iy = iy;
            this.ixy = ixy;
            this.xCentroid = xCentroid;
            this.yCentroid = yCentroid;
            this.xShearCenter = xShearCenter;
            this.yShearCenter = yShearCenter;
            this.cm = cm;
            this.it = it;
        }
    }
}
