// Stand-in for the outside crash-report service, to which the program sends a report when it
// crashes. This stand-in sends nothing: it writes the report to a file in the temporary folder.
using System;
using System.IO;

namespace IXRARIX.CrashReport
{
    public static class CrashReportService
    {
        /// <summary>
        /// Takes a crash report of product and returns where it went.
        /// </summary>
        public static string Send(string product, string report)
        {
            string folder = Path.Combine(Path.GetTempPath(), "IXRARIX crash reports");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, string.Format("{0} {1:yyyy-MM-dd HH-mm-ss-fff}.txt", product, DateTime.Now));
            File.WriteAllText(path, report);
            return path;
        }
    }
}
