/*
 * Draws a line-stiffener member in two modes. Line views reuse a shared unit-length line mesh that
 * a per-instance line transform places, while picture view builds a cross-section mesh from the
 * member's outline. The shared meshes, sizes and preference brushes are built from program
 * preferences on first use and rebuilt whenever preferences change. SetTransformation places both
 * transforms from the member's centre-line end points and section orientation, and RefreshGeometry
 * rebuilds line-view models while a flag stops a nested Shape change from rebuilding the cross
 * section. A lazily created local-axis display is attached to, detached from and deleted with the
 * line and picture visuals, and label and fly-over text are built from the member's properties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Graphics;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.UI.Utilities;
using IXRARIX.UI.Graphics;
using IXRARIX.Data.Materials;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Geometry;
using Ab3d.Cameras;
using System.Linq;

using Point3D = System.Windows.Media.Media3D.Point3D;
using Vector3D = System.Windows.Media.Media3D.Vector3D;
using DrawingQualityType = IXRARIX.UI.Graphics.GraphicObjectLayer.DrawingQualityType;

namespace IXRARIX.VisualPlate.Graphics
{
    public class LineStiffenerVisual : VPBaseVisual3D
    {
        #region Static Data Members
        /// <summary>
        /// Hides the base static. UpdateStaticObjects sets it from the member-thickness preference,
        /// and it becomes the thickness of the shared line meshes.
        /// </summary>
        new public static Int32 memberSize = 0;
        new public static Color memberColor;
        #endregion

        #region Data Members
        protected Vector3D extrudeVector;
        protected static SolidColorBrush mRigidLinkBrush = null;
        protected Member mMember = null;
        /// <summary>
        /// Shared by all instances. The Preferences getter rewrites its brushes for whichever
        /// member asks, and UpdateStaticObjects replaces it with an opacity of 0.7.
        /// </summary>
        new public static BaseVisual3D.PreferenceData memberPreferences =
            new BaseVisual3D.PreferenceData((Double)memberSize,
                                          Brushes.DimGray,
                                          new SolidColorBrush(memberColor),
                                          0.8);

        /// <summary>
        /// Unit line from (0,0,0) to (0,0,1), frozen and shared by every instance; each instance
        /// places it through its own lineViewTransform.
        /// </summary>
        protected static MeshGeometry3D MemberLine = null; // Original shape
        /// <summary>
        /// Same unit line, built at twice the memberSize thickness.
        /// </summary>
        protected static MeshGeometry3D RigidLine = null; // Original shape
        #endregion

        #region Constructors

        /// <summary>
        /// Cached local-axis display. It stays null until GetLocalAxes builds it and is set back to
        /// null whenever it is deleted, so the next call builds a fresh one.
        /// </summary>
        protected CoordinateAxisSystem mLocalAxis;
        /// <summary>
        /// True while RefreshGeometry runs, so a Shape change raised inside it does not rebuild the
        /// picture-view cross section.
        /// </summary>
        private bool refreshing;
        #endregion

        #region Methods
        new private static void OnPreferencesChange(Object sender, EventArgs args)
        {
            UpdateStaticObjects();
        }

        /// <summary>
        /// Hooks preference changes so the shared meshes and brushes follow later preference edits;
        /// the meshes themselves are first built lazily.
        /// </summary>
        static LineStiffenerVisual()
        {
            mRigidLinkBrush = null;
            BaseGraphics.PreferencesChangedEvent += OnPreferencesChange;
        }

        /// <summary>
        /// Rebuilds every shared static object from the current preferences. Each mesh is frozen
        /// after it is built, so many GeometryModel3D instances can share it and none can change it
        /// in place.
        /// </summary>
        new public static void UpdateStaticObjects()
        {
            memberSize = GraphicSizes.MemberThickness;
            memberColor = ColorUtility.ToMediaColor(ProgramColors.LineStiffenerColor.ColorValue);

            memberPreferences =
                new BaseVisual3D.PreferenceData((Double)memberSize,
                                              Brushes.DimGray,
                                              new SolidColorBrush(memberColor), 0.7);
            MemberLine = BaseVisual3D.Line(new System.Windows.Media.Media3D.Point3D(0, 0, 0),
                new System.Windows.Media.Media3D.Point3D(0, 0, 1),
                memberSize, 4, false, false);
            MemberLine.Positions.Freeze();
            MemberLine.TriangleIndices.Freeze();
            MemberLine.Freeze();

            RigidLine = BaseVisual3D.Line(new System.Windows.Media.Media3D.Point3D(0, 0, 0),
                new System.Windows.Media.Media3D.Point3D(0, 0, 1),
                memberSize * 2, 4, false, false);
            RigidLine.Positions.Freeze();
            RigidLine.TriangleIndices.Freeze();
            RigidLine.Freeze();
        }
       #endregion

        #region Constructors
        public LineStiffenerVisual(Member m, IXRARIX.UI.Graphics.BaseVisual3D.VisualObjectType type, GraphicObjectLayer myLayer)
            : base(m, type, myLayer)
        {
            mMember = m;
            Construct();
        }

        /// <summary>
        /// Builds the shared meshes on first use if no earlier call has built them.
        /// </summary>
        protected override void InitializeClass()
        {
            if (MemberLine == null)
            {
                UpdateStaticObjects();
            }
        }

        /// <summary>
        /// Line views combine pixel sizing, line stretching, a small selection expander and an
        /// offset; picture view uses shape-line placement plus an offset. SetTransformation
        /// positions both later.
        /// </summary>
        void Construct()
        {

            lineViewTransform = new VisualTransform(VisualTransform.ETTransformType.PIXEL_XY_TRANSFORM |
                                                    VisualTransform.ETTransformType.LINE_TRANSFORM |
                                                    VisualTransform.ETTransformType.SMALL_SELECTION_XY_EXPANDER |
                                                    VisualTransform.ETTransformType.OFFSET_TRANSFORM);
            pictureViewTransform = new VisualTransform(VisualTransform.ETTransformType.SHAPE_LINE_TRANSFORM |
                                                       VisualTransform.ETTransformType.OFFSET_TRANSFORM);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the shared preference data after matching its brushes to this member: picture
        /// view uses the member's material colour, other views the stiffener preference colour.
        /// Brushes are replaced only when the normal brush colour differs. For example, switching
        /// to picture view with a red material swaps in a red normal brush at opacity 0.7, replaces
        /// the material brush if its colour no longer matches, and makes the line brush the same
        /// object as the normal brush.
        /// </summary>
        protected override BaseVisual3D.PreferenceData Preferences
        {
            get
            {
                if ((MemberLine == null))
                {
                    UpdateStaticObjects();
                }
                if (mMember != null)
                {
                    Color c;
                    if (DrawingQuality == DrawingQualityType.PICTURE_VIEW_QUALITY)
                        c = ColorUtility.ToMediaColor(LineStiffener.Color);
                    else
                        c = memberColor;
                    if (memberPreferences.NormalBrush.Color != c)
                    {
                        memberPreferences.NormalBrush = new SolidColorBrush(c);
                        memberPreferences.NormalBrush.Opacity = 0.7;
                        if ((memberPreferences.MaterialBrush == null) || (memberPreferences.MaterialBrush.Color != ColorUtility.ToMediaColor(LineStiffener.Color)))
                        {
                            memberPreferences.MaterialBrush = new SolidColorBrush(ColorUtility.ToMediaColor(LineStiffener.Color));
                        }
                        memberPreferences.MaterialBrush.Opacity = 0.7;
                        memberPreferences.LineBrush = memberPreferences.NormalBrush;
                    }
                }
                return memberPreferences;
            }
        }

        /// <summary>
        /// Material of the wrapped member; reads mMember directly, so it needs a non-null member.
        /// </summary>
        IXRARIX.Data.Materials.Material LineStiffener
        {
            get
            {
                return mMember.Material;
            }
        }

        /// <summary>
        /// Rebuilds the picture-view model from the member's outline mesh with end caps. It
        /// replaces everything pictureViewVisuals held, local axes included, and then clears the
        /// pixel transformations.
        /// </summary>
        void SetupCrossSection()
        {
            if (pictureViewObject == null)
            {
                pictureViewObject = new GeometryModel3D();
            }
            MemberShapeController.ShapeOutlineData outlineData = MemberShapeController.GetOutlineInformation(mMember);
            pictureViewObject.Geometry = outlineData.MeshGeometryWithEnds;
            pictureViewObject.Material = Material;
            pictureViewObject.Transform = pictureViewTransform.Transform;
            pictureViewVisuals.Children.Clear();
            pictureViewVisuals.Children.Add(pictureViewObject);

            ClearPixelTransformations();
        }
        /// <summary>
        /// In line views each call creates a new model that reuses the shared MemberLine mesh with
        /// this instance's line transform; other qualities rely on the base refresh. Snap points
        /// are recomputed after the base refresh.
        /// </summary>
        protected override void RefreshGeometry()
        {
            refreshing = true;
            if ((DrawingQuality == DrawingQualityType.LINE_VIEW_QUALITY) ||
                (DrawingQuality == DrawingQualityType.TRANSPARENT_LINE_VIEW_QUALITY))
            {
                GeometryModel3D geoModel = new GeometryModel3D();
                SetMaterial(false);
                lineViewVisuals.Children.Clear();

                geoModel.Material = Material;
                geoModel.Geometry = MemberLine;
                geoModel.Transform = lineViewTransform.Transform;
                lineViewVisuals.Children.Add(geoModel);
                // Axes are attached only when the filter asks for them and this visual is
                // currently shown.
                if (ModelFilter.Filter.ShowLineStiffenerLocalAxes && CurrentlyVisible)
                {
                    lineViewVisuals.Children.Add(GetLocalAxes());
                }
            }
            base.RefreshGeometry();
            UpdateSnapPoints();
            refreshing = false;
        }

        /// <summary>
        /// The first call creates the axis display at the member midpoint from its local X and Y
        /// directions; later calls return Content of the same cached display.
        /// </summary>
        protected Model3D GetLocalAxes()
        {
            if (mLocalAxis != null)
            {
                return mLocalAxis.Content;
            }
            mLocalAxis = new CoordinateAxisSystem(this, mMember.MidPoint(), mMember.LocalX, mMember.LocalY, 
                                                    BaseGraphics.PixelSize, 
                                                    ColorUtility.ToMediaColor(ProgramColors.AxisXColorPreference.ColorValue),
                                                    ColorUtility.ToMediaColor(ProgramColors.AxisYColorPreference.ColorValue),
                                                    ColorUtility.ToMediaColor(ProgramColors.AxisZColorPreference.ColorValue),
                                                    GraphicSizes.LocalAxisLength,
                                                    GraphicSizes.LocalAxisThickness *1.5);
            return mLocalAxis.Content;
        }
        /// <summary>
        /// Recolours an existing axis display after the base material pass.
        /// </summary>
        protected override void AssignMaterials()
        {
            base.AssignMaterials();
            if (mLocalAxis != null)
            {
                mLocalAxis.UpdateColors();
            }
        }

        /// <summary>
        /// Attaches the axes to both the line and picture visuals, each at most once, when the
        /// filter enables them and the member is visible. In highlight view mode an unselected
        /// member counts as hidden. Otherwise the axes are removed.
        /// </summary>
        public void UpdateLocalAxes()
        {
            Boolean currentlyVisible = CurrentlyVisible;
            if (Filter.HighLightViewMode && !DataObject.IsSelected) currentlyVisible = false;
            if (ModelFilter.Filter.ShowLineStiffenerLocalAxes && currentlyVisible)
            {
                if (!lineViewVisuals.Children.Contains(GetLocalAxes()))
                {
                    lineViewVisuals.Children.Add(GetLocalAxes());
                }
                if (!pictureViewVisuals.Children.Contains(GetLocalAxes()))
                {
                    pictureViewVisuals.Children.Add(GetLocalAxes());
                }
            }
            else
            {
                RemoveLocalAxes();
            }
        }

        /// <summary>
        /// Detaches the axes from both visuals. The display is deleted and uncached only when the
        /// member is no longer visible, so a visible member keeps it for reattachment.
        /// </summary>
        public void RemoveLocalAxes()
        {
            // Checking mLocalAxis first keeps GetLocalAxes from building a new display only to
            // remove it.
            if (mLocalAxis != null && GetLocalAxes() != null)
            {
                if (lineViewVisuals.Children.Contains(GetLocalAxes()))
                {
                    lineViewVisuals.Children.Remove(GetLocalAxes());
                }
                if (pictureViewVisuals.Children.Contains(GetLocalAxes()))
                {
                    pictureViewVisuals.Children.Remove(GetLocalAxes());
                }
            }
            Boolean currentlyVisible = CurrentlyVisible;
            if (!currentlyVisible && mLocalAxis != null)
            {
                mLocalAxis.Delete();
                mLocalAxis = null;
            }
        }
        /// <summary>
        /// Order matters: the cross section is rebuilt first, which clears the picture visuals. The
        /// old axes are then detached and deleted, so the new ones take the member's current
        /// midpoint and directions, and they are re-added before the base update.
        /// </summary>
        public override void Update()
        {
            SetupCrossSection();
            RemoveLocalAxes();
            if (mLocalAxis != null)
                mLocalAxis.Delete();
            mLocalAxis = null;
            UpdateLocalAxes();
            base.Update();
        }

        public override void RemoveVisual()
        {
            RemoveLocalAxes();
            base.RemoveVisual();
        }

        /// <summary>
        /// Rebuilds the axis display when it is missing or any of its bounds sizes is NaN, then
        /// refreshes its labels for the given camera. If the filter or visibility stops
        /// UpdateLocalAxes from creating axes, no text is updated.
        /// </summary>
        public void UpdateLocalAxisText(TargetPositionCamera camera)
        {
            if (mLocalAxis == null || double.IsNaN(mLocalAxis.Content.Bounds.SizeX) || double.IsNaN(mLocalAxis.Content.Bounds.SizeY) || double.IsNaN(mLocalAxis.Content.Bounds.SizeZ))
            {
                RemoveLocalAxes();
                mLocalAxis = null;
                UpdateLocalAxes();
            }
            if (mLocalAxis != null)
                mLocalAxis.UpdateText(camera);
        }
        #region Drawing

        /// <summary>
        /// Freezes the current transform before the base update. Everything is handled by recursing
        /// into Shape and then Position, so the base method runs once for Everything and once for
        /// each part.
        /// </summary>
        protected override void SetTransformation(ETGraphicChangeType type=ETGraphicChangeType.Everything)
        {
            Transform.Freeze();
            base.SetTransformation(type);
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
                        // End points come from the offset centre line. Line views flatten Z to 0,
                        // while picture view raises both ends by the member's Z offset.
                        Point3D pt1 = MemberCenterLineLocation(mMember, 0);
                        Point3D pt2 = MemberCenterLineLocation(mMember, 1);
                        if (DrawingQuality == DrawingQualityType.PICTURE_VIEW_QUALITY)
                        {
                            pt1.Z += mMember.OffsetZ;
                            pt2.Z += mMember.OffsetZ;
                        }
                        // Both transforms get the same end points and section Y direction, with
                        // shrink taken from the filter and a factor of 1.0.
                        lineViewTransform.UpdateLineLocation(pt1, pt2, SectionToMemberLocalY(mMember), false, ModelFilter.Filter.ShowLineStiffenerShrink, 1.0);
                        pictureViewTransform.UpdateLineLocation(pt1, pt2, SectionToMemberLocalY(mMember), false, ModelFilter.Filter.ShowLineStiffenerShrink, 1.0);
                        break;
                    case ETGraphicChangeType.Shape:
                        // Skipped while RefreshGeometry runs and in any quality other than picture
                        // view.
                        if (DrawingQuality == DrawingQualityType.PICTURE_VIEW_QUALITY && !refreshing)
                            SetupCrossSection();
                        break;
                }
                
            }
        }

        #endregion

        #region Annotation
        public override List<IXRARIX.UI.Graphics.GraphicText> Text
        {
            get
            {
                String buf1, buf2;
                GetMemberPropertyBuffers(out buf1, out buf2);

                return MemberText(mMember, buf1, buf2);
            }
        }

        /// <summary>
        /// Collects each label part the model filter enables in a fixed order: name, section,
        /// material, length and weight. Each part goes to addToBuffers with a limit of 256 and a
        /// shared running label count that starts at 1.
        /// </summary>
        void GetMemberPropertyBuffers(out String buf1, out String buf2)
        {
            buf1 = "";
            buf2 = "";
            int labelcount = 1;

            ModelFilter mf = ModelFilter.Filter;
            ResultFilter rf = ResultFilter.Filter;

            // Member Name
            if (mf.ShowLineStiffenerName)
            {
                String name = mMember.Name;
                addToBuffers(ref buf1, ref buf2, 256, ref labelcount, name);
            }

            // Member size
            if (mf.ShowLineStiffenerShape)
            {
                String size = mMember.Section.SectionName;
                addToBuffers(ref buf1, ref buf2, 256, ref labelcount, size);
            }

            // Member Material
            if (mf.ShowLineStiffenerMaterial)
                addToBuffers(ref buf1, ref buf2, 256, ref labelcount, LineStiffener.ShortName);

            // Member Length
            if (mf.ShowLineStiffenerLength)
            {
                String memberlength = IXRARIX.Core.Units.Unit.show(IXRARIX.Core.Units.ETUnit.LENGTH_LARGE_UNIT, mMember.Length, IXRARIX.Core.Units.ETUnitFormat.NICE_UNIT, -1, IXRARIX.Core.Units.ETShowUnit.SHOW_UNIT);
                addToBuffers(ref buf1, ref buf2, 256, ref labelcount, memberlength);
            }

            // Weight
            if (mf.ShowLineStiffenerDetails)
            {
                String w = IXRARIX.Core.Units.Unit.show(IXRARIX.Core.Units.ETUnit.FORCE_UNIT, mMember.Weight, IXRARIX.Core.Units.ETUnitFormat.NICE_UNIT, -1, IXRARIX.Core.Units.ETShowUnit.SHOW_UNIT);
                addToBuffers(ref buf1, ref buf2, 256, ref labelcount, w);
            }

        }
        #endregion

        /// <summary>
        /// Places the transforms again before the base selection update.
        /// </summary>
        public override void UpdateSelection()
        {
            SetTransformation(ETGraphicChangeType.Position);
            base.UpdateSelection();
        }

        public static IVector3D SectionToMemberLocalY(Member member)
        {
            return CalculateSectionToMemberLocalY(member, member.Node1, member.Node2);
        }

        /// <summary>
        /// Shifts the member's Theta by π, builds the 3x3 member transformation matrix for p1 to p2
        /// and returns its second row. For example, a Theta of π gives an angle of 0.
        /// </summary>
        public static IVector3D CalculateSectionToMemberLocalY(Member member, IPoint3D p1, IPoint3D p2)
        {
            double theta = member.Theta - Math.PI;
            Double[,] matrix = new double[3, 3];
            IXRARIX.FEA.Model.Member.MemberTransformationMatrix(p1, p2, theta, matrix);
            return new IXRARIX.Core.Geometry.Vector3D(matrix[1, 0], matrix[1, 1], matrix[1, 2]);
        }

        /// <summary>
        /// Builds a multi-line fly-over text: the name, then section, material short name, weight
        /// in force units and length in large length units, each on its own line.
        /// </summary>
        public override string FlyOverText
        {
            get
            {
                String memberType = "Beam: " + dataObject.Name + "\n";
                String text = memberType;

                String section = mMember.Section.SectionName;
                text += " Type: " + section;
                text += "\n Material: " + LineStiffener.ShortName;
                text += "\n Weight: " + IXRARIX.Core.Units.Unit.show(IXRARIX.Core.Units.ETUnit.FORCE_UNIT, mMember.Weight, IXRARIX.Core.Units.ETUnitFormat.NICE_UNIT, -1, IXRARIX.Core.Units.ETShowUnit.SHOW_UNIT);
                text += "\n Length: " + IXRARIX.Core.Units.Unit.show(IXRARIX.Core.Units.ETUnit.LENGTH_LARGE_UNIT, mMember.Length, IXRARIX.Core.Units.ETUnitFormat.NICE_UNIT, -1, IXRARIX.Core.Units.ETShowUnit.SHOW_UNIT);

                return text;
            }
        }

        private double Gamma
        {
            get
            {
                return IXRARIX.VisualPlate.Management.VP.Controller.Project.Model.Material.Gamma;
            }
        }
    }
    #endregion
}
