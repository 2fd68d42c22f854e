namespace IXRARIX.Core.Interfaces
{
    /// <summary>
    /// An object that can tell the box it occupies.
    /// </summary>
    public interface IBoundsProvider
    {
        IBox3D Bounds { get; }
    }
}
