using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using IXRARIX.Core.Utility;

namespace IXRARIX.UI.Validation.Validator
{
    /// <summary>
    /// The validation (regression) run. Started with a -validate (or /validate) argument, the
    /// program opens every project file that the other arguments name (a folder names the project
    /// files in it and its subfolders), carries out the product's validation commands on each,
    /// writes one line a file to the standard output and the log, and ends, with exit code 1 when
    /// a file failed.
    /// </summary>
    public static class Process
    {
        private static string[] sPaths = new string[0];
        private static readonly Dictionary<string, Func<string>> sCommands = new Dictionary<string, Func<string>>();

        //--------------------------------------------------------------------------
        public static bool WantValidationMode(string[] args)
        {
            if (args == null || !args.Any(IsSwitch))
                return false;
            sPaths = args.Where(arg => !IsSwitch(arg)).ToArray();
            return true;
        }
        private static bool IsSwitch(string arg) =>
            string.Equals(arg, "-validate", StringComparison.OrdinalIgnoreCase) || string.Equals(arg, "/validate", StringComparison.OrdinalIgnoreCase);

        //--------------------------------------------------------------------------
        /// <summary>
        /// Adds (or replaces) a command that the run carries out on each project it opened; the
        /// command returns null when the project passes, else what failed.
        /// </summary>
        public static void AddCommand(string name, Func<string> command) => sCommands[name] = command;

        //--------------------------------------------------------------------------
        public static void RunValidation(string product, Func<string, bool> open, string[] extensions)
        {
            int failures = Run(product, open, extensions, Console.Out);
            End(failures == 0 ? 0 : 1);
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// With an explicit shutdown mode the program ends only here; Shutdown still raises the
        /// application's Exit.
        /// </summary>
        private static void End(int exitCode)
        {
            if (Application.Current != null)
                Application.Current.Shutdown(exitCode);
            else
                Environment.Exit(exitCode);
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Validates the project files that the arguments of WantValidationMode name, through open
        /// (false when the file did not open); returns how many failed.
        /// </summary>
        public static int Run(string product, Func<string, bool> open, string[] extensions, TextWriter report)
        {
            List<string> files = ProjectFiles(extensions);
            Write(report, string.Format("{0} validation of {1} project files", product, files.Count));
            int failures = 0;
            foreach (string file in files)
            {
                string failure = Validate(file, open);
                if (failure != null)
                    failures++;
                Write(report, failure == null ? "OK      " + file : "FAILED  " + file + ": " + failure);
            }
            Write(report, string.Format("{0} of {1} failed", failures, files.Count));
            return failures;
        }

        //--------------------------------------------------------------------------
        private static List<string> ProjectFiles(string[] extensions)
        {
            List<string> files = new List<string>();
            foreach (string path in sPaths)
            {
                if (Directory.Exists(path))
                    files.AddRange(Directory.EnumerateFiles(path, "*", SearchOption.AllDirectories)
                        .Where(file => extensions.Any(extension => file.EndsWith(extension, StringComparison.OrdinalIgnoreCase)))
                        .OrderBy(file => file, StringComparer.OrdinalIgnoreCase));
                else
                    files.Add(path);
            }
            return files;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Null when the file passes, else what failed; a failure does not stop the run.
        /// </summary>
        private static string Validate(string file, Func<string, bool> open)
        {
            List<string> errors = ValidationUI.Instance.Errors;
            errors.Clear();
            try
            {
                if (!open(file))
                    return errors.Count > 0 ? string.Join(" ", errors) : "not opened";
                foreach (KeyValuePair<string, Func<string>> command in sCommands)
                {
                    string failure = command.Value();
                    if (failure != null)
                        return command.Key + ": " + failure;
                }
                return null;
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }

        //--------------------------------------------------------------------------
        private static void Write(TextWriter report, string line)
        {
            report.WriteLine(line);
            Log.Info(line);
        }
    }
}
