/*
 * Connects the core message-box hooks to WPF message boxes; SetUI must run before those hooks are
 * used.
 */
using System.Windows;
using IXRARIX.Core.Licensing;
using IXRARIX.Core.Utility;

namespace IXRARIX.UI.Utilities
{
    /// <summary>
    /// Gives the libraries' UI links their WPF implementations.
    /// </summary>
    public static class UIAssignment
    {
        public static void SetUI()
        {
            // A null caption falls back to the product name, and only a Yes answer returns true.
            MessageBoxLink.AskYesOrNoLink = (question, caption) =>
                MessageBox.Show(question, caption ?? Product.Information.Name, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
            MessageBoxLink.ShowWarningLink = (message, caption) =>
                MessageBox.Show(message, caption ?? Product.Information.Name, MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }
}
