/*
 * Chooses how a report column prints its cells: as a physical value with units, as a plain
 * integer, or as text.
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
    public enum ColumnType
    {
        Physical,
        Integer,
        Text
    }
}
