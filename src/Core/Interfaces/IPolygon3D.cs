using System.Collections.Generic;

namespace IXRARIX.Core.Interfaces
{
    /// <summary>
    /// A closed plane outline given by its corners; the last corner joins the first.
    /// </summary>
    public interface IPolygon3D
    {
        IEnumerable<IPoint3D> CornerPoints { get; }
        int CornerCount { get; }
        IPoint3D Corner(int index);
        IEnumerable<ILine3D> Sides { get; }
        IPoint3D Centroid { get; }
        double Perimeter { get; }

        /// <summary>
        /// At least three corners enclosing an area.
        /// </summary>
        bool IsWellDefined { get; }

        /// <summary>
        /// Corners run clockwise seen from +Z.
        /// </summary>
        bool HasClockwiseOrdering { get; }

        /// <summary>
        /// The two interiors share an area; outlines that only touch do not overlap.
        /// </summary>
        bool Overlaps(IPolygon3D other);
    }
}
