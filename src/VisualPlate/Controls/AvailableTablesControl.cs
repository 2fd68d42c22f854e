using System.Linq;
using System.Windows.Controls;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Controls
{
    /// <summary>
    /// The tables the open project can give, by group, each ticked while the report holds one of
    /// its kind: ticking adds the table to the report, unticking takes it out.
    /// </summary>
    public class AvailableTablesControl : UserControl
    {
        private readonly ListBox mList = new ListBox();

        public AvailableTablesControl()
        {
            Content = mList;
        }

        public void OnChange(Change change)
        {
            var report = VP.Controller.ActiveTextReport;
            mList.ItemsSource = report == null ? null : TableFactory.Instance.Tables.OfType<BaseReportTable>()
                .Where(t => t.IsAvailableForProject(report.Project)).OrderBy(t => t.Group)
                .Select(t =>
                {
                    var box = new CheckBox { Content = t.Group + ": " + t.Title, ToolTip = t.Description, IsChecked = report.IncludedTables.Any(i => i.GetType() == t.GetType()) };
                    box.Click += (s, e) =>
                    {
                        if (box.IsChecked == true)
                            VP.Controller.ActiveReportAddTable(t);
                        else
                            VP.Controller.ActiveReportRemoveTable(VP.Controller.ActiveTextReport.IncludedTables.First(i => i.GetType() == t.GetType()));
                    };
                    return box;
                }).ToList();
        }
    }
}
