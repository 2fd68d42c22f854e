using System;
using IXRARIX.Data;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Inspectors.Loads;
using IXRARIX.VisualPlate.Inspectors.Model;

namespace IXRARIX.VisualPlate.Inspectors
{
    /// <summary>
    /// The Modify panel: the inspector of the selected model objects, of the first kind selected in
    /// the order below, kept up to date with each change.
    /// </summary>
    public class ModifyInspector : InspectorControl
    {
        private Func<Change, bool> mHandleChange;

        public void OnChange(Change change)
        {
            if (mHandleChange != null && mHandleChange(change))
                return;
            mHandleChange = null;
            Inspector = null;
            _ = Show(AreaInspector.TryConstruct()) || Show(BeamInspector.TryConstruct()) || Show(LineSupportInspector.TryConstruct())
                || Show(PointSupportInspector.TryConstruct()) || Show(LoadPointInspector.TryConstruct())
                || Show(VertexInspector.TryConstruct()) || Show(ColumnLineInspector.TryConstruct())
                || Show(AreaLoadInspector.TryConstruct());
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
