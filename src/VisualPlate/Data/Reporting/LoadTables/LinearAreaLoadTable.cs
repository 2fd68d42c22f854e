/*
 * Builds the report table of area loads whose pressure varies linearly, one row per non-uniform
 * area load in each reported service case. Each row has eleven cells, matching the eleven columns
 * declared in the constructor. Uniform area loads are skipped. The availability test and row
 * generation use the same non-uniform condition, the first over the project and the second over
 * the report's loads.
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
    class LinearAreaLoadTable : BaseReportTable
    {
        public const string TitleString = "Area Linear Loads";

        public LinearAreaLoadTable()
            : base(TitleString, TableGroup.Loads, true)
        {
            AddTableColumn("Service Case", true);
            AddTableColumn("Center", true);
            AddTableColumn("Type", true);
            AddTableColumn("Direction", true);
            AddTableColumn("Start", ETUnit.LENGTH_LARGE_UNIT, true);
            AddTableColumn("End", ETUnit.LENGTH_LARGE_UNIT, true);
            AddTableColumn("Start Pressure", ETUnit.PRESSURE_UNIT, true);
            AddTableColumn("End Pressure", ETUnit.PRESSURE_UNIT, true);
            AddTableColumn("Moment X", ETUnit.MOMENT_UNIT, true);
            AddTableColumn("Moment Y", ETUnit.MOMENT_UNIT, true);
            AddTableColumn("Load Area", ETUnit.AREA_LARGE_UNIT, true);
            ResetTableDefaults();
        }

        public override string Description
        {
            get
            {
                return "Displays one row area linear load in each reported load case, with input information.";
            }
        }

        public override ReportTable CloneDefault()
        {
            return new LinearAreaLoadTable();
        }

        public override Type DataType
        {
            get { return typeof(AreaLoad); }
        }

        public override bool IsAvailableForProject(IReadOnlyProject project)
        {
            // Any pressure type other than Uniform counts, so a project that has only uniform area
            // loads does not offer this table.
            return project.ServiceCases.Any(sc => sc.AreaLoads.Any(al => al.PressureLoadType != AreaLoad.PressureType.Uniform));
        }

        protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
        {
            bool res = false;
            foreach (ServiceCase sc in report.ServiceCases)
                foreach (AreaLoad pl in report.AreaLoads(sc))
                    if (pl.PressureLoadType != AreaLoad.PressureType.Uniform)
                    {
                        res = true;
                        // In test mode the first match answers the question and no row is built.
                        if (testOnly)
                            return true;
                        TableRow r = AddRow(pl);
                        int id = 0;
                        r.AddCell(id++, sc.Name);
                        r.AddCell(id++, pl.Center.Print());
                        r.AddCell(id++, pl.Type.ToString());
                        // Only LinearX reads as "Linear in X"; every other non-uniform type is
                        // reported as "Linear in Y".
                        if (pl.PressureLoadType == AreaLoad.PressureType.LinearX)
                            r.AddCell(id++, "Linear in X");
                        else
                            r.AddCell(id++, "Linear in Y");
                        // Start and End are lengths paired with Start Pressure and End Pressure,
                        // and Mx and My fill the two moment columns.
                        r.AddCell(id++, pl.Start);
                        r.AddCell(id++, pl.End);
                        r.AddCell(id++, pl.StartPressure);
                        r.AddCell(id++, pl.EndPressure);
                        r.AddCell(id++, pl.Mx);
                        r.AddCell(id++, pl.My);
                        r.AddCell(id++, pl.LoadArea);
                    }
            return res;
        }
    }
}
