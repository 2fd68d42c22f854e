using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Controls
{
    /// <summary>
    /// Starts a new report, takes the tables and settings of a saved style into the report, or
    /// saves the report's as a style of the customer's.
    /// </summary>
    public class CreateSaveReports : UserControl
    {
        private readonly ListBox mStyles = new ListBox();
        private readonly TextBox mName = new TextBox { Margin = new Thickness(2) };

        public CreateSaveReports()
        {
            var panel = new StackPanel { Margin = new Thickness(4) };
            // A new report always starts as a project report on the open project.
            panel.Children.Add(Button("New Report", () => VP.Controller.CreateReport(new TextReport(VP.Controller.Project, ReportStatus.ProjectReport))));
            panel.Children.Add(new Label { Content = "Saved Styles:" });
            panel.Children.Add(mStyles);
            panel.Children.Add(Button("Use Style", () =>
            {
                if (mStyles.SelectedItem is ListBoxItem item)
                    VP.Controller.ActiveReportUseStyle((ITextReport)item.Tag);
            }));
            panel.Children.Add(new Label { Content = "Style Name:" });
            panel.Children.Add(mName);
            panel.Children.Add(Button("Save Style", () =>
            {
                // Blank names are refused and the name is trimmed; the list is read again only
                // when the save succeeds.
                if (!string.IsNullOrWhiteSpace(mName.Text) && VP.Controller.SaveReportStyle(mName.Text.Trim()))
                    ShowStyles();
            }));
            Content = panel;
        }

        private static Button Button(string text, System.Action click)
        {
            var button = new Button { Content = text, Margin = new Thickness(2) };
            // Clicks do nothing while no project is open, since every action works on the open
            // project.
            button.Click += (s, e) =>
            {
                if (VP.Controller.IsProjectOpen)
                    click();
            };
            return button;
        }

        private void ShowStyles()
        {
            mStyles.ItemsSource = VP.Controller.ReportStyles.Styles
                .Select(s => new ListBoxItem { Content = s.Name + (s.IsCustomerStyle ? "" : " (IXRARIX)"), Tag = s }).ToList();
        }

        public void OnChange(Change change)
        {
            // Filled on the first change and then only when the project changes; the name box
            // takes the active report's name.
            if (mStyles.ItemsSource == null || change.Type == ChangeType.Project)
            {
                mName.Text = VP.Controller.ActiveTextReport?.Name ?? string.Empty;
                ShowStyles();
            }
        }
    }
}
