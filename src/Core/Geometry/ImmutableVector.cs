using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Geometry
{
    /// <summary>
    /// A vector fixed at construction.
    /// </summary>
    public sealed class ImmutableVector : IVector3D
    {
        public static readonly ImmutableVector Zero = new ImmutableVector(0.0, 0.0, 0.0);
        public static readonly ImmutableVector GlobalX = new ImmutableVector(1.0, 0.0, 0.0);
        public static readonly ImmutableVector GlobalY = new ImmutableVector(0.0, 1.0, 0.0);
        public static readonly ImmutableVector GlobalZ = new ImmutableVector(0.0, 0.0, 1.0);
        public static readonly ImmutableVector MinusGlobalZ = new ImmutableVector(0.0, 0.0, -1.0);

        public ImmutableVector(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public double Length => System.Math.Sqrt(X * X + Y * Y + Z * Z);

        /// <summary>
        /// Points along the axis (to 1e-6 of the length); with eitherSense the opposite sense
        /// counts too. A zero vector is not aligned.
        /// </summary>
        public bool IsAligned(Cartesian axis, bool eitherSense)
        {
            double along = axis == Cartesian.X ? X : axis == Cartesian.Y ? Y : Z;
            double lengthSquared = this.Dot(this);
            return lengthSquared > 0.0 && lengthSquared - along * along <= 1e-12 * lengthSquared && (eitherSense || along > 0.0);
        }
    }
}
