using IXRARIX.Core.Geometry;

namespace IXRARIX.FEA.Load
{
    /// <summary>
    /// Where part of a load case comes from: a service case with its factor and load source, and
    /// the self-weight accelerations of that case (zero when it carries none).
    /// </summary>
    public class CombinationCase
    {
        public CombinationCase(string caseName, double factor, string source, ImmutableVector gravity)
        {
            CaseName = caseName;
            Factor = factor;
            Source = source;
            Gravity = gravity;
        }

        public string CaseName { get; }
        public double Factor { get; }
        public string Source { get; }
        public ImmutableVector Gravity { get; }
    }
}
