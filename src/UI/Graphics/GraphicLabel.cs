using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace IXRARIX.UI.Graphics
{
    /// <summary>
    /// A line of text drawn in the 3D model: a rectangle painted with the text, centred on a point,
    /// its width along right and its height along up.
    /// </summary>
    internal static class GraphicLabel
    {
        public static GeometryModel3D Create(string text, Point3D center, Vector3D right, Vector3D up, double height, Color color)
        {
            var block = new TextBlock { Text = text, Foreground = new SolidColorBrush(color), FontSize = 32 };
            var material = new DiffuseMaterial(new VisualBrush(block));
            var model = new GeometryModel3D(new MeshGeometry3D(), material) { BackMaterial = material };
            Place(model, center, right, up, Width(text, height), height);
            return model;
        }

        /// <summary>
        /// The width of the text at this height.
        /// </summary>
        public static double Width(string text, double height)
        {
            var block = new TextBlock { Text = text, FontSize = 32 };
            block.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return height * (block.DesiredSize.Height > 0 ? block.DesiredSize.Width / block.DesiredSize.Height : 0.6 * text.Length);
        }

        /// <summary>
        /// Turns a label to new directions, keeping its centre and size.
        /// </summary>
        public static void Place(GeometryModel3D label, Point3D center, Vector3D right, Vector3D up, double width, double height)
        {
            right.Normalize();
            up.Normalize();
            Vector3D w = right * (width / 2), h = up * (height / 2);
            label.Geometry = new MeshGeometry3D
            {
                Positions = new Point3DCollection { center - w - h, center + w - h, center + w + h, center - w + h },
                TextureCoordinates = new PointCollection { new Point(0, 1), new Point(1, 1), new Point(1, 0), new Point(0, 0) },
                TriangleIndices = new Int32Collection { 0, 1, 2, 0, 2, 3 },
            };
        }
    }
}
