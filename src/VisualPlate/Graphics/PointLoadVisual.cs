/*
 * The geometry and labels are built from the same wrapped load and the same three components.
 * RefreshGeometry turns each non-zero component into an arrow in the line-view group, which the
 * picture view then shares. The Text and FlyOverText properties read those components again to
 * write their values. The shared brushes are rebuilt whenever the program's preferences change, so
 * a new load colour reaches every load visual on its next draw.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.UI.Graphics;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Filters;

namespace IXRARIX.VisualPlate.Graphics
{
    /// <summary>
    /// A load on a load point: one arrow at the point for its force and an arc arrow about each
    /// axis for its moments, each one that is not zero, labelled when the filter shows load values.
    /// </summary>
    public class PointLoadVisual : VPBaseVisual3D
    {
        #region Preferences

        /// <summary>
        /// The components drawn, in this order: the vertical force DZ and the moments about X and
        /// Y. Only DZ is passed with the flag set to false in RefreshGeometry; the two moments pass
        /// true.
        /// </summary>
        private static readonly GlobalDOF[] sDirections = { GlobalDOF.DZ, GlobalDOF.RX, GlobalDOF.RY };
        private static PreferenceData sPreferences;

        /// <summary>
        /// Runs once before the first load visual is used. It subscribes to the preference event so
        /// the brushes follow later colour changes.
        /// </summary>
        static PointLoadVisual()
        {
            UpdateStaticObjects();
            BaseGraphics.PreferencesChangedEvent += (s, e) => UpdateStaticObjects();
        }

        public static void UpdateStaticObjects()
        {
            Color color = ProgramColors.LoadPointLoadColorPreference.ColorValue.ToMediaColor();
            // The load colour fills the first two brushes, and the selected and highlighted
            // colours fill the last two. Each rebuild replaces the whole PreferenceData rather
            // than editing it.
            sPreferences = new PreferenceData(2, new SolidColorBrush(color), new SolidColorBrush(color),
                new SolidColorBrush(ColorUtility.ToMediaColor(ProgramColors.SelectedMaterialColorPreference.ColorValue)),
                new SolidColorBrush(ColorUtility.ToMediaColor(ProgramColors.HighlightedColorPreference.ColorValue)));
        }

        #endregion

        #region Construction and Drawing

        //--------------------------------------------------------------------------
        public PointLoadVisual(PointLoad load, GraphicObjectLayer layer) : base(load, VisualObjectType.MODEL_OBJECT, layer)
        {
        }

        /// <summary>
        /// The base constructor keeps the PointLoad given to the constructor as dataObject, so this
        /// cast holds for every instance.
        /// </summary>
        private PointLoad WrappedLoad => (PointLoad)dataObject;

        protected override PreferenceData Preferences => sPreferences;

        /// <summary>
        /// One arrow a component: the load is at a point.
        /// </summary>
        public override int loadArrowCount(double loadLength, double loadArrowLength) => 1;

        /// <summary>
        /// The load's X and Y at Z 0, the plane of the model; the arrows start here and the labels
        /// are anchored here.
        /// </summary>
        private Point3D Location => new Point3D(WrappedLoad.Element.X, WrappedLoad.Element.Y, 0.0);

        protected override void RefreshGeometry()
        {
            lineViewVisuals.Children.Clear();
            ClearPixelTransformations();
            PointLoad load = WrappedLoad;
            // A null from IsValid means the load is usable. Any other result leaves the group
            // empty, so an invalid load draws nothing.
            if (load.IsValid() == null)
            {
                SetMaterial(false);
                foreach (GlobalDOF dof in sDirections)
                {
                    double value = load.Component(dof);
                    // Zero components are skipped. For example, Fz -5, Mx 0 and My 2 give two
                    // arrows: the Fz one with the negative flag set and the My one without it.
                    if (value.NotZero())
                        CreateUniformLineLoad(Location, Location, false, value < 0.0, GetVector(dof, 1.0), ref lineViewVisuals, 1, dof != GlobalDOF.DZ, Material, true);
                }
            }
            // Both views show this one group.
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
                PointLoad load = WrappedLoad;
                // No labels are shown when the filter hides load values or the load is invalid,
                // which matches the geometry.
                if (!ModelFilter.Filter.ShowLoadValues || load.IsValid() != null)
                    return text;
                if (load.Fz.NotZero())
                    text.Add(GetArrowText(GetVector(GlobalDOF.DZ, 1.0), Location, loadArrowPixelLength, load.Fz, "Fz", ETUnit.FORCE_UNIT, false));
                if (load.Mx.NotZero())
                    text.Add(GetArcText(GlobalDOF.RX, Location, loadArrowPixelLength, load.Mx, "Mx", ETUnit.MOMENT_UNIT));
                if (load.My.NotZero())
                    text.Add(GetArcText(GlobalDOF.RY, Location, loadArrowPixelLength, load.My, "My", ETUnit.MOMENT_UNIT));
                return text;
            }
        }

        public override string FlyOverText
        {
            get
            {
                PointLoad load = WrappedLoad;
                // A load with no parent shows an empty name after Service Case, because
                // concatenating a null string adds nothing.
                string s = "Load Point Load: " + load.Element.Name + "\n Service Case: " + load.Parent?.Name;
                // Unlike Text, the fly-over lists the non-zero components without checking the
                // filter or the load's validity.
                if (load.Fz.NotZero())
                    s += "\n Fz: " + Unit.show(ETUnit.FORCE_UNIT, load.Fz, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT);
                if (load.Mx.NotZero())
                    s += "\n Mx: " + Unit.show(ETUnit.MOMENT_UNIT, load.Mx, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT);
                if (load.My.NotZero())
                    s += "\n My: " + Unit.show(ETUnit.MOMENT_UNIT, load.My, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT);
                return s;
            }
        }

        #endregion
    }
}
