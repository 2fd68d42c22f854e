namespace IXRARIX.FEA.LoadGeneration
{
    /// <summary>
    /// The project criteria that load generation reads.
    /// </summary>
    public interface ILoadCriteria
    {
        /// <summary>
        /// Whether notional load cases are made.
        /// </summary>
        bool NeedNotionalLoadCases { get; }
    }
}
