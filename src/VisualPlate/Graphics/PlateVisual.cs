/*
 * Draws a mesh plate as a filled polygon flat at Z 0, with its sides outlined, and rebuilds its
 * models on each geometry refresh. Its colours come from static preferences that are rebuilt
 * whenever the program's preferences change. Fan turns the corners into triangles and is also used
 * by result plates, which pass corner values as texture coordinates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using IXRARIX.UI.Graphics;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Graphics
{
    /// <summary>
    /// A plate element of the mesh: its triangle or quadrilateral filled, see-through, with its
    /// sides drawn. It colours its models itself (the base leaves plate visuals alone).
    /// </summary>
    public class PlateVisual : VPBaseVisual3D
    {
        #region Preferences

        private static PreferenceData sPreferences;

        /// <summary>
        /// Runs once, before the first plate visual is made, and subscribes so that later colour
        /// changes reach every plate.
        /// </summary>
        static PlateVisual()
        {
            UpdateStaticObjects();
            BaseGraphics.PreferencesChangedEvent += (s, e) => UpdateStaticObjects();
        }

        public static void UpdateStaticObjects()
        {
            Color color = ProgramColors.MeshedPlateColorPreference.ColorValue.ToMediaColor();
            // The outline uses the dim gray line brush; the fill uses the meshed plate colour
            // preference.
            sPreferences = new PreferenceData(GraphicSizes.PlateThickness, new SolidColorBrush(Colors.DimGray), new SolidColorBrush(color), 0.5);
        }

        #endregion

        #region Construction and Drawing

        //--------------------------------------------------------------------------
        public PlateVisual(Plate p, GraphicObjectLayer layer) : base(p, VisualObjectType.MODEL_OBJECT, layer)
        {
        }

        protected override PreferenceData Preferences => sPreferences;

        protected override void RefreshGeometry()
        {
            // Cleared first so that repeated refreshes do not stack old models.
            lineViewVisuals.Children.Clear();
            SetMaterial(false);
            var corners = ((Plate)dataObject).CornerPoints.Select(p => new Point3D(p.X, p.Y, 0.0)).ToList();
            // The same material on the back keeps the plate visible when seen from below.
            lineViewVisuals.Children.Add(new GeometryModel3D(Fan(corners, null), Material) { BackMaterial = Material });
            AreaVisual.AddOutline(lineViewVisuals, corners, BaseGraphics.PixelSize, new DiffuseMaterial(Preferences.LineBrush));
            pictureViewVisuals = lineViewVisuals;
            base.RefreshGeometry();
        }

        /// <summary>
        /// The triangles of a convex polygon from its first corner; each corner's texture
        /// coordinate is its value (0 to 1) across, when values are given.
        /// </summary>
        internal static MeshGeometry3D Fan(IList<Point3D> corners, IList<double> values)
        {
            var mesh = new MeshGeometry3D();
            for (int i = 0; i < corners.Count; ++i)
            {
                mesh.Positions.Add(corners[i]);
                // When values is shorter than corners, the later corners get no texture
                // coordinate.
                if (values != null && i < values.Count)
                    mesh.TextureCoordinates.Add(new System.Windows.Point(values[i], 0.5));
            }
            // With 4 corners this gives (0,1,2) and (0,2,3); with fewer than 3 corners it gives no
            // triangles.
            for (int i = 1; i + 1 < corners.Count; ++i)
                foreach (int j in new[] { 0, i, i + 1 })
                    mesh.TriangleIndices.Add(j);
            return mesh;
        }

        public override string FlyOverText => "Plate: " + dataObject.Name;

        #endregion
    }
}
