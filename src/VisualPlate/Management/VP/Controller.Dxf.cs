using System;
using System.IO;
using IXRARIX.Data;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;

namespace IXRARIX.VisualPlate.Management
{
    /// <summary>
    /// The model's DXF import and export (the File menu), with the program's own dialogs.
    /// </summary>
    public partial class Controller
    {
        #region Members

        /// <summary>
        /// What the controller asks the user about DXF files; the main window answers.
        /// </summary>
        public interface IDxfUI
        {
            /// <summary>
            /// The drawing to import, or to export to; null when the user cancels.
            /// </summary>
            string ChooseDxfFile(bool save, string suggestedPath);

            /// <summary>
            /// Shows the options of an import or export with OK and Cancel; false when the user
            /// cancels.
            /// </summary>
            bool EditDxfOptions(string title, UIObject options);
        }

        private IDxfUI DxfUI => UI as IDxfUI;

        private bool EditDxfOptions(string title, UIObject options) => DxfUI != null && DxfUI.EditDxfOptions(title, options);

        #endregion

        #region DXF Files

        //--------------------------------------------------------------------------
        /// <summary>
        /// Imports the drawing at path, which the user chooses when it is null, as one edit: an
        /// import that fails is taken back whole and reported.
        /// </summary>
        public bool ImportDxf(string path)
        {
            if (!IsProjectOpen)
                return false;
            if (path == null)
                path = DxfUI?.ChooseDxfFile(false, LastFolder);
            if (path == null)
                return false;
            var control = new DXFImportControl(Project.Model, o => EditDxfOptions("Import DXF", o));
            return Edit(ChangeType.Data, c => Project.Model.ImportDxf(path, control, c));
        }

        /// <summary>
        /// Writes the model to the drawing at path, which the user chooses when it is null. False
        /// when the user cancels or the file cannot be written (reported).
        /// </summary>
        public bool ExportDxf(string path)
        {
            if (!IsProjectOpen)
                return false;
            if (path == null)
                path = DxfUI?.ChooseDxfFile(true, Path.Combine(LastFolder, SmartProjectTitle + ".dxf"));
            if (path == null)
                return false;
            try
            {
                return Project.Model.ExportDxf(path, new DXFExportControl(o => EditDxfOptions("Export DXF", o)));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                UI.ShowError(string.Format("The drawing could not be written to {0}: {1}", path, ex.Message));
                return false;
            }
        }

        #endregion
    }
}
