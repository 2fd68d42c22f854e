using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Mesher;
using IXRARIX.Core.Units;
using IXRARIX.UI.Graphics;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Filters;

namespace IXRARIX.VisualPlate.Graphics
{
    /// <summary>
    /// An area load: the outline of each region it covers on the slab, holes included, with a row
    /// of pressure arrows along the sides of each region; a load on all boundaries in its own
    /// colour.
    /// </summary>
    public class AreaLoadVisual : VPBaseVisual3D
    {
        #region Preferences

        private static PreferenceData sPreferences;
        private static PreferenceData sFullPreferences;

        static AreaLoadVisual()
        {
            UpdateStaticObjects();
            BaseGraphics.PreferencesChangedEvent += (s, e) => UpdateStaticObjects();
        }

        public static void UpdateStaticObjects()
        {
            sPreferences = Make(ProgramColors.AreaLoadColorPreference.ColorValue.ToMediaColor());
            sFullPreferences = Make(ProgramColors.FullBoundaryLoadColorPreference.ColorValue.ToMediaColor());
        }

        private static PreferenceData Make(Color color) => new PreferenceData(2, new SolidColorBrush(color), new SolidColorBrush(color),
            new SolidColorBrush(ColorUtility.ToMediaColor(ProgramColors.SelectedMaterialColorPreference.ColorValue)),
            new SolidColorBrush(ColorUtility.ToMediaColor(ProgramColors.HighlightedColorPreference.ColorValue)));

        #endregion

        #region Construction

        //--------------------------------------------------------------------------
        public AreaLoadVisual(AreaLoad load, GraphicObjectLayer layer) : base(load, VisualObjectType.MODEL_OBJECT, layer)
        {
        }

        private AreaLoad WrappedLoad => (AreaLoad)dataObject;

        protected override PreferenceData Preferences => WrappedLoad.Type == AreaLoad.AreaLoadType.AllBoundariesLoad ? sFullPreferences : sPreferences;

        protected override void RefreshGeometry()
        {
            lineViewVisuals.Children.Clear();
            ClearPixelTransformations();
            AreaLoad load = WrappedLoad;
            if (load.IsValid() == null)
            {
                SetMaterial(false);
                double pressure = load.StartPressure + load.EndPressure;
                foreach (IMeshArea region in load.Regions)
                {
                    foreach (IPolygon3D outline in new[] { region.Boundary }.Concat(region.Holes))
                        AreaVisual.AddOutline(lineViewVisuals, Corners(outline), Preferences.PixelSize * BaseGraphics.PixelSize, Material);
                    List<Point3D> corners = Corners(region.Boundary);
                    if (pressure != 0.0)
                        for (int i = 0; i < corners.Count; ++i)
                            CreateUniformLineLoad(corners[i], corners[(i + 1) % corners.Count], false, pressure < 0.0, new Vector3D(0, 0, 1),
                                                  ref lineViewVisuals, 1, false, Material, true);
                }
            }
            pictureViewVisuals = lineViewVisuals;
            base.RefreshGeometry();
        }

        private static List<Point3D> Corners(IPolygon3D outline) => outline.CornerPoints.Select(p => new Point3D(p.X, p.Y, 0.0)).ToList();

        #endregion

        #region Text

        //--------------------------------------------------------------------------
        public override List<GraphicText> Text
        {
            get
            {
                var text = new List<GraphicText>();
                AreaLoad load = WrappedLoad;
                if (ModelFilter.Filter.ShowLoadValues && load.IsValid() == null && load.Center is IPoint3D c)
                    text.Add(new GraphicText
                    {
                        Paragraph = FlyOverText.Split('\n'),
                        Vector = new IXRARIX.Core.Geometry.Vector3D(1, 0, 0),
                        Location3D = new Point3D(c.X, c.Y, 0.0),
                        LineSpacing = BaseGraphics.SingleCharacterHeight * BaseGraphics.PixelSize,
                    });
                return text;
            }
        }

        public override string FlyOverText
        {
            get
            {
                AreaLoad load = WrappedLoad;
                string s = "Area Load: " + load.Name + "\n Service Case: " + load.Parent?.Name;
                if (load.PressureLoadType == AreaLoad.PressureType.Uniform)
                    s += "\n Pressure: " + Show(ETUnit.PRESSURE_UNIT, load.StartPressure);
                else
                    s += "\n Pressure: " + Show(ETUnit.PRESSURE_UNIT, load.StartPressure) + " to " + Show(ETUnit.PRESSURE_UNIT, load.EndPressure);
                return s + "\n Resultant: " + Show(ETUnit.FORCE_UNIT, load.CalculateResultant());
            }
        }

        private static string Show(ETUnit unit, double value) => Unit.show(unit, value, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT);

        #endregion
    }
}
