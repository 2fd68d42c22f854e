using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using IXRARIX.Data;
using IXRARIX.VisualPlate.Data;

namespace IXRARIX.VisualPlate.Management
{
    /// <summary>
    /// VisualPlate's controller (VP.Controller): the framework's controller on VisualPlate's
    /// project and change. It opens, creates and saves the project, and makes every edit of it as
    /// one change that it sends to its UI.
    /// </summary>
    public partial class Controller : IXRARIX.Data.Management.Controller<Project, Change>
    {
        #region Members

        /// <summary>
        /// What the controller asks the user about project files; the main window answers.
        /// </summary>
        public interface IFileUI
        {
            /// <summary>
            /// The project file to open, or to save to; null when the user cancels.
            /// </summary>
            string ChooseProjectFile(bool save, string suggestedPath);

            /// <summary>
            /// Whether to save the modified project before it closes; null cancels the closing.
            /// </summary>
            bool? AskToSave(string projectTitle);
        }

        private string mProjectPath;
        private bool mIsExample;
        private Settings mSettings;

        #endregion

        #region Properties

        //--------------------------------------------------------------------------
        protected override Project ReadProject(BinaryReader reader) => Data.Project.Read(reader);

        protected override Change ProjectChange => new Change(ChangeType.Project) { DeleteAnalysisResults = true };

        private IFileUI FileUI => UI as IFileUI;

        //--------------------------------------------------------------------------
        public bool IsProjectOpen => Project != null;

        /// <summary>
        /// The file that the project is saved to; null until it is saved (a new project, or an
        /// example, which stays as it ships).
        /// </summary>
        public string ProjectPath => mIsExample ? null : mProjectPath;

        /// <summary>
        /// The project has changes that are not saved.
        /// </summary>
        public bool IsModified { get; private set; }

        #endregion

        #region Settings

        //--------------------------------------------------------------------------
        /// <summary>
        /// The settings kept between runs (recent projects, the last folder, the report layout):
        /// read when first needed, written at the end of the program (SaveSettings).
        /// </summary>
        private void LoadSettings()
        {
            if (mSettings != null)
                return;
            mSettings = new Settings(ProductName, MajorVersion.ToString(CultureInfo.InvariantCulture));
            mSettings.Load();
        }

        public void SaveSettings()
        {
            LoadSettings();
            mSettings.Save();
        }

        public IEnumerable<string> RecentFiles
        {
            get
            {
                LoadSettings();
                return HistoryFiles.Items;
            }
        }

        private string LastFolder
        {
            get
            {
                LoadSettings();
                return Settings.LastOpenProjectPath.Text;
            }
        }

        private void Remember(string path)
        {
            LoadSettings();
            HistoryFiles.Add(path);
            Settings.LastOpenProjectPath.Text = Path.GetDirectoryName(path);
        }

        #endregion

        #region Project Files

        //--------------------------------------------------------------------------
        /// <summary>
        /// Whether the open project may close: a modified one is first saved if the user wants.
        /// False when the user cancels or the saving fails.
        /// </summary>
        public bool CanCloseProject()
        {
            if (!IsModified || FileUI == null)
                return true;
            bool? save = FileUI.AskToSave(SmartProjectTitle);
            return save.HasValue && (!save.Value || SaveProject());
        }

