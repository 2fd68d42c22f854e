/*
 * Names the extremes choice for a report: low values, high values, or none.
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
    public enum ExtremeType
    {
        Low,
        High,
        None
    }
}
