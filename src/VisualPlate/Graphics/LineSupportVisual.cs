/*
 * Draws one line support member in the 3D view, as a shared unit line mesh in the two line-view
 * qualities and as a cross-section mesh built from the member outline in the others. The meshes,
 * size, colour and preferences are static, so every instance shares them. They are rebuilt when
 * BaseGraphics raises its preferences-changed event, and built lazily whenever MemberLine is still
 * null. SetTransformation with Everything runs Shape and then Position, and Position passes the
 * member's two centre-line end points to both the line-view and picture-view transforms. Text and
 * FlyOverText build the label and the hover text from the member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.UI.Graphics;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Filters;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using IXRARIX.Core.Units;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Data;
using Point3D = System.Windows.Media.Media3D.Point3D;

namespace IXRARIX.VisualPlate.Graphics
{
    public class LineSupportVisual : VPBaseVisual3D
    {
        /// <summary>
        /// Static fields with no initializer, so they hold 0 and default(Color) until
        /// UpdateStaticObjects first runs. The preferences made in the static constructor therefore
        /// start from these default values.
        /// </summary>
        public static int memberSize;
        public static Color memberColor;

        protected System.Windows.Media.Media3D.Vector3D extrudeVector;
        protected Member mMember;
        public static PreferenceData memberPreferences;

        /// <summary>
        /// Shared meshes, frozen once they are built. A null value means they have not been built
        /// yet, and both InitializeClass and Preferences test for it.
        /// </summary>
        protected static MeshGeometry3D MemberLine = null;
        protected static MeshGeometry3D RigidLine = null;

        private double lineSupportHeight;

        static LineSupportVisual()
        {
            memberPreferences = new PreferenceData(memberSize, Brushes.DimGray, new SolidColorBrush(memberColor), 0.8);
            MemberLine = null;
            RigidLine = null;
            // Subscribed once per type, so a single preferences change rebuilds the static state
            // for all line supports.
            UI.Graphics.BaseGraphics.PreferencesChangedEvent += OnPreferencesChange;
        }

        private static void OnPreferencesChange(object sender, EventArgs args)
        {
            UpdateStaticObjects();
        }

        /// <summary>
        /// Reads thickness and colour from the program settings and rebuilds the shared preferences
        /// at 0.8 opacity. It then builds two meshes from (0,0,0) to (0,0,1); RigidLine is twice as
        /// thick as MemberLine. Freezing each mesh and its collections makes them unmodifiable, so
        /// one instance can sit in many GeometryModel3D objects.
        /// </summary>
        public static void UpdateStaticObjects()
        {
            memberSize = VisualPlate.Management.GraphicSizes.MemberThickness;
            memberColor = ProgramColors.LineSupport.ColorValue.ToMediaColor();

            memberPreferences = new PreferenceData(memberSize, Brushes.DimGray, new SolidColorBrush(memberColor), 0.8);

            // One unit along Z. lineViewTransform is given the member's real end points in
            // SetTransformation and places this unit segment in the scene.
            MemberLine = BaseVisual3D.Line(new System.Windows.Media.Media3D.Point3D(0, 0, 0), new System.Windows.Media.Media3D.Point3D(0, 0, 1), memberSize, 4);
            MemberLine.Positions.Freeze();
            MemberLine.TriangleIndices.Freeze();
            MemberLine.Freeze();

            RigidLine = BaseVisual3D.Line(new System.Windows.Media.Media3D.Point3D(0, 0, 0), new System.Windows.Media.Media3D.Point3D(0, 0, 1), memberSize * 2, 4);
            RigidLine.Positions.Freeze();
            RigidLine.TriangleIndices.Freeze();
            RigidLine.Freeze();
        }

        public LineSupportVisual(Member m, BaseVisual3D.VisualObjectType type, GraphicObjectLayer myLayer)
            : base(m, type, myLayer)
        {
            // A fixed base value. LineSupportHeight adds the thickest area mesh to it.
            lineSupportHeight = 30.0;

            mMember = m;

            Construct();
        }

        protected override void InitializeClass()
        {
            if (MemberLine == null)
                UpdateStaticObjects();
        }

        private void Construct()
        {
            // The line view combines pixel sizing in XY, placement along a line, a small selection
            // expander in XY and an offset. The picture view uses only a shape-line placement and
            // the offset.
            lineViewTransform = new VisualTransform(VisualTransform.ETTransformType.PIXEL_XY_TRANSFORM | VisualTransform.ETTransformType.LINE_TRANSFORM |
                                                    VisualTransform.ETTransformType.SMALL_SELECTION_XY_EXPANDER | VisualTransform.ETTransformType.OFFSET_TRANSFORM);

            pictureViewTransform = new VisualTransform(VisualTransform.ETTransformType.SHAPE_LINE_TRANSFORM | VisualTransform.ETTransformType.OFFSET_TRANSFORM);
        }

        /// <summary>
        /// The colour depends on quality: LINE_VIEW_QUALITY uses the project material's colour, and
        /// every other quality, TRANSPARENT_LINE_VIEW_QUALITY included, uses memberColor. Brushes
        /// are replaced only when the stored colour differs, so repeated reads allocate nothing.
        /// memberPreferences is static, so a change made for one instance is seen by all of them.
        /// </summary>
        protected override PreferenceData Preferences
        {
            get
            {
                if (MemberLine == null)
                    UpdateStaticObjects();
                if (mMember != null)
                {
                    Color color;
                    if (DrawingQuality == GraphicObjectLayer.DrawingQualityType.LINE_VIEW_QUALITY)
                        color = ConcreteMaterial.Color.ToMediaColor();
                    else
                        color = memberColor;
                    if (memberPreferences.NormalBrush.Color != color)
                    {
                        memberPreferences.NormalBrush = new SolidColorBrush(color);
                        memberPreferences.NormalBrush.Opacity = 0.8;
                        // The material brush is replaced only when it is missing or out of date.
                        // Its opacity is set again on each colour change, and LineBrush is made to
                        // point at the same brush as NormalBrush.
                        if (memberPreferences.MaterialBrush == null || memberPreferences.MaterialBrush.Color != ConcreteMaterial.Color.ToMediaColor())
                            memberPreferences.MaterialBrush = new SolidColorBrush(ConcreteMaterial.Color.ToMediaColor());
                        memberPreferences.MaterialBrush.Opacity = 0.8;
                        memberPreferences.LineBrush = memberPreferences.NormalBrush;
                    }
                }
                return memberPreferences;
            }
        }

        private IXRARIX.Data.Materials.Material ConcreteMaterial
        {
            get
            {
                // Reached through the global controller, so a project with a model must be loaded
                // before this property is read.
                return Management.VP.Controller.Project.Model.Material;
            }
        }

        /// <summary>
        /// Builds the outline from a new Member made from mMember and uses the mesh variant that
        /// includes end caps. It replaces all picture-view children with this single model and then
        /// clears the pixel transformations.
        /// </summary>
        private void SetupCrossSection()
        {
            if (pictureViewObject == null)
                pictureViewObject = new GeometryModel3D();

            var crossSection = MemberShapeController.GetOutlineInformation(new Member(mMember));

            pictureViewObject.Geometry = crossSection.MeshGeometryWithEnds;
        
            pictureViewObject.Material = Material;
            pictureViewObject.Transform = pictureViewTransform.Transform;

            pictureViewVisuals.Children.Clear();
            pictureViewVisuals.Children.Add(pictureViewObject);

            ClearPixelTransformations();
        }
        
        /// <summary>
        /// True only while RefreshGeometry runs. A SetTransformation(Shape) call made during that
        /// time skips SetupCrossSection.
        /// </summary>
        bool refreshing = false;
        protected override void RefreshGeometry()
        {
            refreshing = true;
            // Only the two line-view qualities rebuild the line view. Each refresh creates a new
            // model that reuses the shared MemberLine, and SetMaterial(false) runs first so that
            // Material is current when it is read.
            if (DrawingQuality == GraphicObjectLayer.DrawingQualityType.LINE_VIEW_QUALITY ||
                DrawingQuality == GraphicObjectLayer.DrawingQualityType.TRANSPARENT_LINE_VIEW_QUALITY)
            {
                GeometryModel3D gm3d = new GeometryModel3D();

                SetMaterial(false);

                lineViewVisuals.Children.Clear();

                gm3d.Material = Material;
                gm3d.Geometry = MemberLine;
                gm3d.Transform = lineViewTransform.Transform;

                lineViewVisuals.Children.Add(gm3d);
            }

            base.RefreshGeometry();
            // Runs after base.RefreshGeometry, so snap points are computed from the refreshed
            // state.
            UpdateSnapPoints();
            refreshing = false;
        }

        protected override void SetTransformation(ETGraphicChangeType type = ETGraphicChangeType.Everything)
        {
            Transform.Freeze();
            base.SetTransformation(type);

            // Everything first reaches the base with Everything. It then recurses with Shape and
            // then Position, and each recursive call invokes the base again with its own type.
            if (type == ETGraphicChangeType.Everything)
            {
                SetTransformation(ETGraphicChangeType.Shape);

                SetTransformation(ETGraphicChangeType.Position);
            }
            else
            {
                switch (type)
                {
                    case ETGraphicChangeType.Position:
                        {
                            // Parameters 0 and 1 give the two ends of the member centre line. Both
                            // transforms get the same points, local Y axis, shrink flag from the
                            // model filter and factor 1.0.
                            Point3D p1 = MemberCenterLineLocation(mMember, 0);
                            Point3D p2 = MemberCenterLineLocation(mMember, 1);

                            lineViewTransform.UpdateLineLocation(p1, p2,
                                SectionToMemberLocalY(mMember), false, ModelFilter.Filter.ShowLineSupportShrink, 1.0);

                            pictureViewTransform.UpdateLineLocation(p1, p2,
                                SectionToMemberLocalY(mMember), false, ModelFilter.Filter.ShowLineSupportShrink, 1.0);
                        }
                        break;
                    case ETGraphicChangeType.Shape:
                        // The cross-section is rebuilt only outside the line-view qualities and
                        // never during RefreshGeometry.
                        if (DrawingQuality != GraphicObjectLayer.DrawingQualityType.LINE_VIEW_QUALITY &&
                            DrawingQuality != GraphicObjectLayer.DrawingQualityType.TRANSPARENT_LINE_VIEW_QUALITY && !refreshing)
                            SetupCrossSection();
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the cross-section whatever the drawing quality, then lets the base update.
        /// </summary>
        public override void Update()
        {
            SetupCrossSection();
            base.Update();
        }

        private double LineSupportHeight
        {
            get
            {
                // Enumerable.Max throws when the project has no areas. For example, a maximum
                // thickness of 0.2 gives 30 + 0.2 = 30.2.
                var thickness = Management.VP.Controller.Project.Areas.Max(a => a.Mesh.Thickness);
                return lineSupportHeight + thickness;
            }
        }


        /// <summary>
        /// Returns an empty list when both buffers are empty; otherwise it returns one label at the
        /// centre-line midpoint. For example, ends (0,0,0) and (4,2,0) put the label at (2,1,0).
        /// The paragraph holds two lines when both buffers have text and one line otherwise.
        /// </summary>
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
                    text.Vector = mMember;

                    Point3D center1 = MemberCenterLineLocation(mMember, 0);
                    Point3D center2 = MemberCenterLineLocation(mMember, 1);

                    Point3D center = new Point3D((center1.X + center2.X) / 2.0, (center1.Y + center2.Y) / 2.0,
                        (center1.Z + center2.Z) / 2.0);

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

        /// <summary>
        /// Only the member name is added, and only when the model filter shows line support names.
        /// It goes through addToBuffers with a limit of 256 and a shared counter. With names
        /// hidden, both buffers stay empty and Text returns nothing.
        /// </summary>
        private void GetMemberPropertyBuffers(out string buf1, out string buf2)
        {
            buf1 = "";
            buf2 = "";

            int number_count = 1;

            var filt = ModelFilter.Filter;
            var res = ResultFilter.Filter;
			
			if(filt.ShowLineSupportName)
			{
				string labelText = mMember.Name;
				addToBuffers(ref buf1, ref buf2, 256, ref number_count, labelText);
			}
        }

        public override void UpdateSelection()
        {
            // Refreshes the position transforms before the base handles the selection change.
            SetTransformation(ETGraphicChangeType.Position);

            base.UpdateSelection();
        }

        public static IVector3D SectionToMemberLocalY(Member member)
        {
            // Uses the same calculation as LineStiffenerVisual, with the member's two nodes as the
            // ends.
            return LineStiffenerVisual.CalculateSectionToMemberLocalY(member, member.Node1, member.Node2);
        }

        public override string FlyOverText
        {
            get
            {
                // Three lines: the name, the length formatted with the large length unit and shown
                // with its unit, and the support type name.
                string str = "Line Support: " + dataObject.Name + "\n" +
                    "\n Length: " + Unit.show(ETUnit.LENGTH_LARGE_UNIT, mMember.Length, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT) +
                    "\n Support Type: " + mMember.LineSupportType.Name();
                return str;
            }
        }
    }
}
