/*
 * Provides the DXF import and export commands, which pass null to the controller. It also answers
 * the controller through Controller.IDxfUI: a file path comes from ChooseFile, filtered to .dxf,
 * and the options are edited through DialogWindow.Edit.
 */
using System.Windows.Input;
using IXRARIX.Data;
using IXRARIX.UI.Dialogs.Shapes;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate
{
    /// <summary>
    /// The main window's DXF commands, and its answers to the controller's DXF questions: the
    /// file dialogs and the options dialog.
    /// </summary>
    public partial class MainWindow : Controller.IDxfUI
    {
        public static readonly RoutedUICommand ImportDxfCommand = new RoutedUICommand("Import DXF...", "ImportDxf", typeof(MainWindow));
        public static readonly RoutedUICommand ExportDxfCommand = new RoutedUICommand("Export DXF...", "ExportDxf", typeof(MainWindow));

        //--------------------------------------------------------------------------
        private void ImportDxfExecuted(object sender, ExecutedRoutedEventArgs e) => VP.Controller.ImportDxf(null);

        private void ExportDxfExecuted(object sender, ExecutedRoutedEventArgs e) => VP.Controller.ExportDxf(null);

        //--------------------------------------------------------------------------
        public string ChooseDxfFile(bool save, string suggestedPath) => ChooseFile(save, "DXF drawings (*.dxf)|*.dxf", ".dxf", suggestedPath);

        /// <summary>
        /// The validation lambda accepts any entry; the returned bool is DialogWindow.Edit's own
        /// result.
        /// </summary>
        public bool EditDxfOptions(string title, UIObject options) => DialogWindow.Edit(title, options, () => true);
    }
}
