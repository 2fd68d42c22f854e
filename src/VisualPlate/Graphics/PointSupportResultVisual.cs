/*
 * Draws a point support's reaction results in a 3D view: a vertical force arrow for FZ, curved
 * moment arrows for MX and MY, and a text label with the same values. It builds twelve arrow
 * meshes once as static fields and shares them across every instance. They are built lazily on
 * first use and rebuilt whenever the graphics preferences change. Each instance places its arrows
 * at the support's displaced location, and its label and fly-over text come from a single shared
 * text builder.
 */
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Utility;
using IXRARIX.UI.Graphics;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Management;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using static IXRARIX.VisualPlate.Filters.ResultFilter;

namespace IXRARIX.VisualPlate.Graphics
{
    public class PointSupportResultVisual : VPBaseVisual3D
    {
        /// <summary>
        /// Pixel sizes copied from GraphicSizes by UpdateStaticObjects; the shared meshes are built
        /// from them.
        /// </summary>
        public static int loadPointLoadArrowPixelLineThickness;
        public static int loadPointLoadArrowPixelLength;
        public static Color arrowColor;

        private PointSupportResult mResult;
        private PointSupport mPointSupport;

        /// <summary>
        /// Replaced by UpdateStaticObjects, which sets the brushes from arrowColor after that field
        /// has been assigned.
        /// </summary>
        public static PreferenceData loadPointLoadPreferences = new PreferenceData(2, new SolidColorBrush(arrowColor), 
            new SolidColorBrush(arrowColor));

        /// <summary>
        /// Null here marks the shared meshes as not yet built; InitializeClass and Preferences test
        /// XLoadArrow for this.
        /// </summary>
        public static MeshGeometry3D XLoadArrow = null;
        public static MeshGeometry3D YLoadArrow = null;
        public static MeshGeometry3D ZLoadArrow = null;

        public static MeshGeometry3D XLoadArcArrow = null;
        public static MeshGeometry3D YLoadArcArrow = null;
        public static MeshGeometry3D ZLoadArcArrow = null;

        public static MeshGeometry3D NegXLoadArrow = null;
        public static MeshGeometry3D NegYLoadArrow = null;
        public static MeshGeometry3D NegZLoadArrow = null;

        public static MeshGeometry3D NegXLoadArcArrow = null;
        public static MeshGeometry3D NegYLoadArcArrow = null;
        public static MeshGeometry3D NegZLoadArcArrow = null;

        private static void OnPreferencesChange(object sender, System.EventArgs args)
        {
            UpdateStaticObjects();
        }

        /// <summary>
        /// Subscribes once per type, so every preference change rebuilds the shared meshes for all
        /// instances.
        /// </summary>
        static PointSupportResultVisual()
        {
            BaseGraphics.PreferencesChangedEvent += OnPreferencesChange;
        }

        /// <summary>
        /// Visuals that have already added the old meshes keep them until their own RefreshGeometry
        /// runs again.
        /// </summary>
        public static void UpdateStaticObjects()
        {
            loadPointLoadArrowPixelLineThickness = GraphicSizes.LoadPointLoadThickness;
            loadPointLoadArrowPixelLength = GraphicSizes.LoadPointLoadLength;
            arrowColor = Colors.Black;
            loadPointLoadPreferences = new PreferenceData(2, new SolidColorBrush(arrowColor),
                new SolidColorBrush(arrowColor));

            // The half-thickness uses integer division, so a thickness of 3 pixels gives a radius
            // of 1 and a thickness of 1 gives 0.
            XLoadArrow = BaseVisual3D.Arrow(new Vector3D(1, 0, 0), loadPointLoadArrowPixelLength, loadPointLoadArrowPixelLineThickness/2, false);
            YLoadArrow = BaseVisual3D.Arrow(new Vector3D(0, 1, 0), loadPointLoadArrowPixelLength, loadPointLoadArrowPixelLineThickness/2, false);
            ZLoadArrow = BaseVisual3D.Arrow(new Vector3D(0, 0, 1), loadPointLoadArrowPixelLength, loadPointLoadArrowPixelLineThickness/2, false);

            XLoadArcArrow = BaseVisual3D.ArcArrow(new Vector3D(-1, 0, 0), loadPointLoadArrowPixelLength, loadPointLoadArrowPixelLineThickness/2, false);
            YLoadArcArrow = BaseVisual3D.ArcArrow(new Vector3D(0, 1, 0), loadPointLoadArrowPixelLength, loadPointLoadArrowPixelLineThickness/2, false);
            ZLoadArcArrow = BaseVisual3D.ArcArrow(new Vector3D(0, 0, 1), loadPointLoadArrowPixelLength, loadPointLoadArrowPixelLineThickness/2, false);

            NegXLoadArrow = BaseVisual3D.Arrow(new Vector3D(-1, 0, 0), loadPointLoadArrowPixelLength, loadPointLoadArrowPixelLineThickness/2, false);
            NegYLoadArrow = BaseVisual3D.Arrow(new Vector3D(0, -1, 0), loadPointLoadArrowPixelLength, loadPointLoadArrowPixelLineThickness/2, false);
            NegZLoadArrow = BaseVisual3D.Arrow(new Vector3D(0, 0, 1), loadPointLoadArrowPixelLength, loadPointLoadArrowPixelLineThickness/2, true);

            NegXLoadArcArrow = BaseVisual3D.ArcArrow(new Vector3D(-1, 0, 0), loadPointLoadArrowPixelLength, loadPointLoadArrowPixelLineThickness/2, true);
            NegYLoadArcArrow = BaseVisual3D.ArcArrow(new Vector3D(0, 1, 0), loadPointLoadArrowPixelLength, loadPointLoadArrowPixelLineThickness/2, true);
            NegZLoadArcArrow = BaseVisual3D.ArcArrow(new Vector3D(0, 0, -1), loadPointLoadArrowPixelLength, loadPointLoadArrowPixelLineThickness/2, false);
        }

