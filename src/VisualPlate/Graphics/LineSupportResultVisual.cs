/*
 * Draws a line support result as a 3D visual with two forms: a shared unit-length line mesh for
 * line-view drawing qualities, and a cross-section outline mesh for the picture view. Both are
 * placed by transforms fed with the member's centerline end points. Preferences and the shared
 * mesh are static, built lazily from program sizes and colors, and rebuilt whenever the global
 * preferences-changed event fires. The constructor sets up the transforms and then the
 * cross-section, SetTransformation pushes position and shape changes into them, and
 * RefreshGeometry rebuilds the line model and snap points. Labels and fly-over text report the Z
 * force and moment reactions in the current units.
 */
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Collections.Generic;

using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Management;
using IXRARIX.UI.Graphics;
using IXRARIX.Core.Units;
using IXRARIX.Core.Interfaces;
using IXRARIX.VisualPlate.Filters;
using System;
using System.Linq;
using IXRARIX.VisualPlate.Data;
using IXRARIX.UI.Utilities;

namespace IXRARIX.VisualPlate.Graphics
{
	public class LineSupportResultVisual : VPBaseVisual3D
	{
        /// <summary>
        /// Shared by every instance; UpdateStaticObjects assigns it from the program graphic sizes
        /// and colors.
        /// </summary>
        public static int memberSize;
        public static Color memberColor;

        protected Vector3D extrudeVector;
        protected Member mMember;
        protected LineSupportResult mResult;
        public static PreferenceData memberPreferences;

        protected static MeshGeometry3D MemberLine;

        private double wallHeight;

	///<summary>
	///Class static constructor
	///</summary>
		static LineSupportResultVisual()
		{
            // Built from whatever the static size and color fields hold at this point; the real
            // values arrive when UpdateStaticObjects runs.
            memberPreferences = new PreferenceData(
                                                                            memberSize,
                                                                            Brushes.DimGray,
                                                                            new SolidColorBrush(memberColor),
                                                                            0.8);
            // A null mesh marks the static objects as not yet built, which InitializeClass and
            // Preferences both check before drawing.
            MemberLine = null;

			//we want to know when preferences have changed (like colored and font size)
			IXRARIX.UI.Graphics.BaseGraphics.PreferencesChangedEvent += new EventHandler(OnPreferencesChange);
		}

        private static void OnPreferencesChange(object sender, EventArgs args)
        {
            UpdateStaticObjects();
        }

        public static void UpdateStaticObjects()
        {
            memberSize = GraphicSizes.MemberThickness;
            memberColor = ProgramColors.LineSupport.ColorValue.ToMediaColor();

            memberPreferences = new PreferenceData(
                                                                            memberSize,
                                                                            Brushes.DimGray,
                                                                            new SolidColorBrush(memberColor),
                                                                            0.8);
            // The mesh runs from the origin to (0,0,1), so one copy serves every instance while
            // the line transform stretches and orients it per member. Freezing makes it
            // unmodifiable so the shared instance can be reused freely.
            MemberLine = Line(new Point3D(0,0,0), new Point3D(0,0,1), memberSize, 4, false, false);
            MemberLine.Positions.Freeze();
            MemberLine.TriangleIndices.Freeze();
            MemberLine.Freeze();
        }

        protected override void InitializeClass()
		{
			// Lazy build, so the first instance pulls in current preferences without a
			// preferences-changed event.
			if (MemberLine == null)
			{
				UpdateStaticObjects();
			}
		}
        
        #region Construction

        public LineSupportResultVisual(LineSupportResult nr, GraphicObjectLayer layer) : base(nr, VisualObjectType.RESULT_OBJECT, layer)
        {
            mResult = nr;
            mMember = nr.ModelObject;
            Construct();
        }

        private void Construct()
        {
            // Line view combines pixel scaling, line placement, the small selection expander and
            // the model offset; the picture view needs only shape placement and offset.
            lineViewTransform = new VisualTransform(VisualTransform.ETTransformType.PIXEL_XY_TRANSFORM |
                                                                                   VisualTransform.ETTransformType.LINE_TRANSFORM |
                                                                                   VisualTransform.ETTransformType.SMALL_SELECTION_XY_EXPANDER |
                                                                                   VisualTransform.ETTransformType.OFFSET_TRANSFORM);

            pictureViewTransform = new VisualTransform(VisualTransform.ETTransformType.SHAPE_LINE_TRANSFORM |
                                                                                      VisualTransform.ETTransformType.OFFSET_TRANSFORM);
            SetupCrossSection();

        }

        #endregion

        #region Updates

