namespace IXRARIX.Core.Interfaces
{
    /// <summary>
    /// An axis-aligned box from its lowest to its highest corner.
    /// </summary>
    public interface IBox3D
    {
        IPoint3D Min { get; }
        IPoint3D Max { get; }
    }
}
