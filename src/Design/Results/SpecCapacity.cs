namespace IXRARIX.Design.Results
{
    /// <summary>
    /// A capacity from a design specification with the clause it comes from. Only the concrete
    /// specification interfaces (IConcreteSpec, IConcreteSlabSpec) name it; no specification is
    /// implemented in this library.
    /// </summary>
    public sealed class SpecCapacity
    {
    }
}
