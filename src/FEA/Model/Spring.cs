using System;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.FEA.Model
{
    /// <summary>
    /// A support spring at a node along (translation) or about (rotation) an axis of any
    /// direction. An infinitely stiff spring takes the engine's InfiniteK.
    /// </summary>
    public class Spring : ModelObject
    {
        private Spring(string name, Node node, IVector3D direction, DOFType type, double stiffness, bool infinite) : base(name)
        {
            double length = Math.Sqrt(direction.Dot(direction));
            Node = node;
            Direction = new ImmutableVector(direction.X / length, direction.Y / length, direction.Z / length);
            Type = type;
            Stiffness = stiffness;
            InfinitelyStiff = infinite;
        }

        //--------------------------------------------------------------------------
        public static Spring Build(string name, Node node, IVector3D direction, DOFType type, OneWayAction action, double stiffness) =>
            new Spring(name, node, direction, type, stiffness, false);

        //--------------------------------------------------------------------------
        public static Spring BuildInfinite(string name, Node node, IVector3D direction, DOFType type, OneWayAction action) =>
            new Spring(name, node, direction, type, double.PositiveInfinity, true);

        public Node Node { get; }

        /// <summary>
        /// The unit axis of the spring.
        /// </summary>
        public ImmutableVector Direction { get; }
        public DOFType Type { get; }

        /// <summary>
        /// Force per unit displacement (or moment per radian); infinity when infinitely stiff.
        /// </summary>
        public double Stiffness { get; private set; }
        public bool InfinitelyStiff { get; private set; }

        //--------------------------------------------------------------------------
        public void UpdateStiffness(double stiffness)
        {
            Stiffness = stiffness;
            InfinitelyStiff = false;
        }

        //--------------------------------------------------------------------------
        public void MakeInfinite()
        {
            Stiffness = double.PositiveInfinity;
            InfinitelyStiff = true;
        }
    }
}
