/*
 * Reports the member meshing error as a table of one column with no headers. Both the table's
 * availability and its filling test the project's MemberMeshInfo for an error, and GenerateTable
 * writes the error's printed text one row per line.
 */
using System;
using IXRARIX.Data.Report;

namespace IXRARIX.VisualPlate.Data.Reporting.ResultTables
{
    /// <summary>
    /// The error that stopped the meshing of the members along the plate mesh: its heading and
    /// details, a row a line.
    /// </summary>
    public class MemberMeshingErrorsTable : BaseReportTable
    {
        #region Constants

        public const string TitleString = "Member Meshing Errors";

        #endregion

        #region Constructor

        public MemberMeshingErrorsTable() : base(TitleString, TableGroup.Project, false)
        {
            AddTableColumn(TitleString, true, false);
            ResetTableDefaults();
            ShowColumnHeaders = false;
        }

        #endregion

        #region Methods and Properties

        public override string Description => "Displays the error of the meshing of line supports and line stiffeners.";

        public override ReportTable CloneDefault() => new MemberMeshingErrorsTable();

        public override Type DataType => typeof(IReadOnlyProject);

        public override bool IsAvailableForProject(IReadOnlyProject project) => project.MemberMeshInfo?.HasError == true;

        protected override bool GenerateTable(IProgramTextReport report, bool testOnly)
        {
            var error = report.Project?.MemberMeshInfo?.Error;
            // With testOnly it only tells whether there is an error and adds no rows; with no
            // error, or no project, it returns false.
            if (error == null || testOnly)
                return error != null;
            // Each line of the printed error becomes its own row: a heading and two lines of
            // detail give three rows.
            foreach (string line in error.Print().Split('\n'))
                AddRow().AddCell(0, line);
            return true;
        }

        #endregion
    }
}
