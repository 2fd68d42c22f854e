/*
 * Tracks how a report is saved: not saved yet, saved in the project, saved as a customer or
 * IXRARIX style, or saved as a system report.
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
    public enum ReportStatus
    {
        Unsaved,
        ProjectReport,
        CustomerStyle,
        IXRARIXStyle,
        SystemReport
    }
}
