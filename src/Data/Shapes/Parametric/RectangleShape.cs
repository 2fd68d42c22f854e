using System;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;

namespace IXRARIX.Data.Shapes.Parametric
{
    /// <summary>
    /// A solid rectangle, Depth along y and Width along x. The major principal axis is x unless
    /// the rectangle is wider than deep (then it is y, at 90 degrees). J is Roark's
    /// a b^3 [1/3 - 0.21 (b/a)(1 - b^4 / 12a^4)] and Cw is a^3 b^3 / 144, a the longer side; the
    /// shear areas are left at 0 (shear deformation ignored).
    /// </summary>
    public class RectangleShape : BaseParametricShape
    {
        /// <summary>
        /// A 12 in square.
        /// </summary>
        public RectangleShape() : this(12.0, 12.0)
        {
        }

        public RectangleShape(double depth, double width)
            : base(new[] { new Point3D(-width / 2, -depth / 2), new Point3D(width / 2, -depth / 2), new Point3D(width / 2, depth / 2), new Point3D(-width / 2, depth / 2) })
        {
            Debugging.AssertCondition(depth > 0.0 && width > 0.0, "rectangle dimensions must be positive");
            Depth = depth;
            Width = width;
            double ix = width * depth * depth * depth / 12.0, iy = depth * width * width * width / 12.0;
            double sx = width * depth * depth / 6.0, sy = depth * width * width / 6.0;
            double a = Math.Max(depth, width), b = Math.Min(depth, width);
            Area = depth * width;
            J = a * b * b * b * (1.0 / 3.0 - 0.21 * b / a * (1.0 - Math.Pow(b / a, 4) / 12.0));
            Cw = a * a * a * b * b * b / 144.0;
            bool xMajor = ix >= iy;
            I1 = xMajor ? ix : iy;
            I2 = xMajor ? iy : ix;
            S1Plus = S1Minus = xMajor ? sx : sy;
            S2Plus = S2Minus = xMajor ? sy : sx;
            PrincipalAngle = xMajor ? 0.0 : Math.PI / 2.0;
        }

        public double Depth { get; }

        public double Width { get; }

        public override string SectionName =>
            $"Rect {Unit.show(ETUnit.LENGTH_SMALL_UNIT, Depth, showUnit: ETShowUnit.NO_UNIT)}x{Unit.show(ETUnit.LENGTH_SMALL_UNIT, Width, showUnit: ETShowUnit.NO_UNIT)}";

        public override string DetailedName =>
            $"Rectangle, d = {Unit.show(ETUnit.LENGTH_SMALL_UNIT, Depth)}, b = {Unit.show(ETUnit.LENGTH_SMALL_UNIT, Width)}";
    }
}
