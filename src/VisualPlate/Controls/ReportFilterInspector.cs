using System.Windows.Controls;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Controls
{
    /// <summary>
    /// The filters of the active report (UIReportFilter) in a property grid.
    /// </summary>
    public class ReportFilterInspector : UserControl
    {
        private readonly InspectorControl mInspector = new InspectorControl();

        public ReportFilterInspector()
        {
            Content = mInspector;
        }

        public void OnChange(Change change)
        {
            mInspector.Inspector = VP.Controller.IsProjectOpen ? new SingleInspector(new UIReportFilter()) : null;
        }
    }
}
