/*
 * Draws a point support as up to three shared, frozen adorners: a pyramid for DZ, and tubes along
 * X and Y for RX and RY. An adorner is included only when that degree of freedom is not Free. The
 * line view and picture view share one model group and one transform, so every drawing quality
 * shows the same adorners. The static adorners are rebuilt when BaseGraphics raises its
 * preferences-changed event, and built lazily while they are null. The group is placed at the
 * support's X and Y with Z set to 0.
 */
using System;
using System.Collections.Generic;
using Ab3d.Meshes;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Geometry;
using IXRARIX.UI.Graphics;
using IXRARIX.UI.Utilities;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Management;
using IXRARIX.Core.Units;
using Vector3D = IXRARIX.Core.Geometry.Vector3D;
using Point3D = System.Windows.Media.Media3D.Point3D;

namespace IXRARIX.VisualPlate.Graphics
{
    public class PointSupportVisual : VPBaseVisual3D
    {
        /// <summary>
        /// Default 0 and default(Color) until UpdateStaticObjects runs, so the preferences made in
        /// the static constructor start from these default values.
        /// </summary>
        public static int pointSupportSize;
        public static Color pointSupportColor;

        protected PointSupport mPointSupport;

        protected static GeometryModel3D pointSupportAdornerDZ = null;
        protected static GeometryModel3D pointSupportAdornerRX = null;
        protected static GeometryModel3D pointSupportAdornerRY = null;
        public static PreferenceData pointSupportPreferences;

        static PointSupportVisual()
        {
            pointSupportAdornerDZ = null;
			pointSupportAdornerRX = null;
			pointSupportAdornerRY = null;
			pointSupportPreferences = new PreferenceData(pointSupportSize, Brushes.DimGray, new SolidColorBrush(pointSupportColor), 0.8);
			UI.Graphics.BaseGraphics.PreferencesChangedEvent += OnPreferencesChange;
        }
		
		private static void OnPreferencesChange(object sender, EventArgs args)
		{
			UpdateStaticObjects();
		}

		/// <summary>
		/// Builds one frozen, fully opaque diffuse material and uses it as both front and back
		/// material on all three adorners. Each geometry and model is frozen so that one instance
		/// can sit in every support's group.
		/// </summary>
		public static void UpdateStaticObjects()
		{
            pointSupportSize = GraphicSizes.PointSupportSize;
            pointSupportColor = ProgramColors.PointSupportColorPreference.ColorValue.ToMediaColor();

            var materialBrush = new SolidColorBrush(pointSupportColor);
			materialBrush.Opacity = 1;
            var material = new DiffuseMaterial(materialBrush);
			
			material.Freeze();

            pointSupportPreferences = new PreferenceData(pointSupportSize, Brushes.DimGray, new SolidColorBrush(pointSupportColor), 0.8);

            // Anchored at (0,0,-size) with a direction vector 3·size long along Z and a size×size
            // base. With size 10, that is (0,0,-10) and a vector of length 30.
            DirectedPyramidMesh3D mesh = new DirectedPyramidMesh3D(new Point3D(0, 0, -pointSupportSize), new System.Windows.Media.Media3D.Vector3D(0, 0, 3 * pointSupportSize), new System.Windows.Size(pointSupportSize, pointSupportSize));
            pointSupportAdornerDZ = new GeometryModel3D();
            pointSupportAdornerDZ.Geometry = mesh.Geometry;
            pointSupportAdornerDZ.Geometry.Freeze();
            pointSupportAdornerDZ.Material = material;
            pointSupportAdornerDZ.BackMaterial = material;
            pointSupportAdornerDZ.Freeze();

            // Centred on the origin: the tube starts at -0.75·size and runs 1.5·size along its
            // axis. The size/3 radius uses integer division, so a size of 10 gives 3. The second
            // radius is 0 and the tube has 10 segments.
            TubeMesh3D tubeX = new TubeMesh3D(new Point3D(-0.75 * pointSupportSize, 0, 0),
                new System.Windows.Media.Media3D.Vector3D(1, 0, 0), pointSupportSize / 3, 0, 1.5 * pointSupportSize, 10);
            pointSupportAdornerRX = new GeometryModel3D();
            pointSupportAdornerRX.Geometry = tubeX.Geometry;
            pointSupportAdornerRX.Geometry.Freeze();
            pointSupportAdornerRX.Material = material;
            pointSupportAdornerRX.BackMaterial = material;
            pointSupportAdornerRX.Freeze();

            TubeMesh3D tubeY = new TubeMesh3D(new Point3D(0, -0.75 * pointSupportSize, 0),
                new System.Windows.Media.Media3D.Vector3D(0, 1, 0), pointSupportSize / 3, 0, 1.5 * pointSupportSize, 10);
            pointSupportAdornerRY = new GeometryModel3D();
            pointSupportAdornerRY.Geometry = tubeY.Geometry;
            pointSupportAdornerRY.Geometry.Freeze();
            pointSupportAdornerRY.Material = material;
            pointSupportAdornerRY.BackMaterial = material;
            pointSupportAdornerRY.Freeze();
        }

        public PointSupportVisual(PointSupport p, BaseVisual3D.VisualObjectType type, GraphicObjectLayer myLayer)
            : base(p, type, myLayer)
        {
            mPointSupport = p;

            Construct();
        }

        protected override void InitializeClass()
        {
            if (pointSupportAdornerDZ == null)
                UpdateStaticObjects();
        }

