/*
 * Builds the report table of area loads with uniform pressure, one row per such load in each
 * reported service case; non-uniform loads are left to LinearAreaLoadTable. Each row lists the
 * boundary area, case name, pressure, moments, centre, type name and loaded area, in the order of
 * the columns declared in the constructor. "N.A." takes the place of a missing boundary or centre.
 */
using IXRARIX.Core.Engineering;
using IXRARIX.Data;
using IXRARIX.Data.Report;
using IXRARIX.Core.Units;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Structure;
using System;
using System.Linq;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.VisualPlate.Data.Reporting.LoadTables
{
    class UniformAreaLoadTable : BaseReportTable
    {
        public const string TitleString = "Area Uniform Loads";

        public UniformAreaLoadTable()
            : base(TitleString, TableGroup.Loads, true)
        {
            AddTableColumn("Boundary", true);
            AddTableColumn("Service Case", true);
            AddTableColumn("Uniform Pressure", ETUnit.PRESSURE_UNIT, true);
            AddTableColumn("Moment-X", ETUnit.MOMENT_UNIT, true);
            AddTableColumn("Moment-Y", ETUnit.MOMENT_UNIT, true);
            AddTableColumn("Center", true);
            AddTableColumn("Type", true);
            AddTableColumn("Load Area", ETUnit.AREA_LARGE_UNIT, true);
            ResetTableDefaults();
        }

        public override string Description
        {
            get
            {
                return "Displays one row area uniform load in each reported load case, with input information.";
            }
        }

        public override ReportTable CloneDefault()
        {
            return new UniformAreaLoadTable();
        }

        public override Type DataType
        {
            get { return typeof(AreaLoad); }
        }

        public override bool IsAvailableForProject(IReadOnlyProject project)
        {
            // Offered only when some service case holds a uniform area load.
            return project.ServiceCases.Any(sc => sc.AreaLoads.Any(al => al.PressureLoadType == AreaLoad.PressureType.Uniform));
        }

        protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
        {
            bool res = false;
            foreach (ServiceCase sc in report.ServiceCases)
                foreach (AreaLoad pl in report.AreaLoads(sc))
                    if (pl.PressureLoadType == AreaLoad.PressureType.Uniform)
                    {
                        res = true;
                        // Test mode stops at the first uniform load and adds no row.
                        if (testOnly)
                            return true;
                        TableRow r = AddRow(pl);
                        int id = 0;
                        // Only a DubAssignment load with a non-null Area names its boundary; any
                        // other type, or a missing area, shows "N.A.".
                        if (pl.Type == AreaLoad.AreaLoadType.DubAssignment && pl.Area != null)
                            r.AddCell(id++, pl.Area.Name);
                        else
                            r.AddCell(id++, "N.A.");
                        r.AddCell(id++, sc.Name);
                        // A uniform load has a single pressure, read from StartPressure.
                        r.AddCell(id++, pl.StartPressure);
                        r.AddCell(id++, pl.Mx);
                        r.AddCell(id++, pl.My);
                        r.AddCell(id++, pl.Center != null ? pl.Center.Print() : "N.A.");
                        // The type column shows the display name looked up for pl.Type in
                        // AreaLoadTypeName.
                        r.AddCell(id++, pl.AreaLoadTypeName[pl.Type]);
                        r.AddCell(id++, pl.LoadArea);
                    }
            return res;
        }
    }
}
