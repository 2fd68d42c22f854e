/*
 * Ranks how much detail a report table shows, from Summary through Typical to Verbose, as
 * IReportTable.ConcisenessLevel returns.
 */
using IXRARIX.Core.Utility;
using IXRARIX.Core.Engineering;
using IXRARIX.Data.Load;
using IXRARIX.Data.Shapes;
using IXRARIX.Data.Annotations;
using IXRARIX.Data.Report.ReportMapping;
using IXRARIX.Data.Materials;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Report
{
    public enum Conciseness
    {
        Summary,
        Typical,
        Verbose
    }
}
