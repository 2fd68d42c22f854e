/*
 * Static helpers for concrete column checks: longitudinal bar spacing checks, spiral geometry, a
 * biaxial bending unity, and the longitudinal steel lying beyond a fraction of a section
 * dimension. The spacing checks return a CheckUnity with detail rows attached. Their unity is a
 * pass/fail flag of 0 or 10, not a ratio. Both spiral helpers start from DcSpiral, which is the
 * shape diameter less the cover on both sides.
 */
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Design.Results;
using System;
using System.Linq;

namespace IXRARIX.Design.Members.Concrete.Column
{
    public static class ConcreteColumnUtility
    {
        public static CheckUnity MinLongitudinalBarsSpacing(ConcreteColumnShape shape, SpliceType spliceType, double minClrSpacing)
        {
            double actualSpacing = shape.SmallestBarSpacing();
            // Clear spacing is the smallest bar spacing less one bar diameter, or less two
            // diameters for tangential splices. For example, a 4 in spacing with 1 in bars gives 3
            // in, or 2 in when tangential.
            var barClearSpacing = spliceType == SpliceType.Tangential ? actualSpacing - 2 * Rebar.RebarDiameter(shape.Reinforcement.BarSize)
                : actualSpacing - Rebar.RebarDiameter(shape.Reinforcement.BarSize);

            // A failing check reports 10 and adds a warning; a passing check reports 0.
            return new CheckUnity(barClearSpacing < minClrSpacing ? 10 : 0, "Ref.")
                .WithDetail("s,clear actual", barClearSpacing, ETUnit.LENGTH_SMALL_UNIT)
                .WithDetail("s,clear min", minClrSpacing, ETUnit.LENGTH_SMALL_UNIT)
                .MapIf(barClearSpacing < minClrSpacing, c => c.WithWarning("Longitudinal bars do not fit in the cross-section based on the pattern and splice type."));
        }

        public static CheckUnity MaxLongitudinalBarsSpacing(ConcreteColumnShape shape, double maxClrSpacing)
        {
            // Unlike the minimum check, this deducts one bar diameter whatever the splice type.
            double barClearSpacing = shape.LargestBarSpacing() - Rebar.RebarDiameter(shape.Reinforcement.BarSize);

            return new CheckUnity(barClearSpacing > maxClrSpacing ? 10 : 0, "Ref.")
                .WithDetail("s,clear actual", barClearSpacing, ETUnit.LENGTH_SMALL_UNIT)
                .WithDetail("s,clear max", maxClrSpacing, ETUnit.LENGTH_SMALL_UNIT);
        }

        public static double VolumeOfSpiralPerLoop(ConcreteColumnShape shape)
        {
            double Dc = DcSpiral(shape.Depth, shape.Cover);
            RebarSize size = shape.Reinforcement.ConfinementSize;
            // Bar area times the length of one turn, taken around the bar centerline, whose
            // diameter is Dc less one confinement bar diameter.
            return Rebar.RebarArea(size) * Math.PI * (Dc - Rebar.RebarDiameter(size));
        }

        public static double AchSpiral(double shapeDiameter, double cover)
        {
            // Area inside the spiral. A 20 in diameter with 1.5 in cover gives Dc = 17 in and
            // about 227 sq in.
            return 0.25 * Math.PI * Math.Pow(DcSpiral(shapeDiameter,cover), 2);
        }

        private static double DcSpiral(double shapeDiameter, double cover)
        {
            return shapeDiameter - 2 * cover;
        }

        /// <summary>
        /// Rectangular shapes use the Parme contour, adding each axis's demand-to-capacity ratio
        /// raised to log(0.5)/log(beta). Other shapes divide the resultant of both moments by Mzuni
        /// alone. If a needed capacity is zero or less, the result is 10.
        /// </summary>
        public static (double value, string refnc) ParmeContourUnity(
            ConcreteColumnShape shape,
            double Muz,
            double Muy,
            double Mzuni,
            double Myuni,
            double beta)
        {
            if(shape.IsRectangleShape)
            {
                // A beta of 0.5 gives an exponent of 1, a straight-line interaction; a beta of
                // 0.65 gives about 1.61.
                double exponent = Math.Log10(.5) / Math.Log10(beta);

                var unity = Mzuni > 0 && Myuni > 0 
                    ? Math.Pow(Muz / Mzuni, exponent) + Math.Pow(Muy / Myuni, exponent)
                    : 10;

                return (unity, "Biaxial (Parme)");
            }

            return (Mzuni > 0 ? Math.Sqrt(Muz * Muz + Muy * Muy) / Mzuni : 10, "Biaxial (Resultant)");
        }

        public static double LongitudinalBarArea(ConcreteColumnShape shape, double beyondRatio, bool majorAxisDirection, int? circleCountOverride = null)
        {
            // A ratio at or below 0 counts all longitudinal steel; a ratio at or above 1 counts
            // none.
            if (beyondRatio <= 0)
                return shape.Reinforcement.LongitudinalAs();
            else if (beyondRatio >= 1)
                return 0;

            double shapeDimension = majorAxisDirection ? shape.Width : shape.Depth;
            // For circular patterns, the total area is shared equally over the override count, or
            // over the bar count when no override is given.
            double barArea = !shape.Reinforcement.IsRectanglePattern()
                ? shape.Reinforcement.LongitudinalAs() / (circleCountOverride ?? shape.Reinforcement.TotalBarCount)
                : Rebar.RebarArea(shape.Reinforcement.BarSize);

            // Counts bars whose Z coordinate (major axis) or Y coordinate (minor axis) is below
            // (0.5 - beyondRatio) times the width or depth. With a width of 20 and a ratio of 0.1
            // the cutoff is Z < 8. The count times the per-bar area is the result.
            return shape.BarLocations(circleCountOverride)
                .Count(bar => 
                    majorAxisDirection && bar.Z < ((.5 - beyondRatio) * shapeDimension) 
                    || 
                    !majorAxisDirection && bar.Y < ((.5 - beyondRatio) * shapeDimension)
                ) * barArea;
        }
    }
}
