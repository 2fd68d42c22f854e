/*
 * Hosts the model, results, report and member graph views as tabs, with the model and results tabs
 * sharing one GraphicsViewport and its camera. Change notifications come in through OnChange and
 * are passed on to the viewport and to every view. When the user switches tabs, the selection is
 * turned into a GraphicMode and sent out through the delegate set by SetChangeDelegate as a
 * ViewTypeChange. Images of the viewport are captured for the clipboard, print preview and
 * reports, and the camera is put back afterwards. The tab order 0 model, 1 results, 2 report, 3
 * member graph is repeated in every switch on SelectedIndex, so all of them must change together.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IXRARIX.Core;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Filters;
using static IXRARIX.VisualPlate.Filters.ModelFilter;
using IXRARIX.VisualPlate.Data;
using IXRARIX.Core.Utility;
using IXRARIX.VisualPlate.Graphics;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.Data.Report;
using Ab3d.Common.EventManager3D;
using System.Windows;
using System.Windows.Media.Media3D;
using IXRARIX.VisualPlate.Data.Loads;
using System.Collections.Generic;
using IXRARIX.VisualPlate.Graphics.Views;
using IXRARIX.UI.Graphics;
using IXRARIX.VisualPlate.Data.Structure;
using System.Printing.IndexedProperties;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using IXRARIX.VisualPlate.Management;
using IXRARIX.Data.Preferences;
using System.Security.Policy;
using IXRARIX.Data;

namespace IXRARIX.VisualPlate.Controls
{
    public partial class TabbedWindowFrame : UserControl
    {
        /// <summary>
        /// The only viewport, passed to both mModelView and mResultView through SetView, so both
        /// tabs draw into the same 3D surface and share one camera.
        /// </summary>
        private GraphicsViewport mGraphicController;
        /// <summary>
        /// Starts as a no-op lambda, so UpdateSelectedIndex can broadcast before SetChangeDelegate
        /// has been called.
        /// </summary>
        private Action<Change> mBroadCaster;
        private List<FrameworkElement> mContextMenuItems;
        /// <summary>
        /// Label of the last image copied by CopyImageToClipboard. It stays empty until the first
        /// copy and is not changed when the report tab is active.
        /// </summary>
        public static string ClippedImageName = "";
        /// <summary>
        /// True only while OnChange is selecting the report tab itself. Any OnChange call that
        /// comes back from the broadcast caused by that tab switch returns at once.
        /// </summary>
        private bool MyOwnChangeMessage = false;
        /// <summary>
        /// Mouse position relative to ActiveGraphicView, recorded each time the context menu opens.
        /// </summary>
        public static Point ContextMenuLocation;

        public TabbedWindowFrame()
        {
            DataContext = this;
            mGraphicController = new GraphicsViewport();
            InitializeComponent();
            mBroadCaster = x => { };
            mModelView.SetView(mGraphicController);
            mResultView.SetView(mGraphicController);

            mContextMenuItems = new List<FrameworkElement>();
            // The model tab is the first tab, so the model view takes the shared viewport from the
            // start. Later tab changes move it in UpdateSelectedIndex.
            mModelView.AdoptView();
            // Subscribed last, so the selection handler only runs once both views already hold the
            // viewport.
            mTabControl.SelectionChanged += MTabControl_SelectionChanged;
        }

        private void MTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateSelectedIndex();
        }

        public void SetChangeDelegate(Action<Change> broadCastChange)
        {
            // A null delegate fails the assertion. Otherwise it replaces the no-op and receives
            // every ViewTypeChange from UpdateSelectedIndex.
            Debugging.AssertObject(broadCastChange, "change delegate sent to TabbedWindowFrame");
            mBroadCaster = broadCastChange;
        }

        internal void OnChange(Change change)
        {
            if (MyOwnChangeMessage)
            {
                return;
            }
            // The member graph tab's enabled state and visibility are refreshed on every change,
            // before the change is passed on, because they depend on the project's current results
            // and stiffeners.
            SetupTabVisibility();
            if (ChangeType.ReportCreated == change.Type)
            {
                MyOwnChangeMessage = true;
                // Index 2 is the report tab. Setting it raises SelectionChanged and so a
                // broadcast, which the flag blocks from coming back in here.
                mTabControl.SelectedIndex = 2;
                MyOwnChangeMessage = false;
            }

            // The shared viewport is updated first, then each view in turn.
            mGraphicController.OnChange(change);
            mModelView.OnChange(change);
            mResultView.OnChange(change);
            mReportView.OnChange(change);
            // The member view is also told whether the member graph is the active graphic mode.
            mMemberView.OnChange(change, GraphicMode.MemberGraph == BaseGraphics.ActiveViewType);
        }

        public UserControl ActiveView
        {
            get
            {
                // Any index other than 0 to 3, for example -1 when no tab is selected, gives null.
                switch (SelectedIndex)
                {
                    case 0:
                        return mModelView;
                    case 1:
                        return mResultView;
                    case 2:
                        return mReportView;
                    case 3:
                        return mMemberView;
                    default:
                        return null;
                }
            }
        }

        private void SetupTabVisibility()
        {
            // The tab is enabled only when the project has results and a result case is selected
            // for display.
            mMemberGraphTab.IsEnabled = HaveResults && ResultFilter.Filter.VisibleResultCase != null;
            // The tab is shown only when the project has line stiffeners. Hidden keeps its space
            // in the tab strip, unlike Collapsed.
            mMemberGraphTab.Visibility = VP.Controller.Project.LineStiffeners.Any() ? Visibility.Visible : Visibility.Hidden;
            mTabControl.UpdateLayout();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The zoom shortcuts are offered the key event before the base class handles it.
            UICommands.ZoomToFit.HandleIf(this, e);
            UICommands.ZoomArea.HandleIf(this, e);
            base.OnPreviewKeyDown(e);
        }

        public void AddVerticalColumnLine() => mModelView.AddColumnLine(true);
        public void AddHorizontalColumnLine() => mModelView.AddColumnLine(false);

        public void ReportPasteClipboard() => mReportView.PasteClipboard();

        /// <summary>
        /// Captures the model tab framed to its visible extents and returns null if mModelView is
        /// null. The camera width, target and offset are saved first and restored afterwards, so
        /// the user's view looks unchanged. The temporary switch to tab 0 and back raises
        /// SelectionChanged twice, and each time a ViewTypeChange is broadcast.
        /// </summary>
        public BitmapSource GetFullModelImage(double? dpiOverride = null, double? zoomFactor = null)
        {
            BitmapSource image = null;
            var selected = mTabControl.SelectedIndex;
            if (mModelView != null)
            {
                var width = mGraphicController.mCamera.CameraWidth;
                var target = mGraphicController.mCamera.TargetPosition;
                var offset = mGraphicController.mCamera.Offset;

                mTabControl.SelectedIndex = 0;
                // The view cube is hidden so it does not appear in the image. It is shown again
                // afterwards only if the model filter has it turned on.
                mGraphicController.ViewCube.Visibility = Visibility.Hidden;

                mGraphicController.ZoomToVisibleExtents();
                if (zoomFactor.HasValue)
                {
                    // Applied after zooming to the extents. For example, a factor of 0.9 zooms out
                    // slightly from the fitted framing.
                    mGraphicController.ZoomBy(zoomFactor.Value);
                }
                // Invoking an empty delegate at ContextIdle waits until the dispatcher has done
                // its pending layout and render work, so the new zoom is drawn before the capture.
                // The second call lets the capture settle before the camera is restored.
                Dispatcher.Invoke(delegate { }, DispatcherPriority.ContextIdle);
                image = getDXViewBitmap(dpiOverride);
                Dispatcher.Invoke(delegate { }, DispatcherPriority.ContextIdle);

                // Restored in the same order it was saved: width, then target, then offset.
                mGraphicController.mCamera.CameraWidth = width;
                mGraphicController.mCamera.TargetPosition = target;
                mGraphicController.mCamera.Offset = offset;

                mTabControl.SelectedIndex = selected;
                if (ModelFilter.Filter.ViewCube)
                {
                    mGraphicController.ViewCube.Visibility = Visibility.Visible;
                }
            }
            return image;
        }

        public void CopyImageToClipboard()
        {
            // Only the model and results tabs have a graphic view. The member graph copies itself.
            // The report tab puts nothing on the clipboard.
            if (ActiveGraphicView != null)
            {
                Clipboard.SetImage(getDXViewBitmap());
            }
            else if (ActiveViewType == GraphicMode.MemberGraph)
            {
                mMemberView.CopyToClipboard();
            }

            switch (ActiveViewType)
            {   
                case GraphicMode.Model:
                    // For example, "Model View: " followed by the name of the visible service
                    // case.
                    ClippedImageName = "Model View: " + ModelFilter.Filter.VisibleServiceCase.Name;
                    break;
                case GraphicMode.MemberGraph:
                    ClippedImageName = "Member Graph: " + MemberGraphFilter.Filter.MemberName;
                    break;
                case GraphicMode.Results:
                    // Without a visible result case, the label has no case name.
                    if (ResultFilter.Filter.VisibleResultCase != null)
                    {
                        ClippedImageName = "Result View: " + ResultFilter.Filter.VisibleResultCase.FullName;
                    }
                    else
                    {
                        ClippedImageName = "Result View";
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns the 3D viewport composed with the viewport's WPF overlay at print resolution.
        /// For example, at 300 dpi the scale is 300/96 = 3.125, so an 800x600 viewport gives a
        /// 2500x1875 bitmap. If rendering fails, it retries at 96 dpi and the on-screen size. If
        /// that also fails, it captures the model or results control through getControlBitmap and
        /// returns that without composing.
        /// </summary>
        public RenderTargetBitmap getDXViewBitmap(double? dpiOverride = null)
        {
            Cursor currentCursor = Mouse.OverrideCursor;
            // The wait cursor is shown during rendering. The previous cursor is restored before
            // each of the two returns.
            Mouse.OverrideCursor = Cursors.Wait;
            RenderTargetBitmap mixingBitmap = null;
            BitmapSource viewBitmapSource = null;
            try
            {
                // A dpiOverride takes precedence over the print resolution preference. The ratio
                // to 96 dpi scales the pixel size of the mixing bitmap.
                double resolution = dpiOverride ?? UserPreferences.GraphicPrintResolution.DoubleValue;
                double yesWeAreDoingThis = resolution / 96d;

                viewBitmapSource = mGraphicController.mDXViewportView.RenderToBitmap(((int)mGraphicController.ActualWidth), ((int)mGraphicController.ActualHeight), -1, resolution, resolution);
                mixingBitmap = new RenderTargetBitmap(((int)(mGraphicController.ActualWidth * yesWeAreDoingThis)), ((int)(mGraphicController.ActualHeight * yesWeAreDoingThis)), resolution, resolution, PixelFormats.Pbgra32);
            }
            catch
            {
                try
                {
                    viewBitmapSource = mGraphicController.mDXViewportView.RenderToBitmap(((int)mGraphicController.ActualWidth), ((int)mGraphicController.ActualHeight), -1, 96d, 96d);
                    mixingBitmap = new RenderTargetBitmap(((int)mGraphicController.ActualWidth), ((int)mGraphicController.ActualHeight), 96d, 96d, PixelFormats.Pbgra32);
                }
                catch
                {
                    if (mTabControl.SelectedIndex == 0)
                    {
                        viewBitmapSource = getControlBitmap(mModelView);
                    }
                    else
                    {
                        viewBitmapSource = getControlBitmap(mResultView);
                    }
                }
            }
            // Only the last fallback leaves mixingBitmap null. Its control capture is returned
            // directly.
            if (mixingBitmap == null)
            {
                Mouse.OverrideCursor = currentCursor;
                return viewBitmapSource as RenderTargetBitmap;
            }
            // The DX surface is hidden while the viewport is rendered, so this pass draws only its
            // WPF content. It is made visible again straight after.
            mGraphicController.mDXViewportView.Visibility = Visibility.Hidden;
            mixingBitmap.Render(mGraphicController);
            mGraphicController.mDXViewportView.Visibility = Visibility.Visible;

            Image bitMap = new Image();
            bitMap.Source = viewBitmapSource;
            // The Image is not part of the visual tree, so it has to be measured and arranged by
            // hand. Otherwise it has no size and Render draws nothing.
            bitMap.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            bitMap.Arrange(new Rect(0, 0, bitMap.DesiredSize.Width, bitMap.DesiredSize.Height));
            // The 3D image is drawn after the overlay pass, on top of it in the same bitmap.
            mixingBitmap.Render(bitMap);
            Mouse.OverrideCursor = currentCursor;
            return mixingBitmap;
        }

        /// <summary>
        /// The bitmap is sized from the shared viewport, not from the control passed in. Adding 0.5
        /// rounds to the nearest pixel, so 800 × 3.125 + 0.5 = 2500.5 becomes 2500. The dpi is 96 ×
        /// scale, which is the preference value again.
        /// </summary>
        private RenderTargetBitmap getControlBitmap(Control control)
        {
            Cursor currentCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            double resolution = UserPreferences.GraphicPrintResolution.DoubleValue;
            double yesWeAreDoingThis = resolution / 96d;
            RenderTargetBitmap mixingBitmap = new RenderTargetBitmap((int)(mGraphicController.ActualWidth * yesWeAreDoingThis + 0.5), (int)(mGraphicController.ActualHeight * yesWeAreDoingThis + 0.5), 96d * yesWeAreDoingThis, 96d * yesWeAreDoingThis, PixelFormats.Pbgra32);
            mixingBitmap.Render(control);
            Mouse.OverrideCursor = currentCursor;
            return mixingBitmap;
        }

        public void CopyTextToClipboard(char delimiter)
        {
            // Does nothing when no text report is active.
            IProgramTextReport textReport = VP.Controller.ActiveTextReport;
            if (textReport != null)
            {
                string delimited;
                // A selected table is copied on its own, otherwise the whole report is copied,
                // each joined by the given delimiter.
                if (textReport.SelectedTable != null)
                {
                    delimited = textReport.SelectedTable.AsDelimitedText(textReport, delimiter);
                }
                else
                {
                    delimited = textReport.AsDelimitedText(delimiter);
                }

                try
                {
                    // Clipboard failures are ignored, so a failed copy leaves the clipboard
                    // unchanged without reporting an error.
                    Clipboard.SetText(delimited);
                }
                catch { }
            }
        }

        public void ResetUI()
        {
            // If the viewport is not loaded yet, a full visual load is requested for later instead
            // of redrawing now.
            if (mGraphicController.IsLoaded)
            {
                mGraphicController.InvalidateVisual();
            }
            else
            {
                mGraphicController.NeedLoadAllVisuals = true;
            }

            // The visible service case is saved, reset while the visuals are rebuilt on the model
            // tab, and then put back. The user's case selection survives the reset.
            LoadCase oldLoadCase = ModelFilter.Filter.VisibleServiceCase;
            ModelFilter.Filter.ResetVisibleCase();
            mTabControl.SelectedIndex = 0;
            if (mGraphicController.IsLoaded)
            {
                mGraphicController.LoadAllVisuals(false);
            }
            ModelFilter.Filter.VisibleServiceCase = oldLoadCase;
        }

        public bool HaveResults => VP.Controller.Project.Results.Count() > 0;

        public int SelectedIndex => mTabControl.SelectedIndex;
        public void UpdateSelectedIndex()
        {
            // Returns without broadcasting when there is no viewport.
            if (mGraphicController == null)
            {
                return;
            }
            // The previous mode is read before UpdateGraphicViewType so the broadcast can report
            // both the old and the new mode. SelectedIndex and ActiveGraphicView already reflect
            // the new tab here.
            GraphicMode previousViewType = BaseGraphics.ActiveViewType;
            mGraphicController.UpdateGraphicViewType(ActiveViewType);
            if (ActiveGraphicView != null)
            {
                ActiveGraphicView.ReleaseView();
            }

            GraphicMode activeMode = GraphicMode.Model;
            if (SelectedIndex == 0)
            {
                activeMode = GraphicMode.Model;
                mModelView.AdoptView();
                mGraphicController.UpdateLayers(GraphicMode.Model);
            }
            else if (SelectedIndex == 1)
            {
                // On the results tab, a missing or stale visible result case is replaced by the
                // first result. With no results, the case is left as it is.
                if (VP.Controller.Project.Results.Any())
                {
                    if (ResultFilter.Filter.VisibleResultCase == null || VP.Controller.Project.Results.Contains(ResultFilter.Filter.VisibleResultCase) == false)
                    {
                        ResultFilter.Filter.VisibleResultCase = VP.Controller.Project.Results.First();
                    }
                }

                activeMode = GraphicMode.Results;
                mResultView.AdoptView();
                mGraphicController.UpdateLayers(GraphicMode.Results);
            }
            else if (SelectedIndex == 2)
            {
                // The report and member graph tabs do not adopt the shared viewport. Only the mode
                // changes.
                activeMode = GraphicMode.ReportView;
            }
            else if (SelectedIndex == 3)
            {
                activeMode = GraphicMode.MemberGraph;
            }
            // Sent after the views and layers are updated, so listeners see the new state.
            mBroadCaster(new ViewTypeChange(activeMode, previousViewType));
        }

        internal void ZoomWindowToAll()
        {
            mGraphicController.ZoomToVisibleExtents();
        }

        internal void ZoomToVisual(VPBaseVisual3D visual)
        {
            mGraphicController.ZoomToVisual(visual);
        }

        internal void ZoomWindow(double percentage)
        {
            mGraphicController.ZoomBy(percentage);
        }

        /// <summary>
        /// Does nothing on the report and member graph tabs, or for a null item.
        /// </summary>
        internal void ZoomToObject(BaseData dataItem)
        {
            if (ActiveGraphicView != null && dataItem != null)
            {
                ActiveGraphicView.ZoomToObject(dataItem);
            }
        }

        /// <summary>
        /// Zoom box, like Escape below, only works on the model and results tabs.
        /// </summary>
        internal void StartZoomBox()
        {
            if (ActiveGraphicView != null)
            {
                ActiveGraphicView.StartZoomBox();
            }
        }

        internal void Pan(double horizontalPercentage, double verticalPercentage)
        {
            mGraphicController.Pan(horizontalPercentage, verticalPercentage);
        }

        internal void Rotate(double leftRightPercentage, double topBottomPercentage)
        {
            mGraphicController.Rotate(leftRightPercentage, topBottomPercentage);
        }

        internal void Escape()
        {
            if (ActiveGraphicView != null)
            {
                ActiveGraphicView.Escape();
            }
        }

        /// <summary>
        /// Only tabs 0 and 1 hold a BaseView that draws into the viewport. Every other index gives
        /// null, which callers use to mean that no graphic view is active.
        /// </summary>
        public BaseView ActiveGraphicView
        {
            get
            {
                switch (SelectedIndex)
                {
                    case 0:
                        return mModelView;
                    case 1:
                        return mResultView;
                    case 2:
                        return null;
                    default:
                        return null;
                }
            }
        }

        public GraphicMode ActiveViewType
        {
            get
            {
                switch (SelectedIndex)
                {
                    case 0:
                        return GraphicMode.Model;
                    case 1:
                        return GraphicMode.Results;
                    case 2:
                        return GraphicMode.ReportView;
                    case 3:
                        return GraphicMode.MemberGraph;
                    default:
                        // An unknown index, such as -1, fails the assertion and falls back to
                        // Model.
                        Debugging.AssertCondition(false, "Bad tab");
                        return GraphicMode.Model;
                }
            }
        }

        public MemberView MemberGraphView { get => mMemberView; }

        public GraphicsViewport GraphicController => mGraphicController;

        public void PrintPreviewCurrentView() => PrintActiveView(false);

        public void PrintCurrentView() => PrintActiveView(true);

        private void PrintActiveView(bool justPrint)
        {
            switch (SelectedIndex)
            {
                case 0:
                    SwitchToPrintPreview(mModelView, justPrint);
                    break;
                case 1:
                    SwitchToPrintPreview(mResultView, justPrint);
                    break;
                case 2:
                    // The report tab prints directly. Its print preview does nothing.
                    if (justPrint)
                    {
                        mReportView.Print();
                        break;
                    }
                    else
                    {
                        break;
                    }
                case 3:
                    SwitchToPrintPreview(mMemberView, justPrint);
                    break;
                default:
                    Debugging.AssertCondition(false, "Add a new view type?");
                    break;
            }
        }

        /// <summary>
        /// A BaseView is captured as the composed viewport image, and any other control is captured
        /// on its own at viewport size. The bitmap is then passed to the application's main window,
        /// which must be a MainWindow.
        /// </summary>
        public void SwitchToPrintPreview(UserControl control, bool justPrint)
        {
            RenderTargetBitmap mixingBitmap = null;
            if (control is BaseView)
            {
                mixingBitmap = getDXViewBitmap();
            }
            else
            {
                mixingBitmap = getControlBitmap(control);
            }
            ((MainWindow)Application.Current.MainWindow).SwitchToPrintPreview(mixingBitmap, justPrint);
        }

        public Dictionary<Type, IEnumerable<BitmapSource>> GetFullReportImages()
        {
            // The preferred zoom factor is applied inside the capture after zooming to all, so the
            // report image uses a fixed framing and the user's camera is put back afterwards.
            GraphicController.MoveTitleBlockForPrinting(null, 16d);
            // This goes through the same camera save and restore as GetFullModelImage, between
            // moving the title block for printing and restoring it.
            BitmapSource image = GetFullModelImage(null, Data.Preferences.GraphicZoomFactor.DoubleValue);
            GraphicController.RestoreTitleBlock();
            // The result is keyed by ModelInfo and holds a sequence of one image.
            return new Dictionary<Type, IEnumerable<BitmapSource>>
            {
                { typeof(ModelInfo), image.SequenceOne()},
            };
        }

        public void SwitchToReport(IReadOnlyList<IReportTable> useThese)
        {
            // When tables are passed, a system report holding just those tables is built and given
            // to the controller before switching. A null or empty list just shows the existing
            // report.
            if (useThese != null && useThese.Count > 0)
            {
                TextReport textReport = new TextReport(VP.Controller.Project, ReportStatus.SystemReport);
                foreach (IReportTable item in useThese)
                {
                    textReport.AddTable(item);
                }
                VP.Controller.CreateReport(textReport);
            }
            mTabControl.SelectedIndex = 2;

            mReportView.GenerateReport();

            // The report tab is selected again after generation, so the report tab is the one
            // showing when the method returns.
            mTabControl.SelectedIndex = 2;
        }

        public void SwitchToResultsView()
        {
            mTabControl.SelectedIndex = 1;
        }

        public void SwitchToModelView()
        {
            mTabControl.SelectedIndex = 0;
        }

        private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Recorded before the null check, so it is updated even on tabs without a graphic
            // view.
            ContextMenuLocation = Mouse.GetPosition(ActiveGraphicView);
            if (ActiveGraphicView != null && ActiveGraphicView.GetContextMenu != null)
            {
                // Any interaction in progress in the view is cancelled before its menu is rebuilt
                // from the view's own item list and opened.
                Escape();
                ContextMenu userContext = ContextMenu;
                userContext.Items.Clear();

                foreach (FrameworkElement item in ActiveGraphicView.GetContextMenu)
                {
                    userContext.Items.Add(item);
                }
                ContextMenu.IsOpen = true;
                ContextMenu.StaysOpen = true;
            }
            else if (ActiveGraphicView == null)
            {
                // Non-graphic tabs get an empty menu. A graphic view with no menu list keeps the
                // items from before.
                ContextMenu.Items.Clear();
            }
        }

        /// <summary>
        /// Each read clears and refills the same list instance with Help and a separator. Callers
        /// holding an earlier reference see it change, and items added by AddToMenuIfAvailable are
        /// lost on the next read.
        /// </summary>
        public List<FrameworkElement> GetContextMenu
        {
            get
            {
                mContextMenuItems.Clear();
                int index = 0;
                mContextMenuItems.Insert(index++, new MenuItem { Command = UICommands.Help });
                mContextMenuItems.Insert(index++, new Separator());
                return mContextMenuItems;
            }
        }

        public ModelView ModelView => mModelView;

        protected void AddToMenuIfAvailable(RoutedUICommand command)
        {
            // Appends a menu item bound to the command to the shared list that GetContextMenu
            // returns.
            MenuItem tabbedMenu = new MenuItem();
            tabbedMenu.Command = command;
            mContextMenuItems.Add(tabbedMenu);
        }
    }

    /// <summary>
    /// A Window change carrying the new and previous modes, broadcast by UpdateSelectedIndex on
    /// every tab switch.
    /// </summary>
    public class ViewTypeChange : Change
    {
        public readonly GraphicMode Mode;
        public readonly GraphicMode PreviousMode;

        public ViewTypeChange(GraphicMode mode, GraphicMode previous) : base(ChangeType.Window)
        {
            Mode = mode;
            PreviousMode = previous;
        }
    }
}
