using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IXRARIX.Data;
using IXRARIX.Data.Load;
using IXRARIX.UI.Dialogs.Shapes;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Management.ViewModels.Loads;

namespace IXRARIX.VisualPlate
{
    /// <summary>
    /// The main window's combinations: a new one, or one of the project's picked from the
    /// Combinations menu, edited in the combination dialog.
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Lists the project's combinations in the Combinations menu each time the Loads menu opens.
        /// </summary>
        private void LoadsMenuOpened(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource != sender)
                return;
            mCombinations.Items.Clear();
            if (VP.Controller.IsProjectOpen)
            {
                foreach (FactoredCombination combination in VP.Controller.Project.FactoredCombinations)
                {
                    var item = new MenuItem { Header = combination.Name };
                    item.Click += (s, a) => ShowCombination(combination);
                    mCombinations.Items.Add(item);
                }
            }
            mCombinations.IsEnabled = mCombinations.Items.Count > 0;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// A combination, new when original is null, in the OK/Cancel dialog. The dialog edits a
        /// copy: OK adds the copy, or gives it to the original; Delete deletes the original. Each
        /// is one change of the controller, which reports a refusal and keeps the dialog open.
        /// </summary>
        private static void ShowCombination(FactoredCombination original)
        {
            FactoredCombination copy = original != null ? new FactoredCombination(original)
                : new FactoredCombination(VP.Controller.Project.LoadManager.NextCombinationName(), CombinationType.Strength, new KeyValuePair<ServiceCase, double>[0]);
            var grid = new InspectorControl { Inspector = new SingleInspector(new UIFactoredCombination(copy)), Height = 320 };
            grid.NameWidth = 150;
            var panel = new DockPanel();
            Window dialog = null;
            if (original != null)
            {
                var delete = new Button { Content = "Delete", Width = 75, HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 8, 0, 0) };
                delete.Click += (s, e) =>
                {
                    if (VP.Controller.DeleteLoads(new BaseData[] { original }))
                        dialog.Close();
                };
                DockPanel.SetDock(delete, Dock.Bottom);
                panel.Children.Add(delete);
            }
            panel.Children.Add(grid);
            dialog = DialogWindow.Make(original != null ? "Combination " + original.Name : "Add Combination", panel,
                () => original != null ? VP.Controller.ModifyFactoredCombination(original, copy) : VP.Controller.AddFactoredCombination(copy));
            dialog.ShowDialog();
        }
    }
}
