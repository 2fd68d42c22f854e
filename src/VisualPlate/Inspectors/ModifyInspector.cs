using System;
using IXRARIX.Data;
using IXRARIX.UI.Graphics;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Inspectors.Loads;
using IXRARIX.VisualPlate.Inspectors.Model;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Inspectors
{
    /// <summary>
    /// The Modify panel: the inspector of the selected model objects, of the first kind selected in
    /// the order below, kept up to date with each change. While a draw mode is on it shows the
    /// template of the objects that the mode draws, whatever is selected.
    /// </summary>
    public class ModifyInspector : InspectorControl
    {
        private Func<Change, bool> mHandleChange;

        public void OnChange(Change change)
        {
            if (mHandleChange != null && ModelFilter.Filter.DrawMode == DrawMode.Select && mHandleChange(change))
                return;
            mHandleChange = null;
            Inspector = TemplateInspector();
            if (Inspector != null)
                return;
            _ = Show(AreaInspector.TryConstruct()) || Show(BeamInspector.TryConstruct()) || Show(LineSupportInspector.TryConstruct())
                || Show(PointSupportInspector.TryConstruct()) || Show(LoadPointInspector.TryConstruct())
                || Show(VertexInspector.TryConstruct()) || Show(ColumnLineInspector.TryConstruct())
                || Show(AreaLoadInspector.TryConstruct());
        }

        /// <summary>
        /// The inspector of the open project's template of the draw mode; null in select mode.
        /// </summary>
        private static IInspector TemplateInspector()
        {
            if (!VP.Controller.IsProjectOpen)
                return null;
            switch (ModelFilter.Filter.DrawMode)
            {
                case DrawMode.Area: return new TemplateAreaInspector(VP.Controller.AreaTemplate);
                case DrawMode.Beam: return new TemplateBeamInspector(VP.Controller.LineStiffenerTemplate);
                case DrawMode.Wall: return new TemplateLineSupportInspector(VP.Controller.LineSupportTemplate);
                case DrawMode.Column: return new TemplatePointSupportInspector(VP.Controller.PointSupportTemplate);
                case DrawMode.LoadPoint: return new TemplateLoadPointInspector(VP.Controller.LoadPointTemplate);
                default: return null;
            }
        }

        /// <summary>
        /// Shows the inspector, if there is one.
        /// </summary>
        private bool Show<T>(BaseInspector<T> inspector) where T : UIObject
        {
            if (inspector == null)
                return false;
            Inspector = inspector;
            mHandleChange = inspector.HandleChange;
            return true;
        }
    }
}
