namespace IXRARIX.Core.Interfaces
{
    /// <summary>
    /// A direction and size in global coordinates.
    /// </summary>
    public interface IVector3D
    {
        double X { get; }
        double Y { get; }
        double Z { get; }
    }
}
