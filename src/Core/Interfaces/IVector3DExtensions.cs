using System;
using IXRARIX.Core.Geometry;

namespace IXRARIX.Core.Interfaces
{
    /// <summary>
    /// Products and angles of vectors.
    /// </summary>
    public static class IVector3DExtensions
    {
        public static double Dot(this IVector3D a, IVector3D b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;

        public static Vector3D Cross(this IVector3D a, IVector3D b)
        {
            return new Vector3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        /// <summary>
        /// The angle between the two, 0 to PI radians.
        /// </summary>
        public static double Angle(this IVector3D a, IVector3D b)
        {
            var c = a.Cross(b);
            return Math.Atan2(Math.Sqrt(c.Dot(c)), a.Dot(b));
        }

        public static bool IsSameDirection(this IVector3D a, IVector3D b, double angleTolerance) => a.Angle(b) <= angleTolerance;

        /// <summary>
        /// Along one line, in the same or the opposite sense.
        /// </summary>
        public static bool IsParallel(this IVector3D a, IVector3D b)
        {
            var c = a.Cross(b);
            return c.Dot(c) <= 1e-12 * a.Dot(a) * b.Dot(b);
        }

        public static ImmutableVector ToImmutable(this IVector3D v) => v as ImmutableVector ?? new ImmutableVector(v.X, v.Y, v.Z);
    }
}
