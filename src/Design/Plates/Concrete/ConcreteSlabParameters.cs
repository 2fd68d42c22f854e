namespace IXRARIX.Design.Plates.Concrete
{
    /// <summary>
    /// The settings a slab design check reads (see IConcreteSlabSpec). Only the specification
    /// interface names it; no check is implemented in this library.
    /// </summary>
    public sealed class ConcreteSlabParameters
    {
    }
}
