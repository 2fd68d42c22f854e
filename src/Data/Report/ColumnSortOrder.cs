/*
 * Lists the two orders a report table can sort rows in; IReportTable.SortOrder reports the current
 * one and ToggleSortOrder flips it.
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
    public enum ColumnSortOrder
    {
        Ascending,
        Descending
    }
}