        /// <summary>
        /// The result is kept, and so is its ModelObject, which supplies the support's X and Y for
        /// location.
        /// </summary>
        public PointSupportResultVisual(PointSupportResult nr, GraphicObjectLayer layer) : base(nr, VisualObjectType.RESULT_OBJECT, layer)
        {
            mResult = nr;
            mPointSupport = nr.ModelObject;
            // The arrows keep their pixel size and move to the support.
            lineViewTransform = new VisualTransform(VisualTransform.ETTransformType.PIXEL_ALL_TRANFORM | VisualTransform.ETTransformType.OFFSET_TRANSFORM);
            // Both views share this one transform object, so a change made through either field
            // affects both.
            pictureViewTransform = lineViewTransform;
        }

        /// <summary>
        /// Builds the shared meshes the first time any instance initialises, if no preference
        /// change has built them already.
        /// </summary>
        protected override void InitializeClass()
        {
            if (XLoadArrow == null)
                UpdateStaticObjects();
        }

        /// <summary>
        /// Also builds the meshes if needed, because the preferences object is only assigned inside
        /// UpdateStaticObjects.
        /// </summary>
        protected override PreferenceData Preferences
        {
            get 
            {
                if (XLoadArrow == null)
                    UpdateStaticObjects();
                return loadPointLoadPreferences;
            }
        }

        /// <summary>
        /// Clears the previous models, then adds one model per nonzero component. That gives
        /// between zero and three children, and the sign selects the positive or negative mesh;
        /// zero counts as positive.
        /// </summary>
        protected override void RefreshGeometry()
        {
            lineViewVisuals.Children.Clear();
            GeometryModel3D g = new GeometryModel3D();

            if (mResult.ForceZ.NotZero() == true)
            {
                g = new GeometryModel3D();
                if (mResult.ForceZ >= 0)
                    g.Geometry = ZLoadArrow;
                else
                    g.Geometry = NegZLoadArrow;
                g.Material = this.Material;
                // Freezing makes the shared mesh read-only, which lets many visuals reuse the same
                // instance.
                g.Geometry.Freeze();
                lineViewVisuals.Children.Add(g);
            }
            if (mResult.MomentX.NotZero() == true)
            {
                g = new GeometryModel3D();
                if (mResult.MomentX >= 0)
                    g.Geometry = XLoadArcArrow;
                else
                    g.Geometry = NegXLoadArcArrow;
                g.Material = this.Material;
                g.Geometry.Freeze();
                lineViewVisuals.Children.Add(g);
            }
            if (mResult.MomentY.NotZero() == true)
            {
                g = new GeometryModel3D();
                if (mResult.MomentY >= 0)
                    g.Geometry = YLoadArcArrow;
                else
                    g.Geometry = NegYLoadArcArrow;
                g.Material = this.Material;
                g.Geometry.Freeze();
                lineViewVisuals.Children.Add(g);
            }

            lineViewVisuals.Transform = lineViewTransform.Transform;
            // The picture view uses the same collection as the line view, so both views show
            // identical models.
            pictureViewVisuals = lineViewVisuals;

            // Called after the children are rebuilt so the offset reflects the current
            // displacement before the base class finishes.
            SetTransformation();
            base.RefreshGeometry();
        }

