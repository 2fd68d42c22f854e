using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using IXRARIX.Core.Units;
using IXRARIX.Data.UI;

namespace IXRARIX.UI.Graphics
{
    /// <summary>
    /// Draws the column lines: each line with its label in a circle beyond its start, and the
    /// dimensions between neighbouring lines of one direction beyond the circles.
    /// </summary>
    public static class ColumnLineDrawing
    {
        private static readonly Vector3D sRight = new Vector3D(1, 0, 0), sUp = new Vector3D(0, 1, 0);

        //--------------------------------------------------------------------------
        private static Point3D ToMedia(IXRARIX.Core.Geometry.Point3D p) => new Point3D(p.X, p.Y, p.Z);

        private static Vector3D Along(ColumnLineXY line)
        {
            Vector3D along = ToMedia(line.EndPos) - ToMedia(line.StartPos);
            if (along.Length == 0)
                along = line.Direction == ColumnLineXY.ETGridLineXYDir.X ? sRight : sUp;
            along.Normalize();
            return along;
        }

        /// <summary>
        /// The centre of a line's label circle, whose radius is the font size.
        /// </summary>
        private static Point3D LabelCenter(ColumnLineXY line, double fontSize) => ToMedia(line.StartPos) - Along(line) * fontSize;

        private static DiffuseMaterial Paint(Color color) => new DiffuseMaterial(new SolidColorBrush(color));

        private static void AddSegment(Model3DGroup group, Point3D p1, Point3D p2, double width, Material material)
        {
            group.Children.Add(new GeometryModel3D(BaseVisual3D.Line(p1, p2, width, 4), material) { BackMaterial = material });
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Draws the lines size pixels wide: the selected one in the selected colour, the
        /// highlighted one in the highlight colour, the others with the visual's material (the
        /// colour when it has none). fontSize is the model height of the labels.
        /// </summary>
        public static void DrawColumnLines(ColumnLines lines, Model3DGroup group, double size, Color color, BaseVisual3D owner, double fontSize,
                                           double pixelSize, Color selectedColor, Color highlightColor, ColumnLineXY highlight)
        {
            foreach (ColumnLineXY line in lines.GridLines)
            {
                Color lineColor = line == lines.SelectedGridLine ? selectedColor : line == highlight ? highlightColor : color;
                Material material = lineColor == color && owner?.Material != null ? owner.Material : Paint(lineColor);
                double width = size * pixelSize;
                AddSegment(group, ToMedia(line.StartPos), ToMedia(line.EndPos), width, material);
                Point3D center = LabelCenter(line, fontSize);
                const int sides = 24;
                for (int i = 0; i < sides; ++i)
                {
                    double a1 = 2 * System.Math.PI * i / sides, a2 = 2 * System.Math.PI * (i + 1) / sides;
                    AddSegment(group, center + (sRight * System.Math.Cos(a1) + sUp * System.Math.Sin(a1)) * fontSize,
                               center + (sRight * System.Math.Cos(a2) + sUp * System.Math.Sin(a2)) * fontSize, width, material);
                }
                group.Children.Add(GraphicLabel.Create(line.Label ?? string.Empty, center, sRight, sUp, fontSize, lineColor));
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Draws the dimension between each two neighbouring lines of one direction, beyond their
        /// label circles. They start the dimension lines of this drawing (CurrentLines).
        /// </summary>
        public static void DrawColumnLineDimensions(ColumnLines lines, Model3DGroup group, double size, Color color, BaseVisual3D owner, double fontSize,
                                                    double pixelSize, ETUnit unit)
        {
            DimensionLine.ClearCurrentLines();
            foreach (var direction in lines.GridLines.GroupBy(l => l.Direction))
            {
                bool alongX = direction.Key == ColumnLineXY.ETGridLineXYDir.X;
                var sorted = direction.OrderBy(l => alongX ? l.Y : l.X).ToList();
                // Beyond the circles of the lines: before the smallest start across the lines.
                double at = sorted.Min(l => alongX ? l.StartPos.X : l.StartPos.Y) - 3 * fontSize;
                for (int i = 0; i + 1 < sorted.Count; ++i)
                {
                    var p1 = alongX ? new IXRARIX.Core.Geometry.Point3D(at, sorted[i].Y) : new IXRARIX.Core.Geometry.Point3D(sorted[i].X, at);
                    var p2 = alongX ? new IXRARIX.Core.Geometry.Point3D(at, sorted[i + 1].Y) : new IXRARIX.Core.Geometry.Point3D(sorted[i + 1].X, at);
                    var side = alongX ? new IXRARIX.Core.Geometry.Vector3D(-1, 0, 0) : new IXRARIX.Core.Geometry.Vector3D(0, -1, 0);
                    Draw(new DimensionLine(p1, p2, side), group, size * pixelSize, color, 0.0, unit, fontSize);
                }
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Draws a dimension line: a line beside its points with ticks at both ends and its length
        /// as text; offset moves it further out, in line heights.
        /// </summary>
        public static void DrawDimensionLine(DimensionLine line, Model3DGroup group, double size, Color color, BaseVisual3D owner, double offset, ETUnit unit)
        {
            double textHeight = BaseGraphics.SingleCharacterHeight * BaseGraphics.PixelSize;
            Draw(line, group, size * BaseGraphics.PixelSize, color, offset, unit, textHeight);
        }

        private static void Draw(DimensionLine line, Model3DGroup group, double width, Color color, double offset, ETUnit unit, double textHeight)
        {
            Point3D start = new Point3D(line.Start.X, line.Start.Y, line.Start.Z), end = new Point3D(line.End.X, line.End.Y, line.End.Z);
            Vector3D side = new Vector3D(line.Direction.X, line.Direction.Y, line.Direction.Z);
            Vector3D along = end - start;
            if (side.Length == 0 || along.Length == 0)
                return;
            side.Normalize();
            Vector3D shift = side * textHeight * (1.0 + offset);
            DiffuseMaterial material = Paint(color);
            AddSegment(group, start + shift, end + shift, width, material);
            AddSegment(group, start + shift * 0.5, start + shift * 1.5, width, material);
            AddSegment(group, end + shift * 0.5, end + shift * 1.5, width, material);
            Vector3D right = along;
            right.Normalize();
            // Text reads left to right or upwards, above the line on its outer side.
            if (right.X < -1e-9 || (System.Math.Abs(right.X) <= 1e-9 && right.Y < 0))
                right = -right;
            Point3D middle = start + along / 2 + shift * 2;
            string text = Unit.show(unit, along.Length, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT);
            group.Children.Add(GraphicLabel.Create(text, middle, right, Vector3D.CrossProduct(new Vector3D(0, 0, 1), right), textHeight, color));
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// True when the point lies in the line's label circle (drawn at this font size).
        /// </summary>
        public static bool Hits(ColumnLineXY line, Point3D pt, double fontSize)
        {
            Point3D center = LabelCenter(line, fontSize);
            double dx = pt.X - center.X, dy = pt.Y - center.Y;
            return dx * dx + dy * dy <= fontSize * fontSize;
        }
    }
}
