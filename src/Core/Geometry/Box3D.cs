using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Geometry
{
    /// <summary>
    /// An axis-aligned box; the empty box has both corners at the origin.
    /// </summary>
    public class Box3D : IBox3D
    {
        public Box3D()
            : this(ImmutablePoint3D.Origin, ImmutablePoint3D.Origin)
        {
        }

        public Box3D(IPoint3D min, IPoint3D max)
        {
            Min = min;
            Max = max;
        }

        public IPoint3D Min { get; }
        public IPoint3D Max { get; }
    }
}
