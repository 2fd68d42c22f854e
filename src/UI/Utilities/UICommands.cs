using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace IXRARIX.UI.Utilities
{
    /// <summary>
    /// The commands that the views share; the window that can carry one out binds it.
    /// </summary>
    public static class UICommands
    {
        public static readonly RoutedUICommand ViewTraining = new RoutedUICommand("View Training", nameof(ViewTraining), typeof(UICommands));

        public static readonly RoutedUICommand ZoomToFit = new RoutedUICommand("Zoom to Fit", nameof(ZoomToFit), typeof(UICommands),
            new InputGestureCollection { new KeyGesture(Key.Home) });

        public static readonly RoutedUICommand ZoomArea = new RoutedUICommand("Zoom Area", nameof(ZoomArea), typeof(UICommands),
            new InputGestureCollection { new KeyGesture(Key.Z, ModifierKeys.Control | ModifierKeys.Shift) });

        public static RoutedUICommand Help => ApplicationCommands.Help;

        /// <summary>
        /// Carries the command out on the target when the key pressed is one of its gestures and the
        /// target can carry it out; the key is then handled.
        /// </summary>
        public static void HandleIf(this RoutedUICommand command, IInputElement target, KeyEventArgs e)
        {
            if (e.Handled || !command.InputGestures.OfType<InputGesture>().Any(g => g.Matches(target, e)))
                return;
            if (command.CanExecute(null, target))
            {
                command.Execute(null, target);
                e.Handled = true;
            }
        }
    }
}
