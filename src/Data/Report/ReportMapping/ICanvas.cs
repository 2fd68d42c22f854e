using IXRARIX.Core.Utility;
using IXRARIX.Core.Engineering;
using IXRARIX.Data.Load;
using IXRARIX.Data.Shapes;
using IXRARIX.Data.Annotations;
using IXRARIX.Data.Report.ReportMapping;
using IXRARIX.Data.Materials;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Report.ReportMapping
{
    /// <summary>
    /// Rectangle-packing surface for laying out report images.
    /// </summary>
    public interface ICanvas
    {
        /// <summary>
        /// Value passed as a dimension when a side should not be limited.
        /// </summary>
        int UnlimitedSize { get; }
        //prepares the canvas for packing by creating a list of available cells
        void SetCanvasDimensions(int canvasWidth, int canvasHeight);
        //attempts to assign the rectangle to an available spot in the cell list
        bool AddRectangle(int rectangleWidth, int rectangleHeight, out int rectangleXOffset, out int rectangleYOffset, out int lowestFreeHeightDeficit);
        //moves statistics to the supplied ICanvasStats parameter object
        void GetStatistics(ICanvasStats canvasStats);
    }
}
