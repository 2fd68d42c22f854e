namespace IXRARIX.Design.Model
{
    /// <summary>
    /// The result case (load combination) that a design demand comes from; the wood code reads its
    /// load duration from it. Only named by the design interfaces so far.
    /// </summary>
    public abstract class DemandParent
    {
    }
}
