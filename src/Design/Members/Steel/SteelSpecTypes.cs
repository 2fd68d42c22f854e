namespace IXRARIX.Design.Members.Steel
{
    // The types below are only named by ISteelSpec so far: no steel specification in the tree
    // builds or reads one yet.

    /// <summary>
    /// A steel section with its material, as a specification checks it.
    /// </summary>
    public sealed class SteelShape
    {
    }

    /// <summary>
    /// The seismic framing a member belongs to, for the seismic compactness check.
    /// </summary>
    public sealed class Framing
    {
    }

    /// <summary>
    /// The factors that scale the deflections of a composite beam for its effective stiffness.
    /// </summary>
    public sealed class DeflectionScale
    {
    }
}
