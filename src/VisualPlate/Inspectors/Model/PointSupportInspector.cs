/*
 * Builds a property inspector over the point supports selected in the open project. On commit,
 * supports with pending templates are sent to Controller.ModifyPointSupports and all templates are
 * cleared. Unlike the area and line-support inspectors, there is no fallback path when no
 * templates exist and no total row.
 */
using System.Collections.Generic;
using System.Linq;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using static IXRARIX.VisualPlate.Management.VP;
using IXRARIX.UI.Inspector;
using IXRARIX.Data;
using IXRARIX.VisualPlate.Management.ViewModels.Model;

namespace IXRARIX.VisualPlate.Inspectors.Model
{
	public class PointSupportInspector : BaseInspector<UIPointSupport>
	{
		public static PointSupportInspector TryConstruct()
		{
			var uiPointSupports = GetUIPointSupports();
			return uiPointSupports.Any() ? new PointSupportInspector(uiPointSupports) : null;
		}

		private static IEnumerable<UIPointSupport> GetUIPointSupports()
		{
			return Controller.IsProjectOpen
				? Controller.Project.PointSupports.Where(s => s.IsSelected).Select(s => new UIPointSupport(s)).ToList()
				: Enumerable.Empty<UIPointSupport>();
		}

		public PointSupportInspector(IEnumerable<UIPointSupport> uiPointSupports) : base(uiPointSupports) { }

		protected override IEnumerable<UIPointSupport> GetUIObjects()
		{
			return GetUIPointSupports();
		}

		public override void OnObjectsModified()
		{
			ModificationSet<PointSupport> modified = InspectorUtilites.CollectModifiedObjects(mObjects, GetPair);
			// With no templates nothing is sent, but templates are still cleared and the base
			// handler still runs.
			if (modified.Count > 0)
			{
				Controller.ModifyPointSupports(modified);
			}

			mObjects.ForEach(o => o.ClearTemplates());
			base.OnObjectsModified();
		}

		private ModificationPair<PointSupport> GetPair(UIPointSupport pointSupport)
		{
			// Null marks a support with no pending edit.
			if (pointSupport?.Template != null)
			{
				return new ModificationPair<PointSupport>(pointSupport.WrappedSupport, pointSupport.Template);
			}

			return null;
		}

		protected override List<IXRARIXPropertyInfo> InspectorItems()
		{
			return base.InspectorItems();
		}

		public override void ShowDialog(string propertyName)
		{
			base.ShowDialog(propertyName);
		}

		protected override void RefreshInspectorLevelItems()
		{
			base.RefreshInspectorLevelItems();
		}

		public override bool HandleChange(Change change)
		{
			if (!base.HandleChange(change))
			{
				return false;
			}

			// After a handled change, the objects are reset if any support's stored Refinement no
			// longer equals its UI MeshRefinement. In that case the result of ResetObjects is
			// returned; otherwise the result is true.
			return !mObjects.Any(o => o.WrappedSupport.Refinement != o.MeshRefinement.ToImmutable()) || ResetObjects();
		}
	}
}
