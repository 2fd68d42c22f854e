/*
 * Implements the script-facing interface by handing each request to the main window, its tabbed
 * frame, the global filters or a modal pick dialog. The pick methods return null when their dialog
 * yields nothing. SetVisRC waits for the dispatcher to go idle before and after changing the
 * visible result case, so the view switch and the view's response have run before the caller
 * continues.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using IXRARIX.Data;
using IXRARIX.Data.Materials;
using IXRARIX.Data.Shapes.Database;
using IXRARIX.Data.Shapes.Parametric;
using IXRARIX.UI.Controls;
using IXRARIX.UI.Dialogs.Materials;
using IXRARIX.UI.Dialogs.Shapes;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Controls;

public class ScriptUI : IScriptUI
{
    private readonly MainWindow mParent;

    public ScriptUI(MainWindow parent)
    {
        mParent = parent;
    }

    public void ZoomToObject(BaseData data)
    {
        mParent.ZoomToObject(data);
    }

    public string PickMaterial()
    {
        return MaterialDialog.Show(null)?.Path;
    }

    public string PickDatabaseSection()
    {
        return ShapeDialog.Show(null)?.Path;
    }

    public string PickParametricSection()
    {
        return ParametricDialog.ShowShapeDialog(null)?.DetailedName;
    }

    public LoadCase VisibleCase()
    {
        return Filters.ModelFilter.Filter.VisibleServiceCase;
    }

    /// <summary>
    /// Returns 0 for a blank title, for no match, or for a status type outside the mapped three;
    /// otherwise -1 for failure, 1 for warning and 2 for okay. Matching is a case-insensitive
    /// substring test that skips separators, and the first match wins, so "load" would match an
    /// item reading "Loads applied".
    /// </summary>
    public int GetStatus(string itemTitle)
    {
        if (string.IsNullOrWhiteSpace(itemTitle))
        {
            return 0;
        }
        string lowT = itemTitle.ToLower();
        StatusItem statusItem = mParent.ProjectStatus.Items.FirstOrDefault((StatusItem i) => i.StatusType != StatusType.Seperator && i.StatusText.ToLower().Contains(lowT));
        if (statusItem == null)
        {
            return 0;
        }
        return statusItem.StatusType switch
        {
            StatusType.Failure => -1,
            StatusType.Warning => 1,
            StatusType.Okay => 2,
            _ => 0,
        };
    }

    public string ExportReport(string path)
    {
        return mParent.TabbedWindowFrame.mReportView.SaveAsPDF(path);
    }

    /// <summary>
    /// Any exception while capturing the 3D view bitmap becomes a null result instead of reaching
    /// the script.
    /// </summary>
    public GraphicTable GetCurrentGraphic(string title)
    {
        try
        {
            BitmapSource image = mParent.TabbedWindowFrame.getDXViewBitmap();
            return new GraphicTable(title, image);
        }
        catch
        {
            return null;
        }
    }

    public async Task SetVisRC(ResultCase rc)
    {
        mParent.TabbedWindowFrame.SwitchToResultsView();
        // Awaiting an empty action at SystemIdle priority lets pending layout and render work for
        // the newly shown results view finish before the filter changes.
        await mParent.Dispatcher.BeginInvoke(new Action(delegate
        {
        }), DispatcherPriority.SystemIdle);
        Filters.ResultFilter.Filter.VisibleResultCase = rc;
        // A second idle wait lets the view react to the new visible case before the task
        // completes.
        await mParent.Dispatcher.BeginInvoke(new Action(delegate
        {
        }), DispatcherPriority.SystemIdle);
    }
}