        /// <summary>
        /// The preferences object is static, so a color change made here affects every instance.
        /// Brushes are replaced only when the wanted color differs from the current normal brush,
        /// so repeated reads allocate nothing.
        /// </summary>
        protected override PreferenceData Preferences
        {
            get
            {
				if (MemberLine == null)
				{
					UpdateStaticObjects();
				}
                if (mMember != null)
                {
                    Color c;

                    // LINE_VIEW_QUALITY uses the model material color; every other quality,
                    // including the transparent line view, uses the line support color.
                    if (DrawingQuality == GraphicObjectLayer.DrawingQualityType.LINE_VIEW_QUALITY)
                    {
                        c = ConcreteMaterial.Color.ToMediaColor();
                    }
                    else
                    {
                        c = memberColor;
                    }

                    if (memberPreferences.NormalBrush.Color != c)
                    {
                        memberPreferences.NormalBrush = new SolidColorBrush(c);
                        memberPreferences.NormalBrush.Opacity = 0.8;
                        // The material brush is recreated only when missing or out of date, but
                        // its opacity is reset to 0.8 every time this block runs.
                        if (memberPreferences.MaterialBrush == null || memberPreferences.MaterialBrush.Color != ConcreteMaterial.Color.ToMediaColor())
                            memberPreferences.MaterialBrush = new SolidColorBrush(ConcreteMaterial.Color.ToMediaColor());
                        memberPreferences.MaterialBrush.Opacity = 0.8;
                        // The line brush shares the normal brush instance rather than holding its
                        // own.
                        memberPreferences.LineBrush = memberPreferences.NormalBrush;
                    }
                }

                return memberPreferences;

            }
        }

        IXRARIX.Data.Materials.Material ConcreteMaterial
        {
            get
            {
                return VP.Controller.Project.Model.Material;
            }
        }
        
        private void SetupCrossSection()
        {
            double midX, midY;

            midX = mMember.MidPoint().X;
            midY = mMember.MidPoint().Y;

            // The model offset is the centerline start (parameter 0), so geometry is positioned
            // relative to that end.
            Point3D p = MemberCenterLineLocation(mMember, 0);

            modelOffset.X = p.X;
            modelOffset.Y = p.Y;
            modelOffset.Z = p.Z;

            if (pictureViewObject == null)
                pictureViewObject = new GeometryModel3D();

            // The outline is built from a new Member constructed from mMember, and the end-capped
            // mesh is used.
            MemberShapeController.ShapeOutlineData data = MemberShapeController.GetOutlineInformation(new Member(mMember));
            pictureViewObject.Geometry = data.MeshGeometryWithEnds;
            pictureViewObject.Material = this.Material;
            pictureViewObject.Transform = pictureViewTransform.Transform;


            // Clearing first keeps exactly one picture-view model however often the cross-section
            // is rebuilt.
            pictureViewVisuals.Children.Clear();
            pictureViewVisuals.Children.Add(pictureViewObject);

            ClearPixelTransformations();
        }

        public override void Update()
        {
            SetupCrossSection();
            base.Update();
        }

        /// <summary>
        /// Set while RefreshGeometry runs so that a Shape change reaching SetTransformation in that
        /// window does not rebuild the cross-section again.
        /// </summary>
        private bool refreshing;
        protected override void RefreshGeometry()
        {
            refreshing = true;

            if (DrawingQuality == GraphicObjectLayer.DrawingQualityType.LINE_VIEW_QUALITY  ||
                DrawingQuality == GraphicObjectLayer.DrawingQualityType.TRANSPARENT_LINE_VIEW_QUALITY )
            {
                // A fresh model is made each refresh, and the children are cleared so only one
                // line is shown. SetMaterial runs first so Material is current before it is
                // assigned.
                GeometryModel3D line = new GeometryModel3D();
                SetMaterial(false);
                lineViewVisuals.Children.Clear();
                line.Material = Material;

                line.Geometry = MemberLine;
                line.Transform = lineViewTransform.Transform;
                lineViewVisuals.Children.Add(line);
            }

            base.RefreshGeometry();
            UpdateSnapPoints();
            refreshing = false;
            
        }

        /// <summary>
        /// Everything recurses: the base gets Everything, then this method is called again with
        /// Shape and then Position. Each of those calls the base with its own type, so the base
        /// sees three calls in total.
        /// </summary>
        protected override void SetTransformation(ETGraphicChangeType type = ETGraphicChangeType.Everything)
        {
            Transform.Freeze();

            base.SetTransformation(type);

            if (type == ETGraphicChangeType.Everything)
            {
                SetTransformation(ETGraphicChangeType.Shape);
                SetTransformation(ETGraphicChangeType.Position);
                return;
            }

            switch (type)
            {
                case ETGraphicChangeType.Position:
                    // Both transforms get the same end points, local Y direction and shrink flag
                    // from the model filter, so line and picture views stay aligned.
                    lineViewTransform.UpdateLineLocation(MemberCenterLineLocation(mMember, 0), MemberCenterLineLocation(mMember, 1), SectionToMemberLocalY(mMember), false, ModelFilter.Filter.ShowLineSupportShrink, 1);
                    pictureViewTransform.UpdateLineLocation(MemberCenterLineLocation(mMember, 0), MemberCenterLineLocation(mMember, 1), SectionToMemberLocalY(mMember), false, ModelFilter.Filter.ShowLineSupportShrink, 1);
			        break;
                case ETGraphicChangeType.Shape:
                    // Skipped during refresh; see the refreshing field.
                    if (!refreshing)
                    {
                        SetupCrossSection();
                    }
                    break;
            }
        }

