using System;
using System.Collections.Generic;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Geometry
{
    /// <summary>
    /// A circular arc or straight segment in the XY plane (see IArc2D).
    /// </summary>
    public class Arc2D : IArc2D
    {
        private readonly Point3D mStart;
        private readonly Point3D mEnd;

        public Arc2D(IPoint3D start, IPoint3D end, double sweepAngle)
        {
            mStart = new Point3D(start.X, start.Y);
            mEnd = new Point3D(end.X, end.Y);
            SweepAngle = sweepAngle;
        }

        public Arc2D(IArc2D arc)
            : this(arc.StartPoint, arc.EndPoint, arc.SweepAngle)
        {
        }

        public IPoint3D StartPoint => mStart;
        public IPoint3D EndPoint => mEnd;
        public double SweepAngle { get; }

        public double ArcLength
        {
            get
            {
                double chord = mStart.DistanceTo(mEnd);
                return SweepAngle == 0.0 ? chord : chord / (2.0 * Math.Sin(Math.Abs(SweepAngle) / 2.0)) * Math.Abs(SweepAngle);
            }
        }

        public void MoveBy(double dx, double dy)
        {
            mStart.MoveBy(dx, dy, 0.0);
            mEnd.MoveBy(dx, dy, 0.0);
        }

        /// <summary>
        /// The start and the points dividing the arc into the given number of equal parts; the
        /// end is left out. A straight segment gives its start only.
        /// </summary>
        internal static IEnumerable<Point3D> Divide(IArc2D arc, int parts)
        {
            IPoint3D s = arc.StartPoint, e = arc.EndPoint;
            yield return new Point3D(s.X, s.Y);
            double sweep = arc.SweepAngle;
            if (sweep == 0.0 || s.IsSameLocation(e))
            {
                yield break;
            }
            // The centre lies off the chord's midpoint, to the left of start -> end for an
            // anticlockwise arc of less than half a turn.
            double cx = (e.X - s.X) / 2.0, cy = (e.Y - s.Y) / 2.0;
            double offset = 1.0 / Math.Tan(sweep / 2.0);
            double centreX = s.X + cx - cy * offset, centreY = s.Y + cy + cx * offset;
            double rx = s.X - centreX, ry = s.Y - centreY;
            for (int i = 1; i < parts; i++)
            {
                double a = sweep * i / parts;
                yield return new Point3D(centreX + rx * Math.Cos(a) - ry * Math.Sin(a), centreY + rx * Math.Sin(a) + ry * Math.Cos(a));
            }
        }
    }
}
