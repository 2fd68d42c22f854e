namespace IXRARIX.Design.Members.Concrete.Column
{
    // The axial-moment interaction of a column. Only IConcreteSpec and InteractionCheckResult
    // name these; the interaction diagram itself is not computed in this library.

    /// <summary>
    /// The interaction diagrams of a column about its two axes.
    /// </summary>
    public sealed class InteractionDiagramPair
    {
    }

    /// <summary>
    /// The axial force and moments a column is checked for.
    /// </summary>
    public sealed class InteractionDemand
    {
    }
}
