/*
 * Draws a line stiffener's analysis result as a deformed member split into nDivisions straight
 * segments. SetupGeometry samples points along the member, moves them by the displacements scaled
 * by the amplification factor, and works out how far each inner segment must be lengthened where
 * the direction changes. RefreshGeometry then builds either a solid section mesh per segment
 * (normal quality) or a screen-space line per segment (other qualities). SetTexture colours the
 * segments from per-point values in 0..1. Text and FlyOverText turn the result ranges into labels,
 * and the static nDivisions is shared by every instance and reloaded from the preferences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using IXRARIX.Core.Engineering.Results;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.UI.Utilities;
using IXRARIX.UI.Graphics;
using IXRARIX.VisualPlate.Filters;
using static IXRARIX.VisualPlate.Filters.ResultFilter;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Structure;
using Point3D = System.Windows.Media.Media3D.Point3D;
using Vector3D = System.Windows.Media.Media3D.Vector3D;

namespace IXRARIX.VisualPlate.Graphics
{
  public class LineStiffenerResultVisual : VPBaseVisual3D
  {
    /// <summary>
    /// Number of straight segments per member, so each member is sampled at nDivisions + 1 points;
    /// for example, 10 gives 11 points. It is static and shared by all instances, and
    /// UpdateStaticObjects overwrites it whenever preferences change.
    /// </summary>
    public static int nDivisions = 10;
    private static bool classHasBeenInitialized = false;

    private LineStiffenerResult mResult;
    private Member mMember;
    private double[] mTextures;

    private List<Point3D> sectionOffsets = new List<Point3D>();
    private double[] tipExtension;
    private List<VisualTransform> lineTransforms = new List<VisualTransform>();
    private List<VisualTransform> pictureTransforms = new List<VisualTransform>();

    private double mExtremeValue;
    private ETUnit mExtremeUnit;

    private double mLastDisplacementAmplification;

    /// <summary>
    /// Runs on BaseGraphics.PreferencesChangedEvent so the shared division count follows the
    /// current preferences.
    /// </summary>
    private static void OnPreferencesChange(object sender, EventArgs args)
    {
      UpdateStaticObjects();
    }

    /// <summary>
    /// The handler is added only once, here, because a static constructor runs once per type; the
    /// subscription is never removed.
    /// </summary>
    static LineStiffenerResultVisual()
    {
      UpdateStaticObjects();

      BaseGraphics.PreferencesChangedEvent += new EventHandler(OnPreferencesChange);
    }

    public static void UpdateStaticObjects()
    {
      nDivisions = GraphicSizes.ResultMemberDivisions;
    }

    public LineStiffenerResultVisual(LineStiffenerResult mr, GraphicObjectLayer layer)
      : base(mr, VisualObjectType.RESULT_OBJECT, layer)
    {
      mResult = mr;
      mMember = mResult.ModelObject;

      // Line-view and picture-view transforms for the whole member. RefreshGeometry itself builds
      // a separate transform for each segment.
      lineViewTransform = new VisualTransform((VisualTransform.ETTransformType.PIXEL_XY_TRANSFORM | VisualTransform.ETTransformType.LINE_TRANSFORM | VisualTransform.ETTransformType.OFFSET_TRANSFORM | VisualTransform.ETTransformType.BIG_SELECTION_XY_EXPANDER));

      pictureViewTransform = new VisualTransform((VisualTransform.ETTransformType.SHAPE_LINE_TRANSFORM | VisualTransform.ETTransformType.OFFSET_TRANSFORM));
    }


    protected override void InitializeClass()
    {
      // The flag is static, so only the first instance reloads the division count here; later
      // changes arrive through OnPreferencesChange.
      if (!classHasBeenInitialized)
      {
        UpdateStaticObjects();
      }
      classHasBeenInitialized = true;
    }

    protected override BaseVisual3D.PreferenceData Preferences
    {
      get
      {
        // With no member, the shared preferences are returned unchanged.
        if (mMember != null)
        {
          Color memberColor;

          if (DrawingQuality == GraphicObjectLayer.DrawingQualityType.NORMAL_QUALITY)
          {
            memberColor = VP.Controller.Project.Model.Material.Color.ToMediaColor();
          }
          else
          {
            memberColor = LineStiffenerVisual.memberColor;
          }

          // memberPreferences belongs to LineStiffenerVisual and is shared. A new brush is made
          // only when the colour differs, so repeated reads don't keep replacing it. The line
          // brush is set to the same object as the normal brush.
          if (LineStiffenerVisual.memberPreferences.NormalBrush.Color != memberColor)
          {
            LineStiffenerVisual.memberPreferences.NormalBrush = new SolidColorBrush(memberColor);
            LineStiffenerVisual.memberPreferences.LineBrush = LineStiffenerVisual.memberPreferences.NormalBrush;
          }
        }
        return LineStiffenerVisual.memberPreferences;
      }
    }

    public string MemberName { get { return mMember.Name; } }

    public override void UpdateResult(Result r)
    {
      // With "as", a result of any other type leaves mResult null, while dataObject still receives
      // r.
      mResult = r as LineStiffenerResult;
      dataObject = r;
    }

    /// <summary>
    /// Fills sectionOffsets with nDivisions + 1 deformed points and tipExtension with one value per
    /// segment. RefreshGeometry indexes both arrays, so this must run first.
    /// </summary>
    private void SetupGeometry()
    {
      // The model offset is the member's centre-line start, taken at ratio 0.
      Point3D start = MemberCenterLineLocation(mMember, 0);

      modelOffset.X = start.X;
      modelOffset.Y = start.Y;
      modelOffset.Z = start.Z;

      double displacementAmplificationFactor;

      displacementAmplificationFactor = DisplacementAmplificationFactor;

      sectionOffsets.Clear();
      for (int i = 0; i <= nDivisions; i++)
      {
        double ratio = (double)i / (double)nDivisions;
        Point3D s = mMember.OffsetPointAtRatio(ratio).ToMediaPoint3D();

        // Line view flattens the undeformed point onto Z = 0 before adding the displacement;
        // normal quality keeps the member's own Z.
        if (DrawingQuality == GraphicObjectLayer.DrawingQualityType.LINE_VIEW_QUALITY)
        {
          s.Z = 0;
        }

        double dx = mResult.ValueAtRatio(MemberDisplacement.GlobalDX, ratio);
        double dy = mResult.ValueAtRatio(MemberDisplacement.GlobalDY, ratio);
        double dz = mResult.ValueAtRatio(MemberDisplacement.GlobalDZ, ratio);

        // Each global displacement is multiplied by the amplification factor. For example, dz =
        // -0.2 with a factor of 50 lowers the point by 10, and the 0.5 nudge then raises Z
        // slightly.
        Point3D s2 = new Point3D(s.X + dx * displacementAmplificationFactor, s.Y + dy * displacementAmplificationFactor, s.Z + dz * displacementAmplificationFactor);
        s2.Z += 0.5;//add a little nudge

        sectionOffsets.Add(s2);
      }

      // segmentAngle[i] is the angle between segment i and the member's local X. The dot product
      // is clamped to [0, 1], so a segment pointing backwards counts as π/2, and rounding above 1
      // cannot make Acos return NaN.
      double[] segmentAngle = new double[nDivisions];
      for (int i = 0; i < nDivisions; i++)
      {
        IXRARIX.Core.Geometry.Vector3D vStart = new IXRARIX.Core.Geometry.Vector3D(sectionOffsets[i + 1].X - sectionOffsets[i].X, sectionOffsets[i + 1].Y - sectionOffsets[i].Y, sectionOffsets[i + 1].Z - sectionOffsets[i].Z);
        vStart.Normalize();
        double dot = mMember.LocalX.Dot(vStart);

        if (dot < 0) { dot = 0; }
        if (dot > 1) { dot = 1; }

        segmentAngle[i] = Math.Acos(dot);
      }

      tipExtension = new double[nDivisions];
      double maxDim = MaxDim();

      // Each segment uses the larger bend at its two joints. The first segment's start and the
      // last segment's end have no neighbour, so its own angle is used there instead.
      for (int i = 0; i < nDivisions; i++)
      {
        double startAngle = segmentAngle[i];
        if (i > 0)
        {
          startAngle = segmentAngle[i] - segmentAngle[i - 1];
        }

        double endAngle = segmentAngle[i];
        if (i < nDivisions - 1)
        {
          endAngle = segmentAngle[i + 1] - segmentAngle[i];
        }

        double maxAngle = Math.Max(Math.Abs(startAngle), Math.Abs(endAngle));

        // The extension is half the section's larger dimension times the tangent of the bend. For
        // example, a section 10 wide with a bend of 0.1 rad gives 5 × tan(0.1) ≈ 0.50.
        tipExtension[i] = maxDim / 2 * Math.Tan(maxAngle);
      }

      mLastDisplacementAmplification = displacementAmplificationFactor;

      // Both visual groups are emptied so RefreshGeometry refills them from the new points.
      pictureViewVisuals.Children.Clear();
      lineViewVisuals.Children.Clear();
    }

    /// <summary>
    /// Returns the larger of the width and height of the bounding box of the section's outline
    /// polygon; both the tip extension and the line-view expansion are scaled by it.
    /// </summary>
    private double MaxDim()
    {
      IPolygon3D op = mMember.Section.BaseShape.DrawingGeometry.OutlinePolygon();

      IBox3D box = op.CornerPoints.Bounds();
      return Math.Max(box.Max.X - box.Min.X, box.Max.Y - box.Min.Y);
    }

    protected override void RefreshGeometry()
    {
      SetupGeometry();

      Transform.Freeze();

      // Normal quality builds one solid mesh per segment. Every other quality builds one unit line
      // per segment instead.
      if (DrawingQuality == GraphicObjectLayer.DrawingQualityType.NORMAL_QUALITY)
      {
        pictureTransforms.Clear();
        for (int i = 0; i < nDivisions; i++)
        {
          Point3D start = sectionOffsets[i];
          Point3D end = sectionOffsets[i + 1];

          Vector3D vec = end - start;
          vec.Normalize();

          double tip = tipExtension[i];

          // Only the inner ends are pushed outwards by the tip extension, so neighbouring segments
          // overlap at bends while the member's two outer ends stay at their sampled points.
          if (i > 0)
          {
            start = start - tip * vec;
          }
          if (i < nDivisions - 1)
          {
            end = end + tip * vec;
          }

          pictureTransforms.Add(CreateTransformation(start, end));
        }

        Model3DGroup picture = new Model3DGroup();
        var outlineInfo = MemberShapeController.GetOutlineInformation(mMember);
        for (int i = 0; i < nDivisions; i++)
        {
          MeshGeometry3D shape;

          // Only the first and last segments use the mesh with end caps, so the joints between
          // segments show no caps.
          if (i == 0 || i == nDivisions - 1)
          {
            shape = outlineInfo.MeshGeometryWithEnds;
          }
          else
          {
            shape = outlineInfo.MeshGeometryWithoutEnds;
          }

          MeshGeometry3D line = new MeshGeometry3D();
          Point3DCollection points = new Point3DCollection();
          Vector3DCollection normals = new Vector3DCollection();
          Int32Collection triangles = new Int32Collection();

          // The mesh is rebuilt triangle by triangle. No vertex is shared, so each triangle gets
          // its own flat normal repeated three times. Triangles for which TryConstructPolygon3D
          // gives no polygon are left out.
          for (int j = 0; j < shape.TriangleIndices.Count / 3; j++)
          {
            int shift = 3 * j;
            Point3D p1 = shape.Positions[shape.TriangleIndices[shift + 0]];
            Point3D p2 = shape.Positions[shape.TriangleIndices[shift + 1]];
            Point3D p3 = shape.Positions[shape.TriangleIndices[shift + 2]];

            Polygon3D p = Polygon3D.TryConstructPolygon3D(new List<IPoint3D> { new IXRARIX.Core.Geometry.Point3D(p1.X, p1.Y, p1.Z), new IXRARIX.Core.Geometry.Point3D(p2.X, p2.Y, p2.Z), new IXRARIX.Core.Geometry.Point3D(p3.X, p3.Y, p3.Z) });
            if (p != null)
            {
              Vector3D normal = p.Normal.ToMediaVector3D();
              normal.Normalize();

              points.Add(p1);
              points.Add(p2);
              points.Add(p3);

              normals.Add(normal);
              normals.Add(normal);
              normals.Add(normal);

              // Indices point at the three positions just added, which are always the last three
              // in the collection.
              triangles.Add(points.Count - 3);
              triangles.Add(points.Count - 2);
              triangles.Add(points.Count - 1);
            }
          }

          line.TriangleIndices = triangles;
          line.Positions = points;
          line.Normals = normals;

          GeometryModel3D visual = new GeometryModel3D();
          visual.Geometry = line;
          visual.Material = Material;
          // The transform's index matches the segment's, since pictureTransforms was filled in the
          // same order just above.
          visual.Transform = pictureTransforms[i].Transform;

          picture.Children.Add(visual);
        }

        pictureViewVisuals.Children.Clear();
        pictureViewVisuals.Children.Add(picture);
      }
      else if (DrawingQuality != GraphicObjectLayer.DrawingQualityType.NORMAL_QUALITY)
      {
        lineViewVisuals.Children.Clear();
        lineTransforms.Clear();
        for (int i = 0; i < nDivisions; i++)
        {
          Point3D start = sectionOffsets[i];
          Point3D end = sectionOffsets[i + 1];

          Vector3D vec = end - start;

          double maxDim = MaxDim();
          vec.Normalize();

          // How far each line is lengthened at both ends depends on the displacement factor: below
          // 0.01 it is 0.001, from 0.01 it is 0.0033, from 0.1 it is 0.0075, and from 1 upward it
          // is 0.01, all times MaxDim. For example, a factor of 0.5 with MaxDim 200 moves each end
          // by 1.5.
          double expansionFactor = 0.001;

          if (ResultFilter.Filter.DisplacementFactor >= 0.01)
          {
            expansionFactor = 0.0033;
          }
          if (ResultFilter.Filter.DisplacementFactor >= 0.1)
          {
            expansionFactor = 0.0075;
          }
          if (ResultFilter.Filter.DisplacementFactor >= 1)
          {
            expansionFactor = 0.01;
          }

          double sectionExpansion = expansionFactor * maxDim;

          start -= sectionExpansion * vec;
          end += sectionExpansion * vec;

          VisualTransform lvt = new VisualTransform(VisualTransform.ETTransformType.PIXEL_XY_TRANSFORM | VisualTransform.ETTransformType.LINE_TRANSFORM
                                                  | VisualTransform.ETTransformType.OFFSET_TRANSFORM | VisualTransform.ETTransformType.BIG_SELECTION_XY_EXPANDER);
          // Each segment's transform is also added to additionalVisualTransforms, and
          // lineTransforms keeps it for UpdateSelection.
          additionalVisualTransforms.Add(lvt);
          // When the shrink option is on, it applies only to the first and last segments.
          lvt.UpdateLineLocation(start, end, LineStiffenerVisual.SectionToMemberLocalY(mMember), false, ResultFilter.Filter.ShowLineStiffenermShrink && (i == 0 || i == nDivisions - 1));

          GeometryModel3D line = new GeometryModel3D();
          MeshGeometry3D m = new MeshGeometry3D();
          m.Positions = BaseVisual3D.UnitLine.Positions;
          m.TriangleIndices = BaseVisual3D.UnitLine.TriangleIndices;
          line.Geometry = m;
          line.Material = Material;
          line.Transform = lvt.Transform;

          lineViewVisuals.Children.Add(line);

          lineTransforms.Add(lvt);
        }
      }

      // The rebuilt meshes have no texture coordinates, so stored values are applied again
      // whenever a gradient brush exists.
      if (mTextures != null && mGradientBrush != null)
      {
        SetTexture(mTextures, null);
      }

      base.RefreshGeometry();
    }

    /// <summary>
    /// Builds the transform that carries the section mesh from start to end. It is registered in
    /// additionalVisualTransforms, and the section's Y direction comes from the member's two nodes.
    /// </summary>
    protected VisualTransform CreateTransformation(Point3D p1, Point3D p2)
    {
      VisualTransform vv = new VisualTransform(VisualTransform.ETTransformType.SHAPE_LINE_TRANSFORM | VisualTransform.ETTransformType.OFFSET_TRANSFORM);
      additionalVisualTransforms.Add(vv);

      vv.UpdateLineLocation(p1, p2, LineStiffenerVisual.CalculateSectionToMemberLocalY(mMember, mMember.Node1, mMember.Node2), false, ResultFilter.Filter.ShowLineStiffenermShrink);
      return vv;
    }

    protected override void SetTransformation(ETGraphicChangeType type)
    {
    }

    /// <summary>
    /// values must hold one entry per sampled point, nDivisions + 1 in all, or nothing happens. A
    /// non-null brush stores a copy of values clamped into [0.01, 0.99], writing the clamped
    /// numbers back into the caller's array as well. It then replaces the normal brush after the
    /// coordinates are set.
    /// </summary>
    public void SetTexture(double[] values, Brush brush = null)
    {
      if (values.Length != nDivisions + 1)
        return;

      if (brush != null)
      {
        mTextures = new double[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
          if (values[i] < 0.01) { values[i] = 0.01; }
          if (values[i] > 0.99) { values[i] = 0.99; }
          mTextures[i] = values[i];
        }
      }

      if (DrawingQuality == GraphicObjectLayer.DrawingQualityType.NORMAL_QUALITY)
      {
        // Returns early unless the picture group holds exactly one mesh per segment, as
        // RefreshGeometry builds it.
        if (pictureViewVisuals.Children.Count < 1) return;

        Model3DGroup shape = pictureViewVisuals.Children[0] as Model3DGroup;

        if (shape == null)
        {
          return;
        }

        if (shape.Children.Count != nDivisions)
        {
          return;
        }

        // Each segment samples the gradient at its start value and end value along u; v stays at
        // 0.5.
        Point[] textureCoordinates = null;

        for (int i = 0; i < nDivisions; i++)
        {
          Point p1 = new Point(mTextures[i], 0.5);
          Point p2 = new Point(mTextures[i + 1], 0.5);

          GeometryModel3D m = shape.Children[i] as GeometryModel3D;
          if (m != null)
          {
            MeshGeometry3D mg = m.Geometry as MeshGeometry3D;
            if (mg != null)
            {
              int count = mg.Positions.Count;
              if (textureCoordinates == null)
              {
                textureCoordinates = new Point[count];
              }
              for (int j = 0; j < count; j++)
              {
                // Mesh positions are in the segment's local space, where Z = 0 is the start face:
                // those vertices take the start value and all others take the end value.
                if (mg.Positions[j].Z == 0)
                {
                  textureCoordinates[j] = p1;
                }
                else
                {
                  textureCoordinates[j] = p2;
                }
              }

              mg.TextureCoordinates = new PointCollection(textureCoordinates);
            }
          }
        }
      }
      else
      {
        // The line view reads the values passed in, not the stored copy, and needs one line per
        // segment.
        if (lineViewVisuals.Children != null && lineViewVisuals.Children.Count != nDivisions)
        {
          return;
        }

        for (int i = 0; i < nDivisions; i++)
        {
          Point p1 = new Point(values[i], 0.5);
          Point p2 = new Point(values[i + 1], 0.5);

          GeometryModel3D m = lineViewVisuals.Children[i] as GeometryModel3D;
          if (m != null)
          {
            MeshGeometry3D mg = m.Geometry as MeshGeometry3D;
            if (mg != null)
            {
              int count = mg.Positions.Count;

              List<Point> pointList = new List<Point>();
              // The first half of the unit line's positions takes the start value and the second
              // half takes the end value.
              pointList.AddRange(Enumerable.Repeat(p1, count / 2));
              pointList.AddRange(Enumerable.Repeat(p2, count / 2));

              mg.TextureCoordinates = new PointCollection(pointList);
            }
          }
        }
      }

      if (brush != null)
      {
        ReplaceNormalBrush(brush);
      }
    }

    /// <summary>
    /// Stores the value and unit that the extreme label in Text shows.
    /// </summary>
    public void SetExtreme(double max, ETUnit unit)
    {
      mExtremeUnit = unit;
      mExtremeValue = max;
    }

    public override List<GraphicText> Text
    {
      get
      {
        List<GraphicText> result = new List<GraphicText>();

        // A label is made only when a line stiffener result type is chosen, extreme labels are on,
        // and, in highlight mode, the result is selected.
        if (ResultFilter.Filter.LineStiffenerResult != LineStiffenerResultType.NoResults)
        {
          if (!Filter.HighLightViewMode || dataObject.IsSelected)
          {
            if (ResultFilter.Filter.LineStiffenerResultExtremeLabels)
            {
              GraphicText gtSwap = new GraphicText();
              // The label's direction runs from the first sampled point to the last one.
              IXRARIX.Core.Geometry.Vector3D v = new IXRARIX.Core.Geometry.Vector3D(sectionOffsets[nDivisions].X - sectionOffsets[0].X, sectionOffsets[nDivisions].Y - sectionOffsets[0].Y, sectionOffsets[nDivisions].Z - sectionOffsets[0].Z);
              gtSwap.Vector = v;
              gtSwap.Paragraph = new string[1];
              gtSwap.Paragraph[0] = Unit.show(mExtremeUnit, mExtremeValue, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT);

              double thickness = 0;

              // In normal quality, where the project has a boundary under the member's start, half
              // its mesh thickness raises the label. The label sits at the midpoint in X and Y, 6
              // above that.
              if (VP.Controller.Project.HasBoundaryAt(modelOffset.X, modelOffset.Y) && DrawingQuality == GraphicObjectLayer.DrawingQualityType.NORMAL_QUALITY)
              {
                thickness = VP.Controller.Project.BoundaryAt(modelOffset.X, modelOffset.Y).Mesh.Thickness;
              }

              Point3D loc = new Point3D(sectionOffsets[0].X + v.X / 2, sectionOffsets[0].Y + v.Y / 2, thickness / 2 + 6);
              gtSwap.Location3D = loc;

              result.Add(gtSwap);
            }
          }
        }

        return result;
      }
    }

    public override void UpdateSelection()
    {
      // Only the transform list for the current quality is updated, since RefreshGeometry fills
      // one list or the other.
      if (DrawingQuality == GraphicObjectLayer.DrawingQualityType.LINE_VIEW_QUALITY)
      {
        foreach (VisualTransform lt in lineTransforms)
        {
          lt.UpdateSelection(dataObject.IsSelected);
        }
      }
      else
      {
        foreach (VisualTransform lt in pictureTransforms)
        {
          lt.UpdateSelection(dataObject.IsSelected);
        }
      }

      SetMaterial(false);
    }

    public override string FlyOverText
    {
      get
      {
        string result = "Beam: " + mResult.StiffenerName;

        // Goes through every result type except NoResults and finds its display text by reverse
        // lookup in the converter's key–value pairs.
        foreach (LineStiffenerResultType value in Enum.GetValues(typeof(LineStiffenerResultType)))
        {
          if (value != LineStiffenerResultType.NoResults)
          {
            int index = ResultFilter.mLineStiffenerResultConverter.Values.ToList().IndexOf(value);
            string text = ResultFilter.mLineStiffenerResultConverter.Keys.ToList()[index];

            ETUnit eu;

            double[] minMax = GetResultRange(value, out eu);
            bool show = false;
            // With no type chosen, every type whose unit isn't stress is listed. Otherwise only
            // the chosen type appears.
            if (ResultFilter.Filter.LineStiffenerResult == LineStiffenerResultType.NoResults)
            {
              if (eu != ETUnit.STRESS_UNIT)
              {
                show = true;
              }
            }
            else if (ResultFilter.Filter.LineStiffenerResult == value)
            {
              show = true;
            }

            if (show)
            {
              // Ranges whose minimum and maximum are both zero are skipped. Equal ends print one
              // value, and different ends print as "min --> max".
              if (!(minMax[0].IsZero() && minMax[1].IsZero()))
              {
                if (DoubleUtility.Equals(minMax[0], minMax[1]))
                {
                  result += "\n " + text + ": " + Unit.show(eu, minMax[0], ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT);
                }
                else
                {
                  result += "\n " + text + ": " + Unit.show(eu, minMax[0], ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT) + " --> " + Unit.show(eu, minMax[1], ETUnitFormat.NICE_UNIT, -1, ETShowUnit.SHOW_UNIT);
                }
              }
            }
          }
        }
        return result;
      }
    }

    /// <summary>
    /// Returns {Min, Max} of the chosen quantity, with its unit passed out. Displacement uses
    /// global DZ only. Moment and shear ranges come from the global value lists, and any type not
    /// handled here throws.
    /// </summary>
    private double[] GetResultRange(LineStiffenerResultType rt, out ETUnit unit)
    {
      unit = ETUnit.UNITLESS_UNIT;
      ResultRange rr;

      switch (rt)
      {
        case LineStiffenerResultType.Displacement:
          rr = mResult.GetRange(MemberDisplacement.GlobalDZ);
          unit = ETUnit.LENGTH_SMALL_UNIT;
          break;

        case LineStiffenerResultType.M:
          var momentValues = mResult.GlobalMoments();
          unit = ETUnit.MOMENT_UNIT;
          rr = CreateRange(momentValues, unit);
          break;

        case LineStiffenerResultType.V:
          var shearValues = mResult.GlobalShears();
          unit = ETUnit.FORCE_UNIT;
          rr = CreateRange(shearValues, unit);
          break;

        case LineStiffenerResultType.Torsion:
          rr = mResult.GetRange(MemberForce.Mx);
          unit = ETUnit.MOMENT_UNIT;
          break;

        case LineStiffenerResultType.Fbmy:
          rr = mResult.GetRange(MemberStress.Fbmy);
          unit = ETUnit.STRESS_UNIT;
          break;

        case LineStiffenerResultType.Fbpy:
          rr = mResult.GetRange(MemberStress.Fbpy);
          unit = ETUnit.STRESS_UNIT;
          break;

        case LineStiffenerResultType.Fbmz:
          rr = mResult.GetRange(MemberStress.Fbmz);
          unit = ETUnit.STRESS_UNIT;
          break;


        case LineStiffenerResultType.Fbpz:
          rr = mResult.GetRange(MemberStress.Fbpz);
          unit = ETUnit.STRESS_UNIT;
          break;

        default:
          throw new IXRARIXException("Add new VAResultFilter.MemberResultType?");
      }

      return new double[] { rr.Min, rr.Max };
    }

    /// <summary>
    /// Sets the stored amplification to -1. SetupGeometry overwrites it with the factor in use.
    /// </summary>
    public void Reset()
    {
      mLastDisplacementAmplification = -1;
    }

    private ResultRange CreateRange(IEnumerable<double> values, ETUnit u)
    {
      // An empty list gives a zero range in the same unit instead of calling Max or Min on no
      // elements.
      if (!values.Any()) return new ResultRange(0, u, mResult.Name);

      return new ResultRange(values.Max(), values.Min(), u, mResult.Name);
    }
  }
}