        /// <summary>
        /// Creates a new group on each call and adds the shared adorners for each constrained
        /// degree of freedom. For example, DZ fixed, RX Free and RY fixed gives the pyramid and the
        /// Y tube. The picture view then points at this same group and transform, so the two views
        /// share them.
        /// </summary>
        private void Construct()
        {
            lineViewVisuals = new Model3DGroup();

            if (mPointSupport.DZ.Type != PointSupportType.Free)
                lineViewVisuals.Children.Add(pointSupportAdornerDZ);
            if (mPointSupport.RX.Type != PointSupportType.Free)
                lineViewVisuals.Children.Add(pointSupportAdornerRX);
            if (mPointSupport.RY.Type != PointSupportType.Free)
                lineViewVisuals.Children.Add(pointSupportAdornerRY);

            lineViewTransform = new VisualTransform(VisualTransform.ETTransformType.PIXEL_ALL_TRANFORM | VisualTransform.ETTransformType.LINE_TRANSFORM |
                                                    VisualTransform.ETTransformType.SELECTION_ALL_EXPANDER | VisualTransform.ETTransformType.OFFSET_TRANSFORM);

            lineViewVisuals.Transform = lineViewTransform.Transform;

            pictureViewTransform = lineViewTransform;
            pictureViewVisuals = lineViewVisuals;
        }

        protected override void RefreshGeometry()
        {
            // Rebuilding the group on each refresh makes changes to the support types show up, and
            // it also creates a new lineViewTransform.
            Construct();
            base.RefreshGeometry();
        }

        /// <summary>
        /// Only the normal brush and line brush follow pointSupportColor. They are replaced when
        /// the colour differs, and the line brush then points at the same brush as the normal
        /// brush.
        /// </summary>
        protected override PreferenceData Preferences
        {
            get
            {
                if (pointSupportAdornerDZ == null)
					UpdateStaticObjects();
                if (mPointSupport != null)
                {
                    Color color = pointSupportColor;
                    if (pointSupportPreferences.NormalBrush.Color != color)
                    {
                        pointSupportPreferences.NormalBrush = new SolidColorBrush(color);
                        pointSupportPreferences.LineBrush = pointSupportPreferences.NormalBrush;
                    }
                }
                return pointSupportPreferences;
            }
        }

        /// <summary>
        /// Guards against re-entry: a call to SetTransformation made while one is already running
        /// returns at once.
        /// </summary>
        bool transforming = false;
        protected override void SetTransformation(ETGraphicChangeType type = ETGraphicChangeType.Everything)
        {
            if (transforming) return;

            transforming = true;

            base.SetTransformation(type);
            if (type == ETGraphicChangeType.Position || type == ETGraphicChangeType.Everything)
                CurrentTransform.UpdatePosition(mPointSupport.X, mPointSupport.Y, 0);

            transforming = false;
        }

        #region Text

        public override List<GraphicText> Text
        {
            get
            {
                List<GraphicText> texts = new List<GraphicText>();

                string buf1, buf2;
                GetMemberPropertyBuffers(out buf1, out buf2);

                if (buf1.Length > 0 || buf2.Length > 0)
                {
                    GraphicText text = new GraphicText();
                    // The text vector is always straight down. p2 is a copy of p1, so the midpoint
                    // is simply the support's own point.
                    text.Vector = new Vector3D(0, 0, -1);

                    Point3D p1 = mPointSupport.ToMediaPoint3D();
                    Point3D p2 = new Point3D(p1.X, p1.Y, p1.Z);

                    Point3D center = new Point3D((p1.X + p2.X) / 2.0, (p1.Y + p2.Y) / 2.0, (p1.Z + p2.Z) / 2.0);

                    text.LineSpacing = Preferences.PixelSize * BaseGraphics.PixelSize * 2;

                    text.Location3D = center;

                    if (buf1.Length > 0 && buf2.Length > 0)
                    {
                        text.Paragraph = new string[2];
                        text.Paragraph[0] = buf1;
                        text.Paragraph[1] = buf2;
                        texts.Add(text);
                    }
                    else if (buf1.Length > 0)
                    {
                        text.Paragraph = new string[1];
                        text.Paragraph[0] = buf1;
                        texts.Add(text);
                    }
                    else if (buf2.Length > 0)
                    {
                        text.Paragraph = new string[1];
                        text.Paragraph[0] = buf2;
                        texts.Add(text);
                    }
                }

                return texts;
            }
        }

        private void GetMemberPropertyBuffers(out string buf1, out string buf2)
        {
            buf1 = "";
            buf2 = "";

            int number_count = 1;

			// Only the name is added, and only when the model filter shows point support names;
			// otherwise Text returns an empty list.
			if (ModelFilter.Filter.ShowPointSupportName)
            {
                string labelText = mPointSupport.Name;
                addToBuffers(ref buf1, ref buf2, 256, ref number_count, labelText);
            }
        }
        #endregion Text

        public override void UpdateSelection()
        {
            // Refreshes the position before the base handles the selection change.
            SetTransformation(ETGraphicChangeType.Position);

            base.UpdateSelection();
        }

        public override string FlyOverText
        {
            get
            {
                // One line for the name, then one line for each of the DZ, RX and RY supports,
                // using each one's ToString text.
                string str = "Point Support: " + dataObject.Name + "\n" +
                             "Z - " + mPointSupport.GetSupport(GlobalDOF.DZ).ToString() + "\n" +
                             "RX - " + mPointSupport.GetSupport(GlobalDOF.RX).ToString() + "\n" +
                             "RY - " + mPointSupport.GetSupport(GlobalDOF.RY).ToString() + "\n";
                return str;
            }
        }
    }
}
