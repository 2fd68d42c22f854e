using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Mesher
{
    /// <summary>
    /// A point the mesh must have a node at, with the zone around it where the elements may be no
    /// larger than MaximumElementArea. A point with no refinement has no zone.
    /// </summary>
    public class RefinedPoint : IPoint3D
    {
        public RefinedPoint(IPoint3D location, IPolygon3D zone, double maximumElementArea)
        {
            X = location.X;
            Y = location.Y;
            Z = location.Z;
            Zone = zone;
            MaximumElementArea = maximumElementArea;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public IPolygon3D Zone { get; }

        public double MaximumElementArea { get; }
    }
}
