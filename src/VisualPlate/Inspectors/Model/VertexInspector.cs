/*
 * Builds an inspector over the selected vertices of the open project and sends template-based
 * edits back through VP.Controller.ModifyVertices. TryConstruct returns null when no vertex is
 * selected. The item list always gains a coordinate-system row, placed second when base items
 * exist, plus a distance row when exactly two vertices are selected.
 */
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Data;
using IXRARIX.Core.Units;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Management.ViewModels.Model;
using IXRARIX.Core.Interfaces;
using IXRARIX.UI.Inspector;

namespace IXRARIX.VisualPlate.Inspectors.Model
{
	public class VertexInspector : BaseInspector<UIVertex>
	{
		#region Members
		private readonly ReadOnlyPropertyInfo mVertexDistance = new ReadOnlyPropertyInfo("VertexDistance", "Distance", "Distance between the selected vertices", "Location", "error");
		private readonly CoordinateProperty mSystem = new CoordinateProperty();
		#endregion
		public static VertexInspector TryConstruct()
		{
			var lst = GetUIVerts();
			if ( lst.Any() )
			{
				return new VertexInspector( lst );
			}
			else
			{
				return null;
			}
		}

		private static IEnumerable<UIVertex> GetUIVerts()
		{
			if ( VP.Controller.IsProjectOpen )
			{
				return VP.Controller.Project.Vertices
				                  .Where( d => d.IsSelected )
				                  .Select( d => new UIVertex( d ) )
				                  .ToList();
			}
			else
			{
				return Enumerable.Empty<UIVertex>();
			}
		}

		public VertexInspector( IEnumerable<UIVertex> uiVerts )
			: base( uiVerts )
		{

		}

		#region Overrides
		protected override IEnumerable<UIVertex> GetUIObjects()
		{
			return GetUIVerts();
		}

		public override void OnObjectsModified()
		{
			// Only wrappers with a Template yield pairs; when none do, nothing is sent but
			// templates are still cleared below.
			var verts = InspectorUtilites.CollectModifiedObjects<Vertex, UIVertex>( mObjects, GetPair );

			if ( verts.Count > 0 )
			{
				VP.Controller.ModifyVertices( verts );
			}
			
			mObjects.ForEach( o => o.ClearTemplates() );
			base.OnObjectsModified();
		}

		private ModificationPair<Vertex> GetPair( UIVertex vert )
		{
			if ( (vert != null) && (vert.Template != null) )
			{
				return new ModificationPair<Vertex>( vert.WrappedVertex, vert.Template );
			}
			else
			{
				return null;
			}
		}

		protected override List<IXRARIXPropertyInfo> InspectorItems()
		{
			var items = base.InspectorItems();

			// CalcDistance both refreshes the row's value and tells whether the row applies.
			if ( CalcDistance() )
			{
				items.Add( mVertexDistance );
			}

			// Insert(1) places the coordinate row after the first item; on an empty list Insert(1)
			// would throw ArgumentOutOfRangeException, so Add is used there.
			if ( items.Count > 0 )
			{
				items.Insert( 1, mSystem );
			}
			else
			{
				items.Add( mSystem );
			}

			return items;
		}

		protected override void RefreshInspectorLevelItems()
		{
			CalcDistance();
			base.RefreshInspectorLevelItems();
		}
		#endregion

		private bool CalcDistance()
		{
			// Exactly two vertices are needed; with three the row is omitted and its value is not
			// updated.
			if (mObjects.Count == 2)
			{
				var vert1 = mObjects[0].WrappedVertex;
				var vert2 = mObjects[1].WrappedVertex;
				var dist  = Unit.show( ETUnit.LENGTH_LARGE_UNIT, vert1.DistanceTo( vert2 ), ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT );

				mVertexDistance.UpdateValue( dist );
				return true;
			}
			return false;
		}
	}
}
