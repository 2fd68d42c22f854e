namespace IXRARIX.Core.Engineering
{
    /// <summary>
    /// The kind of degree of freedom a spring acts on: a translation along its axis or a rotation
    /// about it.
    /// </summary>
    public enum DOFType
    {
        Translation,
        Rotation
    }

    /// <summary>
    /// How a spring or member acts; Normal means it works in both senses.
    /// </summary>
    public enum OneWayAction
    {
        Normal
    }

    /// <summary>
    /// Member end releases; None means both ends are fully connected.
    /// </summary>
    public enum EndReleases
    {
        None
    }
}
