/*
 * Holds a segment by reference to the two points given, so later moves of those points move it; X,
 * Y and Z are end minus start.
 */
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Geometry
{
    /// <summary>
    /// A segment between two points, kept as given.
    /// </summary>
    public class Line3D : ILine3D
    {
        public Line3D(IPoint3D start, IPoint3D end)
        {
            StartPoint = start;
            EndPoint = end;
        }

        public IPoint3D StartPoint { get; }
        public IPoint3D EndPoint { get; }

        /// <summary>
        /// For example, start (1,2,0) and end (4,6,0) give X=3, Y=4, Z=0 and a Length of 5.
        /// </summary>
        public double X => EndPoint.X - StartPoint.X;
        public double Y => EndPoint.Y - StartPoint.Y;
        public double Z => EndPoint.Z - StartPoint.Z;
        public double Length => StartPoint.DistanceTo(EndPoint);
    }
}
