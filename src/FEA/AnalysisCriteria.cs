using IXRARIX.Core.Interfaces;

namespace IXRARIX.FEA
{
    /// <summary>
    /// Performance settings of an analysis run beyond the PerformanceOption.
    /// </summary>
    public enum AnalysisPerformance
    {
        Default
    }

    /// <summary>
    /// The settings of an analysis run. The engine reads the node tolerance, the vertical
    /// direction and the number of member result locations; the method, performance settings and
    /// the iteration settings (three tolerances and an iteration limit, for the non-linear
    /// methods) are accepted as the callers give them.
    /// </summary>
    public class AnalysisCriteria
    {
        public AnalysisCriteria(StaticAnalysisMethod method, PerformanceOption option, AnalysisPerformance performance, double nodeTolerance,
            double tolerance1, double tolerance2, double tolerance3, int iterationLimit, Cartesian verticalDirection, int memberResultLocations)
        {
            NodeTolerance = nodeTolerance;
            VerticalDirection = verticalDirection;
            MemberResultLocations = memberResultLocations;
        }

        /// <summary>
        /// The distance within which two nodes are one.
        /// </summary>
        public double NodeTolerance { get; }
        public Cartesian VerticalDirection { get; }

        /// <summary>
        /// The number of equally spaced result locations along each member, ends included.
        /// </summary>
        public int MemberResultLocations { get; }
    }
}
