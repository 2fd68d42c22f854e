namespace IXRARIX.Core.Interfaces
{
    /// <summary>
    /// A straight segment; as a vector it runs from StartPoint to EndPoint.
    /// </summary>
    public interface ILine3D : IVector3D
    {
        IPoint3D StartPoint { get; }
        IPoint3D EndPoint { get; }
        double Length { get; }
    }
}
