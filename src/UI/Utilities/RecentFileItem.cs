using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace IXRARIX.UI.Utilities
{
    /// <summary>
    /// A project file offered on the start screen.
    /// </summary>
    public class RecentFileItem
    {
        public RecentFileItem(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }

        public string Name => Path.GetFileNameWithoutExtension(FilePath);
    }

    public static class RecentFileExtensions
    {
        /// <summary>
        /// The recently used files that still exist, in their order.
        /// </summary>
        public static IEnumerable<RecentFileItem> Items(IEnumerable<string> recentFiles)
        {
            return recentFiles.Where(File.Exists).Select(path => new RecentFileItem(path));
        }

        /// <summary>
        /// The example projects shipped in the Examples folder beside the program: its files of the
        /// program's extension, by name.
        /// </summary>
        public static ObservableCollection<RecentFileItem> SetupExampleFiles(string extension)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Examples");
            var files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*" + extension).OrderBy(f => f, StringComparer.OrdinalIgnoreCase) : Enumerable.Empty<string>();
            return new ObservableCollection<RecentFileItem>(files.Select(f => new RecentFileItem(f)));
        }
    }
}
