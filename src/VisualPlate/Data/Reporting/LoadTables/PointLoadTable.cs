/*
 * Builds the report table of nodal point loads, one row per load returned for each reported
 * service case. Each row lists the loaded element's name, the case name, the vertical force and
 * the two moments. Every node load qualifies, so no filter is applied before a row is added.
 */
using System;
using System.Linq;
using IXRARIX.Core.Engineering;
using IXRARIX.Data;
using IXRARIX.Data.Report;
using IXRARIX.Core.Units;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Data.Reporting.LoadTables
{
    class PointLoadTable : BaseReportTable
    {
        public const string TitleString = "Point Loads";

        #region Constructor
        public PointLoadTable() : base(TitleString, TableGroup.Loads, true)
        {
            AddTableColumn("Load Point", true);
            AddTableColumn("Service Case", true);
            AddTableColumn("Axial", ETUnit.FORCE_UNIT, true);
            AddTableColumn("Moment X", ETUnit.MOMENT_UNIT, true);
            AddTableColumn("Moment Y", ETUnit.MOMENT_UNIT, true);
            ResetTableDefaults();
        }
        #endregion

        public override string Description
        {
            get
            {
                return "Displays one row per nodal load in each reported load case, with input information.";
            }
        }

        public override ReportTable CloneDefault()
        {
            return new PointLoadTable();
        }

        public override Type DataType
        {
            get { return typeof(PointLoad); }
        }

        public override bool IsAvailableForProject(IReadOnlyProject project)
        {
            // Available once any service case has a node load at all.
            return project.ServiceCases.Any(sc => sc.NodeLoads.Any());
        }

        protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
        {
            bool res = false;
            foreach (ServiceCase sc in report.ServiceCases)
                foreach (PointLoad pl in report.NodeLoads(sc))
                {
                    // Marks that the table has content; in test mode this first load is enough to
                    // return true without building any rows.
                    res = true;
                    if (testOnly)
                        return true;
                    TableRow r = AddRow(pl);
                    int id = 0;
                    r.AddCell(id++, pl.Element.Name);
                    r.AddCell(id++, sc.Name);
                    // The "Axial" column takes the load's Fz value.
                    r.AddCell(id++, pl.Fz);
                    r.AddCell(id++, pl.Mx);
                    r.AddCell(id++, pl.My);
                }
            return res;
        }

    }
}
