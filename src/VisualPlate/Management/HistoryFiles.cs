using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Data.Preferences;

namespace IXRARIX.VisualPlate.Management
{
    /// <summary>
    /// The project files used last, newest first; kept with the settings (Settings, "General").
    /// </summary>
    public static class HistoryFiles
    {
        public static readonly IntPreference HistoryFileCount = new IntPreference("Recent Projects", 8, 1, 20, "How many of the projects used last the start screen lists.");

        /// <summary>
        /// The paths, separated by '|', which no path holds.
        /// </summary>
        public static readonly StringPreference RecentFiles = new StringPreference("Recent Projects", string.Empty);

        //--------------------------------------------------------------------------
        public static IEnumerable<string> Items => RecentFiles.Text.Split('|', StringSplitOptions.RemoveEmptyEntries);

        //--------------------------------------------------------------------------
        /// <summary>
        /// Puts path first, once, and keeps the HistoryFileCount newest.
        /// </summary>
        public static void Add(string path)
        {
            path = Path.GetFullPath(path);
            RecentFiles.Text = string.Join("|", Items.Where(p => !string.Equals(p, path, StringComparison.OrdinalIgnoreCase))
                .Prepend(path).Take(HistoryFileCount.IntValue));
        }
    }
}
