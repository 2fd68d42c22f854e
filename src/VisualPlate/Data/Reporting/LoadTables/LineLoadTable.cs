/*
 * Builds the report table of line loads, one row per member load on a line stiffener in each
 * reported service case. Availability is judged on the whole project by member source, while rows
 * come from the report's own service cases and its LineStiffeners set. GenerateTable also works as
 * a probe: in test mode it returns at the first qualifying load without adding rows.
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
    class LineLoadTable : BaseReportTable
    {
        public const string TitleString = "Line Loads";

        #region Constructor
        public LineLoadTable() : base(TitleString, TableGroup.Loads, true)
        {
            AddTableColumn("Line Stiffener", true);
            AddTableColumn("Service Case", true);
            AddTableColumn("Force Z", ETUnit.FORCE_UNIT, true);
            AddTableColumn("Moment X", ETUnit.MOMENT_UNIT, true);
            AddTableColumn("Moment Y", ETUnit.MOMENT_UNIT, true);
            ResetTableDefaults();
        }
        #endregion

        public override string Description
        {
            get
            {
                return "Displays one row per line load in each reported load case, with input information.";
            }
        }

        public override ReportTable CloneDefault()
        {
            return new LineLoadTable();
        }

        public override Type DataType
        {
            get { return typeof(MemberLoad); }
        }

        public override bool IsAvailableForProject(IReadOnlyProject project)
        {
            // True if any service case holds at least one member load whose member comes from a
            // line stiffener.
            return project.ServiceCases.Any(sc => sc.MemberLoads.Any(ml => ml.Member.Source == MemberSource.LineStiffener));
        }

        protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
        {
            // Becomes true once any qualifying load is seen, telling the caller whether the table
            // has content.
            bool res = false;
            foreach (ServiceCase sc in report.ServiceCases)
                foreach (MemberLoad ml in report.MemberLoads(sc).Where(ml => report.LineStiffeners.Contains(ml.Member) ) )
                {
                    res = true;
                    if (testOnly)
                        return true;
                    TableRow r = AddRow(ml);
                    // Cells are added in the order of the columns declared in the constructor, so
                    // id runs from 0 to 4.
                    int id = 0;
                    Member mb = report.LineStiffeners.FirstOrDefault(c => c == ml.Member);
                    // Falls back to "Undef." when the lookup finds no matching stiffener.
                    r.AddCell(id++, mb != null ? mb.Name : "Undef.");
                    r.AddCell(id++, sc.Name);
                    // The Force Z, Moment X and Moment Y cells are the load's resultants along DZ,
                    // RX and RY.
                    r.AddCell(id++, ml.Resultant(GlobalDOF.DZ));
                    r.AddCell(id++, ml.Resultant(GlobalDOF.RX));
                    r.AddCell(id++, ml.Resultant(GlobalDOF.RY));
                }
            return res;
        }

    }
}
