/*
 * Separates settings that apply to a whole table from settings that apply to each object in it.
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
    public enum Scope
    {
        TableWide,
        ByObject
    }
}
