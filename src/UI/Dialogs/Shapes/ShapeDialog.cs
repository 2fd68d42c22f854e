using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IXRARIX.Data.Shapes.Database;

namespace IXRARIX.UI.Dialogs.Shapes
{
    /// <summary>
    /// Lets the user pick a shape of the shape database, category by category.
    /// </summary>
    public static class ShapeDialog
    {
        /// <summary>
        /// The shape picked, starting from the current one (null for none); null when the user
        /// cancels.
        /// </summary>
        public static DB_Base Show(DB_Base current)
        {
            var shapes = ShapeDatabase.DB.Shapes;
            var categories = new ComboBox { ItemsSource = shapes.Select(s => s.CategoryPath).Distinct().ToList(), Margin = new Thickness(0, 0, 0, 8) };
            var list = new ListBox { DisplayMemberPath = nameof(DB_Base.SectionName), Height = 300 };
            categories.SelectionChanged += (s, e) => list.ItemsSource = shapes.Where(x => x.CategoryPath == (string)categories.SelectedItem).ToList();
            DB_Base match = current == null ? null : shapes.FirstOrDefault(s => string.Equals(s.Path, current.Path, StringComparison.OrdinalIgnoreCase));
            if (match != null)
                categories.SelectedItem = match.CategoryPath;
            else if (categories.Items.Count > 0)
                categories.SelectedIndex = 0;
            list.SelectedItem = match;

            var content = new DockPanel();
            DockPanel.SetDock(categories, Dock.Top);
            content.Children.Add(categories);
            content.Children.Add(list);
            var dialog = DialogWindow.Make("Database Shape", content, () => list.SelectedItem != null);
            list.MouseDoubleClick += (s, e) => dialog.DialogResult = list.SelectedItem != null;
            return dialog.ShowDialog() == true ? (DB_Base)list.SelectedItem : null;
        }
    }
}