        #endregion

        #region Properties

        private double WallHeight
        {
            get
            {
                // Enumerable.Max throws InvalidOperationException when the project has no areas.
                double totPlateThickness = VP.Controller.Project.Areas.Max(a => a.Mesh.Thickness);

                return wallHeight + totPlateThickness;
            }
        }

        #endregion

        #region Text

        /// <summary>
        /// Returns at most one label, placed at the centerline midpoint. For example, ends (0,0,0)
        /// and (4,2,0) give (2,1,0). The label has two paragraph lines when both buffers have text,
        /// one line when only one does, and none when both are empty.
        /// </summary>
        public override List<GraphicText> Text
        {
            get
            {
                List<GraphicText> text = new List<GraphicText>();

                string buf1, buf2;

                GetMemberPropertyBuffers(out buf1, out buf2);

                if (buf1.Length > 0 || buf2.Length > 0)
                {
                    GraphicText t = new GraphicText();
                    t.Vector = mMember;

                    Point3D p1 = MemberCenterLineLocation(mMember, 0);
                    Point3D p2 = MemberCenterLineLocation(mMember, 1);
                    Point3D midPoint = new Point3D((p1.X+p2.X)/2, (p1.Y+p2.Y)/2, (p1.Z+p2.Z)/2);

                    // Spacing is twice the product of this object's preference pixel size and the
                    // global pixel size.
                    t.LineSpacing = Preferences.PixelSize * BaseGraphics.PixelSize * 2;
                    t.Location3D = midPoint;

                    if (buf1.Length > 0 && buf2.Length > 0)
                    {
                        t.Paragraph = new string[2];
                        t.Paragraph[0] = buf1;
                        t.Paragraph[1] = buf2;
                        text.Add(t);
                    }
                    else if (buf1.Length > 0)
                    {
                        t.Paragraph = new string[1];
                        t.Paragraph[0] = buf1;
                        text.Add(t);
                    }
                    else if (buf2.Length > 0)
                    {
                        t.Paragraph = new string[1];
                        t.Paragraph[0] = buf2;
                        text.Add(t);
                    }
                    
                }
                return text;
            }

        }

        /// <summary>
        /// Both buffers start empty, so with every filter flag off the Text property produces no
        /// label.
        /// </summary>
        void GetMemberPropertyBuffers(out string buf1, out string buf2)
        {
            buf1 = "";
            buf2 = "";

            // The line counter starts at 1 and is shared by reference across addToBuffers calls,
            // along with both buffers and the 256 limit.
            int lines = 1;

			ResultFilter rf = ResultFilter.Filter;
            ETShowUnit showUnit = ETShowUnit.SHOW_UNIT;

            string x;

            // FZ is added before the moment, which fixes the order in which values reach the
            // buffers.
            if (rf.ShowLineSupportFZReaction)
            {
                x = Unit.show(ETUnit.FORCE_UNIT, mResult.ForceZ, ETUnitFormat.NICE_UNIT, -1, showUnit);
                addToBuffers(ref buf1, ref buf2, 256, ref lines, x);
            }

			if (rf.ShowLineSupportMomentReaction)
			{
				x = Unit.show(ETUnit.MOMENT_UNIT, mResult.Moment, ETUnitFormat.NICE_UNIT, -1, showUnit);
				addToBuffers(ref buf1, ref buf2, 256, ref lines, x);
			}
        }

        #endregion

        #region FlyOver

        /// <summary>
        /// Position is recomputed first so the selection-dependent scaling is in place before the
        /// base updates the selection.
        /// </summary>
        public override void UpdateSelection()
        {
            // Set its scaling depending on its selected state.
            SetTransformation(ETGraphicChangeType.Position);
            base.UpdateSelection();
        }

        #endregion

        public override void UpdateResult(Result r)
        {
            // The as-cast leaves mResult null when r is not a LineSupportResult. No geometry is
            // rebuilt here; only the text sources change.
            mResult = r as LineSupportResult;
            dataObject = r;
        }

        /// <summary>
        /// Delegates to LineStiffenerVisual using the member's two nodes, so both visuals orient
        /// sections the same way.
        /// </summary>
        public static IVector3D SectionToMemberLocalY(Member member)
        {
            return LineStiffenerVisual.CalculateSectionToMemberLocalY(member, member.Node1, member.Node2);
        }
        
        public override string FlyOverText
        {
            get
            {
                // Always three lines (name, FZ, M), each ending in a newline, and formatted with
                // units regardless of the result filter flags.
                return "Line Support: " + dataObject.Name + "\n" +
                    "FZ: " + Unit.show(ETUnit.FORCE_UNIT, mResult.ForceZ, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT) + "\n" +
                    "M: " + Unit.show(ETUnit.MOMENT_UNIT, mResult.Moment, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT) + "\n";
            }
        }
    }
}
