using System.Windows.Input;
using IXRARIX.UI.Graphics;
using IXRARIX.VisualPlate.Filters;

namespace IXRARIX.VisualPlate
{
    /// <summary>
    /// The main window's draw commands: each sets the draw mode of the model view, whose clicks
    /// then place that kind of object; Escape, or Select, goes back to selecting.
    /// </summary>
    public partial class MainWindow
    {
        public static readonly RoutedUICommand DrawSelectCommand = new RoutedUICommand("_Select", "DrawSelect", typeof(MainWindow),
            new InputGestureCollection { new KeyGesture(Key.Escape) });
        public static readonly RoutedUICommand DrawAreaCommand = new RoutedUICommand("_Area", "DrawArea", typeof(MainWindow));
        public static readonly RoutedUICommand DrawBeamCommand = new RoutedUICommand("_Beam", "DrawBeam", typeof(MainWindow));
        public static readonly RoutedUICommand DrawWallCommand = new RoutedUICommand("_Wall", "DrawWall", typeof(MainWindow));
        public static readonly RoutedUICommand DrawColumnCommand = new RoutedUICommand("_Column", "DrawColumn", typeof(MainWindow));
        public static readonly RoutedUICommand DrawLoadPointCommand = new RoutedUICommand("_Load Point", "DrawLoadPoint", typeof(MainWindow));
        public static readonly RoutedUICommand FinishAreaCommand = new RoutedUICommand("_Finish Area", "FinishArea", typeof(MainWindow),
            new InputGestureCollection { new KeyGesture(Key.Enter) });

        //--------------------------------------------------------------------------
        private void DrawSelectExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ModelFilter.Filter.DrawMode = DrawMode.Select;
            TabbedWindowFrame.Escape();
        }

        /// <summary>
        /// The model view, whose clicks draw, is shown.
        /// </summary>
        private void DrawExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            TabbedWindowFrame.SwitchToModelView();
            if (e.Command == DrawAreaCommand)
                ModelFilter.Filter.DrawMode = DrawMode.Area;
            else if (e.Command == DrawBeamCommand)
                ModelFilter.Filter.DrawMode = DrawMode.Beam;
            else if (e.Command == DrawWallCommand)
                ModelFilter.Filter.DrawMode = DrawMode.Wall;
            else if (e.Command == DrawColumnCommand)
                ModelFilter.Filter.DrawMode = DrawMode.Column;
            else
                ModelFilter.Filter.DrawMode = DrawMode.LoadPoint;
        }

        /// <summary>
        /// Enter closes the area being drawn; only then, so that Enter stays with the inspectors.
        /// </summary>
        private void FinishAreaCanExecute(object sender, CanExecuteRoutedEventArgs e) =>
            e.CanExecute = mViewHost.Content == TabbedWindowFrame && TabbedWindowFrame.ModelView.CanFinishArea;

        private void FinishAreaExecuted(object sender, ExecutedRoutedEventArgs e) => TabbedWindowFrame.ModelView.FinishArea();
    }
}
