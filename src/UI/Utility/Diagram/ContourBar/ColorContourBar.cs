using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using IXRARIX.Core.Units;

namespace IXRARIX.UI.Utility.Diagram.ContourBar
{
    public class LinearGradientBrushChangedEventArgs : EventArgs
    {
        public LinearGradientBrushChangedEventArgs(LinearGradientBrush newGradientBrush)
        {
            NewGradientBrush = newGradientBrush;
        }

        public LinearGradientBrush NewGradientBrush { get; }
    }

    public delegate void LinearGradientBrushChangedEventHandler(object sender, LinearGradientBrushChangedEventArgs e);

    /// <summary>
    /// The legend of a result contour: a colour scale from blue to the colour of the largest value,
    /// labelled with the result's name and its range. Two sliders narrow the range coloured
    /// (RangeStart to RangeEnd); the scale is smooth or in a number of bands. Each change gives the
    /// visuals the brush to paint with: a horizontal gradient, 0 at RangeStart and 1 at RangeEnd.
    /// </summary>
    public class ColorContourBar : UserControl
    {
        private readonly Rectangle mScale = new Rectangle { MinHeight = 12, MinWidth = 12 };
        private readonly TextBlock mTitle = new TextBlock { Margin = new Thickness(2) };
        private readonly Slider mStart = new Slider();
        private readonly Slider mEnd = new Slider();
        private readonly bool mVertical;
        private Color mLastColor = Colors.Red;
        private int mBands;
        private ETUnit mUnit;

        public event LinearGradientBrushChangedEventHandler GradientBrushChanged;

        //--------------------------------------------------------------------------
        public ColorContourBar() : this(false)
        {
        }

        protected ColorContourBar(bool vertical)
        {
            mVertical = vertical;
            var panel = new DockPanel();
            DockPanel.SetDock(mTitle, Dock.Top);
            panel.Children.Add(mTitle);
            foreach (Slider slider in new[] { mStart, mEnd })
            {
                slider.Orientation = vertical ? Orientation.Vertical : Orientation.Horizontal;
                slider.IsDirectionReversed = vertical;
                slider.ValueChanged += (s, e) => OnRangeChanged();
                DockPanel.SetDock(slider, vertical ? Dock.Left : Dock.Bottom);
                panel.Children.Add(slider);
            }
            panel.Children.Add(mScale);
            Content = panel;
            Visibility = Visibility.Hidden;
        }

        //--------------------------------------------------------------------------
        public double RangeStart => Math.Min(mStart.Value, mEnd.Value);

        public double RangeEnd => Math.Max(mStart.Value, mEnd.Value);

        //--------------------------------------------------------------------------
        /// <summary>
        /// Shows the range of a result, in its unit, with the largest value in this colour; the
        /// sliders take the whole range.
        /// </summary>
        public void SetData(double min, double max, string name, ETUnit unit, Color lastColor)
        {
            mUnit = unit;
            mLastColor = lastColor;
            mTitle.Text = name;
            foreach (Slider slider in new[] { mStart, mEnd })
            {
                slider.Minimum = min;
                slider.Maximum = max;
            }
            mStart.Value = min;
            mEnd.Value = max;
            Visibility = Visibility.Visible;
            OnRangeChanged();
        }

        /// <summary>
        /// Colours in this many bands; 0 colours smoothly.
        /// </summary>
        public void SetColorBandSteps(int bands)
        {
            mBands = Math.Max(0, bands);
            OnRangeChanged();
        }

        //--------------------------------------------------------------------------
        private void OnRangeChanged()
        {
            LinearGradientBrush brush = Gradient(new Point(0, 0), new Point(1, 0));
            mScale.Fill = mVertical ? Gradient(new Point(0, 1), new Point(0, 0)) : brush;
            mScale.ToolTip = Unit.show(mUnit, RangeStart) + " to " + Unit.show(mUnit, RangeEnd);
            GradientBrushChanged?.Invoke(this, new LinearGradientBrushChangedEventArgs(brush));
        }

        private LinearGradientBrush Gradient(Point start, Point end)
        {
            Color[] colors = { Colors.Blue, Colors.Cyan, Colors.Lime, Colors.Yellow, mLastColor };
            var brush = new LinearGradientBrush { StartPoint = start, EndPoint = end };
            if (mBands == 0)
            {
                for (int i = 0; i < colors.Length; ++i)
                    brush.GradientStops.Add(new GradientStop(colors[i], (double)i / (colors.Length - 1)));
            }
            else
            {
                // Each band is one colour, from its lower to its upper edge.
                for (int i = 0; i < mBands; ++i)
                {
                    Color color = At(colors, mBands == 1 ? 1.0 : (double)i / (mBands - 1));
                    brush.GradientStops.Add(new GradientStop(color, (double)i / mBands));
                    brush.GradientStops.Add(new GradientStop(color, (double)(i + 1) / mBands));
                }
            }
            brush.Freeze();
            return brush;
        }

        /// <summary>
        /// The colour at t (0 to 1) along the colours, blended between the two nearest.
        /// </summary>
        private static Color At(Color[] colors, double t)
        {
            double x = Math.Max(0, Math.Min(1, t)) * (colors.Length - 1);
            int i = Math.Min((int)x, colors.Length - 2);
            double f = x - i;
            Color a = colors[i], b = colors[i + 1];
            return Color.FromRgb((byte)(a.R + (b.R - a.R) * f), (byte)(a.G + (b.G - a.G) * f), (byte)(a.B + (b.B - a.B) * f));
        }
    }

    /// <summary>
    /// The colour contour legend standing upright.
    /// </summary>
    public class VerticalColorContourBar : ColorContourBar
    {
        public VerticalColorContourBar() : base(true)
        {
        }
    }
}
