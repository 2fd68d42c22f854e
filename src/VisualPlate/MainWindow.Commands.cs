/*
 * Defines the routed commands for loads, combinations, analysis and reports, and the handlers that
 * pass each request to the controller. SetupCommands binds the status bar's progress bar to
 * mProgress and fills the service-case menu with one item per LoadSource value. Running an
 * analysis hands the controller's progress object to mProgress, and the bar is hidden again when
 * that run's task ends.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Load;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Controls;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate
{
    /// <summary>
    /// The main window's commands of the project's jobs: loads, analysis, report and deletion.
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// These commands carry menu text and names; of them, only Run Analysis has a key, F5.
        /// </summary>
        public static readonly RoutedUICommand AddLoadsCommand = new RoutedUICommand("Add Loads on Selection...", "AddLoads", typeof(MainWindow));
        public static readonly RoutedUICommand AddCombinationCommand = new RoutedUICommand("Add Combination...", "AddCombination", typeof(MainWindow));
        public static readonly RoutedUICommand RunAnalysisCommand = new RoutedUICommand("Run Analysis", "RunAnalysis", typeof(MainWindow),
            new InputGestureCollection { new KeyGesture(Key.F5) });
        public static readonly RoutedUICommand CancelAnalysisCommand = new RoutedUICommand("Cancel Analysis", "CancelAnalysis", typeof(MainWindow));
        public static readonly RoutedUICommand NewReportCommand = new RoutedUICommand("New Report", "NewReport", typeof(MainWindow));

        /// <summary>
        /// Holds the progress of the latest run; SetupCommands makes it the bar's DataContext.
        /// </summary>
        private readonly ProgressVM mProgress = new ProgressVM();

        //--------------------------------------------------------------------------
        private void SetupCommands()
        {
            mProgressBar.DataContext = mProgress;
            foreach (LoadSource source in Enum.GetValues(typeof(LoadSource)))
            {
                var item = new MenuItem { Header = LoadUtilities.LoadHelperSourceName(source) };
                // The lambda captures the foreach variable, which is a fresh variable on each
                // iteration, so each item adds a case of its own source.
                item.Click += (s, e) => VP.Controller.AddServiceCase(null, source);
                mAddServiceCase.Items.Add(item);
            }
        }

        //--------------------------------------------------------------------------
        private void DeleteExecuted(object sender, ExecutedRoutedEventArgs e) => VP.Controller.DeleteSelection();

        //--------------------------------------------------------------------------
        /// <summary>
        /// A load of the magnitude entered on each selected object that takes one, in the service
        /// case the model view shows; the value is read in the unit of the first object's load.
        /// </summary>
        private void AddLoadsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var selected = VP.Controller.Project.AllSelectableModelObjects.Where(o => o.IsSelected).ToList();
            // The unit follows the first kind that matches: any selected area gives pressure, else
            // any selected line stiffener gives force per length, else force. For example, an area
            // and a column selected together give pressure.
            ETUnit unit = selected.OfType<Area>().Any() ? ETUnit.PRESSURE_UNIT
                : selected.OfType<Member>().Any(m => m.Source == MemberSource.LineStiffener) ? ETUnit.LINEAR_FORCE_UNIT : ETUnit.FORCE_UNIT;
            var box = new TextBox();
            var panel = new StackPanel();
            panel.Children.Add(new Label { Content = string.Format("Magnitude ({0}, negative down)", Unit.unitName(unit)) });
            panel.Children.Add(box);
            // AcceptLoadMagnitude fills this through the ref while the dialog is open, and the
            // value is used only when Show returns true.
            double magnitude = 0.0;
            // The visible case is cast with as, so when the view shows another kind of case, null
            // is passed.
            if (ProjectSettingsDialogs.Show("Add Loads", panel, () => AcceptLoadMagnitude(unit, box, ref magnitude)))
                VP.Controller.AddLoadsOnSelection(ModelFilter.Filter.VisibleServiceCase as ServiceCase, magnitude);
        }

        /// <summary>
        /// Whether the text entered is a number in unit, which goes to magnitude.
        /// </summary>
        private static bool AcceptLoadMagnitude(ETUnit unit, TextBox box, ref double magnitude)
        {
            // On a failed parse, the warning shows and false goes back to the dialog.
            if (Unit.parse(unit, box.Text, out magnitude))
                return true;
            MessageBoxLink.ShowWarning("Enter a number.", "Add Loads");
            return false;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// A new combination in the combination dialog (MainWindow.Loads.cs).
        /// </summary>
        private void AddCombinationExecuted(object sender, ExecutedRoutedEventArgs e) => ShowCombination(null);

        //--------------------------------------------------------------------------
        /// <summary>
        /// Runs the analysis; its progress shows in the status bar while it runs.
        /// </summary>
        private void RunAnalysisExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            Task analysis = VP.Controller.RunAnalysis();
            // The progress object is read once RunAnalysis has started and is kept here, so the
            // continuation can tell whether a newer run has replaced it.
            var progress = VP.Controller.AnalysisProgress;
            mProgress.Progress = progress;
            mProgressBar.Visibility = Visibility.Visible;
            analysis.ContinueWith(_ =>
            {
                // The bar is hidden only if no later run has set another progress object; the
                // continuation runs on the UI thread through the captured synchronization context.
                if (mProgress.Progress == progress)
                    mProgressBar.Visibility = Visibility.Collapsed;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void CancelAnalysisExecuted(object sender, ExecutedRoutedEventArgs e) => VP.Controller.CancelAnalysis();

        //--------------------------------------------------------------------------
        private void NewReportExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            VP.Controller.CreateReport(new TextReport(VP.Controller.Project, ReportStatus.ProjectReport));
            TabbedWindowFrame.SwitchToReport(null);
        }
    }
}
