/*
 * Builds a property inspector over the line supports selected in the open project, each wrapped as
 * a UILineSupport for the visible service case. On commit, pending templates are sent to
 * Controller.ModifyLineSupports. When there are none, the objects go to BaseInspector.MemberMove
 * instead, and templates are then cleared. With two or more supports selected, a read-only row
 * shows their summed length.
 */
using IXRARIX.Core.Units;
using IXRARIX.Data;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Management.ViewModels.Model;
using static IXRARIX.VisualPlate.Management.VP;
using System.Collections.Generic;
using System.Linq;

namespace IXRARIX.VisualPlate.Inspectors.Model
{
	public class LineSupportInspector : BaseInspector<UILineSupport>
	{
		public static LineSupportInspector TryConstruct()
		{
			var uiLineSupports = GetUILineSupports();
			// Null means no project is open or no line support is selected.
			return uiLineSupports.Any() ? new LineSupportInspector(uiLineSupports) : null;
		}

		private static IEnumerable<UILineSupport> GetUILineSupports()
		{
			return Controller.IsProjectOpen
				? Controller.Project.LineSupports.Where(d => d.IsSelected).Select(d => new UILineSupport(d, ModelFilter.Filter.VisibleServiceCase, false)).ToList()
				: Enumerable.Empty<UILineSupport>();
		}

		private readonly ReadOnlyPropertyInfo mTotalLength;

		public LineSupportInspector(IEnumerable<UILineSupport> uiMembers) : base(uiMembers)
		{
			mTotalLength = new ReadOnlyPropertyInfo("TotalLength", "Total Length", "Cumulative length of all the selected line supports", "Information", "error");
		}

		protected override IEnumerable<UILineSupport> GetUIObjects()
		{
			return GetUILineSupports();
		}

		public override void OnObjectsModified()
		{
			ModificationSet<Member> modified = InspectorUtilites.CollectModifiedObjects(mObjects, GetPair);
			// Template edits and MemberMove are exclusive: MemberMove runs only when no object has
			// a template.
			if (modified.Count > 0)
			{
				Controller.ModifyLineSupports(modified);
			}
			else
			{
				BaseInspector.MemberMove(mObjects);
			}

			mObjects.ForEach(o => o.ClearTemplates());
			base.OnObjectsModified();
		}

		private ModificationPair<Member> GetPair(UILineSupport lineSupport)
		{
			if (lineSupport?.Template != null)
			{
				return new ModificationPair<Member>(lineSupport.WrappedMember, lineSupport.Template);
			}

			return null;
		}

		protected override List<IXRARIXPropertyInfo> InspectorItems()
		{
			List<IXRARIXPropertyInfo> result = base.InspectorItems();
			// The total row is added only for multiple supports; CalculateTotals refreshes it both
			// here and on every inspector-level refresh.
			if (mObjects.Count > 1)
			{
				CalculateTotals();
				result.Add(mTotalLength);
			}

			return result;
		}

		protected override void RefreshInspectorLevelItems()
		{
			CalculateTotals();
			base.RefreshInspectorLevelItems();
		}

		private void CalculateTotals()
		{
			double totalLength = 0, totalWeight = 0;

			foreach (var uiObject in mObjects)
			{
				// Example: lengths 2 and 3.5 sum to 5.5, shown in the large length unit with its
				// unit label.
				totalLength += uiObject.WrappedMember.Length;
				totalWeight += uiObject.WrappedMember.Weight;
			}
			string displayLength = Unit.show(ETUnit.LENGTH_LARGE_UNIT, totalLength, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT);
			mTotalLength.UpdateValue(displayLength);

			string displayWeight = Unit.show(ETUnit.FORCE_UNIT, totalWeight, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT);
		}
	}
}
