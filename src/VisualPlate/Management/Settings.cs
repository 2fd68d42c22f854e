/*
 * Defines the application's stored user preferences. The constructor passes the product name and
 * version to the UserPreferences base under the name "Settings", then registers report page-setup
 * preferences under "Reports" and the last open project path plus recent files under "General".
 * The static constructor creates the path preference before any instance registers it.
 */
using IXRARIX.Data.Preferences;
using IXRARIX.Data.Report;
using System.Windows;
using System.Windows.Controls.Ribbon;

namespace IXRARIX.VisualPlate.Management
{
    internal class Settings : UserPreferences
    {
        public static readonly StringPreference LastOpenProjectPath;

        public Settings(string productName, string majorVersion) :
            base(productName, majorVersion, "Settings")
        {
            var reportsCat = AddCategory("Reports");
            reportsCat.AddPreference(BaseTextReport  .PrintLandscape  , null);
            reportsCat.AddPreference(BaseTextReport  .LeftMargin      , null);
            reportsCat.AddPreference(BaseTextReport  .RightMargin     , null);
            reportsCat.AddPreference(BaseTextReport  .TopMargin       , null);
            reportsCat.AddPreference(BaseTextReport  .BottomMargin    , null);

            var generalCat = AddCategory("General");
            generalCat.AddPreference(LastOpenProjectPath, null);
            generalCat.AddPreference(HistoryFiles.RecentFiles, null);
        }

        static Settings()
        {
            // The default is an empty string.
            LastOpenProjectPath = new StringPreference("Last Open Path", string.Empty, null);
        }
    }
}
