using System;
using IXRARIX.Data;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Management.ViewModels.Results;

namespace IXRARIX.VisualPlate.Inspectors.Results
{
    /// <summary>
    /// The Results panel: the results of the selected stiffeners or line supports in the visible
    /// result case, or else that case's summary.
    /// </summary>
    public class ResultInspector : InspectorControl
    {
        private Func<Change, bool> mHandleChange;

        public void OnChange(Change change)
        {
            if (mHandleChange != null && mHandleChange(change))
                return;
            mHandleChange = null;
            if (!Show(MemberResultInspector.TryConstruct()) && !Show(LineSupportResultInspector.TryConstruct()))
            {
                var resultCase = ResultFilter.Filter.VisibleResultCase;
                Inspector = resultCase == null ? null : new SingleInspector(new UIResultCase(resultCase));
            }
        }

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
