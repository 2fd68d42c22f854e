using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using IXRARIX.Data.Management;

namespace IXRARIX.UI.Controls
{
    /// <summary>
    /// The small window shown while the program starts; the controller reports to it until the
    /// main window takes over.
    /// </summary>
    public class StartupUI<TChange> : Window, IControllerUI<TChange>
    {
        private BinaryReader mReader;

        //--------------------------------------------------------------------------
        public StartupUI(string product)
        {
            Title = product;
            Content = new TextBlock { Text = "Starting " + product + "...", FontSize = 16, Margin = new Thickness(40, 30, 40, 30) };
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Show();
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The program's standard input, for a caller that pipes data to it at start.
        /// </summary>
        public BinaryReader Reader
        {
            get
            {
                if (mReader == null)
                    mReader = new BinaryReader(Console.OpenStandardInput());
                return mReader;
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The startup window shows no project, so a change needs nothing here.
        /// </summary>
        public void OnChange(TChange change)
        {
        }

        //--------------------------------------------------------------------------
        public void ShowError(string message) => MessageBox.Show(this, message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
    }
}
