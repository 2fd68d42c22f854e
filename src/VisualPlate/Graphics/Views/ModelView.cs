using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using IXRARIX.Core.Interfaces;
using IXRARIX.Data.UI;
using IXRARIX.UI.Graphics;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Graphics.Views
{
    /// <summary>
    /// The model tab. Besides selecting, it highlights the column line whose label is under the
    /// pointer (a click selects that line) and places a new column line where it is clicked. In a
    /// draw mode its clicks place that kind of object at the grid-snapped points.
    /// </summary>
    public class ModelView : BaseView
    {
        #region Fields

        private ColumnLineXY.ETGridLineXYDir? mNewColumnLine;

        /// <summary>
        /// The points clicked so far of the beam, wall or area being drawn.
        /// </summary>
        private readonly List<IPoint3D> mDrawPoints = new List<IPoint3D>();

        #endregion

        #region Properties

        /// <summary>
        /// The column line whose label the pointer is over; null when none.
        /// </summary>
        public ColumnLineXY ColumnLineHit { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// The next click places a column line along Y (vertical) or along X.
        /// </summary>
        public void AddColumnLine(bool vertical)
        {
            mNewColumnLine = vertical ? ColumnLineXY.ETGridLineXYDir.Y : ColumnLineXY.ETGridLineXYDir.X;
            Cursor = Cursors.Cross;
        }

        public override void Escape()
        {
            mNewColumnLine = null;
            mDrawPoints.Clear();
            Cursor = ModelFilter.Filter.DrawMode == DrawMode.Select ? null : Cursors.Cross;
            base.Escape();
        }

        /// <summary>
        /// Another draw mode, or another project, starts with no points.
        /// </summary>
        public override void OnChange(Change change)
        {
            if (change.Type == ChangeType.Project || change is FilterChange filterChange && filterChange.ChangedProperty == "DrawMode")
                Escape();
        }

        /// <summary>
        /// The area being drawn has corners enough to be closed.
        /// </summary>
        public bool CanFinishArea => ModelFilter.Filter.DrawMode == DrawMode.Area && mDrawPoints.Count > 2;

        /// <summary>
        /// Closes the area being drawn through the corners clicked.
        /// </summary>
        public void FinishArea()
        {
            if (CanFinishArea)
                VP.Controller.AddArea(mDrawPoints.ToList());
            mDrawPoints.Clear();
        }

        /// <summary>
        /// One click places a column or a load point, the second of two a beam or a wall; an area
        /// takes corners until its first corner is clicked again.
        /// </summary>
        private void Draw(IPoint3D at)
        {
            switch (ModelFilter.Filter.DrawMode)
            {
                case DrawMode.Column:
                    VP.Controller.AddPointSupport(at);
                    break;
                case DrawMode.LoadPoint:
                    VP.Controller.AddLoadPoint(at);
                    break;
                case DrawMode.Area:
                    if (mDrawPoints.Count > 2 && mDrawPoints[0].IsClose(at, VP.Controller.Project.Criteria.NodalTolerance))
                        FinishArea();
                    else
                        mDrawPoints.Add(at);
                    break;
                default:
                    mDrawPoints.Add(at);
                    if (mDrawPoints.Count < 2)
                        break;
                    if (ModelFilter.Filter.DrawMode == DrawMode.Beam)
                        VP.Controller.AddLineStiffener(mDrawPoints[0], mDrawPoints[1]);
                    else
                        VP.Controller.AddLineSupport(mDrawPoints[0], mDrawPoints[1]);
                    mDrawPoints.Clear();
                    break;
            }
        }

        public override List<FrameworkElement> GetContextMenu
        {
            get
            {
                List<FrameworkElement> items = base.GetContextMenu;
                var vertical = new MenuItem { Header = "Add Vertical Column Line" };
                vertical.Click += (s, e) => AddColumnLine(true);
                var horizontal = new MenuItem { Header = "Add Horizontal Column Line" };
                horizontal.Click += (s, e) => AddColumnLine(false);
                items.Add(new Separator());
                items.Add(vertical);
                items.Add(horizontal);
                items.Add(new Separator());
                foreach (RoutedUICommand edit in new[] { MainWindow.CopySelectionCommand, MainWindow.MoveCommand, MainWindow.RotateCommand,
                    MainWindow.MergeAreasCommand, MainWindow.InsertVertexCommand, MainWindow.BeamDataCommand })
                    items.Add(new MenuItem { Command = edit });
                return items;
            }
        }

        #endregion

        #region Mouse

        //--------------------------------------------------------------------------
        private ColumnLineVisual ColumnLineVisual => VP.Controller.IsProjectOpen ? VP.Controller.Project.ColumnLines.Visual as ColumnLineVisual : null;

        internal override void OnViewMouseMove(Point3D? planePoint)
        {
            ColumnLineVisual visual = ColumnLineVisual;
            ColumnLineXY hit = planePoint.HasValue && visual != null && visual.CurrentlyVisible ? visual.HitTest(planePoint.Value) : null;
            if (hit == ColumnLineHit || visual == null)
                return;
            ColumnLineHit = hit;
            // The line under the pointer is drawn highlighted, or all of them plain again.
            if (!visual.HandleHighlight(null))
                visual.Update();
        }

        internal override void OnViewClick(BaseVisual3D hit, Point3D? planePoint, bool toggle)
        {
            if (mNewColumnLine.HasValue)
            {
                if (planePoint.HasValue)
                    VP.Controller.AddColumnLine(mNewColumnLine.Value, new IXRARIX.Core.Geometry.Point3D(planePoint.Value.X, planePoint.Value.Y, 0.0));
                Escape();
            }
            else if (ModelFilter.Filter.DrawMode != DrawMode.Select && VP.Controller.IsProjectOpen)
            {
                if (planePoint.HasValue)
                    Draw(new IXRARIX.Core.Geometry.Point3D(planePoint.Value.X, planePoint.Value.Y, 0.0));
            }
            else if (ColumnLineHit != null)
                VP.Controller.SelectColumnLine(ColumnLineHit);
            else
            {
                // A click elsewhere gives up the selected column line.
                if (VP.Controller.IsProjectOpen && VP.Controller.Project.ColumnLines.GridLineSelected)
                    VP.Controller.SelectColumnLine(null);
                base.OnViewClick(hit, planePoint, toggle);
            }
        }

        #endregion
    }
}
