namespace IXRARIX.Core.Utility
{
    /// <summary>
    /// The kind of structure an analysis model represents, which decides the degrees of freedom
    /// each node has.
    /// </summary>
    public enum StructureType
    {
        PlaneTruss,
        PlaneFrame,
        SpaceTruss,
        SpaceFrame
    }
}
