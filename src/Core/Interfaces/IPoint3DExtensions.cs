using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Units;

namespace IXRARIX.Core.Interfaces
{
    /// <summary>
    /// Distances, comparisons, searches and coordinate conversions of points.
    /// </summary>
    public static class IPoint3DExtensions
    {
        /// <summary>
        /// Distance within which two positions are the same when no tolerance is given.
        /// </summary>
        internal const double Tolerance = 1e-6;

        //----------------------------------------------------------------------------------------
        // Distances and comparisons

        public static double DistanceSquaredTo(this IPoint3D a, IPoint3D b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y, dz = b.Z - a.Z;
            return dx * dx + dy * dy + dz * dz;
        }

        public static double DistanceTo(this IPoint3D a, IPoint3D b) => Math.Sqrt(a.DistanceSquaredTo(b));

        /// <summary>
        /// No further apart than tolerance; IsSamePosition and SameAs are the same test with the
        /// default tolerance.
        /// </summary>
        public static bool IsClose(this IPoint3D a, IPoint3D b, double tolerance) => a.DistanceSquaredTo(b) <= tolerance * tolerance;

        public static bool IsSamePosition(this IPoint3D a, IPoint3D b, double tolerance = Tolerance) => a.IsClose(b, tolerance);

        public static bool SameAs(this IPoint3D a, IPoint3D b) => a.IsClose(b, Tolerance);

        /// <summary>
        /// Same X and Y; Z is not compared.
        /// </summary>
        public static bool IsSameLocation(this IPoint3D a, IPoint3D b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            return dx * dx + dy * dy <= Tolerance * Tolerance;
        }

        /// <summary>
        /// A coordinate is NaN or infinite.
        /// </summary>
        public static bool IsUndefined(this IPoint3D p) => !double.IsFinite(p.X) || !double.IsFinite(p.Y) || !double.IsFinite(p.Z);

        /// <summary>
        /// The point as "(x, y)" in the display length unit; the numbers of the pair carry no
        /// thousands separator.
        /// </summary>
        public static string PrintXY(this IPoint3D p) => "(" + PrintLength(p.X) + ", " + PrintLength(p.Y) + ")";

        /// <summary>
        /// A coordinate in the display length unit, as the points print it: no thousands separator.
        /// </summary>
        public static string PrintLength(double value, ETShowUnit showUnit = ETShowUnit.NO_UNIT) =>
            Unit.show(ETUnit.LENGTH_LARGE_UNIT, value, ETUnitFormat.NICE_UNIT, -1, showUnit).Replace(NumberFormatInfo.CurrentInfo.NumberGroupSeparator, string.Empty);

        public static ImmutablePoint3D ToImmutable(this IPoint3D p) => p as ImmutablePoint3D ?? new ImmutablePoint3D(p.X, p.Y, p.Z);

        //----------------------------------------------------------------------------------------
        // Collections of points

        /// <summary>
        /// The first item within tolerance of pt, or null.
        /// </summary>
        public static T FirstAt<T>(this IEnumerable<T> items, IPoint3D pt, double tolerance) where T : IPoint3D
        {
            return items.FirstOrDefault(i => i.IsClose(pt, tolerance));
        }

        /// <summary>
        /// Keeps the first of the points lying within tolerance of each other.
        /// </summary>
        public static IEnumerable<T> DistinctByLocation<T>(this IEnumerable<T> points, double tolerance) where T : IPoint3D
        {
            var kept = new List<T>();
            foreach (var p in points)
            {
                if (!kept.Any(k => k.IsClose(p, tolerance)))
                {
                    kept.Add(p);
                }
            }
            return kept;
        }

        /// <summary>
        /// The smallest axis-aligned box holding the points; a box at the origin for none.
        /// </summary>
        public static IBox3D Bounds(this IEnumerable<IPoint3D> points)
        {
            if (!points.Any())
            {
                return new Box3D();
            }
            return new Box3D(new Point3D(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                new Point3D(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)));
        }

        //----------------------------------------------------------------------------------------
        // Cylindrical and spherical coordinates (angles as in CartesianExtensions.SetCylindrical)

        public static double CylindricalRadius(this IPoint3D p, Cartesian axis)
        {
            double u = Component(p, ((int)axis + 1) % 3), v = Component(p, ((int)axis + 2) % 3);
            return Math.Sqrt(u * u + v * v);
        }

        public static double CylindricalTheta(this IPoint3D p, Cartesian axis)
        {
            return Math.Atan2(Component(p, ((int)axis + 2) % 3), Component(p, ((int)axis + 1) % 3));
        }

        public static double SphericalRho(this IPoint3D p) => Math.Sqrt(p.X * p.X + p.Y * p.Y + p.Z * p.Z);

        /// <summary>
        /// The angle in the XY plane from X towards Y.
        /// </summary>
        public static double SphericalTheta(this IPoint3D p) => Math.Atan2(p.Y, p.X);

        private static double Component(IPoint3D p, int index) => index == 0 ? p.X : index == 1 ? p.Y : p.Z;
    }
}
