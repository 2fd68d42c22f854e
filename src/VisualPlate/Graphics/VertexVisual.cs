/*
 * Every vertex visual shares one frozen box mesh and one pair of brushes. These are built in the
 * static constructor and rebuilt whenever preferences change. Each instance places the shared box
 * with a single transform, set from the vertex's X and Y in SetTransformation and applied to the
 * line-view group, which the picture view also uses. The name label and the fly-over text read the
 * same vertex.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using IXRARIX.Core.Interfaces;
using IXRARIX.UI.Graphics;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Graphics
{
    /// <summary>
    /// A vertex of the areas: a small box of constant pixel size at its place, with its name when
    /// the filter shows vertex names.
    /// </summary>
    public class VertexVisual : VPBaseVisual3D
    {
        #region Preferences

        private static PreferenceData sPreferences;
        private static MeshGeometry3D sBox;

        static VertexVisual()
        {
            UpdateStaticObjects();
            BaseGraphics.PreferencesChangedEvent += (s, e) => UpdateStaticObjects();
        }

        public static void UpdateStaticObjects()
        {
            Color color = ProgramColors.VertexColorPreference.ColorValue.ToMediaColor();
            sPreferences = new PreferenceData(GraphicSizes.VertexRadius, new SolidColorBrush(color), new SolidColorBrush(color));
            double size = 2 * GraphicSizes.VertexRadius;
            // The box is centred on the origin with sides of twice the vertex radius; a radius of
            // 4 gives an 8 by 8 by 8 box with one segment per side.
            sBox = new Ab3d.Meshes.BoxMesh3D(new Point3D(), new Size3D(size, size, size), 1, 1, 1).Geometry;
            // Freezing the mesh lets one instance serve every vertex model. A preference change
            // builds a new box instead of editing this one.
            sBox.Freeze();
        }

        #endregion

        #region Construction and Drawing

        //--------------------------------------------------------------------------
        public VertexVisual(Vertex v, GraphicObjectLayer layer) : base(v, VisualObjectType.MODEL_OBJECT, layer)
        {
            // The picture view uses this same transform object, so a position update moves the
            // vertex in both views.
            lineViewTransform = new VisualTransform(VisualTransform.ETTransformType.PIXEL_ALL_TRANFORM | VisualTransform.ETTransformType.OFFSET_TRANSFORM |
                                                    VisualTransform.ETTransformType.BIG_SELECTION_XY_EXPANDER);
            pictureViewTransform = lineViewTransform;
        }

        private Vertex WrappedVertex => (Vertex)dataObject;

        protected override PreferenceData Preferences => sPreferences;

        protected override void SetTransformation(ETGraphicChangeType type = ETGraphicChangeType.Everything)
        {
            // Only the place is set here; the size on screen comes from the pixel flags given in
            // the constructor.
            lineViewTransform.UpdatePosition(WrappedVertex.X, WrappedVertex.Y);
        }

        protected override void RefreshGeometry()
        {
            lineViewVisuals.Children.Clear();
            SetMaterial(false);
            lineViewVisuals.Children.Add(new GeometryModel3D(sBox, Material));
            // The group takes the transform so that the shared box, which sits at the origin,
            // appears at the vertex.
            lineViewVisuals.Transform = lineViewTransform.Transform;
            pictureViewVisuals = lineViewVisuals;
            base.RefreshGeometry();
        }

        #endregion

        #region Text

        //--------------------------------------------------------------------------
        public override List<GraphicText> Text
        {
            get
            {
                var text = new List<GraphicText>();
                // The label reads along +X from the vertex at Z 0, with a line spacing of one
                // character height times the pixel size.
                if (ModelFilter.Filter.ShowAreaVertexNames)
                    text.Add(new GraphicText
                    {
                        Paragraph = new[] { WrappedVertex.Name },
                        Vector = new IXRARIX.Core.Geometry.Vector3D(1, 0, 0),
                        Location3D = new Point3D(WrappedVertex.X, WrappedVertex.Y, 0.0),
                        LineSpacing = BaseGraphics.SingleCharacterHeight * BaseGraphics.PixelSize,
                    });
                return text;
            }
        }

        /// <summary>
        /// Shows the name and then the vertex coordinates as PrintXY formats them, on a second
        /// line.
        /// </summary>
        public override string FlyOverText => "Vertex: " + WrappedVertex.Name + "\n" + WrappedVertex.PrintXY();

        #endregion
    }
}
