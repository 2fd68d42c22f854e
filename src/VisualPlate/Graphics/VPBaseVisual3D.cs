/*
 * Base for VisualPlate 3D visuals. It copies program colour and size preferences into the shared
 * base statics, picks the model or result filter by object type, and decides visibility from that
 * filter, the layer and the active view mode. It also supplies load-arrow counts, material
 * assignment across model trees, and snap points for members and areas. Member helpers turn a
 * member's offset centre line into media points, flattening Z in line views, and build the
 * two-line member labels that derived visuals such as LineStiffenerVisual fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Utility;

using IXRARIX.Data.Materials;

using IXRARIX.UI.Filters;
using IXRARIX.UI.Graphics;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Graphics.Layers.Results;
using IXRARIX.VisualPlate.Filters;

using Point3D = System.Windows.Media.Media3D.Point3D;
using Vector3D = System.Windows.Media.Media3D.Vector3D;
using DrawingQualityType = IXRARIX.UI.Graphics.GraphicObjectLayer.DrawingQualityType;

namespace IXRARIX.VisualPlate.Graphics
{
    public abstract class VPBaseVisual3D : IXRARIX.UI.Graphics.BaseVisual3D
    {
        #region Class Members
        protected Vector3D modelOffset;

        /// <summary>
        /// Copies the selection, highlight and adorner colours plus the adorner and load-arrow
        /// pixel sizes into the base static fields, then rebuilds the shared static objects; the
        /// static constructor runs it once.
        /// </summary>
        static void UpdatePreferenceSizes()
        {
            IXRARIX.UI.Graphics.BaseVisual3D.selectedMaterialColor = ColorUtility.ToMediaColor(ProgramColors.SelectedMaterialColorPreference.ColorValue);
            IXRARIX.UI.Graphics.BaseVisual3D.highlightedColor = ColorUtility.ToMediaColor(ProgramColors.HighlightedColorPreference.ColorValue);
            IXRARIX.UI.Graphics.BaseVisual3D.adornerColor = ColorUtility.ToMediaColor(ProgramColors.AdornerColorPreference.ColorValue);
            IXRARIX.UI.Graphics.BaseVisual3D.AdornerPixelSize = GraphicSizes.AdornerSize;
            IXRARIX.UI.Graphics.BaseVisual3D.loadArrowPixelLength = GraphicSizes.LoadArrowLength;
            IXRARIX.UI.Graphics.BaseVisual3D.loadArrowPixelLineThickness = GraphicSizes.LoadArrowThickness;

            UpdateStaticObjects();
        }

        #region Static Methods
        static VPBaseVisual3D()
        {
            UpdatePreferenceSizes();
        }
        #endregion
        #endregion

        #region Constructor
        public VPBaseVisual3D(IXRARIX.Data.BaseData o, IXRARIX.UI.Graphics.BaseVisual3D.VisualObjectType type, IXRARIX.UI.Graphics.GraphicObjectLayer layer)
            : base(o, type, layer) { }

        #endregion
        #region Properties and Methods
        /// <summary>
        /// Only a visual whose layer sits under a ResultLayers parent gets an amplification factor;
        /// any other layer, or no layer, yields 0.
        /// </summary>
        protected override double DisplacementAmplificationFactor
        {
            get
            {
                if (myLayer != null && myLayer.Parent != null)
                {
                    if (myLayer.Parent is ResultLayers)
                    {
                        return ((ResultLayers)myLayer.Parent).DisplacementAmplificationFactor;
                    }
                }
                return 0.0;
            }
        }

        /// <summary>
        /// Heavy service cases, with more than 100 member and area loads together, start from 2
        /// arrows; others start from maximumLoadArrowCount. If arrows would sit closer than one
        /// arrow length, the count becomes loadLength / loadArrowLength rounded. The result is
        /// never below 3. For example, length 10, arrow length 4 and maximum 5 give 10/5 = 2 &lt;
        /// 4, so (int)(2.5 + 0.5) = 3, and a heavy case always ends at 3.
        /// </summary>
        public override Int32 loadArrowCount(Double loadLength, Double loadArrowLength)
        {
            Int32 count;
            if (ModelFilter.Filter.VisibleServiceCase != null && (ModelFilter.Filter.VisibleServiceCase.MemberLoads.Count() + ModelFilter.Filter.VisibleServiceCase.AreaLoads.Count() > 100))
                count = 2;
            else
                count = maximumLoadArrowCount;

            if ((loadLength / count) < loadArrowLength)
                count = (Int32)(loadLength / loadArrowLength + 0.5);

            return Math.Max(3, count);
        }

        /// <summary>
        /// Returns true only for a ColumnLineVisual whose HandleHighlight accepted the material.
        /// Otherwise a column line stores mat as its material when setMaterial is true, and other
        /// visuals return false without change.
        /// </summary>
        Boolean HandleColumnLineHighlight(DiffuseMaterial mat, bool setMaterial)
        {
            if (!(this is ColumnLineVisual))
                return false;
            if (((ColumnLineVisual)this).HandleHighlight(mat))
                return true;
            if (setMaterial == true)
                myMaterial = mat;
            return false;
        }

        /// <summary>
        /// Object types other than model and result fail a debug assertion and fall back to the
        /// model filter.
        /// </summary>
        public override IXRARIX.UI.Filters.IBaseFilter Filter
        {
            get
            {
                switch (ObjectType)
                {
                    case VisualObjectType.MODEL_OBJECT: return ModelFilter.Filter;
                    case VisualObjectType.RESULT_OBJECT: return ResultFilter.Filter;
                    default:
                        Debugging.AssertCondition(false, "Fitler");
                        return ModelFilter.Filter;
                }
            }
        }

        /// <summary>
        /// Uses the line brush from Preferences, which a derived visual may refresh inside its
        /// getter.
        /// </summary>
        protected override System.Windows.Media.Brush DrawingBrush
        {
            get { return Preferences.LineBrush; }
        }

        /// <summary>
        /// Needs both filter and layer visibility, then matches the object type to the active view.
        /// A model load shows only when it belongs to the visible service case. A Result shows only
        /// when an open project maps it to the visible result case, while result objects that are
        /// not Result always show in results view. Other types are hidden.
        /// </summary>
        public override bool CurrentlyVisible
        {
            get
            {
                if (FilterVisible && IsLayerVisible(myLayer))
                {
                    switch (ObjectType)
                    {
                        case VisualObjectType.MODEL_OBJECT:
                            if (ActiveViewType == GraphicMode.Model)
                            {
                                Load l = this.dataObject as Load;
                                return ((l == null) || (l.Parent == ModelFilter.Filter.VisibleServiceCase));
                            }
                            return false;
                        case VisualObjectType.RESULT_OBJECT:
                            if (ActiveViewType == GraphicMode.Results)
                            {
                                Result r = this.dataObject as Result;
                                if (r != null)
                                {
                                    ResultCase rc = VP.Controller.IsProjectOpen ? VP.Controller.Project.FindCase(r) : null;
                                    return (rc != null) && (rc == ResultFilter.Filter.VisibleResultCase);
                                }
                                return true;
                            }
                            return false;
                        case VisualObjectType.DESIGN_OBJECT:
                            return ActiveViewType == GraphicMode.Design;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Types other than model and result are never hidden by a filter.
        /// </summary>
        public override Boolean FilterVisible
        {
            get
            {
                switch (ObjectType)
                {
                    case VisualObjectType.MODEL_OBJECT:
                        return ModelFilter.Filter.Visible(dataObject);
                    case VisualObjectType.RESULT_OBJECT:
                        return ResultFilter.Filter.Visible(dataObject);
                    default:
                        return true;

                }
            }
        }



        /// <summary>
        /// Walks groups recursively. A geometry model gets myMaterial only if its material is null
        /// or frozen, the model itself is not frozen, the material differs and this visual is not a
        /// PlateVisual; an existing unfrozen material is left in place.
        /// </summary>
        protected override void AssignMaterial(Model3D m3)
        {
            if (m3 is Model3DGroup)
            {
                foreach (Model3D m in (m3 as Model3DGroup).Children)
                    this.AssignMaterial(m);
            }
            else if (m3 is GeometryModel3D)
            {
                GeometryModel3D gm = (m3 as GeometryModel3D);
                if ((gm.Material == null) || (gm.Material.IsFrozen))
                {
                    if (!gm.IsFrozen && (gm.Material != myMaterial) && !(this is PlateVisual))
                        gm.Material = myMaterial;
                }
            }
        }

        public override bool DrawLoadsAway
        {
            get { return true; }
        }

        protected override bool HaveSnapPoints
        {
            get
            {
                return (dataObject is Member) || (dataObject is Plate) || (dataObject is Area);
            }
        }

        public override GraphicQuality ModelDrawingQuality
        {
            get { return ModelFilter.Filter.DrawingQuality; }
        }

        /// <summary>
        /// Needs the application's main window to be a MainWindow; the conversion is passed to its
        /// graphic controller.
        /// </summary>
        protected override Point GetTextCanvasPoint(Point3D pt)
        {
            return (Application.Current.MainWindow as MainWindow).TabbedWindowFrame.GraphicController.GetTextCanvasPoint(pt);
        }

        public override GraphicMode ActiveViewType
        {
            get { return IXRARIX.UI.Graphics.BaseGraphics.ActiveViewType; }
        }

        /// <summary>
        /// Fails an assertion; result visuals are expected to override it.
        /// </summary>
        public virtual void UpdateResult(Result r)
        {
            Debugging.AssertCondition(false, "Derived classes need to implement");
        }

        /// <summary>
        /// Transparent views get no snap points. CreateSnapPoints(null) runs first for any Member,
        /// Plate or Area. Line stiffeners and line supports then snap at both centre-line ends, and
        /// areas at their outer boundary corners, each only when its filter setting is positive;
        /// that setting is passed along with the points.
        /// </summary>
        public override void UpdateSnapPoints()
        {
            if ((DrawingQuality == DrawingQualityType.TRANSPARENT_LINE_VIEW_QUALITY) || (DrawingQuality == DrawingQualityType.TRANSPARENT_PICTURE_VIEW_QUALITY))
                return;
            List<Point3D> listPoints = new List<Point3D>();
            if (HaveSnapPoints)
                CreateSnapPoints(null);
            if (dataObject is Member)
            {
                Member m = (Member)dataObject;

                if (((m.Source == MemberSource.LineStiffener) && (ModelFilter.Filter.LineStiffenerSnapPoints > 0.0)))
                {
                    listPoints.Add(MemberCenterLineLocation(m, 0));
                    listPoints.Add(MemberCenterLineLocation(m, 1));
                    CreateSnapPoints(listPoints, ModelFilter.Filter.LineStiffenerSnapPoints);
                }
                else if ((m.Source == MemberSource.LineSupport) && (ModelFilter.Filter.LineSupportSnapPoints > 0.0))
                {
                    listPoints.Add(MemberCenterLineLocation(m, 0));
                    listPoints.Add(MemberCenterLineLocation(m, 1));

                    CreateSnapPoints(listPoints, ModelFilter.Filter.LineSupportSnapPoints);
                }
            }
            else if (dataObject is Area)
            {
                if (ModelFilter.Filter.AreaSnapPoints > 0)
                {
                    foreach (IPoint3D point in ((Area)dataObject).OutsideBoundary.CornerPoints.ToList())
                    {
                        Point3D point3D = new Point3D(point.X, point.Y, point.Z);
                        listPoints.Add(point3D);
                    }
                    CreateSnapPoints(listPoints, ModelFilter.Filter.AreaSnapPoints);
                }
            }
        }

        /// <summary>
        /// Reads the member's offset centre-line end (0 or 1). In line views Z is forced to 0, so
        /// (2, 3, 0.5) becomes (2, 3, 0), and line-view snap points and labels lie in the Z = 0
        /// plane.
        /// </summary>
        protected Point3D MemberCenterLineLocation(Member m, int zeroBasedNode)
        {
            IXRARIX.Core.Geometry.Point3D pt = m.OffsetCenterLineLocation(zeroBasedNode);
            if ((DrawingQuality == IXRARIX.UI.Graphics.GraphicObjectLayer.DrawingQualityType.LINE_VIEW_QUALITY) || (DrawingQuality == IXRARIX.UI.Graphics.GraphicObjectLayer.DrawingQualityType.TRANSPARENT_LINE_VIEW_QUALITY))
                pt.Z = 0.0;
            return GeometryUtility.ToMediaPoint3D(pt);
        }

        /// <summary>
        /// Builds the same end points as a core Line3D, so labels follow the flattened line in line
        /// views.
        /// </summary>
        protected Line3D MemberCenterLine(Member m)
        {
            Func<Int32, IPoint3D> ph = (zeroBasedNode) => GeometryUtility.ToIXRARIXPoint3D(MemberCenterLineLocation(m, zeroBasedNode));
            return new Line3D(ph(0), ph(1));
        }

        /// <summary>
        /// Returns an empty list when both buffers are empty. Otherwise it returns one label whose
        /// paragraph holds only the non-empty buffers in order; an empty buf1 and a buf2 of "W"
        /// give one line, "W". Line spacing is twice the preference pixel size times the global
        /// pixel size.
        /// </summary>
        protected List<IXRARIX.UI.Graphics.GraphicText> MemberText(Member member, string buf1, string buf2)
        {
            List<IXRARIX.UI.Graphics.GraphicText> textList = new List<IXRARIX.UI.Graphics.GraphicText>();
            if ((buf1.Length > 0) || (buf2.Length > 0))
            {
                MemberText mt = new MemberText(MemberCenterLine(member));
                mt.LineSpacing = Preferences.PixelSize * IXRARIX.UI.Graphics.BaseGraphics.PixelSize * 2.0;
                mt.Vector = member;
                if ((buf1.Length > 0) && (buf2.Length > 0))
                {
                    mt.Paragraph = new String[2] { buf1, buf2 };
                    textList.Add(mt);
                }
                else if (buf1.Length > 0)
                {
                    mt.Paragraph = new String[1] { buf1 };
                    textList.Add(mt);
                }
                else if (buf2.Length > 0)
                {
                    mt.Paragraph = new String[1] { buf2 };
                    textList.Add(mt);
                }
            }
            return textList;
        }
        #endregion

    }
}
