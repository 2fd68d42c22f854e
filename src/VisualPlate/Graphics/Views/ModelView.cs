using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using IXRARIX.Data.UI;
using IXRARIX.UI.Graphics;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Graphics.Views
{
    /// <summary>
    /// The model tab. Besides selecting, it highlights the column line whose label is under the
    /// pointer (a click selects that line) and places a new column line where it is clicked.
    /// </summary>
    public class ModelView : BaseView
    {
        private ColumnLineXY.ETGridLineXYDir? mNewColumnLine;

        /// <summary>
        /// The column line whose label the pointer is over; null when none.
        /// </summary>
        public ColumnLineXY ColumnLineHit { get; private set; }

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
            Cursor = null;
            base.Escape();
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
    }
}
