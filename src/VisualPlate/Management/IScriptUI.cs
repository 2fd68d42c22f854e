using System.Threading.Tasks;
using IXRARIX.Data;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Results;

namespace IXRARIX.VisualPlate.Management
{
    /// <summary>
    /// What a user script asks of the program's window: its pick dialogs, the view, the project
    /// status and the report.
    /// </summary>
    public interface IScriptUI
    {
        void ZoomToObject(BaseData data);

        /// <summary>
        /// The path of the material picked; null when cancelled.
        /// </summary>
        string PickMaterial();

        string PickDatabaseSection();

        string PickParametricSection();

        LoadCase VisibleCase();

        /// <summary>
        /// -1 failure, 1 warning, 2 okay, 0 no such status item.
        /// </summary>
        int GetStatus(string itemTitle);

        /// <summary>
        /// Saves the report as a PDF file.
        /// </summary>
        string ExportReport(string path);

        GraphicTable GetCurrentGraphic(string title);

        /// <summary>
        /// Shows the result case in the result view.
        /// </summary>
        Task SetVisRC(ResultCase rc);
    }
}
