/*
 * Holds the counters an ICanvas copies out in GetStatistics: how many rectangle placements were
 * tried, how many free cells were made, and the lowest free height deficit.
 */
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
    public interface ICanvasStats
    {
        int RectangleAddAttempts { get; set; }
        int NbrCellsGenerated { get; set; }
        int LowestFreeHeightDeficit { get; set; }
    }
}
