/*
 * Shows each load point as a small semi-transparent box in the load-point color, moved to the
 * point's X and Y by its transform. The box, its size, color and preferences are static, built
 * from program settings on first use and rebuilt whenever preferences change. Each instance places
 * the current shared box in its own group, and that one group and transform serve both the line
 * and picture views. Text gives the point's name as a label when the model filter asks for it, and
 * FlyOverText gives the name and coordinates.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Media3D;

using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.UI.Graphics;

using System.Collections.Generic;
using IXRARIX.UI.Utilities;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.VisualPlate.Graphics
{
	public class LoadPointVisual : VPBaseVisual3D
	{
		#region Constructors

		public LoadPointVisual(LoadPoint c, VisualObjectType type, GraphicObjectLayer myLayer) : base (c, type, myLayer)
		{
			mLoadPoint = c;
			Construct();
		}

		protected override void InitializeClass()
		{
			if (loadPointLine == null)
				UpdateStaticObjects();
		}

		/// <summary>
		/// The transform combines the pixel, line, offset and selection-expander flags. The same
		/// group and transform are then assigned to the picture fields, so both views show one
		/// model.
		/// </summary>
		private void Construct()
		{
			lineViewVisuals = new Model3DGroup();
			lineViewVisuals.Children.Add(loadPointAdorner);

			lineViewTransform = new VisualTransform(VisualTransform.ETTransformType.PIXEL_ALL_TRANFORM |
				VisualTransform.ETTransformType.LINE_TRANSFORM | VisualTransform.ETTransformType.OFFSET_TRANSFORM |
				VisualTransform.ETTransformType.BIG_SELECTION_XY_EXPANDER);

			lineViewVisuals.Transform = lineViewTransform.Transform;

			pictureViewTransform = lineViewTransform;
			pictureViewVisuals = lineViewVisuals;
		}

		#endregion // Constructors


		#region Public Properties

		protected override BaseVisual3D.PreferenceData Preferences
		{
			// The preferences object is shared by all load points, so the brushes are replaced
			// only when loadPointColor has changed since they were made.
			get
			{
				if (loadPointLine == null)
					UpdateStaticObjects();

				if (mLoadPoint != null)
				{
					Color c = loadPointColor;
					if (loadPointPreferences.NormalBrush.Color != c)
					{
						loadPointPreferences.NormalBrush = new SolidColorBrush(c);
						loadPointPreferences.LineBrush = loadPointPreferences.NormalBrush;
					}
				}
				return loadPointPreferences;
			}
		}

		#endregion	//Public Properties


		#region Public Methods

		public static int loadPointSize;

		public static System.Windows.Media.Color loadPointColor;

		protected Vector3D extrudeVector = new Vector3D();

		protected LoadPoint mLoadPoint = null;

		public static BaseVisual3D.PreferenceData loadPointPreferences;

		protected static MeshGeometry3D loadPointLine = null;

		protected static GeometryModel3D loadPointAdorner = null;

		/// <summary>
		/// Guards against re-entry: if base.SetTransformation leads back into this override, the
		/// nested call returns at once.
		/// </summary>
		private bool transforming = false;

		#region Preferences

		private static void OnPreferencesChange( object sender, EventArgs args )
		{
			UpdateStaticObjects();	// update preferences
		}

		/// <summary>
		/// Runs before UpdateStaticObjects, so the size and color are still their defaults here.
		/// </summary>
		static LoadPointVisual()
		{
			loadPointPreferences = new PreferenceData( (double)loadPointSize, new SolidColorBrush(loadPointColor), new SolidColorBrush(loadPointColor), 0.8 );	// construct a preference data for members and objects.
			IXRARIX.UI.Graphics.BaseGraphics.PreferencesChangedEvent += new EventHandler( OnPreferencesChange );
		}

		#endregion // Preferences

		#endregion  // Public Methods


		#region Private Methods

		/// <summary>
		/// Builds a frozen cube of side loadPointSize at the origin, with one segment per axis and
		/// a 0.75-opacity material. Because it is frozen and shared, a later rebuild makes a new
		/// box object; existing groups keep the box they already hold.
		/// </summary>
		public static void UpdateStaticObjects()
		{
			loadPointSize = Management.GraphicSizes.LoadPointThickness;
			loadPointColor = ColorUtility.ToMediaColor(Data.ProgramColors.LoadPointColorPreference.ColorValue);
			loadPointPreferences = new PreferenceData( (double)loadPointSize, new SolidColorBrush(loadPointColor), new SolidColorBrush(loadPointColor), 0.8 );

			loadPointLine = BaseVisual3D.Line(new System.Windows.Media.Media3D.Point3D(0, 0, 0), new System.Windows.Media.Media3D.Point3D(0, 0, 1), loadPointSize, 16, true);
			loadPointLine.Positions.Freeze();
			loadPointLine.TriangleIndices.Freeze();
			loadPointLine.Freeze();

			double size = loadPointSize;
			var pt = new System.Windows.Media.Media3D.Point3D();
			var box = new Ab3d.Meshes.BoxMesh3D(pt, new System.Windows.Media.Media3D.Size3D(size, size, size), 1, 1, 1);

			loadPointAdorner = new GeometryModel3D();
			loadPointAdorner.Geometry = box.Geometry;
			loadPointAdorner.Geometry.Freeze();
			DiffuseMaterial mat = new DiffuseMaterial(new SolidColorBrush(loadPointColor) { Opacity = 0.75 });
			mat.Freeze();
			loadPointAdorner.Material = mat;
			loadPointAdorner.Freeze();

		}

		protected override void SetTransformation(ETGraphicChangeType type = ETGraphicChangeType.Everything)
		{
			if (transforming)
				return;

			transforming = true;

			base.SetTransformation(type);

			// Only position changes, or a full update, move the transform to the load point's X
			// and Y.
			if (type == ETGraphicChangeType.Position || type == ETGraphicChangeType.Everything)
			{

				CurrentTransform.UpdatePosition(mLoadPoint.X, mLoadPoint.Y);
			}
			transforming = false;

		}

		#endregion // Private Methods


		#region Overriden Methods

		public override List<IXRARIX.UI.Graphics.GraphicText> Text
		{
			get
			{
				// pt2 copies pt0, so the midpoint pt3 equals pt0 and the label sits on the load
				// point; for example pt0 (2,3,0) gives pt3 (2,3,0). The line spacing is twice the
				// product of the preference and global pixel sizes.
				List<IXRARIX.UI.Graphics.GraphicText> featureText = new List<IXRARIX.UI.Graphics.GraphicText>();

				string buf1, buf2;
				GetMemberPropertyBuffers(out buf1, out buf2);
				if (buf1.Length > 0 || buf2.Length > 0)
				{
					IXRARIX.UI.Graphics.GraphicText text = new IXRARIX.UI.Graphics.GraphicText();
					text.Vector = new IXRARIX.Core.Geometry.Vector3D(0, 0, 1);
					Point3D pt0 = mLoadPoint.ToMediaPoint3D();
					Point3D pt2 = new Point3D(pt0.X, pt0.Y, pt0.Z);
					Point3D pt3 = new Point3D((pt0.X + pt2.X) / 2, (pt0.Y + pt2.Y) / 2, (pt0.Z + pt2.Z) / 2);
					text.LineSpacing = Preferences.PixelSize * BaseGraphics.PixelSize * 2;
					text.Location3D = pt3;
					// With both buffers filled, the text gets two paragraphs; otherwise it gets
					// one paragraph holding whichever buffer is filled.
					if (buf1.Length > 0 && buf2.Length > 0)
					{
						text.Paragraph = new string[2];
						text.Paragraph[0] = buf1;
						text.Paragraph[1] = buf2;
						featureText.Add(text);
					}
					else
					{
						if (buf1.Length > 0)
						{
							text.Paragraph = new string[1];
							text.Paragraph[0] = buf1;
							featureText.Add(text);
						}
						else if (buf2.Length > 0)
						{
							text.Paragraph = new string[1];
							text.Paragraph[0] = buf2;
							featureText.Add(text);
						}
					}
				}

				return featureText;
			}
		}

		/// <summary>
		/// Fills the buffers through addToBuffers with a limit of 256 and a line counter starting
		/// at 1; only the name is added, and only when the model filter shows load point names.
		/// </summary>
		private void GetMemberPropertyBuffers(out string buf1, out string buf2)
		{
			buf1 = "";
			buf2 = "";

			int line = 1;

			var modelFilter = Filters.ModelFilter.Filter;
			var resultFilter = Filters.ResultFilter.Filter;

			if (modelFilter.ShowLoadPointName)
			{
				string outbuf = mLoadPoint.Name;
				addToBuffers(ref buf1, ref buf2, 256, ref line, outbuf);
			}

		}
		/// <summary>
		/// Moves the transform first, then lets the base class update the selection state.
		/// </summary>
		public override void UpdateSelection()
		{

			SetTransformation(ETGraphicChangeType.Position);
			base.UpdateSelection();
		}

		public override string FlyOverText
		{
			get
			{
				// Produces the name and the point's XY text on two lines, for example "Load Point:
				// P1" followed by the coordinates.
				return "Load Point: " + dataObject.Name + "\n" + this.mLoadPoint.PrintXY();
			}
		}

		#endregion // Overriden Methods
	}
}
