using System.Collections.Generic;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Engineering.Plate
{
    /// <summary>
    /// A three or four node plate element as its results see it.
    /// </summary>
    public interface IPlate
    {
        string Name { get; }

        /// <summary>
        /// The corners in node order.
        /// </summary>
        IEnumerable<IPoint3D> CornerPoints { get; }
    }

    /// <summary>
    /// Where on a plate a result is given: at a corner (in node order) or at the centroid.
    /// </summary>
    public enum PlanarLocation
    {
        Node1,
        Node2,
        Node3,
        Node4,
        Centroid
    }

    public static class PlanarLocationExtensions
    {
        //--------------------------------------------------------------------------
        /// <summary>
        /// The zero-based corner index of a corner location (Node1 gives 0).
        /// </summary>
        public static int NodeIndex(this PlanarLocation location)
        {
            Utility.Debugging.AssertCondition(location != PlanarLocation.Centroid, "the centroid has no node index");
            return (int)location;
        }
    }
}
