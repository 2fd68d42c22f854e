// Stand-in for the Gigasoft ProEssentials chart (Gigasoft.ProEssentials), which is outside code: a
// scientific graph of one X series and several Y series, each Y series in a graph band of its
// own, with titles, grid lines, point markers, annotations of the X axis and a customize dialog.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Gigasoft.ProEssentials.Enums;

namespace Gigasoft.ProEssentials.Enums
{
    /// <summary>
    /// Draws a scientific graph with WPF. OnRender stacks the non-empty titles at the top, then
    /// gives each subset an equal horizontal band whose Y scale runs from its own minimum to its
    /// own maximum, with zero always included, and plots every subset against the one X range of
    /// XData. ShowCustomizeDialog sets the style properties and then calls Reinitialize, which only
    /// invalidates the visual so that OnRender draws again. Image lays the element out at the
    /// requested pixel size and renders it to a bitmap, which ExportImage saves as PNG and
    /// CopyToClipboard puts on the clipboard.
    /// </summary>
    public enum GridStyle { ThinSolid, ThickSolid, Dotted, Dashed }

    public enum DataShadows { None, Shadows, ThreeDimensional }
}

namespace Gigasoft.ProEssentials
{
    /// <summary>
    /// The scientific graph: X values shared by every subset, and the Y values of each subset.
    /// </summary>
    public class Pesgo : FrameworkElement
    {
        public string MainTitle { get; set; } = string.Empty;
        public string SubTitle { get; set; } = string.Empty;
        public string XAxisLabel { get; set; } = string.Empty;
        public double[] XData { get; set; } = Array.Empty<double>();

        /// <summary>
        /// One subset: its values, its label and the label of its axis.
        /// </summary>
        public class Subset
        {
            public readonly double[] Values;
            public readonly string Label;
            public readonly string AxisLabel;

            public Subset(double[] values, string label, string axisLabel)
            {
                Values = values;
                Label = label;
                AxisLabel = axisLabel;
            }
        }

        /// <summary>
        /// A label along the X axis at an X value.
        /// </summary>
        public class XAnnotation
        {
            public readonly double X;
            public readonly string Text;

            public XAnnotation(double x, string text)
            {
                X = x;
                Text = text;
            }
        }

        /// <summary>
        /// Per subset: its values, its label and the label of its axis.
        /// </summary>
        public List<Subset> Subsets { get; } = new List<Subset>();

        /// <summary>
        /// Labels along the X axis at given X values.
        /// </summary>
        public List<XAnnotation> XAnnotations { get; } = new List<XAnnotation>();

        public GridStyle GridLineControl { get; set; } = GridStyle.ThinSolid;
        public DataShadows DataShadows { get; set; } = DataShadows.None;
        public bool ShowAnnotations { get; set; } = true;
        public bool ShowPointMarkers { get; set; }
        public FontFamily TitleFont { get; set; } = new FontFamily("Arial");
        public double TitleFontSize { get; set; } = 16;
        public FontFamily DataFont { get; set; } = new FontFamily("Arial");
        public double DataFontSize { get; set; } = 10;

        private static readonly Brush[] sSubsetBrushes = { Brushes.Blue, Brushes.Red, Brushes.DarkGreen, Brushes.DarkOrange, Brushes.Purple, Brushes.Teal };

        /// <summary>
        /// Draws the graph again after its data changed.
        /// </summary>
        public void Reinitialize() => InvalidateVisual();

