using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Units;
using IXRARIX.Data;
using IXRARIX.UI.Filters;
using DrawingQualityType = IXRARIX.UI.Graphics.GraphicObjectLayer.DrawingQualityType;

namespace IXRARIX.UI.Graphics
{
    /// <summary>
    /// Draws one project object in a 3D view. A visual keeps two model groups: the line view
    /// (members as thin lines of constant pixel width) and the picture view (true shapes); the
    /// drawing quality picks which one is its content. Subclasses build the groups (RefreshGeometry)
    /// and place them (SetTransformation); the base colours them from the visual's preferences, by
    /// the object's selection, and hides the visual when its filter or layer hides the object.
    /// The visual adds itself to its layer and draws itself once it is constructed.
    /// </summary>
    public abstract class BaseVisual3D : ModelVisual3D
    {
        public enum VisualObjectType { MODEL_OBJECT, RESULT_OBJECT, DESIGN_OBJECT }

        public enum ETGraphicChangeType { Everything, Position, Shape }

        public enum CurrentMaterialState { UnAssigned, Normal, Selected }

        /// <summary>
        /// The sizes and brushes a kind of visual is drawn with: the width in pixels, the brush of
        /// its lines, its normal colour, the colour of its material in the picture view, and the
        /// colours when selected or highlighted.
        /// </summary>
        public class PreferenceData
        {
            public double PixelSize { get; set; }
            public SolidColorBrush LineBrush { get; set; }
            public SolidColorBrush NormalBrush { get; set; }
            public SolidColorBrush MaterialBrush { get; set; }
            public SolidColorBrush SelectedBrush { get; set; }
            public SolidColorBrush HighlightedBrush { get; set; }

            public PreferenceData(double pixelSize, SolidColorBrush lineBrush, SolidColorBrush normalBrush, SolidColorBrush selectedBrush, SolidColorBrush highlightedBrush)
            {
                PixelSize = pixelSize;
                LineBrush = lineBrush;
                NormalBrush = normalBrush;
                SelectedBrush = selectedBrush;
                HighlightedBrush = highlightedBrush;
            }

            public PreferenceData(double pixelSize, SolidColorBrush lineBrush, SolidColorBrush normalBrush)
                : this(pixelSize, lineBrush, normalBrush, new SolidColorBrush(selectedMaterialColor), new SolidColorBrush(highlightedColor))
            {
            }

            public PreferenceData(double pixelSize, SolidColorBrush lineBrush, SolidColorBrush normalBrush, double opacity)
                : this(pixelSize, lineBrush, normalBrush, new SolidColorBrush(selectedMaterialColor), new SolidColorBrush(highlightedColor))
            {
                NormalBrush = new SolidColorBrush(normalBrush.Color) { Opacity = opacity };
            }

            /// <summary>
            /// With a material brush of its own opacity, for the picture view.
            /// </summary>
            public PreferenceData(double pixelSize, SolidColorBrush lineBrush, SolidColorBrush normalBrush, double opacity, SolidColorBrush materialBrush, double materialOpacity)
                : this(pixelSize, lineBrush, normalBrush, opacity)
            {
                MaterialBrush = new SolidColorBrush(materialBrush.Color) { Opacity = materialOpacity };
            }
        }

        //--------------------------------------------------------------------------
        // Shared sizes and colours, which the program sets from its preferences

        public static Color selectedMaterialColor = Colors.Red;
        public static Color highlightedColor = Colors.Orange;
        public static Color adornerColor = Colors.Blue;
        public static double AdornerPixelSize = 6;
        public static double loadArrowPixelLength = 30;
        public static double loadArrowPixelLineThickness = 2;

        /// <summary>
        /// A line of width 1 and four sides from (0,0,0) to (0,0,1): its first half of positions
        /// lie at the start, the second half at the end.
        /// </summary>
        public static MeshGeometry3D UnitLine { get; private set; }

        static BaseVisual3D()
        {
            UpdateStaticObjects();
        }

        /// <summary>
        /// Builds the shared meshes again.
        /// </summary>
        public static void UpdateStaticObjects()
        {
            var unitLine = Line(new Point3D(0, 0, 0), new Point3D(0, 0, 1), 1, 4, false);
            unitLine.Freeze();
            UnitLine = unitLine;
        }

