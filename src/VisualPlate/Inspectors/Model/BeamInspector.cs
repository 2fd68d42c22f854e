/*
 * Builds an inspector over the selected line stiffeners of the open project, wrapping each in a
 * UIBeam filtered by the visible service case, and sends property edits back through
 * VP.Controller. TryConstruct yields null when nothing is selected, and GetUIObjects rebuilds the
 * list from the current selection. On modification it tries, in order, per-member templates, a
 * shared section template, a blob or shape-builder dialog, and finally a plain member move, then
 * clears templates on every wrapper before calling the base. With more than one object it adds
 * read-only total length and weight rows, recalculated on refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IXRARIX.Data;
using IXRARIX.Data.Materials;
using IXRARIX.Data.Shapes;
using IXRARIX.Data.Shapes.Database;
using IXRARIX.Data.Shapes.Parametric;
using IXRARIX.UI.Controls;
using IXRARIX.UI.Dialogs.Materials;
using IXRARIX.UI.Dialogs.Shapes;
using IXRARIX.UI.Inspector;
using IXRARIX.Core.Units;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Management.ViewModels.Model;

namespace IXRARIX.VisualPlate.Inspectors.Model
{
	public class BeamInspector : BaseInspector<UIBeam>
	{
		#region Members
		/// <summary>
		/// Read-only rows whose values are filled in by CalculateTotals; they are added to the item
		/// list only when more than one member is selected.
		/// </summary>
		private readonly ReadOnlyPropertyInfo mTotalLength = new ReadOnlyPropertyInfo( "TotalLength", "Total Length", "Cumulative length of all the selected members", "Information", "error" );
		private readonly ReadOnlyPropertyInfo mTotalWeight = new ReadOnlyPropertyInfo( "TotalWeight", "Total Weight", "Cumulative weight of all the selected members", "Information", "error" );
		#endregion
		/// <summary>
		/// Returns null instead of an empty inspector, so a caller can skip showing one when no
		/// stiffener is selected.
		/// </summary>
		public static BeamInspector TryConstruct()
		{
			var lst = GetUIMembers();
			if ( lst.Any() )
			{
				return new BeamInspector( lst );
			}
			else
			{
				return null;
			}
		}

		private static IEnumerable<UIBeam> GetUIMembers()
		{
			if ( VP.Controller.IsProjectOpen )
			{
				// ToList builds the wrappers once, so the Any check in TryConstruct and the base
				// constructor see the same objects rather than re-running the query; each call
				// still creates new UIBeam wrappers.
				return VP.Controller.Project.LineStiffeners
				                  .Where( d => d.IsSelected )
				                  .Select( d => new UIBeam( d, Filters.ModelFilter.Filter.VisibleServiceCase, false ) )
				                  .ToList();
			}
			else
			{
				return Enumerable.Empty<UIBeam>();
			}
		}

		public BeamInspector( IEnumerable<UIBeam> uiMembers )
			: base( uiMembers )
		{
		}

		#region Overrides
		protected override IEnumerable<UIBeam> GetUIObjects()
		{
			return GetUIMembers();
		}

		public override void OnObjectsModified()
		{
			// GetPair returns null for wrappers without a Template; when the collected list is
			// non-empty those edits are applied and every section-based fallback below is skipped.
			var beams = InspectorUtilites.CollectModifiedObjects<Member, UIBeam>( mObjects, GetPair );

			if ( beams.Count > 0 )
			{
				VP.Controller.ModifyLineStiffeners( beams );
			}
			else
			{
				// We need to collect from the same shapes when multi-selecting together for sequencing
				ISection share = null;
				var would_have_shared = new List<Member>();
				// The first SectionTemplate found becomes the shared section and every member
				// holding any template is included, e.g. beams A (none), B (S1), C (S2) give share
				// S1 and list [B, C], so both B and C get S1.
				foreach( var o in mObjects )
				{
					if ( o.SectionTemplate != null )
					{
						if ( share == null )
						{
							share = o.SectionTemplate;                        
						}
						would_have_shared.Add( o.WrappedMember );
					}
				}

				if ( (share != null) && (would_have_shared.Count > 0) )
				{
					VP.Controller.ModifyLineStiffeners( would_have_shared, share );
				}
				else
				{
					//Second run to collect shapes that would need more work on the user input side
					bool blob = false;
					bool sb = false;
					// The list is rebuilt so the second pass does not carry over members from the
					// first.
					would_have_shared = new List<Member>();
					// Blob is checked before shape builder per member, both go into one list, and
					// if any blob flag is set the blob dialog below is used for the whole list.
					foreach ( var o in mObjects )
					{
						if ( o.NeedBlobDialog )
						{
							blob = true;
							would_have_shared.Add( o.WrappedMember );
						}
						else if ( o.NeedShapeBuilder )
						{
							sb = true;
							would_have_shared.Add( o.WrappedMember );
						}
					}

					if ( blob && (would_have_shared.Count > 0) )
					{
						// A name is accepted only when no existing line-stiffener section already
						// uses it.
						Func<string, bool> validation = name => VP.Controller.Project.Model.LineStiffeners
						                                                         .Select( m => m.Section )
						                                                         .All( sec => sec.SectionName != name );

						// A null result from the dialog applies nothing.
						var blob_holder = BlobDialog.ShowDialog( null, validation );
						if ( blob_holder != null )
						{
							VP.Controller.ModifyLineStiffeners( would_have_shared, blob_holder );
						}
					}
					else if ( sb && (would_have_shared.Count > 0) )
					{
						DB_Base shape_maker = null;
						// The new section is applied only when RunShapebuilder returns null and
						// the out value is non-null.
						if ( ShapeBuilder.RunShapebuilder( out shape_maker ) == null )
						{
							if ( shape_maker != null )
							{
								VP.Controller.ModifyLineStiffeners( would_have_shared, shape_maker );
							}
						}
					}
					else
					{
						// Nothing to go with, so just do a regular shape move.
						BaseInspector.MemberMove( mObjects );
					}

				}
			}
			
			// Clearing runs after every path, so the next modification starts from wrappers with
			// no pending templates.
			mObjects.ForEach( o => o.ClearTemplates() );
			base.OnObjectsModified();
		}

		private ModificationPair<Member> GetPair( UIBeam member )
		{
			if ( (member != null) && (member.Template != null) )
			{
				return new ModificationPair<Member>( member.WrappedMember, member.Template );
			}
			else
			{
				return null;
			}
		}

		public override void ShowDialog( string propertyName )
		{
			// Indexes the first object, so at least one must be selected; each dialog starts from
			// this member's values but applies to every selected member.
			var firstMember = mObjects[0].WrappedMember;
			if ( propertyName == "Material" )
			{
				Material mat = MaterialDialog.Show( firstMember.Material );
				if ( mat != null )
				{
					foreach ( UIBeam uiMem in mObjects )
					{
						uiMem.SetMaterial( mat );
					}
					// The material goes through the wrappers and OnObjectsModified, while the
					// shape branches call ModifyLineStiffeners directly.
					OnObjectsModified();
				}
			}
			else if ( propertyName == "ParametricShape" )
			{
				var psShape = ParametricDialog.ShowShapeDialog( firstMember.Section.ParametricClone() );                
				if ( psShape != null )
				{
					VP.Controller.ModifyLineStiffeners( mObjects.Select( m => m.WrappedMember ), psShape );
				}
			}
			else if ( propertyName == "BlobShape" )
			{
				var current = firstMember.Section;
				var blob    = current.BlobClone();
				// Unlike the check in OnObjectsModified, the section being edited is exempt, so
				// the blob may keep its own current name.
				Func<string, bool> validation = name => VP.Controller.Project.Model.LineStiffeners
				                                                         .Select( m => m.Section )
				                                                         .All( sec => (sec != current) ? sec.SectionName != name : true );

				var blob_holder = BlobDialog.ShowDialog( blob, validation );

				// As with the other shape dialogs, the result is passed on only when the dialog returns one.
				if ( blob_holder != null )
				{
					VP.Controller.ModifyLineStiffeners( mObjects.Select( m => m.WrappedMember ), blob_holder );
				}
			}
			else if ( propertyName == "DatabaseShape" )
			{
				var dbShape = ShapeDialog.Show( firstMember.Section.DatabaseClone() );
				if ( dbShape != null )
				{
					VP.Controller.ModifyLineStiffeners( mObjects.Select( m => m.WrappedMember ), dbShape );
				}
			}

			// The base call runs for every property name, including the ones handled above.
			base.ShowDialog( propertyName );
		}

		protected override List<IXRARIXPropertyInfo> InspectorItems()
		{
			var items = base.InspectorItems();

			if ( mObjects.Count > 1 )
			{
				CalculateTotals();
				items.Add( mTotalLength );
				items.Add( mTotalWeight );
			}

			return items;
		}

		protected override void RefreshInspectorLevelItems()
		{
			CalculateTotals();
			// Totals are recalculated here even with a single object, although the rows are then
			// not shown.
			base.RefreshInspectorLevelItems();
		}
		#endregion
		
		/// <summary>
		/// Sums the raw Length and Weight of each wrapped member, then formats length as a large
		/// length unit and weight as a force unit.
		/// </summary>
		private void CalculateTotals()
		{
			double totalL = 0;
			double totalW = 0;
			foreach ( var b in mObjects )
			{
				totalL += b.WrappedMember.Length;
				totalW += b.WrappedMember.Weight;
			}

			var str_length = Unit.show( ETUnit.LENGTH_LARGE_UNIT, totalL, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT );
			mTotalLength.UpdateValue( str_length );

			var str_weight = Unit.show( ETUnit.FORCE_UNIT, totalW, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT );
			mTotalWeight.UpdateValue( str_weight );
		}
	}
}
