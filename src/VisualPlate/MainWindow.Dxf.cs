using System.IO;
using System.Windows.Input;
using IXRARIX.Data;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Controls;
using IXRARIX.VisualPlate.Management;
using Microsoft.Win32;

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
        public string ChooseDxfFile(bool save, string suggestedPath)
        {
            FileDialog dialog = save ? new SaveFileDialog() : new OpenFileDialog();
            dialog.Filter = "DXF drawings (*.dxf)|*.dxf";
            dialog.DefaultExt = ".dxf";
            if (Directory.Exists(suggestedPath))
                dialog.InitialDirectory = suggestedPath;
            else if (!string.IsNullOrEmpty(suggestedPath))
            {
                dialog.InitialDirectory = Path.GetDirectoryName(suggestedPath);
                dialog.FileName = Path.GetFileName(suggestedPath);
            }
            return dialog.ShowDialog(this) == true ? dialog.FileName : null;
        }

        public bool EditDxfOptions(string title, UIObject options) =>
            ProjectSettingsDialogs.Show(title, new InspectorControl { Inspector = new SingleInspector(options), Height = 520, NameWidth = 180 }, () => true);
    }
}
