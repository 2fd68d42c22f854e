using System;
using System.IO;

namespace IXRARIX.Core.Utility
{
    /// <summary>
    /// The program's log: one line a message, appended to a file in the temporary folder unless
    /// FilePath is set.
    /// </summary>
    public static class Log
    {
        private static readonly object sLock = new object();

        public static string FilePath { get; set; } = Path.Combine(Path.GetTempPath(), "IXRARIX.log");

        public static void Error(string message) => Write("ERROR", message);

        public static void Warning(string message) => Write("WARNING", message);

        public static void Info(string message) => Write("INFO", message);

        private static void Write(string level, string message)
        {
            lock (sLock)
            {
                try
                {
                    File.AppendAllText(FilePath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {level} {message}{Environment.NewLine}");
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
