using IXRARIX.Core.Geometry;

namespace IXRARIX.Core.Interfaces
{
    /// <summary>
    /// A global axis; the values 0, 1, 2 index X, Y, Z.
    /// </summary>
    public enum Cartesian
    {
        X,
        Y,
        Z
    }

    public static class CartesianExtensions
    {
        /// <summary>
        /// The point at radius r and angle theta about the axis, and at 'along' on it. The angle
        /// runs cyclically: about X from Y towards Z, about Y from Z towards X, about Z from X
        /// towards Y.
        /// </summary>
        public static IPoint3D SetCylindrical(this Cartesian axis, double r, double theta, double along)
        {
            var c = new double[3];
            int i = (int)axis;
            c[i] = along;
            c[(i + 1) % 3] = r * System.Math.Cos(theta);
            c[(i + 2) % 3] = r * System.Math.Sin(theta);
            return new Point3D(c[0], c[1], c[2]);
        }
    }
}
