namespace IXRARIX.Core.Interfaces
{
    /// <summary>
    /// A piece of an outline in the XY plane: a circular arc from StartPoint to EndPoint turning
    /// through SweepAngle (radians, anticlockwise positive), or a straight segment when
    /// SweepAngle is 0.
    /// </summary>
    public interface IArc2D
    {
        IPoint3D StartPoint { get; }
        IPoint3D EndPoint { get; }
        double SweepAngle { get; }
        double ArcLength { get; }
    }
}
