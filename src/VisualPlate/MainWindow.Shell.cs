using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using IXRARIX.Core.Units;
using IXRARIX.Data.Report;
using IXRARIX.UI.Dialogs.Shapes;
using IXRARIX.VisualPlate.Controls;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Management.ViewModels;

namespace IXRARIX.VisualPlate
{
    /// <summary>
    /// The main window's shell commands: the preferences, the unit system, user scripts and the
    /// report's output (text to the clipboard, a pasted picture, PDF, the full report).
    /// </summary>
    public partial class MainWindow
    {
        public static readonly RoutedUICommand PreferencesCommand = new RoutedUICommand("Preferences...", "Preferences", typeof(MainWindow));
        public static readonly RoutedUICommand USUnitsCommand = new RoutedUICommand("US", "USUnits", typeof(MainWindow));
        public static readonly RoutedUICommand MetricUnitsCommand = new RoutedUICommand("Metric", "MetricUnits", typeof(MainWindow));
        public static readonly RoutedUICommand RunScriptCommand = new RoutedUICommand("Run Script...", "RunScript", typeof(MainWindow));
        public static readonly RoutedUICommand CopyReportTextCommand = new RoutedUICommand("Copy Report as Text", "CopyReportText", typeof(MainWindow));
        public static readonly RoutedUICommand PasteReportPictureCommand = new RoutedUICommand("Paste Picture into Report", "PasteReportPicture", typeof(MainWindow));
        public static readonly RoutedUICommand SaveReportPDFCommand = new RoutedUICommand("Save Report as PDF...", "SaveReportPDF", typeof(MainWindow));
        public static readonly RoutedUICommand FullReportCommand = new RoutedUICommand("Full Report...", "FullReport", typeof(MainWindow));

        //--------------------------------------------------------------------------
        /// <summary>
        /// The report's output commands work on the report the report tab shows.
        /// </summary>
        private void ReportIsShown(object sender, CanExecuteRoutedEventArgs e) =>
            e.CanExecute = VP.Controller.IsProjectOpen && TabbedWindowFrame.ActiveView is ReportView;

        //--------------------------------------------------------------------------
        /// <summary>
        /// The preferences of each category in the inspector grid; OK saves them and the views
        /// draw everything again with them (colours, sizes, the report's font).
        /// </summary>
        private void PreferencesExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var preferences = new UIPreferences(mPreferences);
            if (!DialogWindow.Edit("Preferences", preferences, () => true))
                return;
            preferences.Apply();
            Broadcast(new Change(ChangeType.Everything));
        }

        //--------------------------------------------------------------------------
        private void USUnitsExecuted(object sender, ExecutedRoutedEventArgs e) => ChangeUnitSystem(ETUnitSystem.US);

        private void MetricUnitsExecuted(object sender, ExecutedRoutedEventArgs e) => ChangeUnitSystem(ETUnitSystem.METRIC);

        private void ChangeUnitSystem(ETUnitSystem system)
        {
            VP.Controller.ChangeUnitSystem(system);
            mUSUnits.IsChecked = system == ETUnitSystem.US;
            mMetricUnits.IsChecked = system == ETUnitSystem.METRIC;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Runs the C# script file the user chooses; a failure is reported by the controller.
        /// </summary>
        private async void RunScriptExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            string path = ChooseFile(false, "C# scripts (*.csx)|*.csx|All files (*.*)|*.*", ".csx", null);
            if (path != null)
                await VP.Controller.RunScript(path, Scripting);
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The selected table, else the whole report, as tab-delimited text.
        /// </summary>
        private void CopyReportTextExecuted(object sender, ExecutedRoutedEventArgs e) => TabbedWindowFrame.CopyTextToClipboard('\t');

        private void PasteReportPictureExecuted(object sender, ExecutedRoutedEventArgs e) => TabbedWindowFrame.ReportPasteClipboard();

        private void SaveReportPDFExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            string path = ChooseFile(true, "PDF files (*.pdf)|*.pdf", ".pdf", VP.Controller.SmartProjectTitle);
            if (path == null)
                return;
            string error = TabbedWindowFrame.mReportView.SaveAsPDF(path);
            if (error != null)
                ShowError(string.Format("The report could not be saved to {0}: {1}", path, error));
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// A report of the table groups the user ticks, after the two summary tables; with the
        /// Graphic group, a picture of the whole model.
        /// </summary>
        private void FullReportExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var boxes = new Dictionary<TableGroup, CheckBox>();
            var panel = new StackPanel();
            panel.Children.Add(new Label { Content = "Tables to include" });
            foreach (TableGroup group in new[] { TableGroup.Graphic, TableGroup.Project, TableGroup.Model, TableGroup.Loads, TableGroup.Results })
            {
                boxes[group] = new CheckBox { Content = group.ToString(), IsChecked = true, Margin = new Thickness(4) };
                panel.Children.Add(boxes[group]);
            }
            if (!ProjectSettingsDialogs.Show("Full Report", panel, () => true))
                return;
            List<TableGroup> groups = boxes.Where(b => b.Value.IsChecked == true).Select(b => b.Key).ToList();
            IDictionary<Type, IEnumerable<BitmapSource>> images = groups.Contains(TableGroup.Graphic)
                ? TabbedWindowFrame.GetFullReportImages() : new Dictionary<Type, IEnumerable<BitmapSource>>();
            VP.Controller.CreateReport(new FullReport(VP.Controller.Project, images, groups));
            TabbedWindowFrame.SwitchToReport(null);
        }
    }
}
