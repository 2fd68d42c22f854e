using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.VisualPlate.Data.Structure
{
    /// <summary>
    /// The copy dialog's answer for Model.GenerateCopies: the pattern, and the data of each kind
    /// of pattern.
    /// </summary>
    public class CopyInformation
    {
        public enum CopyMethod
        {
            LinearPattern,
            RectangularPattern,
            CircularPattern,
            MirrorCopy
        }

        public CopyMethod Method { get; set; }

        public Linear LinearPattern { get; } = new Linear();

        public Rectangular RectangularPattern { get; } = new Rectangular();

        public Circular CircularPattern { get; } = new Circular();

        public Mirror MirrorPattern { get; } = new Mirror();

        /// <summary>
        /// Copies in a row, each one spacing further.
        /// </summary>
        public class Linear
        {
            public int Copies { get; set; }
            public double SpacingX { get; set; }
            public double SpacingY { get; set; }
        }

        /// <summary>
        /// A grid of copies in X and Y beside the original.
        /// </summary>
        public class Rectangular
        {
            public int CopiesX { get; set; }
            public int CopiesY { get; set; }
            public double SpacingX { get; set; }
            public double SpacingY { get; set; }
        }

        /// <summary>
        /// Copies turned about an axis through a center point, each one IncrementAngle (radians)
        /// further.
        /// </summary>
        public class Circular
        {
            public Cartesian RotationAxis { get; set; } = Cartesian.Z;
            public Location CenterPoint { get; } = new Location();
            public double IncrementAngle { get; set; }
            public int Copies { get; set; }
        }

        public class Location
        {
            public Point3D Point { get; set; } = new Point3D();
        }

        public class Mirror
        {
            public MirrorPlane Plane { get; set; } = new MirrorPlane(new Point3D(), Vector3D.GlobalX);
        }

        /// <summary>
        /// The plane through a point with a normal, in which copies are mirrored.
        /// </summary>
        public class MirrorPlane
        {
            private readonly Point3D mPoint;
            private readonly Vector3D mNormal;

            public MirrorPlane(IPoint3D point, IVector3D normal)
            {
                mPoint = new Point3D(point);
                mNormal = new Vector3D(normal.X, normal.Y, normal.Z);
                mNormal.Normalize();
            }

            /// <summary>
            /// Signed: positive on the side the normal points to.
            /// </summary>
            public double DistanceTo(IPoint3D pt)
            {
                return (pt.X - mPoint.X) * mNormal.X + (pt.Y - mPoint.Y) * mNormal.Y + (pt.Z - mPoint.Z) * mNormal.Z;
            }

            public Point3D Mirror(IPoint3D pt)
            {
                double d = 2.0 * DistanceTo(pt);
                return new Point3D(pt.X - d * mNormal.X, pt.Y - d * mNormal.Y, pt.Z - d * mNormal.Z);
            }
        }
    }
}