        /// <summary>
        /// Makes the shared meshes of a kind of visual before its first visual is drawn.
        /// </summary>
        public static void CreateVisualGeometry(VisualObjectType type)
        {
            UpdateStaticObjects();
        }

        //--------------------------------------------------------------------------
        protected BaseData dataObject;
        protected GraphicObjectLayer myLayer;
        protected DiffuseMaterial myMaterial;
        protected Model3DGroup lineViewVisuals = new Model3DGroup();
        protected Model3DGroup pictureViewVisuals = new Model3DGroup();
        protected VisualTransform lineViewTransform;
        protected VisualTransform pictureViewTransform;
        protected GeometryModel3D pictureViewObject;
        protected List<VisualTransform> additionalVisualTransforms = new List<VisualTransform>();
        protected CurrentMaterialState materialState = CurrentMaterialState.UnAssigned;
        protected Brush mGradientBrush;
        protected int maximumLoadArrowCount = 10;

        private readonly Model3DGroup mSnapPoints = new Model3DGroup();
        private readonly List<ScaleTransform3D> mPixelTransforms = new List<ScaleTransform3D>();
        private readonly VisualObjectType mObjectType;

        //--------------------------------------------------------------------------
        protected BaseVisual3D(BaseData o, VisualObjectType type, GraphicObjectLayer layer)
        {
            dataObject = o;
            mObjectType = type;
            myLayer = layer;
            InitializeClass();
            layer?.Children.Add(this);
            Dispatcher.BeginInvoke(new Action(Update), DispatcherPriority.Background);
        }

        /// <summary>
        /// Builds what all visuals of the subclass share, once.
        /// </summary>
        protected virtual void InitializeClass()
        {
        }

        //--------------------------------------------------------------------------
        public BaseData DataObject => dataObject;

        public VisualObjectType ObjectType => mObjectType;

        /// <summary>
        /// The transform that places the content now shown.
        /// </summary>
        public VisualTransform CurrentTransform => IsLineView ? lineViewTransform : pictureViewTransform;

        public DiffuseMaterial Material => myMaterial;

        /// <summary>
        /// The layer's own quality, else the filter's choice of line or picture view.
        /// </summary>
        public DrawingQualityType DrawingQuality
        {
            get
            {
                DrawingQualityType layerQuality = myLayer?.DrawingQuality ?? DrawingQualityType.NORMAL_QUALITY;
                if (layerQuality != DrawingQualityType.NORMAL_QUALITY)
                    return layerQuality;
                return ModelDrawingQuality == GraphicQuality.PICTURE_VIEW ? DrawingQualityType.PICTURE_VIEW_QUALITY : DrawingQualityType.LINE_VIEW_QUALITY;
            }
        }

        private bool IsLineView => DrawingQuality == DrawingQualityType.LINE_VIEW_QUALITY || DrawingQuality == DrawingQualityType.TRANSPARENT_LINE_VIEW_QUALITY;

        private bool IsTransparent => DrawingQuality == DrawingQualityType.TRANSPARENT_LINE_VIEW_QUALITY || DrawingQuality == DrawingQualityType.TRANSPARENT_PICTURE_VIEW_QUALITY;

        //--------------------------------------------------------------------------
        // What subclasses tell of themselves

        protected abstract PreferenceData Preferences { get; }

        public abstract IBaseFilter Filter { get; }

        public virtual GraphicMode ActiveViewType => BaseGraphics.ActiveViewType;

        public virtual GraphicQuality ModelDrawingQuality => GraphicQuality.LINE_VIEW;

        /// <summary>
        /// The filter shows the object.
        /// </summary>
        public virtual bool FilterVisible => Filter == null || Filter.Visible(dataObject);

        /// <summary>
        /// The object is shown in the view now.
        /// </summary>
        public virtual bool CurrentlyVisible => FilterVisible && IsLayerVisible(myLayer);

        /// <summary>
        /// How far the result views amplify displacements; 0 draws the undisplaced shape.
        /// </summary>
        protected virtual double DisplacementAmplificationFactor => 0.0;

        protected virtual Brush DrawingBrush => Preferences.NormalBrush;

        public virtual bool DrawLoadsAway => false;

        protected virtual bool HaveSnapPoints => false;

        public virtual List<GraphicText> Text => new List<GraphicText>();

        public virtual string FlyOverText => dataObject?.Name ?? string.Empty;

        /// <summary>
        /// Where a point of the model shows on the text canvas of the view.
        /// </summary>
        protected virtual Point GetTextCanvasPoint(Point3D pt) => new Point(pt.X, pt.Y);