        //--------------------------------------------------------------------------
        protected override void OnRender(DrawingContext dc)
        {
            double width = ActualWidth > 0 ? ActualWidth : Width, height = ActualHeight > 0 ? ActualHeight : Height;
            if (double.IsNaN(width) || double.IsNaN(height) || width <= 0 || height <= 0)
                return;
            dc.DrawRectangle(Brushes.White, null, new Rect(0, 0, width, height));
            double top = 0;
            foreach (string line in new[] { MainTitle, SubTitle }.Where(t => !string.IsNullOrEmpty(t)))
            {
                FormattedText title = Text(line, TitleFont, line == MainTitle ? TitleFontSize : DataFontSize, Brushes.Black);
                dc.DrawText(title, new Point(Math.Max(0, (width - title.Width) / 2), top));
                top += title.Height + 4;
            }
            int count = Subsets.Count;
            if (count == 0 || XData.Length == 0)
                return;
            double left = 70, right = width - 20, bottom = height - 3 * DataFontSize - 10;
            double band = (bottom - top) / count;
            double xMin = XData.Min(), xMax = XData.Max();
            if (xMax <= xMin)
                xMax = xMin + 1;
            var gridPen = new Pen(Brushes.LightGray, GridLineControl == GridStyle.ThickSolid ? 2 : 1)
            {
                DashStyle = GridLineControl == GridStyle.Dotted ? DashStyles.Dot : GridLineControl == GridStyle.Dashed ? DashStyles.Dash : DashStyles.Solid
            };
            for (int s = 0; s < count; ++s)
            {
                double[] values = Subsets[s].Values;
                string label = Subsets[s].Label;
                string axisLabel = Subsets[s].AxisLabel;
                double bandTop = top + s * band + 5, bandBottom = top + (s + 1) * band - 5;
                double yMin = Math.Min(0, values.DefaultIfEmpty(0).Min()), yMax = Math.Max(0, values.DefaultIfEmpty(0).Max());
                if (yMax <= yMin)
                    yMax = yMin + 1;
                dc.DrawRectangle(null, new Pen(Brushes.Black, 1), new Rect(left, bandTop, right - left, bandBottom - bandTop));
                for (int g = 1; g < 4; ++g)
                    dc.DrawLine(gridPen, new Point(left, bandTop + g * (bandBottom - bandTop) / 4), new Point(right, bandTop + g * (bandBottom - bandTop) / 4));
                dc.DrawLine(new Pen(Brushes.Gray, 1), new Point(left, Y(0, yMin, yMax, bandBottom, bandTop)), new Point(right, Y(0, yMin, yMax, bandBottom, bandTop)));
                dc.DrawText(Text(axisLabel, DataFont, DataFontSize, Brushes.Black), new Point(2, bandTop));
                dc.DrawText(Text(yMax.ToString("G4", CultureInfo.CurrentCulture), DataFont, DataFontSize, Brushes.Black), new Point(2, bandTop + DataFontSize + 4));
                dc.DrawText(Text(yMin.ToString("G4", CultureInfo.CurrentCulture), DataFont, DataFontSize, Brushes.Black), new Point(2, bandBottom - DataFontSize - 4));
                Brush brush = sSubsetBrushes[s % sSubsetBrushes.Length];
                var pen = new Pen(brush, 2);
                int n = Math.Min(values.Length, XData.Length);
                var points = Enumerable.Range(0, n).Select(i => new Point(X(XData[i], xMin, xMax, left, right), Y(values[i], yMin, yMax, bandBottom, bandTop))).ToList();
                if (DataShadows != DataShadows.None)
                    for (int i = 1; i < points.Count; ++i)
                        dc.DrawLine(new Pen(Brushes.Silver, 3), points[i - 1] + new Vector(2, 2), points[i] + new Vector(2, 2));
                for (int i = 1; i < points.Count; ++i)
                    dc.DrawLine(pen, points[i - 1], points[i]);
                if (ShowPointMarkers)
                    foreach (Point p in points)
                        dc.DrawEllipse(brush, null, p, 2.5, 2.5);
                if (ShowAnnotations && n > 0)
                {
                    int extreme = Enumerable.Range(0, n).OrderByDescending(i => Math.Abs(values[i])).First();
                    dc.DrawText(Text(values[extreme].ToString("G4", CultureInfo.CurrentCulture), DataFont, DataFontSize, brush), points[extreme]);
                }
                dc.DrawText(Text(label, DataFont, DataFontSize, brush), new Point(right - 150, bandTop + 2));
            }
            foreach (XAnnotation annotation in XAnnotations)
                dc.DrawText(Text(annotation.Text, DataFont, DataFontSize, Brushes.Black), new Point(X(annotation.X, xMin, xMax, left, right), bottom + 2));
            dc.DrawText(Text(XAxisLabel, DataFont, DataFontSize, Brushes.Black), new Point((left + right) / 2, bottom + DataFontSize + 6));
        }

        private static double X(double x, double xMin, double xMax, double left, double right) => left + (x - xMin) / (xMax - xMin) * (right - left);

        private static double Y(double y, double yMin, double yMax, double bandBottom, double bandTop) => bandBottom - (y - yMin) / (yMax - yMin) * (bandBottom - bandTop);

        private FormattedText Text(string text, FontFamily font, double size, Brush brush)
        {
            return new FormattedText(text ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(font.Source), size, brush,
                                     VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The graph as a picture of this size in pixels.
        /// </summary>
        public BitmapSource Image(int width, int height)
        {
            Measure(new Size(width, height));
            Arrange(new Rect(0, 0, width, height));
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(this);
            return bitmap;
        }

        /// <summary>
        /// Saves the graph as a PNG file of this size in pixels.
        /// </summary>
        public void ExportImage(string fileName, int width, int height)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(Image(width, height)));
            using (FileStream stream = File.Create(fileName))
                encoder.Save(stream);
        }

        public void CopyToClipboard()
        {
            Clipboard.SetImage(Image(Math.Max(1, (int)ActualWidth), Math.Max(1, (int)ActualHeight)));
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Lets the user change the grid lines, the shadows, the point markers and the annotations.
        /// </summary>
        public void ShowCustomizeDialog()
        {
            var grid = new ComboBox { ItemsSource = Enum.GetValues(typeof(GridStyle)), SelectedItem = GridLineControl, Margin = new Thickness(4) };
            var shadows = new ComboBox { ItemsSource = Enum.GetValues(typeof(DataShadows)), SelectedItem = DataShadows, Margin = new Thickness(4) };
            var markers = new CheckBox { Content = "Data points", IsChecked = ShowPointMarkers, Margin = new Thickness(4) };
            var annotations = new CheckBox { Content = "Annotations", IsChecked = ShowAnnotations, Margin = new Thickness(4) };
            var ok = new Button { Content = "OK", IsDefault = true, Width = 75, Margin = new Thickness(4) };
            var panel = new StackPanel { Margin = new Thickness(8) };
            foreach (UIElement element in new UIElement[] { new Label { Content = "Grid lines" }, grid, new Label { Content = "Shadows" }, shadows, markers, annotations, ok })
                panel.Children.Add(element);
            var dialog = new Window { Title = "Customize", Content = panel, SizeToContent = SizeToContent.WidthAndHeight, ResizeMode = ResizeMode.NoResize, Owner = Application.Current?.MainWindow };
            ok.Click += (s, e) => dialog.DialogResult = true;
            if (dialog.ShowDialog() != true)
                return;
            GridLineControl = (GridStyle)grid.SelectedItem;
            DataShadows = (DataShadows)shadows.SelectedItem;
            ShowPointMarkers = markers.IsChecked == true;
            ShowAnnotations = annotations.IsChecked == true;
            Reinitialize();
        }
    }
}
