using IXRARIX.Core.Utility;
using IXRARIX.Core.Engineering;
using IXRARIX.Data.Results;
using IXRARIX.Data.Load;
using IXRARIX.Data.Shapes;
using IXRARIX.Core.Database;
using IXRARIX.Data.Annotations;
using IXRARIX.Data.Report.ReportMapping;
using IXRARIX.Data.Materials;
using IXRARIX.Core.Units;
using IXRARIX.Data.Models;
using IXRARIX.Data.Project;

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
