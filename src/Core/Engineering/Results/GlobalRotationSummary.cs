namespace IXRARIX.Core.Engineering.Results
{
    /// <summary>
    /// The extreme rotations about the global X and Y axes over the nodes of one result case.
    /// </summary>
    public class GlobalRotationSummary
    {
        public GlobalRotationSummary(ResultRange rx, ResultRange ry)
        {
            RX = rx;
            RY = ry;
        }

        public ResultRange RX { get; }
        public ResultRange RY { get; }
    }
}
