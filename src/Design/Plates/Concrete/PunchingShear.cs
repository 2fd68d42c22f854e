namespace IXRARIX.Design.Plates.Concrete
{
    // The inputs of the two-way (punching) shear checks of IConcreteSlabSpec. Only the
    // specification interface names them; no punching check is implemented in this library.

    /// <summary>
    /// The column and the forces at one punching check location.
    /// </summary>
    public sealed class TwoWayShearInput
    {
    }

    /// <summary>
    /// The slab around a punching check location: thickness, depth and concrete.
    /// </summary>
    public sealed class TwoWayShearSlab
    {
    }

    /// <summary>
    /// Shear reinforcement (studs or stirrups) around a column.
    /// </summary>
    public sealed class PunchingReinforcement
    {
    }
}
