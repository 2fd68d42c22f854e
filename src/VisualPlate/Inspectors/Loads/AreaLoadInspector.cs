/*
 * Inspects the area loads selected in the open project: each one is wrapped in a view object, and
 * the edits made on the wrappers' templates go to the controller in one call.
 */
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Data;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Management.ViewModels.Loads;
using static IXRARIX.VisualPlate.Management.VP;

namespace IXRARIX.VisualPlate.Inspectors.Loads
{
	/// <summary>
	/// Inspector for the selected area loads, writing their edits back as one batch.
	/// </summary>
	public class AreaLoadInspector : BaseInspector<UIAreaLoad>
	{
		public static AreaLoadInspector TryConstruct()
		{
			var uiLoads = GetUIAreaLoads();
			// This returns null when nothing is selected or no project is open, so the caller can
			// fall through to other inspectors.
			return uiLoads.Any() ? new AreaLoadInspector(uiLoads) : null;
		}

		private static IEnumerable<UIAreaLoad> GetUIAreaLoads()
		{
			return Controller.IsProjectOpen
				? Controller.Project.Loads.OfType<AreaLoad>().Where(l => l.IsSelected).Select(l => new UIAreaLoad(l)).ToList()
				: Enumerable.Empty<UIAreaLoad>();
		}

		public AreaLoadInspector(IEnumerable<UIAreaLoad> uiLoads) : base(uiLoads) { }

		protected override IEnumerable<UIAreaLoad> GetUIObjects()
		{
			return GetUIAreaLoads();
		}

		public override void OnObjectsModified()
		{
			ModificationSet<AreaLoad> modified = InspectorUtilites.CollectModifiedObjects(mObjects, GetPair);
			if (modified.Count > 0)
			{
				Controller.ModifyLoads(modified);
			}
			// Templates are cleared after the send, so the next edit is compared afresh.
			mObjects.ForEach(o => o.ResetTemplate());
			base.OnObjectsModified();
		}

		private ModificationPair<AreaLoad> GetPair(UIAreaLoad load)
		{
			// A load with no template was not edited and gives no pair.
			return load.Template != null ? ModificationPair.Create(load.WrappedLoad, load.Template) : null;
		}
	}
}
