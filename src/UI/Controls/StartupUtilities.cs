using System.Windows;
using System.Windows.Controls;
using IXRARIX.UI.Utilities;

namespace IXRARIX.UI.Controls
{
    public static class StartupUtilities
    {
        /// <summary>
        /// A button that opens an example project.
        /// </summary>
        public class ExampleButton : Button
        {
            public RecentFileItem Item { get; set; }
        }

        /// <summary>
        /// The start screen's tile of an example project: a button named after the project.
        /// </summary>
        public static UIElement CreateGrid(RecentFileItem item, RoutedEventHandler click)
        {
            var button = new ExampleButton { Item = item, Content = item.Name, ToolTip = item.FilePath, MinWidth = 100, Padding = new Thickness(6, 3, 6, 3) };
            button.Click += click;
            var grid = new Grid { Margin = new Thickness(0, 0, 5, 5) };
            grid.Children.Add(button);
            return grid;
        }
    }
}
