/*
 * Builds a property inspector over the areas selected in the open project, wrapping each one as a
 * UIArea. When edits are committed, pending whole-area templates are applied first. Only if there
 * are none are per-object center moves and mesh templates applied instead. Afterwards all
 * templates are cleared and the touched areas are reselected by ID. With more than one area
 * selected, an extra read-only row shows their summed net area.
 */
using IXRARIX.Core.Units;
using IXRARIX.Data;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Management.ViewModels.Model;
using static IXRARIX.VisualPlate.Management.VP;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXRARIX.VisualPlate.Inspectors.Model
{
	public class AreaInspector : BaseInspector<UIArea>
	{
		/// <summary>
		/// Creates necessary inspector if there are areas to inspect, or else returns null
		/// </summary>
		public static AreaInspector TryConstruct()
		{
			// Returns null rather than an empty inspector when no project is open or nothing is
			// selected.
			var uiAreas = GetUIAreas();
			return uiAreas.Any() ? new AreaInspector(uiAreas) : null;
		}

		private static IEnumerable<UIArea> GetUIAreas()
			{
			return Controller.IsProjectOpen
				? Controller.Project.Areas.Where(d => d.IsSelected).Select(d => new UIArea(d)).ToList()
				: Enumerable.Empty<UIArea>();
		}

		private readonly ReadOnlyPropertyInfo mTotalArea;

		public AreaInspector(IEnumerable<UIArea> uiAreas) : base(uiAreas)
		{
			mTotalArea = new ReadOnlyPropertyInfo("TotalArea", "Total Net Area", "Cumulative net-area of all the selected area elements", "Information", "error");
		}

		protected override IEnumerable<UIArea> GetUIObjects()
		{
			return GetUIAreas();
		}

		public override void OnObjectsModified()
		{
			ModificationSet<Area> modified = InspectorUtilites.CollectModifiedObjects(mObjects, GetPair);
			var modifiedAreaIDs = new List<int>();
			// Whole-area templates take precedence: when any exist, center and mesh templates are
			// not applied in this pass.
			if (modified.Count > 0)
			{
				Controller.ModifyAreas(modified);
				foreach (var pair in modified)
				{
					modifiedAreaIDs.Add(pair.Original.ID);
				}
			}
			else
			{
				ModificationSet<Vertex> centerChanges = new ModificationSet<Vertex>();
				ModificationSet<Area> meshChanges = new ModificationSet<Area>();
				foreach (var uiObject in mObjects)
				{
					// An object with a center template contributes only a vertex move; its mesh
					// template is skipped in this pass.
					if (uiObject.TemplateCenter != null)
					{
						centerChanges.Add(ModificationPair.Create(uiObject.WrappedArea.Center, uiObject.TemplateCenter));
					}
					else if (uiObject.MeshSettings.Template != null)
					{
						MeshSettings newMesh = uiObject.MeshSettings.Template;
						Area wrappedArea = uiObject.WrappedArea;
						Area changedArea = new Area(wrappedArea)
						{
							Mesh = newMesh
						};
						meshChanges.Add(ModificationPair.Create(wrappedArea, changedArea));
					}
					// Every object's ID is recorded, whether or not it was edited, so IDs can
					// repeat; the Contains check below only tests membership.
					modifiedAreaIDs.Add(uiObject.WrappedArea.ID);
				}

				if (centerChanges.Any())
				{
					Controller.ModifyVertices(centerChanges);
				}
				if (meshChanges.Any())
				{
					Controller.ModifyAreas(meshChanges);
					foreach (var pair in meshChanges)
					{
						modifiedAreaIDs.Add(pair.Original.ID);
					}
				}
			}

			// Templates are cleared before reselecting. The reselection matches by ID against
			// Project.Areas, so it finds the area instances the project holds after the modify
			// calls.
			mObjects.ForEach(o => o.ClearTemplates());
			// Select all original areas that were selected before the above rebuild
			Controller.ChangeSelection(Controller.Project.Areas
				.Where(a => modifiedAreaIDs.Contains(a.ID))
				.ToList());
			base.OnObjectsModified();
		}

		private ModificationPair<Area> GetPair(UIArea area)
		{
			if (area?.Template != null)
			{
				return new ModificationPair<Area>(area.WrappedArea, area.Template);
			}

			return null;
		}

		protected override List<IXRARIXPropertyInfo> InspectorItems()
		{
			List<IXRARIXPropertyInfo> result = base.InspectorItems();
			if (mObjects.Count > 1)
			{
				SetTotalArea();
				result.Add(mTotalArea);
			}

			return result;
		}

		protected override void RefreshInspectorLevelItems()
		{
			SetTotalArea();
			base.RefreshInspectorLevelItems();
		}

		private void SetTotalArea()
		{
			double totalArea = 0;

			// Example: areas with net areas 3 and 4.5 give 7.5, which Unit.show formats in the
			// small area unit with its unit label.
			foreach (var target in mObjects)
			{
				totalArea += target.WrappedArea.NetArea;
			}
			string displayValue = Unit.show(ETUnit.AREA_SMALL_UNIT, totalArea, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT);
			mTotalArea.UpdateValue(displayValue);
		}
	}
}
