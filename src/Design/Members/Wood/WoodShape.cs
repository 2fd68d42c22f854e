namespace IXRARIX.Design.Members.Wood
{
    /// <summary>
    /// A wood section with its material, as a specification checks it. Only named by IWoodSpec
    /// so far: no wood specification in the tree builds or reads one yet.
    /// </summary>
    public sealed class WoodShape
    {
    }
}
