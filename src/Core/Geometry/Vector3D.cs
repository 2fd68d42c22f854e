using System;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Geometry
{
    /// <summary>
    /// A vector whose components can be changed.
    /// </summary>
    public class Vector3D : IVector3D
    {
        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// The vector from one point to another.
        /// </summary>
        public Vector3D(IPoint3D from, IPoint3D to)
            : this(to.X - from.X, to.Y - from.Y, to.Z - from.Z)
        {
        }

        public static Vector3D GlobalX => new Vector3D(1.0, 0.0, 0.0);
        public static Vector3D GlobalY => new Vector3D(0.0, 1.0, 0.0);
        public static Vector3D GlobalZ => new Vector3D(0.0, 0.0, 1.0);

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        /// <summary>
        /// Scales to unit length; a zero vector stays zero.
        /// </summary>
        public void Normalize()
        {
            double length = Math.Sqrt(this.Dot(this));
            if (length > 0.0)
            {
                X /= length;
                Y /= length;
                Z /= length;
            }
        }

        /// <summary>
        /// Lies in the XY, YZ or ZX plane: one component is zero, to 1e-6 of the length.
        /// </summary>
        public bool IsInGlobalPlane()
        {
            double tolerance = 1e-6 * Math.Sqrt(this.Dot(this));
            return Math.Abs(X) <= tolerance || Math.Abs(Y) <= tolerance || Math.Abs(Z) <= tolerance;
        }
    }
}
