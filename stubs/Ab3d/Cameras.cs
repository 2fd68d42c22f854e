// Stand-in for the camera of the Ab3d 3D toolkit (Ab3d.Cameras.TargetPositionCamera), which is
// outside code: the camera's placement as the views and the axis labels read it. It renders
// nothing by itself.
using System;
using System.Windows.Media.Media3D;

namespace Ab3d.Cameras
{
    /// <summary>
    /// A camera looking at a target position from a heading and an attitude (degrees), at a
    /// distance; CameraWidth is the width seen by an orthographic camera, Offset shifts the target.
    /// </summary>
    public class TargetPositionCamera
    {
        public Point3D TargetPosition { get; set; }
        public Vector3D Offset { get; set; }
        public double CameraWidth { get; set; } = 100;
        public double Heading { get; set; } = 30;
        public double Attitude { get; set; } = -30;
        public double Distance { get; set; } = 100;

        /// <summary>
        /// The direction the camera looks in: heading turns round +Y, attitude tilts up or down.
        /// </summary>
        public Vector3D LookDirection
        {
            get
            {
                double h = Heading * Math.PI / 180, a = Attitude * Math.PI / 180;
                return new Vector3D(-Math.Sin(h) * Math.Cos(a), Math.Sin(a), -Math.Cos(h) * Math.Cos(a));
            }
        }
    }
}
