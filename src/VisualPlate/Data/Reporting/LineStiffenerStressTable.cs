/*
 * Builds a results table of line stiffener bending stresses, with one row per matching stiffener,
 * result case and evenly spaced offset along the stiffener. IsAvailableForProject offers the table
 * only when some result case carries line stiffener results. GenerateTable walks the report's
 * result cases and keeps only results whose stiffener name appears among the report's line
 * stiffeners. Each kept result yields MemberResultLocations rows through GenerateRow, whose cell
 * order must follow the column order set in the constructor.
 */
using IXRARIX.Core.Engineering.Results;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Results;
using System;
using System.Linq;

namespace IXRARIX.VisualPlate.Data.Reporting
{
    /// <summary>
    /// A report table that provides summary information about the line stiffeners for a model.
    /// </summary>
    internal class LineStiffenerStressTable : BaseReportTable
    {
        #region Constants

        public const string TitleString = @"Line Stiffener Stresses";

        #endregion Constants

        #region Constructor

        public LineStiffenerStressTable()
            : base(TitleString, TableGroup.Results, true)
        {
            // Column order here fixes the cell indexes GenerateRow fills, from 0 through 6.
            AddTableColumn("Line Stiffener", true);
            AddTableColumn("Result Case", true);
            AddTableColumn("Offset", ETUnit.LENGTH_LARGE_UNIT, true, false);
            AddTableColumn("fby minus z", ETUnit.STRESS_UNIT, false, true);
            AddTableColumn("fby plus z", ETUnit.STRESS_UNIT, false, true);
            AddTableColumn("fbz minus y", ETUnit.STRESS_UNIT, true, true);
            AddTableColumn("fbz plus y", ETUnit.STRESS_UNIT, true, true);

            ResetTableDefaults();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Override for IReportTable.Description
        /// </summary>
        public override string Description { get { return @"Displays one row per member per offset per result case, with input information."; } }

        /// <summary>
        /// Clone (deep copy) myself into a new instance
        /// </summary>
        public override ReportTable CloneDefault()
        {
            return new LineStiffenerStressTable();
        }

        /// <summary>
        /// The type of object represented by the table (if the table were converted to a GraphicTable)
        /// </summary>
        public override Type DataType { get { return typeof(LineStiffenerResult); } }

        public override bool UsesMemberResultLocations => true;

        /// <summary>
        /// Returns true if this table could produce a valid report when run with data from the given project.
        /// </summary>
        public override bool IsAvailableForProject(IReadOnlyProject project)
        {
            // True when at least one result case has at least one line stiffener result.
            return project.Results.Any(r => r.LineStiffenerResults.Any());
        }

        #endregion Properties

        #region Methods

        protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
        {
            bool hasRows = false;
            // Built once as a list, so the name lookup below does not enumerate the report's
            // stiffeners again for every result.
            var lsList = report.LineStiffeners.ToList();
            foreach (ResultCase rc in report.ResultCases)
            {
                foreach (var result in rc.LineStiffenerResults)
                {
                    // Results for stiffeners not among the report's line stiffeners are skipped
                    // and produce no rows.
                    if (lsList.FirstOrDefault(x => x.Name == result.StiffenerName) != null)
                    {
                        for (int i = 0; i < MemberResultLocations; i++)
                        {
                            // In test mode the first row that would be produced is enough to
                            // answer, and no row is added.
                            if (testOnly)
                                return true;

                            // The ratio spreads the locations evenly from start to end: with 3
                            // locations, i = 0, 1, 2 gives 0, 0.5 and 1.
                            GenerateRow(rc.FullName, result, i / (double)(MemberResultLocations - 1));
                            hasRows = true;
                        }
                    }
                }
            }

            // False when no result matched a stiffener in the report.
            return hasRows;
        }

        private void GenerateRow(string rcName, LineStiffenerResult result, double ratio)
        {
            TableRow row = AddRow(result.ModelObject);
            int index = 0;
            row.AddCell(index++, result.StiffenerName);
            row.AddCell(index++, rcName);
            // The offset is the position along the stiffener: a length of 4 at ratio 0.5 gives 2.
            row.AddCell(index++, result.ModelObject.Length * ratio);
            row.AddCell(index++, result.ValueAtRatio(MemberStress.Fbmz, ratio));
            row.AddCell(index++, result.ValueAtRatio(MemberStress.Fbpz, ratio));
            row.AddCell(index++, result.ValueAtRatio(MemberStress.Fbmy, ratio));
            row.AddCell(index++, result.ValueAtRatio(MemberStress.Fbpy, ratio));
        }

        #endregion Methods
    }
}
