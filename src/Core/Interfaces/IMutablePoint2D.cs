namespace IXRARIX.Core.Interfaces
{
    /// <summary>
    /// A point in the XY plane whose X and Y can be edited; Clone gives an independent copy to
    /// edit.
    /// </summary>
    public interface IMutablePoint2D : IPoint3D
    {
        new double X { get; set; }
        new double Y { get; set; }
        IMutablePoint2D Clone();
    }
}
