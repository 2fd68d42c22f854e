/*
 * Draws a member load as arrows along its member in the 3D plate view and supplies its hover and
 * label text. The static constructor and preference-change handler rebuild shared colors and
 * brushes for every instance. RefreshGeometry draws one uniform line load for each nonzero
 * resultant among DX, DY, DZ, RX and RY, and records a label anchor in loadPoint1. GetLoadingText
 * reads that anchor, so labels follow the latest geometry refresh.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;

using IXRARIX.UI.Graphics;
using IXRARIX.UI.Utilities;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Units;
using IXRARIX.Core.Engineering;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Filters;

using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Data;
using Point3D = System.Windows.Media.Media3D.Point3D;
using Vector3D = System.Windows.Media.Media3D.Vector3D;


namespace IXRARIX.VisualPlate.Graphics
{
	public class MemberLoadVisual : VPBaseVisual3D
	{
		private static Color loadColor;
		private static Color loadSelectionColor;
		private static Color loadHighlightColor;

		private static bool haveBeenInitialized = false;

		/// <summary>
		/// The load being drawn; the constructor reads its member from it.
		/// </summary>
		private MemberLoad mLoad;

		/// <summary>
		/// Label anchor, overwritten by each CreateGeometry call and read by GetLoadingText.
		/// </summary>
		private Point3D loadPoint1;

		private Member mMember;

		/// <summary>
		/// Shared by all instances through Preferences, and replaced whenever the preference colors
		/// change.
		/// </summary>
		public static PreferenceData loadPreferences;

		private static void OnPreferencesChange( object sender, EventArgs args )
		{
			UpdateStaticObjects();
		}

		/// <summary>
		/// Subscribing here makes later preference changes rebuild the shared colors without
		/// touching any instance.
		/// </summary>
		static MemberLoadVisual()
		{
			//Set the static color values
			UpdateStaticObjects();
			loadPreferences = new BaseVisual3D.PreferenceData( 2, new SolidColorBrush( loadColor ), new SolidColorBrush( loadColor ),
				new SolidColorBrush( loadSelectionColor ), new SolidColorBrush( loadHighlightColor ) );

			BaseGraphics.PreferencesChangedEvent += OnPreferencesChange;
		}

		public static void UpdateStaticObjects()
		{

			loadColor = ColorUtility.ToMediaColor( IXRARIX.VisualPlate.Data.ProgramColors.MemberLoadColorPreference.ColorValue );
			loadSelectionColor = ColorUtility.ToMediaColor( IXRARIX.VisualPlate.Data.ProgramColors.SelectedMaterialColorPreference.ColorValue );
			loadHighlightColor = ColorUtility.ToMediaColor( IXRARIX.VisualPlate.Data.ProgramColors.HighlightedColorPreference.ColorValue );

			loadPreferences = new BaseVisual3D.PreferenceData( 2, new SolidColorBrush( loadColor ), new SolidColorBrush( loadColor ),
			                                                  new SolidColorBrush( loadSelectionColor ), new SolidColorBrush( loadHighlightColor ) );


		}

		/// <summary>
		/// Both views share one pixel-based transform, so arrows keep a constant screen size.
		/// </summary>
		public MemberLoadVisual( MemberLoad load, GraphicObjectLayer layer )
			: base( load, VisualObjectType.MODEL_OBJECT, layer )
		{

			mLoad = load;
			mMember = load.Member;

			lineViewTransform = new VisualTransform( VisualTransform.ETTransformType.PIXEL_ALL_TRANFORM );
			pictureViewTransform = lineViewTransform;

		}

		protected override void InitializeClass()
		{
			// The shared colors are refreshed only on the first call across all instances.
			if (!haveBeenInitialized) UpdateStaticObjects();
			haveBeenInitialized = true;
		}

		protected override PreferenceData Preferences
		{
			get { return loadPreferences; }
		}

		protected override void RefreshGeometry()
		{
			lineViewVisuals.Children.Clear();	// remove the current list

			// IsValid returns null for a valid load; an invalid load leaves the cleared visuals
			// empty.
			if (mLoad.IsValid() == null)	//If it is valid create the CVisual
			{
		
			
				// R X
				if ( mLoad.Resultant( GlobalDOF.DX ).NotZero() )
					CreateGeometry( GlobalDOF.DX, mLoad.Resultant( GlobalDOF.DX ) );
				

				// R Y
				if ( mLoad.Resultant( GlobalDOF.DY ).NotZero() )
					CreateGeometry( GlobalDOF.DY, mLoad.Resultant( GlobalDOF.DY ) );
				

				// R Z
				if ( mLoad.Resultant( GlobalDOF.DZ ).NotZero() )
					CreateGeometry( GlobalDOF.DZ, mLoad.Resultant( GlobalDOF.DZ ) );
				

				// M X
				if ( mLoad.Resultant( GlobalDOF.RX ).NotZero() )
					CreateGeometry( GlobalDOF.RX, mLoad.Resultant( GlobalDOF.RX ) );
				

				// M Y
				if ( mLoad.Resultant( GlobalDOF.RY ).NotZero() )
					CreateGeometry( GlobalDOF.RY, mLoad.Resultant( GlobalDOF.RY ) );
				
		
			}

			// The picture view shares the same collection, so both views show identical arrows.
			pictureViewVisuals = lineViewVisuals;

			base.RefreshGeometry();	// refresh the visuals and transformations
		}

		/// <summary>
		/// Draws one direction of the load; a negative magnitude flips the arrows.
		/// </summary>
		private void CreateGeometry( GlobalDOF dir, double mag )
		{
			//Negative direction of the magnitude of the load?
			bool negative = mag < 0;

			Node startNode = mLoad.Member.Node1;
			Node endNode = mLoad.Member.Node2;

			var zPlane = VP.Controller.Project.Model.PlateThicknessAt( mLoad.Member.MidPoint().X, mLoad.Member.MidPoint().Y );

			double xOffset = 0;
			double yOffset = 0;
			double zOffset = 0;

			// Both end points sit at Z = 0 under the member's nodes, because every offset is zero.
			Point3D firstNode = new Point3D( startNode.X + xOffset, startNode.Y + yOffset, zOffset );
			loadPoint1 = firstNode;

			Point3D lastNode = new Point3D( endNode.X + xOffset, endNode.Y + yOffset, zOffset );

			Vector3D localX = new Vector3D( mLoad.Member.LocalX.X, mLoad.Member.LocalX.Y, mLoad.Member.LocalX.Z );
			Vector3D localY = new Vector3D( mLoad.Member.LocalY.X, mLoad.Member.LocalY.Y, mLoad.Member.LocalY.Z );
			Vector3D localZ = new Vector3D( mLoad.Member.LocalZ.X, mLoad.Member.LocalZ.Y, mLoad.Member.LocalZ.Z );

			ClearPixelTransformations();

			// RX and RY draw as moments; each direction takes a global axis as the arrow normal.
			// DX and RX use X, DY and RY use Y, and DZ uses Z.
			bool isMoment = ( dir == GlobalDOF.RX || dir == GlobalDOF.RY );
			var normal = new Vector3D( 1, 0, 0 );

			if ( dir == GlobalDOF.DY || dir == GlobalDOF.RY )
				normal = new Vector3D( 0, 1, 0 );
			else if ( dir == GlobalDOF.DZ )
				normal = new Vector3D( 0, 0, 1 );

			CreateUniformLineLoad( firstNode, lastNode, true, negative, normal, ref lineViewVisuals, 1, isMoment, null, true );

			// The anchor is the member midpoint raised by one arrow length, scaled to model units
			// by PixelSize. For nodes (0,0) and (4,2) the midpoint is (2,1) with Z equal to that
			// arrow height.
			loadPoint1 = new Point3D((firstNode.X + lastNode.X) / 2, (firstNode.Y + lastNode.Y) / 2, (firstNode.Z + lastNode.Z) / 2 + BaseVisual3D.loadArrowPixelLength* BaseGraphics.PixelSize);
		}

		/// <summary>
		/// Left empty so that the base class applies no model transformation to these visuals.
		/// </summary>
		protected override void SetTransformation( BaseVisual3D.ETGraphicChangeType type = BaseVisual3D.ETGraphicChangeType.Everything )
		{
			// there is no value to the transformation
		}


		public override List<GraphicText> Text
		{
			get
			{
				var text = new List<GraphicText>();

				// When load values are hidden, the text list is empty rather than null.
				if (ModelFilter.Filter.ShowLoadValues) text = GetLoadingText();

				return text;
			}
		}
		private List<GraphicText> GetLoadingText()
		{
			var tList = new List<GraphicText>();

			// An invalid load gets no label, which matches its empty geometry.
			if ( mLoad.IsValid() != null ) return tList;

			string text = FlyOverText;

			var gt = new GraphicText();
			// Each line of the hover text becomes one paragraph line.
			gt.Paragraph = text.Split('\n');

			gt.Location3D = loadPoint1;

			// Lifts the label by its own height. For three lines, Z rises by 3 ×
			// SingleCharacterHeight × PixelSize.
			double height = gt.Paragraph.Length * BaseGraphics.SingleCharacterHeight * BaseGraphics.PixelSize;
			gt.Location3D.Z += height;

			tList.Add( gt );

			return tList;
		}

		public override string FlyOverText
		{
			get
			{
				string s = null;

				// An invalid load returns null instead of an empty string.
				if ( mLoad.IsValid() == null ) // if its valid then we can display its fly over text
				{
					s = "Load Service Case: " + mLoad.Parent.Name;

					// Only DZ, RX and RY are listed, each on its own indented line; DX and DY
					// forces are drawn but not shown here.
					if ( mLoad.Resultant( GlobalDOF.DZ ).NotZero() )
						s += "\n Axial Fz: " + Unit.show( ETUnit.FORCE_UNIT, mLoad.Resultant( GlobalDOF.DZ ), ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT );

					if ( mLoad.Resultant( GlobalDOF.RX ).NotZero() )
						s += "\n Moment X: " + Unit.show( ETUnit.MOMENT_UNIT, mLoad.Resultant( GlobalDOF.RX ), ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT );

					if ( mLoad.Resultant( GlobalDOF.RY ).NotZero() )
						s += "\n Moment Y: " + Unit.show( ETUnit.MOMENT_UNIT, mLoad.Resultant( GlobalDOF.RY ), ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT );

				}

				return s;
			}
		}
		
	}
}
