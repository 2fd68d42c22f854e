using System.Globalization;
using System.Windows.Input;
using IXRARIX.Data;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Controls;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate
{
    /// <summary>
    /// The main window's views: the tabbed views, the project manager beside them, the project
    /// status under it, and the start screen in place of the views while no project is open.
    /// </summary>
    public partial class MainWindow
    {
        internal readonly TabbedWindowFrame TabbedWindowFrame = new TabbedWindowFrame();
        internal readonly ProjectStatus ProjectStatus = new ProjectStatus();
        private ProjectManager mProjectManager;
        private Preferences mPreferences;

        /// <summary>
        /// What user scripts ask of the window.
        /// </summary>
        public IScriptUI Scripting { get; private set; }

        //--------------------------------------------------------------------------
        partial void SetupViews()
        {
            mPreferences = new Preferences(Controller.ProductName, Controller.MajorVersion.ToString(CultureInfo.InvariantCulture));
            mPreferences.Load();
            Closed += (s, e) => mPreferences.Save();
            GraphicSizes.SetupSizes(Preferences.GraphicSizes);

            // The project manager makes the member graph filter.
            mProjectManager = new ProjectManager(TabbedWindowFrame.MemberGraphView, Broadcast);
            mManagerHost.Content = mProjectManager;
            mStatusHost.Content = ProjectStatus;
            TabbedWindowFrame.SetChangeDelegate(Broadcast);
            ModelFilter.Filter.SetChangeDelegate(Broadcast);
            ResultFilter.Filter.SetChangeDelegate(Broadcast);
            mServiceCaseBar.DataContext = ModelFilter.Filter;

            SetupCommands();
            Scripting = new ScriptUI(this);
            CommandBindings.Add(new CommandBinding(UICommands.ZoomToFit, (s, e) => TabbedWindowFrame.ZoomWindowToAll(), ProjectIsOpen));
            CommandBindings.Add(new CommandBinding(UICommands.ZoomArea, (s, e) => TabbedWindowFrame.StartZoomBox(), ProjectIsOpen));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.PrintPreview, (s, e) => TabbedWindowFrame.PrintPreviewCurrentView(), ProjectIsOpen));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Print, (s, e) => TabbedWindowFrame.PrintCurrentView(), ProjectIsOpen));

            // The window takes a project opened at the start as another project opened.
            VP.Controller.JoinUI(this);
            if (VP.Controller.IsProjectOpen)
                return;
            if (Preferences.ShowStartupScreen.BoolValue)
                mViewHost.Content = new StartupScreen();
            else
                VP.Controller.NewProject();
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The start screen gives way to the views once a project is open; until then (a units or
        /// preferences change on the start screen) the views, which read the project, are not told.
        /// The model and result filters take a change before the views, which read their visible cases.
        /// </summary>
        partial void BroadcastToViews(Change change)
        {
            if (!VP.Controller.IsProjectOpen)
                return;
            if (change.Type == ChangeType.Project)
                mViewHost.Content = TabbedWindowFrame;
            ModelFilter.Filter.OnChange(change);
            ResultFilter.Filter.OnChange(change);
            TabbedWindowFrame.OnChange(change);
            mProjectManager.OnChange(change);
            ProjectStatus.OnChange();
        }

        //--------------------------------------------------------------------------
        public void ZoomToObject(BaseData data) => TabbedWindowFrame.ZoomToObject(data);
    }
}
