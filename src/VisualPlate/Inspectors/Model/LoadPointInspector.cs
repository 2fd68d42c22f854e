/*
 * Inspects the selected load points of the open project, each wrapped in a UILoadPoint for the
 * visible service case. Edits are stored on each wrapper as a template. OnObjectsModified gathers
 * the wrappers that have one into original/template pairs, sends them to the controller in one
 * call, and clears the templates. HandleChange rebuilds the objects when a wrapped point's
 * refinement no longer matches its wrapper.
 */
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Data;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using static IXRARIX.VisualPlate.Filters.ModelFilter;
using IXRARIX.VisualPlate.Management.ViewModels.Model;

namespace IXRARIX.VisualPlate.Inspectors.Model
{
    public class LoadPointInspector : BaseInspector<UILoadPoint>
    {
        public static LoadPointInspector TryConstruct()
        {
            var items = GetUILoadPoints();
            if (items.Any())
                return new LoadPointInspector(items);
            return null;
        }

        private static IEnumerable<UILoadPoint> GetUILoadPoints()
        {
            if (VP.Controller.IsProjectOpen)
                return VP.Controller.Project.LoadPoints.Where(s => s.IsSelected).Select(s => new UILoadPoint(s, Filter.VisibleServiceCase)).ToList();
            else
                return Enumerable.Empty<UILoadPoint>();
        }

        public LoadPointInspector(IEnumerable<UILoadPoint> uiLoadPoints)
            : base(uiLoadPoints)
        {
        }
        protected override IEnumerable<UILoadPoint> GetUIObjects()
        {
            return GetUILoadPoints();
        }
        public override void OnObjectsModified()
        {
            // GetPair returns null for a wrapper with no template; the controller is called only
            // when at least one pair is collected.
            var pairlist = InspectorUtilites.CollectModifiedObjects(mObjects, GetPair);
            if (pairlist.Count > 0)
            {
                VP.Controller.ModifyLoadPoints(pairlist);
            }
            // Templates are cleared whether or not anything was sent, so the next edit starts from
            // the wrapped values.
            mObjects.ForEach(o => o.ClearTemplates());
            base.OnObjectsModified();
        }
        private ModificationPair<LoadPoint> GetPair(UILoadPoint loadPoint)
        {
            if (loadPoint != null && loadPoint.Template != null)
                return new ModificationPair<LoadPoint>(loadPoint.WrappedLoadPoint, loadPoint.Template);
            return null;
        }
        protected override List<IXRARIXPropertyInfo> InspectorItems()
        {
            return base.InspectorItems();
        }

        public override bool HandleChange(Change change)
        {
            if (!base.HandleChange(change))
                return false;
            if(mObjects.Any(o => o.WrappedLoadPoint.Refinement != o.MeshRefinement.ToImmutable()))
                return ResetObjects();
            return true;
        }
    }
}
