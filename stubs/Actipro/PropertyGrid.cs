// Stand-in for the property grid of the Actipro WPF controls library
// (ActiproSoftware.Windows.Controls.PropertyGrid), which is outside code. It lays out what the
// inspectors give it: the rows by category, each with its name and an editor (a text box, a
// drop-down, a check box or a button that opens a dialog), and hands an edited value back to the row.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.PropertyGrid
{
    /// <summary>
    /// One row of the grid.
    /// </summary>
    public class PropertyGridItem
    {
        public string Category { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string ValueText { get; set; }

        /// <summary>
        /// The choices of a drop-down row; null for a text row.
        /// </summary>
        public IReadOnlyList<string> Options { get; set; }

        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Set for a row shown as a check box, labelled with ValueText.
        /// </summary>
        public bool? Checked { get; set; }

        /// <summary>
        /// Set for a row shown as a button; called when it is pressed.
        /// </summary>
        public Action Click { get; set; }

        /// <summary>
        /// Called with the text the user entered or chose.
        /// </summary>
        public Action<string> Commit { get; set; }
    }

    public class PropertyGrid : ContentControl
    {
        public double NameColumnWidth { get; set; } = 120;

        /// <summary>
        /// Moves to the next row when Enter is pressed in a text row.
        /// </summary>
        public bool EnterMovesToNextRow { get; set; }

        /// <summary>
        /// Shows these rows in place of the current ones.
        /// </summary>
        public void SetItems(IEnumerable<PropertyGridItem> items)
        {
            var panel = new StackPanel();
            foreach (var category in items.GroupBy(i => i.Category))
            {
                var rows = new Grid();
                rows.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(NameColumnWidth) });
                rows.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                foreach (PropertyGridItem item in category)
                {
                    int row = rows.RowDefinitions.Count;
                    rows.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var name = new TextBlock { Text = item.DisplayName, ToolTip = item.Description, Margin = new Thickness(2), VerticalAlignment = VerticalAlignment.Center };
                    FrameworkElement editor = Editor(item);
                    editor.Margin = new Thickness(2);
                    Grid.SetRow(name, row);
                    Grid.SetRow(editor, row);
                    Grid.SetColumn(editor, 1);
                    rows.Children.Add(name);
                    rows.Children.Add(editor);
                }
                panel.Children.Add(new Expander { Header = category.Key, IsExpanded = true, Content = rows });
            }
            Content = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = panel };
        }

        private FrameworkElement Editor(PropertyGridItem item)
        {
            if (item.Click != null)
            {
                var button = new Button { Content = item.ValueText, IsEnabled = !item.IsReadOnly };
                button.Click += (s, e) => item.Click();
                return button;
            }
            if (item.Checked.HasValue)
            {
                var check = new CheckBox { IsChecked = item.Checked, Content = item.ValueText, IsEnabled = !item.IsReadOnly };
                check.Click += (s, e) => item.Commit?.Invoke((check.IsChecked == true).ToString());
                return check;
            }
            if (item.Options != null)
            {
                var box = new ComboBox { ItemsSource = item.Options, SelectedItem = item.ValueText, IsEnabled = !item.IsReadOnly };
                box.SelectionChanged += (s, e) =>
                {
                    if (box.SelectedItem is string text && text != item.ValueText)
                        item.Commit?.Invoke(text);
                };
                return box;
            }
            var textBox = new TextBox { Text = item.ValueText, IsReadOnly = item.IsReadOnly };
            textBox.LostKeyboardFocus += (s, e) =>
            {
                if (!textBox.IsReadOnly && textBox.Text != item.ValueText)
                    item.Commit?.Invoke(textBox.Text);
            };
            textBox.KeyDown += (s, e) =>
            {
                if (e.Key != Key.Enter)
                    return;
                if (EnterMovesToNextRow)
                    textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                else if (!textBox.IsReadOnly && textBox.Text != item.ValueText)
                    item.Commit?.Invoke(textBox.Text);
            };
            return textBox;
        }
    }
}
