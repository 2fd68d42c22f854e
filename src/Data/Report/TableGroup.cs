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
    /// <summary>
    /// Used to identify the type of report table. Used so that LoadReportTable (which contains all available report tables)
    /// can be broken into groups, so that the selection menu can offer by group categories.
    /// </summary>
    public enum TableGroup
    {
        /// <summary>
        /// The order of members sets the group order offered in the menu.
        /// </summary>
        Model,
        Loads,
        Project,
        Results,
        Design,
        Graphic
    }
}
