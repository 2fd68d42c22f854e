using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Reporting;

namespace IXRARIX.VisualPlate.Management
{
    /// <summary>
    /// The report of the project (kept with it) and its edits from the report controls. Each edit
    /// modifies the project and tells the UI: ReportCreated for another report, ActiveTextReport
    /// for a saved style taken, ReportSourceChanged for a change of the report's tables, filters or
    /// a table's settings, ReportTableSelected for the table the user clicked.
    /// </summary>
    public partial class Controller
    {
        #region Report

        private static ReportStyleManager mReportStyles;

        /// <summary>
        /// The report the report view shows; null while no project is open.
        /// </summary>
        public IProgramTextReport ActiveTextReport => IsProjectOpen ? Project.Report : null;

        /// <summary>
        /// Makes report the project's report.
        /// </summary>
        public void CreateReport(TextReport report) => Edit(ChangeType.ReportCreated, c => Project.Report = report);

        #endregion

        #region Report Tables

        //--------------------------------------------------------------------------
        // The report's tables

        public void ActiveReportAddTable(IReportTable table) => EditReport(r => r.AddTable(table));

        /// <summary>
        /// Takes the included table out of the report; the others keep their settings.
        /// </summary>
        public void ActiveReportRemoveTable(IReportTable table)
        {
            if (IsProjectOpen && Project.Report.IncludedTables.Contains(table))
                EditReport(r => r.RemoveTable(table));
        }

        /// <summary>
        /// The table the user clicked in the report view; null for none.
        /// </summary>
        public void ActiveReportSelectTable(IReportTable table)
        {
            if (!IsProjectOpen)
                return;
            Project.Report.SelectedTable = table;
            UI.OnChange(new Change(ChangeType.ReportTableSelected));
        }

        #endregion

        #region Report Filters

        //--------------------------------------------------------------------------
        // The report's filters

        public void ActiveReportChangeFilter<T>(ModelObjectFilter filter) => EditReport(r => r.SetFilter<T>(filter));

        public void ActiveReportChangePrefix<T>(string prefix) => EditReport(r => r.SetNameFilterString<T>(prefix));

        public void ActiveReportServiceCaseFilter(List<string> names) => EditReport(r => r.ServiceCaseNameFilter = names);

        public void ActiveReportResultCaseFilter(List<string> names) => EditReport(r => r.ResultCaseNameFilter = names);

        #endregion

        #region Selected Table

        //--------------------------------------------------------------------------
        // The settings of the selected table

        public void ActiveReportColumnsChanged(List<ITableColumn> columns) => EditSelectedTable(t => t.IncludedColumns = columns);

        public void ActiveReportRenameSelectedTable(string title) => EditSelectedTable(t => t.Title = title);

        /// <summary>
        /// Sorts on the included column of that header.
        /// </summary>
        public void ActiveReportSortColumn(string header) =>
            EditSelectedTable(t => t.SortColumn = t.IncludedColumns.ToList().FindIndex(c => c.Header == header), t => t.IncludedColumns.Any(c => c.Header == header));

        public void ActiveReportSortOrder(ColumnSortOrder order) => EditSelectedTable(t => t.SortOrder = order);

        public void ActiveReportMemberResultLocations(int count) => EditSelectedTable(t => t.MemberResultLocations = count);

        public void ActiveReportWidthType(TableWidthType width) => EditSelectedTable(t => t.WidthType = width);

        public void ActiveReportDesignShowInput(bool show) => EditSelectedTable(t => t.EchoInput = show);

        public void ActiveReportShowExtremes(ExtremeFilter filter) => EditSelectedTable(t => t.ExtremeFilter = filter);

        #endregion

        #region Report Styles

        //--------------------------------------------------------------------------
        // Saved report styles

        /// <summary>
        /// The saved styles, read once, when first needed.
        /// </summary>
        public ReportStyleManager ReportStyles
        {
            get
            {
                if (mReportStyles == null)
                {
                    var errors = ReportStyleManager.LoadDatabase(ProductName);
                    mReportStyles = ReportStyleManager.Instance;
                    if (errors.Count > 0)
                        UI.ShowError(string.Join(Environment.NewLine, errors));
                }
                return mReportStyles;
            }
        }

        /// <summary>
        /// Gives the project's report the tables and settings of a saved style.
        /// </summary>
        public void ActiveReportUseStyle(ITextReport style) =>
            Edit(ChangeType.ActiveTextReport, c => Project.Report = new TextReport(Project, ReportStatus.ProjectReport, style));

        /// <summary>
        /// Saves the report's settings as the customer style of that name.
        /// </summary>
        public bool SaveReportStyle(string name)
        {
            if (!IsProjectOpen)
                return false;
            var style = new TextReport(null, ReportStatus.CustomerStyle, Project.Report) { Name = name };
            string error = ReportStyles.AddOrUpdateStyle(style);
            if (error == null)
                ReportStyles.SaveChanges();
            else
                UI.ShowError(error);
            return error == null;
        }

        #endregion

        #region Helpers

        //--------------------------------------------------------------------------
        private void EditReport(Action<TextReport> edit) => Edit(ChangeType.ReportSourceChanged, c => edit(Project.Report));

        private void EditSelectedTable(Action<ReportTable> edit, Func<ReportTable, bool> applies = null)
        {
            if (IsProjectOpen && Project.Report.SelectedTable is ReportTable table && (applies == null || applies(table)))
                EditReport(r => edit(table));
        }

        #endregion
    }
}
