using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Members.Concrete.Column
{
    /// <summary>
    /// A column section with its bars placed. Coordinates are from the centroid: Y along the
    /// depth, Z along the width. Bar centres sit the cover, the confinement bar and half a
    /// longitudinal bar in from the faces.
    /// </summary>
    public sealed class ConcreteColumnShape
    {
        /// <summary>
        /// The centre of one bar.
        /// </summary>
        public sealed class BarLocation
        {
            public BarLocation(double y, double z)
            {
                Y = y;
                Z = z;
            }

            public double Y { get; }
            public double Z { get; }
        }

        /// <summary>
        /// A round column has depth = width = its diameter. cover is the clear distance from the
        /// face to the confinement steel.
        /// </summary>
        public ConcreteColumnShape(double depth, double width, bool isRectangleShape, double cover, IColumnReinforcement reinforcement)
        {
            Debugging.AssertObject(reinforcement, "reinforcement sent to ConcreteColumnShape");
            Depth = depth;
            Width = width;
            IsRectangleShape = isRectangleShape;
            Cover = cover;
            Reinforcement = reinforcement;
        }

        public double Depth { get; }
        public double Width { get; }
        public bool IsRectangleShape { get; }
        public double Cover { get; }
        public IColumnReinforcement Reinforcement { get; }

        /// <summary>
        /// Centre-to-centre spacing of neighbouring bars, the closest pair.
        /// </summary>
        public double SmallestBarSpacing() => FaceSpacings().Min();

        public double LargestBarSpacing() => FaceSpacings().Max();

        /// <summary>
        /// The bar centres. A circular pattern is laid out with circleCountOverride bars when
        /// given (equally spaced from +Y), else with its own count; a rectangular pattern ignores it.
        /// Example: 4 x 3 bars in a 16 x 24 column with offset 2.5 put bars at Z = -5.5, -1.83, 1.83,
        /// 5.5 on the faces Y = -9.5 and 9.5, and one more bar at Y = 0 on each of Z = -5.5 and 5.5.
        /// </summary>
        public IReadOnlyList<BarLocation> BarLocations(int? circleCountOverride)
        {
            if (Reinforcement.IsRectanglePattern())
            {
                var reinf = (ColumnReinforcement)Reinforcement;
                double y = 0.5 * Depth - BarOffset, z = 0.5 * Width - BarOffset;
                var alongWidth = Spread(z, reinf.BarsAlongWidth).SelectMany(zi => new[] { new BarLocation(-y, zi), new BarLocation(y, zi) });
                var alongDepth = Spread(y, reinf.BarsAlongDepth).Skip(1).SkipLast(1).SelectMany(yi => new[] { new BarLocation(yi, -z), new BarLocation(yi, z) });
                return alongWidth.Concat(alongDepth).ToList();
            }
            int count = circleCountOverride ?? Reinforcement.TotalBarCount;
            return Enumerable.Range(0, count)
                .Select(i => 2 * Math.PI * i / count)
                .Select(angle => new BarLocation(CircleRadius * Math.Cos(angle), CircleRadius * Math.Sin(angle)))
                .ToList();
        }

        //------------------------------------------------------------------------------------------
        private double BarOffset => Cover + Rebar.RebarDiameter(Reinforcement.ConfinementSize) + 0.5 * Rebar.RebarDiameter(Reinforcement.BarSize);

        private double CircleRadius => 0.5 * Math.Min(Depth, Width) - BarOffset;

        /// <summary>
        /// The spacing along each face for a rectangular pattern; the chord between neighbours for
        /// a circular one.
        /// </summary>
        private IEnumerable<double> FaceSpacings()
        {
            if (!Reinforcement.IsRectanglePattern())
                return new[] { 2 * CircleRadius * Math.Sin(Math.PI / Reinforcement.TotalBarCount) };
            var reinf = (ColumnReinforcement)Reinforcement;
            return new[]
            {
                (Width - 2 * BarOffset) / (reinf.BarsAlongWidth - 1),
                (Depth - 2 * BarOffset) / (reinf.BarsAlongDepth - 1)
            };
        }

        private static IEnumerable<double> Spread(double half, int count)
        {
            return Enumerable.Range(0, count).Select(i => -half + 2 * half * i / (count - 1));
        }
    }
}
