using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using Gigasoft.ProEssentials;
using Gigasoft.ProEssentials.Enums;
using IXRARIX.Core.Units;
using IXRARIX.Data.Preferences;

namespace IXRARIX.UI.Graphics.Plotting
{
    /// <summary>
    /// A view that graphs results along an axis on a chart: one X series (series 0) and up to
    /// MAX_SUBGRAPH_COUNT Y series, each in a graph of its own. A subclass fills it in SetupGraph:
    /// ClearGraphData, SetTitles, SetupGraphCounts, SetXAnnotations, SetDataPoints per series, then
    /// ChangeGraph to draw it (or save it to a file).
    /// </summary>
    public abstract class PlotBase : UserControl
    {
        public const int MAX_SUBGRAPH_COUNT = 4;

        protected FontPreference mTitleFont;
        protected FontPreference mPlotDataFont;

        /// <summary>
        /// The graphed members share their local axes, so that their local results read as one.
        /// </summary>
        protected bool mHasConsistentLocalAxes = true;

        private readonly Pesgo mChart = new Pesgo();
        private int mTraceCount;
        private int mPointCount;
        private string[] mAnnotationLines = Array.Empty<string>();
        private string mProject = string.Empty;

        //--------------------------------------------------------------------------
        protected PlotBase()
        {
            Content = mChart;
        }

        /// <summary>
        /// The name of the kind of graph.
        /// </summary>
        public abstract string PlotStyle { get; }

        /// <summary>
        /// Fills the graph from the filter; with a file name it is saved there at this size.
        /// </summary>
        public abstract void SetupGraph(object objFilter, string fileName = null, int width = 0, int height = 0);

        //--------------------------------------------------------------------------
        // What the user sets

        public bool Annotations
        {
            get => mChart.ShowAnnotations;
            set { mChart.ShowAnnotations = value; mChart.Reinitialize(); }
        }

        public bool DataPoints
        {
            get => mChart.ShowPointMarkers;
            set { mChart.ShowPointMarkers = value; mChart.Reinitialize(); }
        }

        public GridStyle GridLines
        {
            get => mChart.GridLineControl;
            set { mChart.GridLineControl = value; mChart.Reinitialize(); }
        }

        public DataShadows Shadows
        {
            get => mChart.DataShadows;
            set { mChart.DataShadows = value; mChart.Reinitialize(); }
        }

        public void DoCustomizeDialog() => mChart.ShowCustomizeDialog();

        public void CopyToClipboard() => mChart.CopyToClipboard();

        //--------------------------------------------------------------------------
        // Printing

        /// <summary>
        /// Shows the graph in the print preview, or prints it straight away.
        /// </summary>
        public virtual void PrintPreview(bool justPrint = false)
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
                dialog.PrintVisual(mChart, PlotStyle);
        }

        /// <summary>
        /// Hands this view to the program's print preview.
        /// </summary>
        protected void PrintPreview(Action<UserControl, bool> switchToPrintPreview, bool justPrint)
        {
            switchToPrintPreview(this, justPrint);
        }

        //--------------------------------------------------------------------------
        // Filling the graph

        protected void ClearGraphData()
        {
            mChart.Subsets.Clear();
            mChart.XAnnotations.Clear();
            mChart.XData = Array.Empty<double>();
            mTraceCount = mPointCount = 0;
        }

        /// <summary>
        /// The project is the main title; the first lineCount annotation lines, each split by '|'
        /// into its left, centre and right parts, are the subtitle.
        /// </summary>
        protected void SetTitles(string project, string[] annotation, int lineCount)
        {
            mProject = project ?? string.Empty;
            mAnnotationLines = annotation.Take(lineCount)
                                         .Select(line => string.Join("    ", (line ?? string.Empty).Split('|').Select(p => p.Trim()).Where(p => p.Length > 0)))
                                         .ToArray();
        }

        /// <summary>
        /// Makes room for the traces, pointsPerTrace points each (twice that with curvature);
        /// false when there are no traces, more than MAX_SUBGRAPH_COUNT, or fewer than two points.
        /// </summary>
        protected bool SetupGraphCounts(int traceCount, int pointsPerTrace, int xAnnotationCount, bool curvature)
        {
            if (traceCount < 1 || traceCount > MAX_SUBGRAPH_COUNT || pointsPerTrace < 2 || xAnnotationCount < 0)
                return false;
            mTraceCount = traceCount;
            mPointCount = curvature ? 2 * pointsPerTrace : pointsPerTrace;
            return true;
        }

        /// <summary>
        /// Labels the X axis at a value (e.g. a member's end by its node's name).
        /// </summary>
        protected void SetXAnnotations(int index, double x, string name)
        {
            mChart.XAnnotations.Add(new Pesgo.XAnnotation(x, name));
        }

        /// <summary>
        /// Series 0 is the X values, series 1 to the trace count the traces; the values are copied,
        /// as many as the graph has points.
        /// </summary>
        protected void SetDataPoints(int series, double[] values, string label, ETUnit unit)
        {
            double[] copy = values.Take(mPointCount).ToArray();
            string withUnit = string.Format("{0} ({1})", label, Unit.unitName(unit));
            if (series == 0)
            {
                mChart.XData = copy;
                mChart.XAxisLabel = withUnit;
            }
            else if (series <= mTraceCount)
                mChart.Subsets.Add(new Pesgo.Subset(copy, label, withUnit));
        }

        /// <summary>
        /// Draws the graph with its data; with a file name it is also saved there as a picture of
        /// width by height pixels.
        /// </summary>
        protected void ChangeGraph(string fileName, int width, int height)
        {
            mChart.MainTitle = mProject;
            mChart.SubTitle = string.Join(Environment.NewLine, mAnnotationLines);
            if (mTitleFont != null)
            {
                mChart.TitleFont = new FontFamily(mTitleFont.FontValue.Family);
                mChart.TitleFontSize = mTitleFont.FontValue.Size;
            }
            if (mPlotDataFont != null)
            {
                mChart.DataFont = new FontFamily(mPlotDataFont.FontValue.Family);
                mChart.DataFontSize = mPlotDataFont.FontValue.Size;
            }
            mChart.Reinitialize();
            if (!string.IsNullOrEmpty(fileName))
                mChart.ExportImage(fileName, width > 0 ? width : 800, height > 0 ? height : 600);
        }
    }
}
