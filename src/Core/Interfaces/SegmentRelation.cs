namespace IXRARIX.Core.Interfaces
{
    /// <summary>
    /// How two segments meet: not at all, at one point, or along a shared length.
    /// </summary>
    public enum SegmentRelation
    {
        Disjoint,
        Intersect,
        Overlap
    }
}
