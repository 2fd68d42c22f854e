using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.UI.Graphics;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Management;

namespace IXRARIX.VisualPlate.Graphics
{
    /// <summary>
    /// An area: its outline filled, see-through, in the plate plane, with its sides drawn; a hole
    /// in the hole colour. It is shrunk toward its centroid when the filter asks, and labelled
    /// with what the filter asks (name, thickness, material, area, weight).
    /// </summary>
    public class AreaVisual : VPBaseVisual3D
    {
        #region Preferences

        private static PreferenceData sAreaPreferences;
        private static PreferenceData sHolePreferences;

        static AreaVisual()
        {
            UpdateStaticObjects();
            BaseGraphics.PreferencesChangedEvent += (s, e) => UpdateStaticObjects();
        }

        public static void UpdateStaticObjects()
        {
            sAreaPreferences = Make(ProgramColors.PlateModelBoundaryColorPreference.ColorValue.ToMediaColor());
            sHolePreferences = Make(ProgramColors.AreaHoleColorPreference.ColorValue.ToMediaColor());
        }

        private static PreferenceData Make(Color color) => new PreferenceData(GraphicSizes.AreaThickness, new SolidColorBrush(color), new SolidColorBrush(color), 0.4);

        #endregion

        #region Construction

        //--------------------------------------------------------------------------
        public AreaVisual(Area a, GraphicObjectLayer layer) : base(a, VisualObjectType.MODEL_OBJECT, layer)
        {
        }

        private Area WrappedArea => (Area)dataObject;

        protected override PreferenceData Preferences => WrappedArea.IsHole ? sHolePreferences : sAreaPreferences;

        #endregion

        #region Geometry

        //--------------------------------------------------------------------------
        /// <summary>
        /// The corners drawn: the outline's, moved toward the centroid by the shrink ratio when
        /// the filter shrinks areas.
        /// </summary>
        private List<Point3D> Corners()
        {
            IPoint3D c = WrappedArea.OutsideBoundary.Centroid;
            double keep = ModelFilter.Filter.ShowAreaShrink ? 1.0 - VisualTransform.SHRINK_RATIO : 1.0;
            return WrappedArea.OutsideBoundary.CornerPoints
                .Select(p => new Point3D(c.X + (p.X - c.X) * keep, c.Y + (p.Y - c.Y) * keep, 0.0)).ToList();
        }

        protected override void RefreshGeometry()
        {
            lineViewVisuals.Children.Clear();
            List<Point3D> corners = Corners();
            if (corners.Count >= 3)
            {
                SetMaterial(false);
                var fill = new MeshGeometry3D();
                foreach (Point3D[] t in MemberShapeController.Fill(corners.Select(p => (IPoint3D)new IXRARIX.Core.Geometry.Point3D(p.X, p.Y, p.Z)), Enumerable.Empty<IEnumerable<IPoint3D>>()))
                    MemberShapeController.AddTriangle(fill, t[0], t[1], t[2]);
                lineViewVisuals.Children.Add(new GeometryModel3D(fill, Material));
                AddOutline(lineViewVisuals, corners, Preferences.PixelSize * BaseGraphics.PixelSize, Material);
            }
            pictureViewVisuals = lineViewVisuals;
            base.RefreshGeometry();
            UpdateSnapPoints();
        }

        /// <summary>
        /// The sides of a polygon, width wide.
        /// </summary>
        internal static void AddOutline(Model3DGroup group, IList<Point3D> corners, double width, Material material)
        {
            for (int i = 0; i < corners.Count; ++i)
                group.Children.Add(new GeometryModel3D(Line(corners[i], corners[(i + 1) % corners.Count], Math.Max(width, 1e-9), 4), material));
        }

        #endregion

        #region Text

        //--------------------------------------------------------------------------
        public override List<GraphicText> Text
        {
            get
            {
                string buf1 = "", buf2 = "";
                int count = 1;
                ModelFilter mf = ModelFilter.Filter;
                Area a = WrappedArea;
                if (mf.ShowAreaName)
                    addToBuffers(ref buf1, ref buf2, 256, ref count, a.Name);
                if (mf.ShowAreaThickness && !a.IsHole)
                    addToBuffers(ref buf1, ref buf2, 256, ref count, Show(ETUnit.LENGTH_SMALL_UNIT, a.Mesh.Thickness));
                if (mf.ShowAreaMaterial && !a.IsHole)
                    addToBuffers(ref buf1, ref buf2, 256, ref count, VP.Controller.Project.Model.Material.ShortName);
                if (mf.ShowAreaArea)
                    addToBuffers(ref buf1, ref buf2, 256, ref count, Show(ETUnit.AREA_LARGE_UNIT, a.NetArea));
                if (mf.ShowAreaWeight && !a.IsHole)
                    addToBuffers(ref buf1, ref buf2, 256, ref count, Show(ETUnit.FORCE_UNIT, Weight));
                var text = new List<GraphicText>();
                string[] lines = new[] { buf1, buf2 }.Where(b => b.Length > 0).ToArray();
                if (lines.Length > 0)
                {
                    IPoint3D c = a.OutsideBoundary.Centroid;
                    text.Add(new GraphicText
                    {
                        Paragraph = lines,
                        Vector = new IXRARIX.Core.Geometry.Vector3D(1, 0, 0),
                        Location3D = new Point3D(c.X, c.Y, 0.0),
                        LineSpacing = BaseGraphics.SingleCharacterHeight * BaseGraphics.PixelSize,
                    });
                }
                return text;
            }
        }

        private double Weight => WrappedArea.NetArea * WrappedArea.Mesh.Thickness * VP.Controller.Project.Model.Material.Gamma;

        private static string Show(ETUnit unit, double value) => Unit.show(unit, value, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT);

        public override string FlyOverText
        {
            get
            {
                Area a = WrappedArea;
                if (a.IsHole)
                    return "Hole: " + a.Name + "\n Area: " + Show(ETUnit.AREA_LARGE_UNIT, a.NetArea);
                return "Area: " + a.Name + "\n Thickness: " + Show(ETUnit.LENGTH_SMALL_UNIT, a.Mesh.Thickness)
                    + "\n Area: " + Show(ETUnit.AREA_LARGE_UNIT, a.NetArea) + "\n Weight: " + Show(ETUnit.FORCE_UNIT, Weight);
            }
        }

        #endregion
    }
}
