namespace IXRARIX.VisualPlate.Data.Reporting
{
    /// <summary>
    /// The report filter of line supports. Line supports and line stiffeners are both Member, so
    /// their filters are kept under these two types.
    /// </summary>
    public sealed class LineSupport
    {
        private LineSupport()
        {
        }
    }

    /// <summary>
    /// The report filter of line stiffeners.
    /// </summary>
    public sealed class Beam
    {
        private Beam()
        {
        }
    }
}
