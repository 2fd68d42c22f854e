using IXRARIX.Core.Interfaces;

namespace IXRARIX.UI.Utilities
{
    /// <summary>
    /// Conversions between the model's points and vectors and those of WPF 3D.
    /// </summary>
    public static class GeometryUtility
    {
        public static System.Windows.Media.Media3D.Point3D ToMediaPoint3D(this IPoint3D point) => new System.Windows.Media.Media3D.Point3D(point.X, point.Y, point.Z);

        public static System.Windows.Media.Media3D.Vector3D ToMediaVector3D(this IVector3D vector) => new System.Windows.Media.Media3D.Vector3D(vector.X, vector.Y, vector.Z);

        public static IXRARIX.Core.Geometry.Point3D ToIXRARIXPoint3D(this System.Windows.Media.Media3D.Point3D point) => new IXRARIX.Core.Geometry.Point3D(point.X, point.Y, point.Z);
    }
}
