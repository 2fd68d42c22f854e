using System;
using System.IO;
using IXRARIX.Core.Licensing;
using IXRARIX.Core.Utility;
using IXRARIX.CrashReport;

namespace IXRARIX.Data.Management
{
    /// <summary>
    /// The program's controller: it holds the open project, carries out the program's requests on
    /// it and tells its UI what changed. A program derives one for its own project and change types.
    /// </summary>
    public abstract class Controller<TProject, TChange> where TProject : class
    {
        private IControllerUI<TChange> mUI;

        //--------------------------------------------------------------------------
        public static string ProductName => Product.Information.Name;

        //--------------------------------------------------------------------------
        public static int MajorVersion => Product.Information.MajorVersion;

        //--------------------------------------------------------------------------
        /// <summary>
        /// The open project, null while none is open.
        /// </summary>
        public TProject Project { get; protected set; }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Reads a project from a project file.
        /// </summary>
        protected abstract TProject ReadProject(BinaryReader reader);

        //--------------------------------------------------------------------------
        /// <summary>
        /// The change that tells the UI that another project is open.
        /// </summary>
        protected abstract TChange ProjectChange { get; }

        //--------------------------------------------------------------------------
        public void SetUI(IControllerUI<TChange> ui) => mUI = ui;

        /// <summary>
        /// The UI that the controller reports to.
        /// </summary>
        protected IControllerUI<TChange> UI => mUI;

        //--------------------------------------------------------------------------
        /// <summary>
        /// Starts on the program's arguments. The first one names a project file, which is opened;
        /// without arguments the user starts from the start screen. A project file that cannot be
        /// opened is reported through the UI and the program ends, since it was started for that file.
        /// </summary>
        public LaunchAction Startup(string[] args)
        {
            if (args == null || args.Length == 0)
                return LaunchAction.ShowStart;
            return OpenProject(args[0]) ? LaunchAction.ShowProject : LaunchAction.Exit;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Opens the project file at path in place of the open project; a file that is missing or
        /// cannot be read is reported through the UI and leaves the open project as it was.
        /// </summary>
        public virtual bool OpenProject(string path)
        {
            if (!File.Exists(path))
            {
                mUI.ShowError(string.Format("The project file {0} does not exist.", path));
                return false;
            }
            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
                {
                    Project = ReadProject(reader);
                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Reading {0}: {1}", path, ex));
                mUI.ShowError(string.Format("The project file {0} could not be read: {1}", path, ex.Message));
                return false;
            }
            mUI.OnChange(ProjectChange);
            return true;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Logs an unhandled exception (null when the runtime gave no exception object) and hands a
        /// crash report to the crash-report service.
        /// </summary>
        public void ReportCrash(Exception ex)
        {
            string what = ex?.ToString() ?? "No exception object was given.";
            Log.Error("Crash: " + what);
            Product product = Product.Information;
            string report = string.Format("{0} {1} (build {2} of {3:yyyy-MM-dd}){4}{5:yyyy-MM-dd HH:mm:ss} on {6}{4}{4}{7}",
                product.Name, product.Version, product.Build, product.Date, Environment.NewLine, DateTime.Now, Environment.OSVersion, what);
            try
            {
                Log.Info("Crash report sent as " + CrashReportService.Send(product.Name, report));
            }
            catch (Exception sendFailure)
            {
                Log.Error("The crash report could not be sent: " + sendFailure.Message);
            }
        }
    }
}
