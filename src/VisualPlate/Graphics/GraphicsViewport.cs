using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using System.Windows.Threading;
using Ab3d.Cameras;
using Ab3d.DirectX.Controls;
using IXRARIX.Data;
using IXRARIX.UI.Graphics;
using IXRARIX.UI.Graphics.Grids;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Graphics.Layers.Model;
using IXRARIX.VisualPlate.Graphics.Layers.Results;
using IXRARIX.VisualPlate.Graphics.Views;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Graphics
{
    /// <summary>
    /// The 3D view that the model and result views share (the one shown adopts it): the model or
    /// the result layers under an orthographic camera, with the labels of the visuals, a title
    /// block, the global axes, a view cube of the standard views, fly-over information and the
    /// colour bars of the results. The wheel zooms about the pointer, the middle button pans (turns
    /// the view with Ctrl), a click selects through the adopting view, and a zoom box zooms to the
    /// rectangle dragged.
    /// </summary>
    public class GraphicsViewport : UserControl
    {
        #region Members

        /// <summary>
        /// Where the camera looks (TargetPosition + Offset), from which side (its LookDirection) and
        /// how wide a part of the model it shows (CameraWidth); ApplyCamera puts it to the view.
        /// </summary>
        public readonly TargetPositionCamera mCamera = new TargetPositionCamera { Heading = 0, Attitude = 0 };
        public readonly DXViewportView mDXViewportView;

        private readonly Viewport3D mViewport = new Viewport3D();
        private readonly OrthographicCamera mView = new OrthographicCamera();
        private readonly ModelLayers mModelLayers = new ModelLayers();
        private readonly ResultLayers mResultLayers = new ResultLayers();
        private readonly ModelVisual3D mAxes = new ModelVisual3D();
        private readonly Canvas mTextCanvas = new Canvas { IsHitTestVisible = false, ClipToBounds = true };
        private readonly Canvas mGridCanvas = new Canvas { IsHitTestVisible = false, ClipToBounds = true };
        private readonly Ellipse mGridPoint = new Ellipse { Width = 7, Height = 7, IsHitTestVisible = false, Visibility = Visibility.Collapsed };
        private readonly TextBlock mTitle = new TextBlock { Margin = new Thickness(8), FontWeight = FontWeights.Bold, IsHitTestVisible = false };
        private readonly TextBlock mFlyOver = new TextBlock { Background = Brushes.LightYellow, Padding = new Thickness(3), IsHitTestVisible = false, Visibility = Visibility.Collapsed };
        private readonly Rectangle mZoomBox = new Rectangle { Stroke = Brushes.Black, StrokeDashArray = new DoubleCollection { 4, 2 }, IsHitTestVisible = false, Visibility = Visibility.Collapsed };

        private GraphicMode mMode = GraphicMode.Model;
        private Point mDragStart;
        private Point mLastMouse;
        private bool mZoomBoxMode;
        private bool mPrinting;
        private double mTitleFontSize;
        private bool mRefreshPending;
        private CameraSetting mAppliedCamera = new CameraSetting(new Point3D(), new Vector3D(), 0.0, 0.0, 0.0);

        /// <summary>
        /// Where the camera looks, from how far off, how wide and from which direction.
        /// </summary>
        private class CameraSetting
        {
            public readonly Point3D TargetPosition;
            public readonly Vector3D Offset;
            public readonly double CameraWidth;
            public readonly double Heading;
            public readonly double Attitude;

            public CameraSetting(Point3D targetPosition, Vector3D offset, double cameraWidth, double heading, double attitude)
            {
                TargetPosition = targetPosition;
                Offset = offset;
                CameraWidth = cameraWidth;
                Heading = heading;
                Attitude = attitude;
            }

            public bool IsSameAs(CameraSetting other) => TargetPosition == other.TargetPosition && Offset == other.Offset
                && CameraWidth == other.CameraWidth && Heading == other.Heading && Attitude == other.Attitude;
        }

        #endregion

        #region Constructor

        //--------------------------------------------------------------------------
        public GraphicsViewport()
        {
            mViewport.Camera = mView;
            var lights = new Model3DGroup();
            lights.Children.Add(new AmbientLight(Color.FromRgb(150, 150, 150)));
            lights.Children.Add(new DirectionalLight(Color.FromRgb(130, 130, 130), new Vector3D(-1, -1, -2)));
            mViewport.Children.Add(new ModelVisual3D { Content = lights });
            mViewport.Children.Add(mAxes);
            mViewport.Children.Add(mModelLayers);
            mDXViewportView = new DXViewportView(mViewport);
            mTitleFontSize = mTitle.FontSize;

            var cube = new UniformGrid { Rows = 2, Columns = 2, Width = 90, Margin = new Thickness(8), HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top };
            AddViewButton(cube, "Top", 0, 0);
            AddViewButton(cube, "3D", 45, Math.Asin(1 / Math.Sqrt(3)) * 180 / Math.PI);
            AddViewButton(cube, "Front", 0, 90);
            AddViewButton(cube, "Right", 90, 0);
            ViewCube = cube;

            var beamBar = mResultLayers.mBeamColorBar;
            beamBar.VerticalAlignment = VerticalAlignment.Bottom;
            beamBar.Margin = new Thickness(8);
            var plateBar = mResultLayers.mPlateColorBar;
            plateBar.HorizontalAlignment = HorizontalAlignment.Right;
            plateBar.Margin = new Thickness(8, 110, 8, 60);
            mResultLayers.mPointSupportColorBar.Visibility = Visibility.Collapsed;

            var grid = new Grid { Background = Brushes.White, ClipToBounds = true };
            foreach (UIElement e in new UIElement[] { mGridCanvas, mDXViewportView, mTextCanvas, mGridPoint, mTitle, cube, beamBar, plateBar, mResultLayers.mPointSupportColorBar, mZoomBox, mFlyOver })
                grid.Children.Add(e);
            Content = grid;
            ShowResultBars(false);

            Loaded += (s, e) =>
            {
                if (NeedLoadAllVisuals)
                    LoadAllVisuals(true);
            };
            SizeChanged += (s, e) => ApplyCamera();
            // The camera's owner may move it directly (a picture taken zoomed to the model puts
            // it back); the view follows before it is drawn.
            CompositionTarget.Rendering += (s, e) =>
            {
                if (!CameraState.IsSameAs(mAppliedCamera))
                    ApplyCamera();
            };
        }

        private void AddViewButton(Panel panel, string name, double heading, double attitude)
        {
            var button = new Button { Content = name, Margin = new Thickness(1), Focusable = false };
            button.Click += (s, e) =>
            {
                mCamera.Heading = heading;
                mCamera.Attitude = attitude;
                ZoomToVisibleExtents();
            };
            panel.Children.Add(button);
        }

        #endregion

        #region Properties

        //--------------------------------------------------------------------------
        public UIElement ViewCube { get; }

        /// <summary>
        /// The view that shows this viewport now; it handles the clicks.
        /// </summary>
        public BaseView ActiveView { get; internal set; }

        /// <summary>
        /// The visuals are to be made again once the viewport is shown.
        /// </summary>
        public bool NeedLoadAllVisuals { get; set; } = true;

        public ModelLayers ModelLayers => mModelLayers;

        public ResultLayers ResultLayers => mResultLayers;

        private GraphicObjectLayer ActiveLayer => mMode == GraphicMode.Results ? (GraphicObjectLayer)mResultLayers : mModelLayers;

        private BaseFilter ActiveFilter => mMode == GraphicMode.Results ? (BaseFilter)ResultFilter.Filter : ModelFilter.Filter;

        #endregion

        #region Visuals

        //--------------------------------------------------------------------------
        // Visuals

        /// <summary>
        /// Makes every visual of the open project again, and its results'; zoomToFit then shows
        /// them all.
        /// </summary>
        public void LoadAllVisuals(bool zoomToFit)
        {
            NeedLoadAllVisuals = false;
            mModelLayers.LoadAllVisuals();
            LoadResults();
            // The visuals draw themselves at background priority; the zoom and labels follow.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (zoomToFit)
                    ZoomToVisibleExtents();
                else
                    Refresh();
            }), DispatcherPriority.ContextIdle);
        }

        private void LoadResults()
        {
            mResultLayers.ClearLayers();
            if (!VP.Controller.IsProjectOpen)
                return;
            foreach (ResultCase rc in VP.Controller.Project.Results)
            {
                foreach (LineSupportResult r in rc.LineSupportResults)
                    LineSupportResult.GraphicsFactory?.Invoke(r);
                foreach (LineStiffenerResult r in rc.LineStiffenerResults)
                    LineStiffenerResult.GraphicsFactory?.Invoke(r);
                foreach (PointSupportResult r in rc.PointSupportResults)
                    PointSupportResult.GraphicsFactory?.Invoke(r);
                foreach (PlateResult r in rc.PlateResults)
                    PlateResult.GraphicsFactory?.Invoke(r);
            }
            mResultLayers.SetResultCaseLayer(ResultFilter.Filter.VisibleResultCase);
        }

        /// <summary>
        /// Brings the visuals up to date with a change of the project or of a view setting.
        /// </summary>
        public void OnChange(Change change)
        {
            switch (change.Type)
            {
                case ChangeType.Project:
                case ChangeType.Everything:
                    if (IsLoaded)
                        LoadAllVisuals(change.Type == ChangeType.Project);
                    else
                        NeedLoadAllVisuals = true;
                    return;
                case ChangeType.AnalysisDone:
                    mModelLayers.LoadPlates();
                    LoadResults();
                    break;
                case ChangeType.Selection:
                    foreach (BaseData data in change.Modified)
                        (data.Visual as BaseVisual3D)?.Update();
                    if (mMode == GraphicMode.Results)
                        foreach (BaseVisual3D visual in mResultLayers.VisibleVisualObjects().ToList())
                            visual.Update();
                    break;
                case ChangeType.Window:
                case ChangeType.None:
                    break;
                default:
                    foreach (BaseData data in change.Removed)
                        mModelLayers.Remove(data);
                    foreach (BaseData data in change.Added.Where(d => !d.HasVisual))
                        mModelLayers.Add(data);
                    foreach (BaseData data in change.Modified)
                        (data.Visual as BaseVisual3D)?.Update();
                    mModelLayers.UpdateAreaLoadVisuals();
                    mModelLayers.LoadPlates();
                    if (VP.Controller.IsProjectOpen && !VP.Controller.Project.Results.Any())
                        mResultLayers.ClearLayers();
                    if (change.Type == ChangeType.Criteria || change.Type == ChangeType.Units)
                        RefreshVisuals();
                    break;
            }
            ScheduleRefresh();
        }

        /// <summary>
        /// Shows the layers of the view: the model's or the results'.
        /// </summary>
        public void UpdateLayers(GraphicMode mode)
        {
            GraphicObjectLayer shown = mode == GraphicMode.Results ? (GraphicObjectLayer)mResultLayers : mModelLayers;
            GraphicObjectLayer hidden = mode == GraphicMode.Results ? (GraphicObjectLayer)mModelLayers : mResultLayers;
            mViewport.Children.Remove(hidden);
            if (!mViewport.Children.Contains(shown))
                mViewport.Children.Add(shown);
            ShowResultBars(mode == GraphicMode.Results);
            if (mode == GraphicMode.Results)
                mResultLayers.UpdateAllLegendsAndDiagrams();
            RefreshVisuals();
        }

        /// <summary>
        /// The kind of view shown now, which the visuals and filters read.
        /// </summary>
        public void UpdateGraphicViewType(GraphicMode mode)
        {
            BaseGraphics.ActiveViewType = mode;
            if (mode == GraphicMode.Model || mode == GraphicMode.Results)
                mMode = mode;
        }

        private void ShowResultBars(bool show)
        {
            mResultLayers.mBeamColorBar.Visibility = show && mResultLayers.NeedsHorizontalContourBar ? Visibility.Visible : Visibility.Hidden;
            mResultLayers.mPlateColorBar.Visibility = show && mResultLayers.NeedsVerticalContourBar ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Draws every visual of the shown layers again (after a zoom their pixel sizes changed),
        /// and the labels.
        /// </summary>
        private void RefreshVisuals()
        {
            ActiveLayer.UpdateFilterVisiblity(ActiveFilter);
            Refresh();
        }

        private void ScheduleRefresh()
        {
            if (mRefreshPending)
                return;
            mRefreshPending = true;
            Dispatcher.BeginInvoke(new Action(Refresh), DispatcherPriority.ContextIdle);
        }

        /// <summary>
        /// The title, the axes, the view cube and the labels of the visuals shown.
        /// </summary>
        private void Refresh()
        {
            mRefreshPending = false;
            BaseFilter filter = ActiveFilter;
            ViewCube.Visibility = ModelFilter.Filter.ViewCube ? Visibility.Visible : Visibility.Hidden;
            mTitle.Visibility = mPrinting || filter.ShowProjectTitle ? Visibility.Visible : Visibility.Hidden;
            if (VP.Controller.IsProjectOpen)
            {
                string view = mMode == GraphicMode.Results
                    ? "Result View: " + (ResultFilter.Filter.VisibleResultCase?.FullName ?? "no results")
                    : "Model View: " + (ModelFilter.Filter.VisibleServiceCase?.Name ?? "no loads");
                mTitle.Text = VP.Controller.SmartProjectTitle + "\n" + view;
            }
            mAxes.Content = filter.ShowAxes
                ? new CoordinateAxisSystem(null, new IXRARIX.Core.Geometry.Point3D(), new IXRARIX.Core.Geometry.Vector3D(1, 0, 0), new IXRARIX.Core.Geometry.Vector3D(0, 1, 0),
                                           BaseGraphics.PixelSize, ProgramColors.GlobalXColorPreference.ColorValue.ToMediaColor(),
                                           ProgramColors.GlobalYColorPreference.ColorValue.ToMediaColor(), ProgramColors.GlobalZColorPreference.ColorValue.ToMediaColor(),
                                           2 * GraphicSizes.LocalAxisLength, GraphicSizes.LocalAxisThickness).Content
                : null;
            if (mMode == GraphicMode.Model)
                mModelLayers.LineStiffenerLayer.UpdateLocalAxisText(mCamera);
            DrawGrid();
            DrawText();
        }

        /// <summary>
        /// The snap grid's lines in the part of the model's plane that the model view shows, unless
        /// they would be too close to tell apart.
        /// </summary>
        private void DrawGrid()
        {
            mGridCanvas.Children.Clear();
            SnapGrid grid = SnapGrid.Grid;
            var corners = new[] { new Point(0, 0), new Point(ViewWidth, 0), new Point(0, ViewHeight), new Point(ViewWidth, ViewHeight) }.Select(PlanePoint).ToList();
            if (mMode != GraphicMode.Model || !grid.Show || !(grid.Spacing > 0) || corners.Any(c => c == null))
                return;
            double s = grid.Spacing;
            double x0 = Math.Floor(corners.Min(c => c.Value.X) / s) * s, x1 = Math.Ceiling(corners.Max(c => c.Value.X) / s) * s;
            double y0 = Math.Floor(corners.Min(c => c.Value.Y) / s) * s, y1 = Math.Ceiling(corners.Max(c => c.Value.Y) / s) * s;
            if ((x1 - x0 + y1 - y0) / s > 400)
                return;
            var brush = new SolidColorBrush(GridManager.GridLineColorPreference.ColorValue.ToMediaColor());
            for (double x = x0; x <= x1; x += s)
                AddGridLine(new Point3D(x, y0, 0), new Point3D(x, y1, 0), brush);
            for (double y = y0; y <= y1; y += s)
                AddGridLine(new Point3D(x0, y, 0), new Point3D(x1, y, 0), brush);
        }

        private void AddGridLine(Point3D from, Point3D to, Brush brush)
        {
            Point a = GetTextCanvasPoint(from), b = GetTextCanvasPoint(to);
            mGridCanvas.Children.Add(new Line { X1 = a.X, Y1 = a.Y, X2 = b.X, Y2 = b.Y, Stroke = brush, StrokeThickness = 1 });
        }

        /// <summary>
        /// The point of the model's plane under the pixel, on the nearest grid point when the model
        /// view snaps to the grid.
        /// </summary>
        private Point3D? PickedPoint(Point pixel)
        {
            Point3D? point = PlanePoint(pixel);
            return point.HasValue && mMode == GraphicMode.Model ? SnapGrid.Grid.SnapPoint(point.Value) : point;
        }

        private void DrawText()
        {
            mTextCanvas.Children.Clear();
            if (!mViewport.Children.Contains(ActiveLayer))
                return;
            foreach (BaseVisual3D visual in ActiveLayer.VisibleVisualObjects())
                foreach (GraphicText text in visual.Text.Where(t => t.HasText))
                {
                    var block = new TextBlock { Text = string.Join("\n", text.Paragraph.Where(p => !string.IsNullOrEmpty(p))), TextAlignment = TextAlignment.Center };
                    block.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    Point at = GetTextCanvasPoint(text.Location3D);
                    Canvas.SetLeft(block, at.X - block.DesiredSize.Width / 2);
                    Canvas.SetTop(block, at.Y - block.DesiredSize.Height);
                    mTextCanvas.Children.Add(block);
                }
        }

        #endregion

        #region Camera

        //--------------------------------------------------------------------------
        // Camera

        private Point3D Center => mCamera.TargetPosition + mCamera.Offset;

        private CameraSetting CameraState => new CameraSetting(mCamera.TargetPosition, mCamera.Offset, mCamera.CameraWidth, mCamera.Heading, mCamera.Attitude);

        private double ViewWidth => Math.Max(1.0, ActualWidth);

        private double ViewHeight => Math.Max(1.0, ActualHeight);

        /// <summary>
        /// The screen's right and up in the model: up is the model's Z as seen from the camera (Y
        /// when looking along Z).
        /// </summary>
        private void ScreenAxes(out Vector3D look, out Vector3D right, out Vector3D up)
        {
            look = mCamera.LookDirection;
            look.Normalize();
            right = Vector3D.CrossProduct(look, new Vector3D(0, 0, 1));
            if (right.Length < 1e-6)
                right = new Vector3D(1, 0, 0);
            right.Normalize();
            up = Vector3D.CrossProduct(right, look);
        }

        /// <summary>
        /// Puts the camera to the view; a new pixel size draws the visuals again.
        /// </summary>
        private void ApplyCamera()
        {
            mAppliedCamera = CameraState;
            ScreenAxes(out Vector3D look, out Vector3D _, out Vector3D up);
            Rect3D bounds = VisualTreeHelper.GetDescendantBounds(ActiveLayer);
            double depth = bounds.IsEmpty ? mCamera.CameraWidth : new Vector3D(bounds.SizeX, bounds.SizeY, bounds.SizeZ).Length + (bounds.Location - Center).Length;
            mCamera.Distance = 2 * depth + mCamera.CameraWidth;
            mView.Position = Center - look * mCamera.Distance;
            mView.LookDirection = look;
            mView.UpDirection = up;
            mView.Width = mCamera.CameraWidth;
            mView.NearPlaneDistance = 0;
            mView.FarPlaneDistance = 2 * mCamera.Distance;
            double pixelSize = mCamera.CameraWidth / ViewWidth;
            if (Math.Abs(pixelSize - BaseGraphics.PixelSize) > 1e-3 * pixelSize)
            {
                BaseGraphics.PixelSize = pixelSize;
                RefreshVisuals();
            }
            else
                Refresh();
        }

        /// <summary>
        /// Where a model point shows on the view, in its pixels.
        /// </summary>
        public Point GetTextCanvasPoint(Point3D pt)
        {
            ScreenAxes(out Vector3D _, out Vector3D right, out Vector3D up);
            Vector3D d = pt - Center;
            double scale = ViewWidth / mCamera.CameraWidth;
            return new Point(ViewWidth / 2 + Vector3D.DotProduct(d, right) * scale, ViewHeight / 2 - Vector3D.DotProduct(d, up) * scale);
        }

        /// <summary>
        /// The point of the view's pixel on the plane through the camera's centre square to it.
        /// </summary>
        private Point3D ViewPoint(Point pixel)
        {
            ScreenAxes(out Vector3D _, out Vector3D right, out Vector3D up);
            double size = mCamera.CameraWidth / ViewWidth;
            return Center + right * ((pixel.X - ViewWidth / 2) * size) - up * ((pixel.Y - ViewHeight / 2) * size);
        }

        /// <summary>
        /// The point of the model's plane (Z = 0) under the pixel; null when the view looks along it.
        /// </summary>
        private Point3D? PlanePoint(Point pixel)
        {
            ScreenAxes(out Vector3D look, out Vector3D _, out Vector3D _);
            if (Math.Abs(look.Z) < 1e-6)
                return null;
            Point3D p = ViewPoint(pixel);
            return p - look * (p.Z / look.Z);
        }

        private void LookAt(Point3D center, double width)
        {
            mCamera.Offset = center - mCamera.TargetPosition;
            mCamera.CameraWidth = Math.Max(width, 1e-6);
            ApplyCamera();
        }

        /// <summary>
        /// Shows the box whole, seen from the camera's side.
        /// </summary>
        private void ZoomTo(Rect3D box)
        {
            if (box.IsEmpty)
                return;
            ScreenAxes(out Vector3D _, out Vector3D right, out Vector3D up);
            var corners = new List<Point3D>();
            foreach (double x in new[] { box.X, box.X + box.SizeX })
                foreach (double y in new[] { box.Y, box.Y + box.SizeY })
                    foreach (double z in new[] { box.Z, box.Z + box.SizeZ })
                        corners.Add(new Point3D(x, y, z));
            var across = corners.Select(c => Vector3D.DotProduct(c - new Point3D(), right)).ToList();
            var high = corners.Select(c => Vector3D.DotProduct(c - new Point3D(), up)).ToList();
            var center = new Point3D(box.X + box.SizeX / 2, box.Y + box.SizeY / 2, box.Z + box.SizeZ / 2);
            double width = Math.Max(across.Max() - across.Min(), (high.Max() - high.Min()) * ViewWidth / ViewHeight);
            LookAt(center, 1.1 * (width > 0 ? width : 1.0));
        }

        public void ZoomToVisibleExtents()
        {
            ZoomTo(VisualTreeHelper.GetDescendantBounds(ActiveLayer));
        }

        public void ZoomToVisual(VPBaseVisual3D visual)
        {
            if (visual != null)
                ZoomTo(VisualTreeHelper.GetDescendantBounds(visual));
        }

        /// <summary>
        /// Zooms in by the factor (out when below 1).
        /// </summary>
        public void ZoomBy(double factor)
        {
            if (factor > 0)
                LookAt(Center, mCamera.CameraWidth / factor);
        }

        /// <summary>
        /// Moves the view by shares of its width and height.
        /// </summary>
        public void Pan(double horizontalPercentage, double verticalPercentage)
        {
            ScreenAxes(out Vector3D _, out Vector3D right, out Vector3D up);
            LookAt(Center + right * (horizontalPercentage * mCamera.CameraWidth) + up * (verticalPercentage * mCamera.CameraWidth * ViewHeight / ViewWidth), mCamera.CameraWidth);
        }

        /// <summary>
        /// Turns the view about the model's Z and about the screen's horizontal, by shares of a
        /// full turn.
        /// </summary>
        public void Rotate(double leftRightPercentage, double topBottomPercentage)
        {
            ScreenAxes(out Vector3D look, out Vector3D right, out Vector3D _);
            var turn = new Matrix3D();
            turn.Rotate(new Quaternion(new Vector3D(0, 0, 1), 360 * leftRightPercentage));
            turn.Rotate(new Quaternion(right, 360 * topBottomPercentage));
            look = turn.Transform(look);
            look.Normalize();
            mCamera.Attitude = Math.Asin(Math.Max(-1, Math.Min(1, look.Y))) * 180 / Math.PI;
            mCamera.Heading = Math.Atan2(-look.X, -look.Z) * 180 / Math.PI;
            ApplyCamera();
        }

        #endregion

        #region Title Block

        //--------------------------------------------------------------------------
        // Title block

        /// <summary>
        /// Shows the title block for a picture to print, at the foot of the view in this font size;
        /// a title given replaces the project's.
        /// </summary>
        public void MoveTitleBlockForPrinting(string title, double fontSize)
        {
            mPrinting = true;
            Refresh();
            if (title != null)
                mTitle.Text = title;
            mTitle.FontSize = fontSize;
            mTitle.VerticalAlignment = VerticalAlignment.Bottom;
        }

        public void RestoreTitleBlock()
        {
            mPrinting = false;
            mTitle.FontSize = mTitleFontSize;
            mTitle.VerticalAlignment = VerticalAlignment.Top;
            Refresh();
        }

        #endregion

        #region Mouse

        //--------------------------------------------------------------------------
        // Mouse

        /// <summary>
        /// The next rectangle dragged with the left button is zoomed to.
        /// </summary>
        public void StartZoomBox()
        {
            mZoomBoxMode = true;
            Cursor = Cursors.Cross;
        }

        public void Escape()
        {
            mZoomBoxMode = false;
            mZoomBox.Visibility = Visibility.Collapsed;
            Cursor = null;
        }

        private BaseVisual3D HitVisual(Point pixel)
        {
            var hit = VisualTreeHelper.HitTest(mViewport, pixel) as RayMeshGeometry3DHitTestResult;
            return hit?.VisualHit as BaseVisual3D;
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            double factor = e.Delta > 0 ? 1.2 : 1 / 1.2;
            Point3D at = ViewPoint(e.GetPosition(this));
            LookAt(at + (Center - at) / factor, mCamera.CameraWidth / factor);
            e.Handled = true;
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            mDragStart = mLastMouse = e.GetPosition(this);
            CaptureMouse();
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Point at = e.GetPosition(this);
            Vector moved = at - mLastMouse;
            mLastMouse = at;
            if (e.MiddleButton == MouseButtonState.Pressed)
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                    Rotate(-moved.X / 720, -moved.Y / 720);
                else
                    Pan(-moved.X / ViewWidth, moved.Y * ViewWidth / ViewHeight / ViewWidth);
            }
            else if (e.LeftButton == MouseButtonState.Pressed && mZoomBoxMode)
            {
                var box = new Rect(mDragStart, at);
                mZoomBox.Margin = new Thickness(box.X, box.Y, 0, 0);
                mZoomBox.Width = box.Width;
                mZoomBox.Height = box.Height;
                mZoomBox.HorizontalAlignment = HorizontalAlignment.Left;
                mZoomBox.VerticalAlignment = VerticalAlignment.Top;
                mZoomBox.Visibility = Visibility.Visible;
            }
            else if (e.LeftButton == MouseButtonState.Released)
            {
                BaseVisual3D visual = HitVisual(at);
                string text = ActiveFilter.FlyByTips ? visual?.FlyOverText : null;
                mFlyOver.Text = text ?? string.Empty;
                mFlyOver.Visibility = string.IsNullOrEmpty(text) ? Visibility.Collapsed : Visibility.Visible;
                mFlyOver.Margin = new Thickness(at.X + 16, at.Y + 16, 0, 0);
                mFlyOver.HorizontalAlignment = HorizontalAlignment.Left;
                mFlyOver.VerticalAlignment = VerticalAlignment.Top;
                ActiveView?.OnViewMouseMove(PlanePoint(at));
                // The grid point that a click would pick.
                Point3D? picked = PickedPoint(at);
                bool snapped = picked.HasValue && picked != PlanePoint(at);
                mGridPoint.Visibility = snapped ? Visibility.Visible : Visibility.Collapsed;
                if (snapped)
                {
                    Point p = GetTextCanvasPoint(picked.Value);
                    mGridPoint.Fill = new SolidColorBrush(GridManager.GridHighlightColorPreference.ColorValue.ToMediaColor());
                    mGridPoint.Margin = new Thickness(p.X - 3.5, p.Y - 3.5, 0, 0);
                    mGridPoint.HorizontalAlignment = HorizontalAlignment.Left;
                    mGridPoint.VerticalAlignment = VerticalAlignment.Top;
                }
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            ReleaseMouseCapture();
            Point at = e.GetPosition(this);
            if (e.ChangedButton == MouseButton.Left)
            {
                if (mZoomBoxMode)
                {
                    Escape();
                    Point3D a = ViewPoint(mDragStart), b = ViewPoint(at);
                    double width = Math.Max(Math.Abs(at.X - mDragStart.X), Math.Abs(at.Y - mDragStart.Y) * ViewWidth / ViewHeight) * mCamera.CameraWidth / ViewWidth;
                    if (width > 0)
                        LookAt(a + (b - a) / 2, width);
                }
                else if ((at - mDragStart).Length < 4)
                    ActiveView?.OnViewClick(HitVisual(at), PickedPoint(at), Keyboard.Modifiers.HasFlag(ModifierKeys.Control));
            }
            base.OnMouseUp(e);
        }

        #endregion
    }
}