        /// <summary>
        /// The base transformation runs first, and the offset is then moved to the displaced
        /// location only for Position or Everything changes.
        /// </summary>
        protected override void SetTransformation(ETGraphicChangeType type = ETGraphicChangeType.Everything)
        {
            base.SetTransformation(type);

            if (type == ETGraphicChangeType.Position || type == ETGraphicChangeType.Everything)
                this.CurrentTransform.UpdatePosition(this.location.X, this.location.Y, this.location.Z);
        }   

        /// <summary>
        /// Swaps in the new result without rebuilding any geometry, so the arrows change only on
        /// the next RefreshGeometry. If r is not a PointSupportResult, the as cast leaves mResult
        /// null.
        /// </summary>
        public override void UpdateResult(Data.Results.Result r)
        {            
            mResult = r as PointSupportResult;            
            dataObject = r;
        }

        public override System.Collections.Generic.List<GraphicText> Text
        {
            get
            {
                System.Collections.Generic.List<GraphicText> retVal = new System.Collections.Generic.List<GraphicText>();
                // Shows the label only when point support labels are switched on in the filter and
                // at least one component produced text.
                if (ResultFilter.Filter.ShowPointSupportLabels == true && this.GetLoadingText().HasText == true)
                    retVal.Add(GetLoadingText());
                return retVal;
            }
        }

        /// <summary>
        /// X and Y are the support coordinates plus the amplified displacement. Z is the amplified
        /// DZ displacement alone. For example, X = 2, DX = 0.001 and a factor of 100 give X = 2.1.
        /// </summary>
        private Point3D location
        {
            get
            {
                return new Point3D(this.mPointSupport.X + mResult.Displacement(GlobalDOF.DX) * DisplacementAmplificationFactor, 
                    this.mPointSupport.Y + mResult.Displacement(GlobalDOF.DY) * DisplacementAmplificationFactor, 
                    mResult.Displacement(GlobalDOF.DZ) * DisplacementAmplificationFactor);
            }
        }

        /// <summary>
        /// Collects one text per nonzero component, in the order FZ, MX, MY, and merges the first
        /// line of each into one multi-line paragraph. If every component is zero, it returns a
        /// new, empty GraphicText.
        /// </summary>
        private GraphicText GetLoadingText()
        {
            System.Collections.Generic.List<GraphicText> txt = new System.Collections.Generic.List<GraphicText>();

            if (mResult.ForceZ.NotZero() == true)
                txt.Add(this.GetArrowText(GetVector(GlobalDOF.DZ, mResult.ForceZ), this.location, loadPointLoadArrowPixelLength, mResult.ForceZ, "FZ", Core.Units.ETUnit.FORCE_UNIT, false));
            if (mResult.MomentX.NotZero() == true)
                txt.Add(this.GetArcText(GlobalDOF.RX, this.location, loadPointLoadArrowPixelLength, mResult.MomentX, "MX", Core.Units.ETUnit.MOMENT_UNIT));
            if (mResult.MomentY.NotZero() == true)
                txt.Add(this.GetArcText(GlobalDOF.RY, this.location, loadPointLoadArrowPixelLength, mResult.MomentY, "MY", Core.Units.ETUnit.MOMENT_UNIT));

            GraphicText consText = new GraphicText();
            if (txt.Count() > 0)
            {
                Point3D location = this.location;
                // Line spacing is the preference pixel size converted to model units by
                // BaseGraphics.PixelSize.
                consText.LineSpacing = this.Preferences.PixelSize * BaseGraphics.PixelSize;                
                consText.Paragraph = new string[txt.Count];
                for (int i = 0; i < txt.Count; i++)
                    consText.Paragraph[i] = txt[i].Paragraph[0];
                consText.Location3D = location;
                // Raises the label above the arrow tip by twice the total text height. For
                // example, an arrow length of 40, a pixel size of 0.01 and three lines at spacing
                // s give an offset of 0.4 + 6s.
                consText.Location3D.Z += loadPointLoadArrowPixelLength * BaseGraphics.PixelSize + consText.LineSpacing * txt.Count() * 2;
            }
            return consText;
        }

        /// <summary>
        /// Prefixes the visible result case name and puts each label line on its own line, indented
        /// by a space. It returns null when there are no lines.
        /// </summary>
        public override string FlyOverText
        {
            get
            {
                string line = default;
                var result = this.GetLoadingText();
                if (result.Paragraph.Count() > 0)
                {
                    line = "Result Case: " + ResultFilter.Filter.VisibleResultCase.FullName;
                    foreach (var res in result.Paragraph)
                        line += "\n " + res;
                }
                return line;
            }
        }
    }
}
