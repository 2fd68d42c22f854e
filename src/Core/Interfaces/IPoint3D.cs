namespace IXRARIX.Core.Interfaces
{
    /// <summary>
    /// A position in global coordinates.
    /// </summary>
    public interface IPoint3D
    {
        double X { get; }
        double Y { get; }
        double Z { get; }
    }
}
