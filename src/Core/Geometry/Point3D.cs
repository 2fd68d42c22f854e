/*
 * Keeps a 3D position in three fields that the setters and MoveBy change in place, and writes it
 * to or reads it from a binary stream as three doubles.
 */
using System.IO;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Geometry
{
    /// <summary>
    /// A position whose coordinates can be changed.
    /// </summary>
    public class Point3D : IPoint3D
    {
        private double mX;
        private double mY;
        private double mZ;

        public Point3D()
        {
        }

        /// <summary>
        /// Z defaults to zero, so a plan point needs only X and Y.
        /// </summary>
        public Point3D(double x, double y, double z = 0.0)
        {
            mX = x;
            mY = y;
            mZ = z;
        }

        public Point3D(IPoint3D point)
            : this(point.X, point.Y, point.Z)
        {
        }

        /// <summary>
        /// Returns a new point on each call, so moving one origin does not affect any other.
        /// </summary>
        public static Point3D Origin => new Point3D();

        public static double GetDistanceSqrd(IPoint3D a, IPoint3D b) => a.DistanceSquaredTo(b);

        public double X
        {
            get { return mX; }
            set { mX = value; }
        }

        public double Y
        {
            get { return mY; }
            set { mY = value; }
        }

        public double Z
        {
            get { return mZ; }
            set { mZ = value; }
        }

        /// <summary>
        /// Adds the offsets to the current coordinates, so (1,2,3) moved by (1,0,-3) becomes
        /// (2,2,0).
        /// </summary>
        public void MoveBy(double dx, double dy, double dz)
        {
            mX += dx;
            mY += dy;
            mZ += dz;
        }

        /// <summary>
        /// Writes X, Y and Z in the order Read expects, 8 bytes each.
        /// </summary>
        public void Write(BinaryWriter stream)
        {
            stream.Write(mX);
            stream.Write(mY);
            stream.Write(mZ);
        }

        public void Read(BinaryReader stream)
        {
            mX = stream.ReadDouble();
            mY = stream.ReadDouble();
            mZ = stream.ReadDouble();
        }
    }
}
