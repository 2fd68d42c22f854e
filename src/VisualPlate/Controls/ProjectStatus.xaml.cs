/*
 * Shows the project's processing state as a list of clickable rows. OnChange rebuilds the list
 * from the project held by Controller: one row per pipeline step, chosen from that step's error,
 * warning or success info, with steps that have nothing to report left out. The rows go into an
 * ObservableCollection bound to the list, so the view follows each refill. A click finds the row
 * by its text and either switches the main window to the results view or opens the row's report
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IXRARIX.Core.Pipeline;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Report;
using IXRARIX.FEA.Results;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Reporting.ResultTables;
using static IXRARIX.VisualPlate.Management.VP;

namespace IXRARIX.VisualPlate.Controls
{
    /// <summary>
    /// Interaction logic for ProjectStatus.xaml
    /// </summary>
    public partial class ProjectStatus
    {
        #region Fields

        private readonly ObservableCollection<StatusItem> mStatusItems;

        #endregion

        #region Constructors

        public ProjectStatus()
        {
            // Created before InitializeComponent and set as ItemsSource after it, once mStatusList
            // exists.
            mStatusItems = new ObservableCollection<StatusItem>();
            InitializeComponent();
            DataContext = this;
            mStatusList.ItemsSource = mStatusItems;
        }

        #endregion

        #region Properties

        internal IReadOnlyList<StatusItem> Items
        {
            get { return mStatusItems;}
        }

        #endregion

        #region Methods

        private void mStatisList_MouseClick(object sender, MouseButtonEventArgs e)
        {
            var textBlock = e.OriginalSource as TextBlock;

            // If the source is not a TextBlock the text compared is null; with equal texts the
            // first row wins.
            var item = mStatusItems.FirstOrDefault(s => s.StatusText == textBlock?.Text);

            if (item == null)
            {
                return;
            }

            // A row without tables whose control is "Results View" switches to the results view;
            // the next test needs tables, so at most one of the two actions runs.
            if (!item.Tables.Any() && !string.IsNullOrWhiteSpace(item.Control) && item.Control == "Results View")
            {
                ((MainWindow)Application.Current.MainWindow).TabbedWindowFrame.SwitchToResultsView();
            }

            if (item.Decorations.Equals(TextDecorations.Underline) && (item.Tables?.Any() ?? false))
            {
                ((MainWindow)Application.Current.MainWindow).TabbedWindowFrame.SwitchToReport(item.Tables);
            }
        }

        internal void OnChange()
        {
            // Cleared first so each call replaces the rows instead of appending to them.
            mStatusItems.Clear();

            // The order is fixed: model heading, meshing, stability, area loads, analysis
            // heading, analysis, then statics. Display stops at the first failure, so everything
            // listed after it is hidden.
            var statusItems = new List<StatusItem>
                                  {
                                      GenericItem.Seperator,
                                      PlateMeshing(),
                                      MemberMeshing()
                                  };

            statusItems.AddRange(Stability());
            statusItems.Add(AreaLoads());

            statusItems.Add(AnalysisItem.Seperator);
            statusItems.Add(Analysis());
            statusItems.Add(StaticsCheck());

            // Nulls must be removed before TakeUntilInclusive, because its predicate reads
            // i.StatusType.
            foreach (StatusItem item in statusItems.Where(i => i != null).TakeUntilInclusive(i => i.StatusType == StatusType.Failure))
            {
                mStatusItems.Add(item);
            }
        }

        private static StatusItem PlateMeshing()
        {
            TaskInfo meshingInfo = Controller.Project.MeshingInfo;

            // Checks go error, then warning, then missing mesh; a null MeshingInfo skips the first
            // two and falls through to the mesh check.
            if (meshingInfo?.HasError == true)
            {
                PipelineError error = meshingInfo.Error;
                // Details are wrapped at 30 for the tooltip; with no details the tooltip is null.
                string toolTip = error.Details.Any()
                                     ? error.Details.WordWrap(30)
                                     : null;
                return new GenericItem(StatusType.Failure,
                                       error.Heading,
                                       null,
                                       toolTip,
                                       GetTables(t => t.Title == "Warnings/Errors"));
            }

            if (Controller.Project.MeshingInfo?.HasWarning ?? false)
            {
                return new GenericItem(StatusType.Warning, "Meshing Done",
                                       null,
                                       Controller.Project.MeshingInfo.CombinedWarning(),
                                       null);
            }

            if (Controller.Project.Model.Mesh == null)
            {
                return new GenericItem(StatusType.Failure, "No Mesh",
                                       null,
                                       "No meshing information exists.",
                                       null);
            }

            return new GenericItem(StatusType.Okay, "Meshing Done",
                                   null,
                                   $"Meshing was successful, meshed plate count = {Controller.Project.Model.Mesh.DataPlates.Count()}.",
                                   null);
        }

        private static StatusItem MemberMeshing()
        {
            TaskInfo meshingInfo = Controller.Project.MemberMeshInfo;

            // Only an error yields a row, otherwise null, which OnChange drops. Tables are matched
            // by exact type, so subclasses of MemberMeshingErrorsTable are not picked.
            if (meshingInfo?.HasError == true)
            {
                PipelineError error = meshingInfo.Error;

                return new GenericItem(StatusType.Failure,
                                       "Member Meshing Error",
                                       null,
                                       error.Heading,
                                       GetTables(t => t.GetType() == typeof(MemberMeshingErrorsTable)));
            }

            return null;
        }

        /// <summary>
        /// The area-load step's warnings, when it wrote any; its error is the analysis's.
        /// </summary>
        private static StatusItem AreaLoads()
        {
            TaskInfo areaLoadInfo = Controller.Project.AreaLoadInfo;
            // Null when there is no info, when the step has an error (reported by the analysis
            // row), or when it has no warning.
            if (areaLoadInfo == null || areaLoadInfo.HasError || !areaLoadInfo.HasWarning)
                return null;
            return new GenericItem(StatusType.Warning, "Area Loads Done", null, areaLoadInfo.CombinedWarning(), null);
        }

        private static IEnumerable<StatusItem> Stability()
        {
            // One row per stability entry; an empty sequence adds no rows.
            return Controller.Project.Stability.Select(s => new StabilityItem(s));
        }

        private static StatusItem Analysis()
        {
            TaskInfo analysisInfo = Controller.Project.AnalysisInfo;

            // Missing analysis info counts as a warning, not a failure, so the statics row after
            // it still shows.
            if (analysisInfo == null)
            {
                return new AnalysisItem(StatusType.Warning, "Working on Results", null, "Analysis results are not available yet.", null);
            }
            if (analysisInfo.HasError)
            {
                // The "Results View" control makes this row clickable through to the results view;
                // the error text is wrapped at 50.
                return new AnalysisItem(StatusType.Failure, "Analysis Failed", "Results View", analysisInfo.Error.Print().WordWrap(50), null);
            }
            if (analysisInfo.HasWarning)
            {
                return new AnalysisItem(StatusType.Warning, "Analysis Done", "Results View", analysisInfo.CombinedWarning() + "\nClick for more information.", null);
            }
            return new AnalysisItem(StatusType.Okay, "Analysis Done", "Results View", "Analysis was successful.\nClick for more information.", null);
        }

        private static StatusItem StaticsCheck()
        {
            // Without results there is nothing to check, so the row is left out.
            if (!Controller.Project.Results.Any())
            {
                return null;
            }

            StaticsCheck staticsCheck = WorstStaticsCheck();

            if (staticsCheck == null)
            {
                return new AnalysisItem(StatusType.Warning, "Statics Checks", null, "Statics Checks were not completed.\nClick for more information.", GetTables(t => t.Title == "Statics Check Information"));
            }

            // Only warning or okay, so a statics check never ends the list: a worst max error
            // above ERRORLIMIT gives a warning, at or below it okay.
            StatusType status = StaticsCheckTable.GetMaxError(staticsCheck).Item1 > StaticsCheckTable.ERRORLIMIT ? StatusType.Warning : StatusType.Okay;
            return new AnalysisItem(status, "Statics Check " + StaticsCheckTable.Status(staticsCheck),
                                    null, 
                                    "Click for more information",
                                    GetTables(t => t.Title == "Statics Check Information"));
        }

        private static StaticsCheck WorstStaticsCheck()
        {
            // Results without a statics check are skipped; the check with the largest first item
            // of GetMaxError wins, e.g. errors 0.2 and 0.5 give the 0.5 check.
            IEnumerable<StaticsCheck> res = Controller.Project.Results.Select(r => r.StaticsCheck).Where(sc => sc != null);

            if (!res.Any())
            {
                return null;
            }

            return res.MaxBy(sc => StaticsCheckTable.GetMaxError(sc).Item1);
        }

        private static IReadOnlyList<IReportTable> GetTables(Func<IReportTable, bool> predicFunc)
        {
            // ToList copies the matching tables at this moment, so a row keeps the tables that
            // existed when OnChange ran; no match gives an empty list.
            return TableFactory.Instance.Tables.Where(predicFunc).ToList();
        }

        #endregion
    }
}