        /// <summary>
        /// How many arrows draw a distributed load of this length: as many as fit at one arrow
        /// length apart, from 2 up to maximumLoadArrowCount.
        /// </summary>
        public virtual int loadArrowCount(double loadLength, double loadArrowLength)
        {
            if (loadArrowLength <= 0.0)
                return maximumLoadArrowCount;
            return Math.Max(2, Math.Min(maximumLoadArrowCount, (int)(loadLength / loadArrowLength) + 1));
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// True when the layer and its parents are shown.
        /// </summary>
        protected static bool IsLayerVisible(GraphicObjectLayer layer) => layer == null || layer.Visible;

        //--------------------------------------------------------------------------
        // Drawing

        /// <summary>
        /// Draws the visual again from its object, or hides it when its object is not shown.
        /// </summary>
        public virtual void Update()
        {
            if (!CurrentlyVisible)
            {
                Content = null;
                return;
            }
            SetTransformation(ETGraphicChangeType.Everything);
            RefreshGeometry();
            UpdateSelection();
        }

        /// <summary>
        /// Shows the group of the drawing quality, with the visual's material and snap points.
        /// </summary>
        protected virtual void RefreshGeometry()
        {
            foreach (ScaleTransform3D scale in mPixelTransforms)
                scale.ScaleX = scale.ScaleY = scale.ScaleZ = BaseGraphics.PixelSize;
            foreach (VisualTransform transform in new[] { lineViewTransform, pictureViewTransform }.Concat(additionalVisualTransforms).Where(t => t != null))
                transform.UpdatePixelSize();
            SetMaterial(true);
            var content = new Model3DGroup();
            content.Children.Add(IsLineView ? lineViewVisuals : pictureViewVisuals);
            content.Children.Add(mSnapPoints);
            Content = content;
        }

        /// <summary>
        /// Places the groups after the object moved (Position) or changed its shape (Shape).
        /// </summary>
        protected virtual void SetTransformation(ETGraphicChangeType type = ETGraphicChangeType.Everything)
        {
        }

        /// <summary>
        /// Shows the object's selection.
        /// </summary>
        public virtual void UpdateSelection()
        {
            bool selected = dataObject != null && dataObject.IsSelected;
            foreach (VisualTransform transform in new[] { lineViewTransform, pictureViewTransform }.Concat(additionalVisualTransforms).Where(t => t != null).Distinct())
                transform.UpdateSelection(selected);
            SetMaterial(true);
        }

        public virtual void UpdateSnapPoints()
        {
        }

        /// <summary>
        /// Takes the visual out of its layer.
        /// </summary>
        public virtual void RemoveVisual()
        {
            Content = null;
            if (myLayer != null && myLayer.Children.Contains(this))
                myLayer.Children.Remove(this);
        }

        //--------------------------------------------------------------------------
        // Materials

        /// <summary>
        /// Makes the material of the object's state (selected or not) and, when assign is true,
        /// gives it to the visual's models.
        /// </summary>
        public void SetMaterial(bool assign)
        {
            bool selected = dataObject != null && dataObject.IsSelected;
            PreferenceData preferences = Preferences;
            Brush brush = selected ? preferences.SelectedBrush
                : mGradientBrush ?? (!IsLineView && preferences.MaterialBrush != null ? preferences.MaterialBrush : DrawingBrush);
            if (IsTransparent && brush != null)
            {
                brush = brush.Clone();
                brush.Opacity = Math.Min(brush.Opacity, 0.3);
            }
            CurrentMaterialState state = selected ? CurrentMaterialState.Selected : CurrentMaterialState.Normal;
            if (myMaterial == null || materialState != state || myMaterial.Brush != brush)
            {
                myMaterial = new DiffuseMaterial(brush);
                materialState = state;
            }
            if (assign)
                AssignMaterials();
        }

        /// <summary>
        /// Gives the visual's material to every model it shows.
        /// </summary>
        protected virtual void AssignMaterials()
        {
            AssignMaterial(lineViewVisuals);
            AssignMaterial(pictureViewVisuals);
        }

        protected virtual void AssignMaterial(Model3D model)
        {
            if (model is Model3DGroup group)
            {
                foreach (Model3D child in group.Children)
                    AssignMaterial(child);
            }
            else if (model is GeometryModel3D geometry && !geometry.IsFrozen)
                geometry.Material = myMaterial;
        }

        /// <summary>
        /// Colours the visual with this brush (e.g. a result's colour gradient) in place of its
        /// normal colour; null gives the normal colour back.
        /// </summary>
        public void ReplaceNormalBrush(Brush brush)
        {
            mGradientBrush = brush;
            SetMaterial(true);
        }

        //--------------------------------------------------------------------------
        // Pixel-sized parts

        /// <summary>
        /// Forgets the scales that keep parts of the visual a constant number of pixels on screen,
        /// before those parts are built again.
        /// </summary>
        protected void ClearPixelTransformations()
        {
            mPixelTransforms.Clear();
        }

        /// <summary>
        /// A model that keeps the mesh, placed at the point, a constant number of pixels on screen.
        /// </summary>
        private GeometryModel3D PixelSized(MeshGeometry3D mesh, Point3D at, Material material)
        {
            var scale = new ScaleTransform3D(BaseGraphics.PixelSize, BaseGraphics.PixelSize, BaseGraphics.PixelSize);
            mPixelTransforms.Add(scale);
            var transform = new Transform3DGroup();
            transform.Children.Add(scale);
            transform.Children.Add(new TranslateTransform3D(at.X, at.Y, at.Z));
            return new GeometryModel3D(mesh, material) { BackMaterial = material, Transform = transform };
        }

        /// <summary>
        /// Replaces the snap points by small boxes at these points, size pixels wide; null or an
        /// empty list only removes them.
        /// </summary>
        protected void CreateSnapPoints(List<Point3D> points, double size = 0.0)
        {
            mSnapPoints.Children.Clear();
            if (points == null || points.Count == 0)
                return;
            double width = size > 0.0 ? size : AdornerPixelSize;
            var mesh = new Ab3d.Meshes.BoxMesh3D(new Point3D(), new Size3D(width, width, width), 1, 1, 1).Geometry;
            var material = new DiffuseMaterial(new SolidColorBrush(adornerColor));
            foreach (Point3D point in points)
                mSnapPoints.Children.Add(PixelSized(mesh, point, material));
        }

        //--------------------------------------------------------------------------
        // Labels

        /// <summary>
        /// Adds a text to the first of two label lines while it has room for maxLength characters,
        /// then to the second; the texts of a line are separated by commas. count numbers the texts.
        /// </summary>
        protected static void addToBuffers(ref string buf1, ref string buf2, int maxLength, ref int count, string text)
        {
            if (string.IsNullOrEmpty(text))
                return;
            if (buf1.Length + text.Length + 2 <= maxLength && buf2.Length == 0)
                buf1 = buf1.Length == 0 ? text : buf1 + ", " + text;
            else
                buf2 = buf2.Length == 0 ? text : buf2 + ", " + text;
            ++count;
        }

        /// <summary>
        /// The global axis of a degree of freedom, turned back for a negative value.
        /// </summary>
        protected static Vector3D GetVector(GlobalDOF dof, double value)
        {
            Vector3D axis = dof == GlobalDOF.DX || dof == GlobalDOF.RX ? new Vector3D(1, 0, 0)
                : dof == GlobalDOF.DY || dof == GlobalDOF.RY ? new Vector3D(0, 1, 0)
                : new Vector3D(0, 0, 1);
            return value < 0 ? -axis : axis;
        }

        /// <summary>
        /// The label of a force arrow, "name = value": at the arrow's tail, arrowPixelLength pixels
        /// along the direction from the location, or at its head (the location) when atHead.
        /// </summary>
        protected GraphicText GetArrowText(Vector3D direction, Point3D location, double arrowPixelLength, double value, string name, ETUnit unit, bool atHead)
        {
            direction.Normalize();
            return new GraphicText
            {
                Paragraph = new[] { name + " = " + Unit.show(unit, value, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT) },
                Vector = new IXRARIX.Core.Geometry.Vector3D(direction.X, direction.Y, direction.Z),
                Location3D = atHead ? location : location + direction * arrowPixelLength * BaseGraphics.PixelSize,
                LineSpacing = BaseGraphics.SingleCharacterHeight * BaseGraphics.PixelSize,
            };
        }

        /// <summary>
        /// The label of a moment's arc arrow about the degree of freedom's axis, "name = value",
        /// beside the arc.
        /// </summary>
        protected GraphicText GetArcText(GlobalDOF dof, Point3D location, double arrowPixelLength, double value, string name, ETUnit unit)
        {
            Vector3D axis = GetVector(dof, 1.0), side = Vector3D.CrossProduct(axis, new Vector3D(0, 0, 1));
            if (side.Length < 1e-9)
                side = new Vector3D(1, 0, 0);
            side.Normalize();
            return GetArrowText(side, location, arrowPixelLength, value, name, unit, false);
        }

        //--------------------------------------------------------------------------
        // Loads

        /// <summary>
        /// Draws a uniform load from p1 to p2 into the group: a row of arrows (arcs about the
        /// direction for a moment) loadArrowPixelLength pixels long, pointing along the direction
        /// (against it when negative), with their tails joined by a line when drawLine is true. The
        /// arrows start from the line (away from the member when drawnAway), scaled by
        /// magnitudeScale; material null takes the visual's own.
        /// </summary>
        protected void CreateUniformLineLoad(Point3D p1, Point3D p2, bool drawLine, bool negative, Vector3D direction, ref Model3DGroup group,
                                             double magnitudeScale, bool isMoment, Material material, bool drawnAway)
        {
            material = material ?? myMaterial ?? new DiffuseMaterial(Preferences.NormalBrush);
            direction.Normalize();
            double arrowLength = loadArrowPixelLength * magnitudeScale;
            double modelArrowLength = arrowLength * BaseGraphics.PixelSize;
            Vector3D span = p2 - p1;
            int count = Math.Max(1, loadArrowCount(span.Length, modelArrowLength));
            MeshGeometry3D arrow = isMoment ? ArcArrow(direction, arrowLength, loadArrowPixelLineThickness, negative)
                                            : Arrow(direction, arrowLength, loadArrowPixelLineThickness, negative);
            // A force arrow's tail is at its origin, a negative one's tip; the arrow is moved so
            // that its tip (drawn away) or its tail touches the member.
            Vector3D back = -direction * modelArrowLength;
            Vector3D offset = isMoment || drawnAway == negative ? new Vector3D() : back;
            for (int i = 0; i < count; ++i)
                group.Children.Add(PixelSized(arrow, p1 + span * (count == 1 ? 0.5 : (double)i / (count - 1)) + offset, material));
            if (drawLine && !isMoment)
            {
                Vector3D tail = negative ? offset - back : offset;
                group.Children.Add(new GeometryModel3D(Line(p1 + tail, p2 + tail, loadArrowPixelLineThickness * BaseGraphics.PixelSize, 4, false), material));
            }
        }

        //--------------------------------------------------------------------------
        // Mesh factories

        /// <summary>
        /// A prism of the given number of sides round the line from p1 to p2, size wide; the
        /// positions of the start come first, then those of the end. Ends are closed when capEnds is
        /// true; smooth shares the side positions between faces.
        /// </summary>
        public static MeshGeometry3D Line(Point3D p1, Point3D p2, double size, int sides, bool capEnds = false, bool smooth = false)
        {
            var mesh = new MeshGeometry3D();
            Vector3D axis = p2 - p1;
            Vector3D u, v;
            Perpendiculars(axis, out u, out v);
            double radius = size / 2 / Math.Cos(Math.PI / sides);
            var ring = new Vector3D[sides];
            for (int i = 0; i < sides; ++i)
            {
                double angle = Math.PI / sides + 2 * Math.PI * i / sides;
                ring[i] = (u * Math.Cos(angle) + v * Math.Sin(angle)) * radius;
            }
            // Per side face two positions at each end (one each when smooth), start end first.
            int perEnd = smooth ? sides : 2 * sides;
            foreach (Point3D origin in new[] { p1, p2 })
                for (int i = 0; i < sides; ++i)
                {
                    mesh.Positions.Add(origin + ring[i]);
                    if (!smooth)
                        mesh.Positions.Add(origin + ring[(i + 1) % sides]);
                }
            for (int i = 0; i < sides; ++i)
            {
                int a = smooth ? i : 2 * i, b = smooth ? (i + 1) % sides : 2 * i + 1;
                AddTriangle(mesh, a, b, perEnd + b);
                AddTriangle(mesh, a, perEnd + b, perEnd + a);
            }
            if (capEnds)
            {
                int c1 = mesh.Positions.Count, c2 = c1 + 1;
                mesh.Positions.Add(p1);
                mesh.Positions.Add(p2);
                for (int i = 0; i < sides; ++i)
                {
                    int a = smooth ? i : 2 * i, b = smooth ? (i + 1) % sides : 2 * i + 1;
                    AddTriangle(mesh, c1, b, a);
                    AddTriangle(mesh, c2, perEnd + a, perEnd + b);
                }
            }
            return mesh;
        }

        /// <summary>
        /// An arrow along the direction, length long with a shaft thickness wide, its tail at the
        /// origin; a negative arrow points back at the origin from length out.
        /// </summary>
        public static MeshGeometry3D Arrow(Vector3D direction, double length, double thickness, bool negative)
        {
            direction.Normalize();
            Point3D tail = negative ? new Point3D() + direction * length : new Point3D();
            Vector3D along = negative ? -direction : direction;
            double head = Math.Min(length / 3, 4 * thickness);
            Point3D neck = tail + along * (length - head);
            MeshGeometry3D mesh = Line(tail, neck, thickness, 6, true);
            AddCone(mesh, neck, along * head, 1.5 * head / 2, 8);
            return mesh;
        }

        /// <summary>
        /// A three-quarter circle about the axis, length across, with an arrow head at its end: the
        /// sign of a moment (right-handed about the axis, the other way when negative).
        /// </summary>
        public static MeshGeometry3D ArcArrow(Vector3D axis, double length, double thickness, bool negative)
        {
            axis.Normalize();
            Vector3D u, v;
            Perpendiculars(axis, out u, out v);
            double radius = length / 2;
            const int segments = 12;
            double sweep = 1.5 * Math.PI * (negative ? -1 : 1);
            var mesh = new MeshGeometry3D();
            for (int i = 0; i < segments; ++i)
                Append(mesh, Line(At(u, v, radius, sweep * i / segments), At(u, v, radius, sweep * (i + 1) / segments), thickness, 4, false));
            Point3D end = At(u, v, radius, sweep);
            Vector3D tangent = (-u * Math.Sin(sweep) + v * Math.Cos(sweep)) * (negative ? -1 : 1);
            double head = Math.Min(length / 3, 4 * thickness);
            AddCone(mesh, end, tangent * head, 1.5 * head / 2, 8);
            return mesh;
        }

        /// <summary>
        /// The point at angle on the circle of radius about the origin in the plane of u and v.
        /// </summary>
        private static Point3D At(Vector3D u, Vector3D v, double radius, double angle) => new Point3D() + (u * Math.Cos(angle) + v * Math.Sin(angle)) * radius;

        //--------------------------------------------------------------------------
        private static void Perpendiculars(Vector3D axis, out Vector3D u, out Vector3D v)
        {
            axis.Normalize();
            Vector3D other = Math.Abs(axis.Z) < 0.9 ? new Vector3D(0, 0, 1) : new Vector3D(1, 0, 0);
            u = Vector3D.CrossProduct(other, axis);
            u.Normalize();
            v = Vector3D.CrossProduct(axis, u);
        }

        private static void AddTriangle(MeshGeometry3D mesh, int a, int b, int c)
        {
            mesh.TriangleIndices.Add(a);
            mesh.TriangleIndices.Add(b);
            mesh.TriangleIndices.Add(c);
        }

        private static void AddCone(MeshGeometry3D mesh, Point3D baseCenter, Vector3D height, double radius, int sides)
        {
            Vector3D u, v;
            Perpendiculars(height, out u, out v);
            int start = mesh.Positions.Count;
            mesh.Positions.Add(baseCenter + height);
            mesh.Positions.Add(baseCenter);
            for (int i = 0; i < sides; ++i)
            {
                double angle = 2 * Math.PI * i / sides;
                mesh.Positions.Add(baseCenter + (u * Math.Cos(angle) + v * Math.Sin(angle)) * radius);
            }
            for (int i = 0; i < sides; ++i)
            {
                int a = start + 2 + i, b = start + 2 + (i + 1) % sides;
                AddTriangle(mesh, a, b, start);
                AddTriangle(mesh, b, a, start + 1);
            }
        }

        private static void Append(MeshGeometry3D mesh, MeshGeometry3D part)
        {
            int start = mesh.Positions.Count;
            foreach (Point3D p in part.Positions)
                mesh.Positions.Add(p);
            foreach (int i in part.TriangleIndices)
                mesh.TriangleIndices.Add(start + i);
        }
    }
}
