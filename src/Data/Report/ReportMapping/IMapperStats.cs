/*
 * Collects mapping counters: failed and generated candidate sprites, plus the canvas rectangle
 * attempts and cell counts that match those in ICanvasStats.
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
    public interface IMapperStats
    {
        int CandidateSpriteFails { get; set; }
        int CandidateSpritesGenerated { get; set; }
        int CanvasRectangleAddAttempts { get; set; }
        int CanvasNbrCellsGenerated { get; set; }
    }
}
