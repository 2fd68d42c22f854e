using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Geometry
{
    /// <summary>
    /// A segment holding fixed copies of its end points, so later moves of the points given do
    /// not change it.
    /// </summary>
    public sealed class ImmutableLine : Line3D
    {
        public ImmutableLine(IPoint3D start, IPoint3D end)
            : base(start.ToImmutable(), end.ToImmutable())
        {
        }
    }
}
