/*
 * Runs a tabbed side panel whose visible tabs follow the current graphic mode. The constructor
 * binds the panel to itself and attaches inspectors to the model, result and member-graph filters
 * and to a grid inspector. OnChange takes each Change, records a mode switch and raises the
 * mode-dependent binding properties. It then forwards the change to every filter and child panel
 * and picks a tab last. OnItemVisibilityChanged moves the selection off a tab that the new mode
 * has just hidden.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace IXRARIX.VisualPlate.Controls
{    
    using IXRARIX.UI.Inspector;
    using IXRARIX.UI.Graphics;
    using Data;
    using IXRARIX.UI.Graphics.Grids;
    using Filters;
    using IXRARIX.VisualPlate.Inspectors;
    using IXRARIX.VisualPlate.Graphics.Views;
    using Inspectors.Results;
    using Management;

    public partial class ProjectManager : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Mode read by every visibility property below; starts as Model and is changed only by
        /// OnChange on a ViewTypeChange to a different mode.
        /// </summary>
        private GraphicMode mCurrentGraphicMode;
        /// <summary>
        /// Built from the view passed to the constructor; MemberGraphFilterChange hands it every
        /// change before its inspector refreshes.
        /// </summary>
        private readonly VisualPlate.Filters.MemberGraphFilter mMemberGraphFilter;

        public ProjectManager(MemberView mgView, Action<Change> changeMessage)
        {
            mCurrentGraphicMode = GraphicMode.Model;
            // Set before InitializeComponent so the bindings in the component resolve against this
            // control's properties as they are created.
            DataContext = this;
            this.InitializeComponent();
            // Named elements such as the inspectors are only assigned by InitializeComponent, so
            // they are wired after that call.
            mModelFilterInspector.Inspector = new SingleInspector(ModelFilter.Filter);
            mResultFilterInspector.Inspector = new SingleInspector(ResultFilter.Filter);
            mMemberGraphFilter = new VisualPlate.Filters.MemberGraphFilter(mgView);
            mMemberGraphFilterInspector.Inspector = new SingleInspector(mMemberGraphFilter);
            mGridInspector.Inspector = new GridInspector(
                () =>
                {
                    // Whenever the grid inspector invokes this callback, a Window change goes out
                    // through the given callback and the modification warning is set.
                    changeMessage(new Change(ChangeType.Window));
                    VP.Controller.SetModificationWarning();
                }, true);
        }

        #region Change Notification Functionality
        internal void OnChange(Change change)
        {
            var viewChange = change as ViewTypeChange;
            // A ViewTypeChange naming the current mode, or any other change, raises nothing here.
            // Each name raised is a property below that depends on the mode, so a new
            // mode-dependent property must be added to this list.
            if (viewChange != null && mCurrentGraphicMode != viewChange.Mode)
            {
                mCurrentGraphicMode = viewChange.Mode;
                OnPropertyChanged("ModifyVis");
                OnPropertyChanged("ModelFilterName");
                OnPropertyChanged("ModelFilterVis");
                OnPropertyChanged("ResultFilterVis");
                OnPropertyChanged("ResultsVis");
                OnPropertyChanged("ReportFilterVis");
                OnPropertyChanged("MemberGraphFilterVis");
                OnPropertyChanged("GridVis");
            }

            // SetSelectedTab runs last, after every filter and child panel has taken the change.
            ModelFilterChange(change);
            ResultFilterChange(change);
            mModifyControl.OnChange(change);
            mResultControl.OnChange(change);
            // The grid inspector is told only whether this is a Project change.
            GridInspector.OnChange(change.Type == ChangeType.Project);
            ReportViewChange(change);
            MemberGraphFilterChange(change);
            SetSelectedTab(change);
        }

        private void SetSelectedTab(Change change)
        {
            // Chooses by BaseGraphics.ActiveViewType rather than mCurrentGraphicMode; Results and
            // MemberGraph never move the tab here.
            switch (BaseGraphics.ActiveViewType)
            {
                case GraphicMode.Model:
                    // In model mode, only a selection change or another draw mode jumps to the
                    // Modify tab (index 0). Other changes keep the user's current tab.
                    if (change.Type == ChangeType.Selection || (change is FilterChange filterChange && filterChange.ChangedProperty == "DrawMode"))
                    {
                        mTabControl.SelectedIndex = 0;
                    }
                    break;
                case GraphicMode.ReportView:
                    var textReport = VP.Controller.ActiveTextReport;
                    if (change.Type == ChangeType.ReportCreated)
                    {
                        // A new report with no included tables opens the available-tables tab. A
                        // report with tables, or no active report, opens the report filter tab.
                        if (textReport != null && !textReport.IncludedTables.Any())
                            mTabControl.SelectedIndex = IndexOf(mAvailableTablesControl);
                        else mTabControl.SelectedIndex = IndexOf(mReportFilterInspector);
                    }
                    else if (change.Type == ChangeType.ReportTableSelect)
                    {
                        // Selecting a table switches tabs only when the active report really has a
                        // selected table.
                        if (textReport?.SelectedTable != null)
                            mTabControl.SelectedIndex = IndexOf(mSelectedTableInspector);
                    }
                    else if (change is ViewTypeChange viewType && viewType.PreviousMode != GraphicMode.ReportView)
                    {
                        // Reached only on entering report view from another mode; a ViewTypeChange
                        // that stays in report view keeps the current tab.
                        mTabControl.SelectedIndex = IndexOf(mAvailableTablesControl);
                    }                   
                    break;
            }
        }

        /// <summary>
        /// The filter has taken the change already (MainWindow.BroadcastToViews); its panel shows it.
        /// </summary>
        private void ModelFilterChange(Change change)
        {
            mModelFilterInspector.Inspector.Refresh();
        }

        private void ResultFilterChange(Change change)
        {
            mResultFilterInspector.Inspector.Refresh();
            // In Results mode ModelFilterVis depends on ShowUnDisplaced, so it must be raised here
            // even though the mode did not change.
            if (change is FilterChange && ((FilterChange)change).ChangedProperty == "ShowUnDisplaced")
                OnPropertyChanged("ModelFilterVis");
        }

        private void MemberGraphFilterChange(Change change)
        {
            mMemberGraphFilter.OnChange(change);
            mMemberGraphFilterInspector.Inspector.Refresh();
        }

        private void ReportViewChange(Change change)
        {
            // The report panels get changes only while in report view; changes made in other modes
            // are not forwarded to them.
            if (GraphicMode.ReportView == mCurrentGraphicMode)
            {
                mAvailableTablesControl.OnChange(change);
                mReportFilterInspector.OnChange(change);
                mSelectedTableInspector.OnChange(change);
                mCreateSaveReports.OnChange(change);
            }
        }

        private int IndexOf(object o)
        {
            for (int i = 0; i < mTabControl.Items.Count; i++)
            {
                // Matches a tab by reference to its Content; items that are not TabItems are
                // skipped.
                if (mTabControl.Items[i] is TabItem)
                {
                    var temp = (TabItem)mTabControl.Items[i];
                    if (temp != null && temp.Content == o)
                    {
                        return i;
                    }
                }
            }
            // No tab holds the object; a SelectedIndex of -1 clears the tab selection.
            return -1;
        }
        #endregion

        #region Binding Support
        public Visibility ModifyVis
        { 
            get {
                return mCurrentGraphicMode == GraphicMode.Model ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility GridVis
        {
            get
            {
                return mCurrentGraphicMode == GraphicMode.Model ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public string ModelFilterName
        {
            get {
                // Header text for the model filter tab: "Filter" in Model mode, "Model Filter"
                // otherwise.
                return mCurrentGraphicMode == GraphicMode.Model ? "Filter" : "Model Filter";
            }
        }
        public Visibility ModelFilterVis
        {
            get 
            { 
                if(mCurrentGraphicMode == GraphicMode.Model)
                    return Visibility.Visible;
                // Results mode shows the model filter too, but only while the result filter has
                // ShowUnDisplaced set.
                if (mCurrentGraphicMode == GraphicMode.Results && ResultFilter.Filter.ShowUnDisplaced)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }
        public Visibility ResultFilterVis
        {
            get { return mCurrentGraphicMode == GraphicMode.Results ? Visibility.Visible : Visibility.Collapsed; }
        }

        public Visibility ResultsVis
        { get { return mCurrentGraphicMode == GraphicMode.Results ? Visibility.Visible : Visibility.Collapsed; } }

        public Visibility ReportFilterVis
        { get { return mCurrentGraphicMode == GraphicMode.ReportView ? Visibility.Visible : Visibility.Collapsed; } }

        public Visibility MemberGraphFilterVis
        { get { return mCurrentGraphicMode == GraphicMode.MemberGraph ? Visibility.Visible : Visibility.Collapsed; } }

        public GridInspector GridInspector
        { get { return (GridInspector)mGridInspector.Inspector; } }
        #endregion

        private void OnItemVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TabItem item = sender as TabItem;
            // Acts only when a tab stops being visible while it is the selected tab of its
            // TabControl, for example after a mode switch collapses it.
            if (item != null && item.Visibility != System.Windows.Visibility.Visible)
            {
                if (item.Parent is TabControl ctrl && ctrl.SelectedItem == item)
                {
                    int index = -1;
                    // Picks a fixed tab index per mode, which depends on the order of the tabs.
                    // For example, leaving Model for Results while the Modify tab is selected
                    // selects index 1.
                    switch (mCurrentGraphicMode)
                    {
                        case GraphicMode.Model:
                            index = 0;
                            break;
                        case GraphicMode.Results:
                            index = 1;
                            break;
                        case GraphicMode.ReportView:
                            index = 4;
                            break;
                        case GraphicMode.MemberGraph:
                            index = 6;
                            break;
                    }
                    // Out-of-range indexes and modes without a case, which leave index at -1, keep
                    // the selection unchanged.
                    if (index >= 0 && index < ctrl.Items.Count)
                    {
                        ctrl.SelectedIndex = index;
                    }
                }
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string info)
        {
            // Raised only when there is at least one subscriber; the argument is the property name
            // the bindings refresh.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

    }
}
