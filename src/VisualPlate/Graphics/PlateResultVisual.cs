using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using IXRARIX.Core.Engineering.Results;
using IXRARIX.UI.Graphics;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Filters;

namespace IXRARIX.VisualPlate.Graphics
{
    /// <summary>
    /// A plate of the result view: its corners moved by their vertical displacement times the
    /// amplification factor, coloured by the result's contour (SetTexture) or plain, and shrunk
    /// toward its centroid when the filter asks.
    /// </summary>
    public class PlateResultVisual : VPBaseVisual3D
    {
        #region Members and Preferences

        private static PreferenceData sPreferences;
        private double[] mTextures;

        static PlateResultVisual()
        {
            UpdateStaticObjects();
            BaseGraphics.PreferencesChangedEvent += (s, e) => UpdateStaticObjects();
        }

        public static void UpdateStaticObjects()
        {
            var brush = new SolidColorBrush(ProgramColors.MeshedPlateColorPreference.ColorValue.ToMediaColor());
            sPreferences = new PreferenceData(1, brush, brush);
        }

        #endregion

        #region Construction

        //--------------------------------------------------------------------------
        public PlateResultVisual(PlateResult result, GraphicObjectLayer layer) : base(result, VisualObjectType.RESULT_OBJECT, layer)
        {
        }

        protected override PreferenceData Preferences => sPreferences;

        public override void UpdateResult(Result r)
        {
            dataObject = r;
        }

        #endregion

        #region Drawing

        //--------------------------------------------------------------------------
        /// <summary>
        /// Colours the plate by its corner values, each 0 to 1 across the brush (a gradient along
        /// X from 0 to 1).
        /// </summary>
        public void SetTexture(double[] values, Brush brush)
        {
            mTextures = values;
            if (brush is LinearGradientBrush gradient)
            {
                // Texture coordinates are the values themselves, not relative to each plate.
                gradient = gradient.Clone();
                gradient.MappingMode = BrushMappingMode.Absolute;
                brush = gradient;
            }
            mGradientBrush = brush;
            Update();
        }

        protected override void RefreshGeometry()
        {
            lineViewVisuals.Children.Clear();
            var result = (PlateResult)dataObject;
            var dz = result.Displacements(PlateDisplacement.GlobalZ);
            var corners = result.ModelObject.CornerPoints.Select((p, i) => new Point3D(p.X, p.Y, dz[i] * DisplacementAmplificationFactor)).ToList();
            if (ResultFilter.Filter.ShowSlabShrink)
            {
                var c = new Point3D(corners.Average(p => p.X), corners.Average(p => p.Y), corners.Average(p => p.Z));
                corners = corners.Select(p => c + (p - c) * (1.0 - VisualTransform.SHRINK_RATIO)).ToList();
            }
            SetMaterial(false);
            lineViewVisuals.Children.Add(new GeometryModel3D(PlateVisual.Fan(corners, mGradientBrush != null ? mTextures : null), Material));
            pictureViewVisuals = lineViewVisuals;
            base.RefreshGeometry();
        }

        /// <summary>
        /// The plate always takes the visual's material, so that a new contour brush or none shows.
        /// </summary>
        protected override void AssignMaterial(Model3D model)
        {
            if (model is GeometryModel3D geometry)
                geometry.Material = geometry.BackMaterial = Material;
            else
                base.AssignMaterial(model);
        }

        public override string FlyOverText => "Plate: " + ((PlateResult)dataObject).ModelObject.Name;

        #endregion
    }
}
