/*
 * Holds a 3D position whose coordinates are set once in the constructor and exposed only through
 * getter-only properties.
 */
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Geometry
{
    /// <summary>
    /// A position fixed at construction.
    /// </summary>
    public sealed class ImmutablePoint3D : IPoint3D
    {
        /// <summary>
        /// One shared instance serves all callers, since no member can alter it.
        /// </summary>
        public static readonly ImmutablePoint3D Origin = new ImmutablePoint3D(0.0, 0.0, 0.0);

        public ImmutablePoint3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }
}
