/*
 * Records what the slab bar optimisation may change. Six flags choose the bar sets: top and bottom
 * in x and y for two mats, single x and y for one mat, matching the positions of SlabBars. The
 * settings also hold a bar-size range, a spacing range with its step, and the bar system. Each
 * With method copies all twelve values into a new instance and replaces one of them. Nothing is
 * ever changed in place, and the constructor stores its values as given without checking them.
 */
using IXRARIX.Design.Members.Concrete;

namespace IXRARIX.Design.Plates.Concrete
{
    /// <summary>
    /// What the slab bar optimisation may change: which bar sets, the bar-size range and the
    /// spacing range with its step. Immutable: the With methods return new settings.
    /// </summary>
    public sealed class SlabOptimizationSettings
    {
        /// <summary>
        /// The twelve parameters are positional, and the six flags share a type. Swapping two of
        /// them here or in a With call still compiles, so keep every call in this exact order.
        /// </summary>
        public SlabOptimizationSettings(bool optimizeTopX, bool optimizeTopY, bool optimizeBottomX, bool optimizeBottomY,
            bool optimizeSingleX, bool optimizeSingleY, RebarSize minBarSize, RebarSize maxBarSize,
            double minBarSpacing, double maxBarSpacing, double spacingIncrement, bool useMetricBars)
        {
            OptimizeTopX = optimizeTopX;
            OptimizeTopY = optimizeTopY;
            OptimizeBottomX = optimizeBottomX;
            OptimizeBottomY = optimizeBottomY;
            OptimizeSingleX = optimizeSingleX;
            OptimizeSingleY = optimizeSingleY;
            // The sizes are stored as given. Nothing here requires MinBarSize to come before
            // MaxBarSize or both sizes to belong to the system that UseMetricBars names.
            MinBarSize = minBarSize;
            MaxBarSize = maxBarSize;
            // The spacing limits and the step are stored without any check on their range or sign.
            MinBarSpacing = minBarSpacing;
            MaxBarSpacing = maxBarSpacing;
            SpacingIncrement = spacingIncrement;
            UseMetricBars = useMetricBars;
        }

        public bool OptimizeTopX { get; }
        public bool OptimizeTopY { get; }
        public bool OptimizeBottomX { get; }
        public bool OptimizeBottomY { get; }
        public bool OptimizeSingleX { get; }
        public bool OptimizeSingleY { get; }
        public RebarSize MinBarSize { get; }
        public RebarSize MaxBarSize { get; }
        public double MinBarSpacing { get; }
        public double MaxBarSpacing { get; }
        public double SpacingIncrement { get; }
        public bool UseMetricBars { get; }

        /// <summary>
        /// Each With method passes the other eleven current values in constructor order. Example:
        /// WithOptimizeTopX(false) returns a copy that differs only in OptimizeTopX.
        /// </summary>
        public SlabOptimizationSettings WithOptimizeTopX(bool v) => new SlabOptimizationSettings(v, OptimizeTopY, OptimizeBottomX, OptimizeBottomY, OptimizeSingleX, OptimizeSingleY, MinBarSize, MaxBarSize, MinBarSpacing, MaxBarSpacing, SpacingIncrement, UseMetricBars);
        public SlabOptimizationSettings WithOptimizeTopY(bool v) => new SlabOptimizationSettings(OptimizeTopX, v, OptimizeBottomX, OptimizeBottomY, OptimizeSingleX, OptimizeSingleY, MinBarSize, MaxBarSize, MinBarSpacing, MaxBarSpacing, SpacingIncrement, UseMetricBars);
        public SlabOptimizationSettings WithOptimizeBottomX(bool v) => new SlabOptimizationSettings(OptimizeTopX, OptimizeTopY, v, OptimizeBottomY, OptimizeSingleX, OptimizeSingleY, MinBarSize, MaxBarSize, MinBarSpacing, MaxBarSpacing, SpacingIncrement, UseMetricBars);
        public SlabOptimizationSettings WithOptimizeBottomY(bool v) => new SlabOptimizationSettings(OptimizeTopX, OptimizeTopY, OptimizeBottomX, v, OptimizeSingleX, OptimizeSingleY, MinBarSize, MaxBarSize, MinBarSpacing, MaxBarSpacing, SpacingIncrement, UseMetricBars);
        public SlabOptimizationSettings WithOptimizeSingleX(bool v) => new SlabOptimizationSettings(OptimizeTopX, OptimizeTopY, OptimizeBottomX, OptimizeBottomY, v, OptimizeSingleY, MinBarSize, MaxBarSize, MinBarSpacing, MaxBarSpacing, SpacingIncrement, UseMetricBars);
        public SlabOptimizationSettings WithOptimizeSingleY(bool v) => new SlabOptimizationSettings(OptimizeTopX, OptimizeTopY, OptimizeBottomX, OptimizeBottomY, OptimizeSingleX, v, MinBarSize, MaxBarSize, MinBarSpacing, MaxBarSpacing, SpacingIncrement, UseMetricBars);
        /// <summary>
        /// The size bounds are replaced one at a time, so a caller that widens the range past the
        /// current bounds should set both bounds before reading the range.
        /// </summary>
        public SlabOptimizationSettings WithMinBarSize(RebarSize v) => new SlabOptimizationSettings(OptimizeTopX, OptimizeTopY, OptimizeBottomX, OptimizeBottomY, OptimizeSingleX, OptimizeSingleY, v, MaxBarSize, MinBarSpacing, MaxBarSpacing, SpacingIncrement, UseMetricBars);
        public SlabOptimizationSettings WithMaxBarSize(RebarSize v) => new SlabOptimizationSettings(OptimizeTopX, OptimizeTopY, OptimizeBottomX, OptimizeBottomY, OptimizeSingleX, OptimizeSingleY, MinBarSize, v, MinBarSpacing, MaxBarSpacing, SpacingIncrement, UseMetricBars);
        public SlabOptimizationSettings WithMinBarSpacing(double v) => new SlabOptimizationSettings(OptimizeTopX, OptimizeTopY, OptimizeBottomX, OptimizeBottomY, OptimizeSingleX, OptimizeSingleY, MinBarSize, MaxBarSize, v, MaxBarSpacing, SpacingIncrement, UseMetricBars);
        public SlabOptimizationSettings WithMaxBarSpacing(double v) => new SlabOptimizationSettings(OptimizeTopX, OptimizeTopY, OptimizeBottomX, OptimizeBottomY, OptimizeSingleX, OptimizeSingleY, MinBarSize, MaxBarSize, MinBarSpacing, v, SpacingIncrement, UseMetricBars);
        /// <summary>
        /// Changing the step keeps both spacing limits and every flag, including UseMetricBars.
        /// </summary>
        public SlabOptimizationSettings WithSpacingIncrement(double v) => new SlabOptimizationSettings(OptimizeTopX, OptimizeTopY, OptimizeBottomX, OptimizeBottomY, OptimizeSingleX, OptimizeSingleY, MinBarSize, MaxBarSize, MinBarSpacing, MaxBarSpacing, v, UseMetricBars);
    }
}