        //--------------------------------------------------------------------------
        public void NewProject()
        {
            if (!CanCloseProject())
                return;
            Project = new Project();
            mProjectPath = null;
            mIsExample = false;
            IsModified = false;
            UI.OnChange(ProjectChange);
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Opens the project file at path, which the user chooses when it is null. An example is
        /// opened as a project not yet saved, so that saving asks for a file of its own. A file
        /// that cannot be opened is reported and the open project stays.
        /// </summary>
        public bool OpenProject(string path, bool exampleFile = false)
        {
            if (!CanCloseProject())
                return false;
            if (path == null)
                path = FileUI?.ChooseProjectFile(false, mProjectPath ?? LastFolder);
            if (path == null)
                return false;

            // The UI reads the project's file and state when it is told that another project is
            // open, so they are set first and put back when the file cannot be opened. An empty
            // name has no full path: it is reported as a missing file.
            string previousPath = mProjectPath;
            bool previousIsExample = mIsExample;
            bool previousIsModified = IsModified;
            mProjectPath = string.IsNullOrWhiteSpace(path) ? path : Path.GetFullPath(path);
            mIsExample = exampleFile;
            IsModified = false;
            if (!base.OpenProject(path))
            {
                mProjectPath = previousPath;
                mIsExample = previousIsExample;
                IsModified = previousIsModified;
                return false;
            }
            if (!exampleFile)
                Remember(mProjectPath);
            return true;
        }

        /// <summary>
        /// The file named at the program's start (Startup) opens as any other.
        /// </summary>
        public override bool OpenProject(string path) => OpenProject(path, false);

        //--------------------------------------------------------------------------
        public bool SaveProject() => ProjectPath == null ? SaveAs(null) : WriteProject(ProjectPath);

        /// <summary>
        /// Saves the project to path, which the user chooses when it is null.
        /// </summary>
        public bool SaveAs(string path)
        {
            if (!IsProjectOpen)
                return false;
            if (path == null)
                path = FileUI?.ChooseProjectFile(true, ProjectPath ?? Path.Combine(LastFolder, SmartProjectTitle + VP.FileExtension));
            return path != null && WriteProject(path);
        }

        /// <summary>
        /// The whole file is made before the old one is replaced, so a failure leaves it whole. A
        /// name that is no path (empty) is reported as a file that cannot be written.
        /// </summary>
        private bool WriteProject(string path)
        {
            try
            {
                path = Path.GetFullPath(path);
                File.WriteAllBytes(path, Project.ToBytes());
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                UI.ShowError(string.Format("The project could not be saved to {0}: {1}", path, ex.Message));
                return false;
            }
            mProjectPath = path;
            mIsExample = false;
            IsModified = false;
            Remember(path);
            return true;
        }

        #endregion

        #region Edits

        //--------------------------------------------------------------------------
        /// <summary>
        /// Makes one edit of the open project in change, where the edit records what it touched:
        /// the change goes to the UI and the project is modified. An edit that the project refuses
        /// (change.ErrorMsg) is taken back with whatever it had done, and reported; the results,
        /// meshes, selection and selected column line stay as they were. False when the edit is
        /// refused or no project is open.
        /// </summary>
        private bool Edit(Change change, Action<Change> edit)
        {
            if (!IsProjectOpen)
                return false;
            if (IsAnalysisRunning)
            {
                UI.ShowError("The analysis is running: cancel it or let it finish before changing the project.");
                return false;
            }
            byte[] before = Project.ToBytes();
            var selected = new HashSet<int>(SelectableObjects.Where(o => o.IsSelected).Select(o => o.ID));
            int selectedLine = Project.ColumnLines.GridLines.IndexOf(Project.ColumnLines.SelectedGridLine);
            edit(change);
            if (change.ErrorMsg == null)
            {
                IsModified = true;
                if (change.DeleteAnalysisResults)
                    Project.ClearAnalysis(change);
                UI.OnChange(change);
                return true;
            }
            if (!Project.ToBytes().AsSpan().SequenceEqual(before))
            {
                // The project's objects were read anew, with the results, meshes and selection of
                // those before the edit, so every view takes them again.
                Project.TakeBack(before);
                mSelection.Select(SelectableObjects.Where(o => selected.Contains(o.ID)), BaseData.SelectAction.Select);
                if (selectedLine >= 0)
                    Project.ColumnLines.SelectedGridLine = Project.ColumnLines.GridLines[selectedLine];
                UI.OnChange(new Change(ChangeType.Everything));
            }
            UI.ShowError(change.ErrorMsg);
            return false;
        }

        /// <summary>
        /// An edit of the project's data changes what the analysis used.
        /// </summary>
        private bool Edit(ChangeType type, Action<Change> edit) => Edit(new Change(type) { DeleteAnalysisResults = type == ChangeType.Data }, edit);

        #endregion
    }
}
