/*
 * Stores the cross-section properties that a GruttmannSectionProperties object provides, together
 * with a supplied Beta1. It moves the centroid and shear center by an offset (dx, dy) and derives
 * ro and H from how far the shear center sits from the centroid. Every value is set once in the
 * constructor and exposed through read-only properties whose attributes give a description, a unit
 * and sometimes a display name. Construction throws an IXRARIXException if any checked quantity is
 * not positive.
 */
using System;
using System.ComponentModel;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.FEA.Engine;

namespace IXRARIX.FEA.ShapeAnalysis
{
    /// <summary>
    /// I have made a simple class to hold properties AISC uses, and it calculates a few new values that AISC uses.
    /// 
    /// I didn't extend an object that has these same basic properties, because I'm worried it might confuse people.
    /// </summary>
    public class AdvancedShapeProperties
    {
        /// <summary>
        /// All fields are readonly and assigned only in the constructor, so an instance never
        /// changes after it is built.
        /// </summary>
        private readonly double area;
        private readonly double ix;
        private readonly double iy;
        private readonly double ixy;
        private readonly double ro;
        private readonly double h;
        private readonly double shearCenterX;
        private readonly double shearCenterY;
        private readonly double centroidX;
        private readonly double centroidY;
        private readonly double cw;
        private readonly double j;
        /// <summary>
        /// Beta1 is passed in by the caller rather than derived from props, and IsValid does not
        /// check it.
        /// </summary>
        private readonly double beta1;

        [Description("Cross-sectional area")]
        [Units(ETUnit.AREA_SMALL_UNIT)]
        public double Area
        {
            get { return area; }
        }

        [Description("Moment of inertia about the centroidal x axis")]
        [Units(ETUnit.INERTIA_UNIT)]
        public double Ix
        {
            get { return ix; }
        }

        [Description("Moment of inertia about the centroidal y axis")]
        [Units(ETUnit.INERTIA_UNIT)]
        public double Iy
        {
            get { return iy; }
        }

        [Description("Product of inertia about the centroidal x and y axes")]
        [Units(ETUnit.INERTIA_UNIT)]
        public double Ixy
        {
            get { return ixy; }
        }

        [Description("Polar radius of gyration about the shear center")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [DisplayName("ro")]
        public double Ro
        {
            get { return ro; }
        }

        [Description("AISC flexural constant, derived from the polar radius of gyration " +
                     "about the shear center (see AISC 360-10 E4), unitless")]
        [Units(ETUnit.UNITLESS_UNIT)]
        public double H
        {
            get { return h; }
        }

        [Description("X coordinate of the shear center relative to the global origin")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [DisplayName("Xsc")]
        public double ShearCenterX
        {
            get { return shearCenterX; }
        }

        [Description("Y coordinate of the shear center relative to the global origin")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [DisplayName("Ysc")]
        public double ShearCenterY
        {
            get { return shearCenterY; }
        }

        [Description("X coordinate of the cross-section's centroid relative to the global origin")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [DisplayName("Xcg")]
        public double CentroidX
        {
            get { return centroidX; }
        }

        [Description("Y coordinate of the cross-section's centroid relative to the global origin")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [DisplayName("Ycg")]
        public double CentroidY
        {
            get { return centroidY; }
        }

        [Description("Warping constant/Warping moment of inertia")]
        [Units(ETUnit.WARPING_CONSTANT_UNIT)]
        public double Cw
        {
            get { return cw; }
        }

        [Description("Torsional moment of inertia")]
        [Units(ETUnit.INERTIA_UNIT)]
        public double J
        {
            get { return j; }
        }

        [Description("Mono-Symmetry factor about major principal axis.  May not be meaningful for all shapes.")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [DisplayName("Β1")]
        public double Beta1
        {
            get { return beta1; }
        }

        /// <summary>
        /// Expects props to have its centroid at the origin. dx and dy are added to both the
        /// centroid and the shear center to place them relative to the global origin.
        /// </summary>
        public AdvancedShapeProperties(GruttmannSectionProperties props, double beta1, double dx, double dy)
        {
            // The 0.1 tolerance is an absolute value in whatever length units props uses.
            Debugging.AssertCondition(Math.Abs(props.XCentroid) < 0.1,
                "I prefer to analyze shapes that use their centroid as the origin");
            Debugging.AssertCondition(Math.Abs(props.YCentroid) < 0.1,
                "I prefer to analyze shapes that use their centroid as the origin");

            ix = props.Ix;
            iy = props.Iy;
            ixy = props.Ixy;
            shearCenterX = props.XShearCenter + dx;
            shearCenterY = props.YShearCenter + dy;
            centroidX = props.XCentroid + dx;
            centroidY = props.YCentroid + dy;
            area = props.A;
            cw = props.Cm;
            j = props.It;

            // The shared offset cancels here, so dx2 equals props.XShearCenter minus
            // props.XCentroid. For example, a shear center at x = 2 and a centroid at x = 0 give
            // dx2 = 2 for any dx.
            double dx2 = ShearCenterX - CentroidX;
            double dy2 = ShearCenterY - CentroidY;

            Debugging.AssertCondition(Area > 0, "area in GruttmannSectionProperties should be greater than zero");
            // Computes ro² = (Ix + Iy)/A + dx2² + dy2². With Ix = 100, Iy = 50, A = 10, dx2 = 2
            // and dy2 = 0, this gives (150 + 40)/10 = 19, so ro ≈ 4.36. A zero area still ends in
            // the exception, because IsValid checks Area first.
            ro = Math.Sqrt((props.Ix + props.Iy + props.A * (dx2 * dx2 + dy2 * dy2)) / props.A);

            Debugging.AssertCondition(Ro > 0, "unable to calculate good Ro in AdvancedShapeProperties");
            // Continuing the example, H = 1 − 4/19 ≈ 0.79. When the shear center coincides with
            // the centroid, H is exactly 1. H stays above zero whenever Ix + Iy is positive.
            h = 1.0 - (dx2 * dx2 + dy2 * dy2) / (Ro * Ro);
            this.beta1 = beta1;

            // Validation runs after every field is assigned, so it also covers the derived ro and
            // H. A null result means the object is valid.
            string err = IsValid();
            if (err != null)
                throw new IXRARIXException(err);
        }

        /// <summary>
        /// Returns the message for the first failing check in the order listed. Ixy, Beta1 and the
        /// coordinates may be zero or negative without error.
        /// </summary>
        private string IsValid()
		{
            if (Area <= 0.0)
                return "Area must be positive.";
            if (Ix <= 0.0)
                return "Ix must be positive.";
            if (Iy <= 0.0)
                return "Iy must be positive.";
            if (Ro <= 0.0)
                return "Ro must be positive.";
            if (H <= 0.0)
                return "H must be positive.";
            if (Cw <= 0.0)
                return "Cw must be positive.";
            if (J <= 0.0)
                return "J must be positive.";

            return null;
        }
    }
}
