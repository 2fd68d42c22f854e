using System;
using System.Collections.Generic;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Geometry
{
    /// <summary>
    /// Outlines of standard shapes as corner lists.
    /// </summary>
    public static class BoundaryCreator
    {
        /// <summary>
        /// Adds count points evenly round the circle, anticlockwise from the +X side, to points
        /// (a new list when it is null).
        /// </summary>
        public static void CreateCircle(IPoint3D center, double radius, ref List<IPoint3D> points, int count)
        {
            points = points ?? new List<IPoint3D>();
            for (int i = 0; i < count; i++)
            {
                double angle = 2.0 * Math.PI * i / count;
                points.Add(new Point3D(center.X + radius * Math.Cos(angle), center.Y + radius * Math.Sin(angle), center.Z));
            }
        }
    }
}
