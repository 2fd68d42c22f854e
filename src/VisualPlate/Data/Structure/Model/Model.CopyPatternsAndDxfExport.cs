/*
 * Creates circular (spin) and mirrored copies of beams, line supports, areas, nodes, point
 * supports and load points, and exports the model to DXF. Each copy method first computes new
 * positions. It then reuses or creates end nodes through FindOrCreateNode and adds the new object
 * through the matching Add call. Finally it takes the last entry of that collection as the new
 * object and records the original/new pair in the CopyMap, so every Add call must append. The
 * shared Change carries errors: spin loops stop once ErrorMsg is set, and map entries are only
 * recorded while it is null. ExportDxf gathers options from an IDXFExportControl, converts
 * coordinates with Point3DTodxf and hands the lists to DXFSupport.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Licensing;
using IXRARIX.Core.Utility;

namespace IXRARIX.VisualPlate.Data.Structure.Model
{
	public partial class Model : IReadonlyModel
	{
		#region SPIN and related methods

		/// <summary>
		/// Adds Copies rotated copies of beam m about the pattern centre and axis. circularGeometry
		/// gives each end a radius and an angle, and copy i places that end at angle + i * inc on
		/// the same radius. For example, with angle 0.5, inc 0.25, i = 2 and radius 2, incTotal is
		/// 1.0, cx = 2cos(1) ≈ 1.081 and cy = 2sin(1) ≈ 1.683. nextCircularPoint then turns cx and
		/// cy back into a model point.
		/// </summary>
		private void spinBeam(Member m, CopyInformation copy, Change change, ref CopyMap map)
		{
			// COPY node 1
			var origOrigin = copy.CircularPattern.CenterPoint.Point;
			var axis = copy.CircularPattern.RotationAxis;
			Node firstOrig = m.Node1;
			double newRadius;
			double newAngle;
			circularGeometry(axis, firstOrig, origOrigin, out newRadius, out newAngle);

			// COPY node 2
			Node secondOrig = m.Node2;
			double newRadiusOrig;
			double newAngleOrig;
			circularGeometry(axis, secondOrig, origOrigin, out newRadiusOrig, out newAngleOrig);

			// A node that FindOrCreateNode finds already in place is reused and is not recorded in
			// map.Nodes; only newly created nodes are.
			bool createdNewNode = false;
			// Both points start as copies of the original ends and are passed by reference to
			// nextCircularPoint on every iteration.
			var newPoint1 = new Point3D(firstOrig);
			var newPoint2 = new Point3D(secondOrig);

			double inc = copy.CircularPattern.IncrementAngle;
			// The loop ends as soon as an error is set; copies added before the error stay in the
			// model and in the map.
			for (int i = 1; i <= copy.CircularPattern.Copies && change.ErrorMsg == null; i++)
			{
				double incTotal = newAngle + i * inc;
				double cx = newRadius * System.Math.Cos(incTotal);
				double cy = newRadius * System.Math.Sin(incTotal);
				nextCircularPoint(origOrigin, axis, cx, cy, ref newPoint1);


				double incTotalOrig = newAngleOrig + i * inc;
				double cxOrig = newRadiusOrig * System.Math.Cos(incTotalOrig);
				double cyOrig = newRadiusOrig * System.Math.Sin(incTotalOrig);
				nextCircularPoint(origOrigin, axis, cxOrig, cyOrig, ref newPoint2);

				Node newNode1 = FindOrCreateNode(newPoint1, firstOrig, change, out createdNewNode);
				if (createdNewNode)
				{
					var cpyI = new CopyItem<Node> {Original = firstOrig, New = newNode1};
					map.Nodes.Add(cpyI);
				}

				Node newNode2 = FindOrCreateNode(newPoint2, secondOrig, change, out createdNewNode);
				if (createdNewNode)
				{
					var cpyO = new CopyItem<Node> {Original = secondOrig, New = newNode2};
					map.Nodes.Add(cpyO);
				}
				AddLineStiffener(newNode1, newNode2, m, change);

				if (change.ErrorMsg == null)
				{
					// The beam that AddLineStiffener just appended is taken to be the last entry
					// of mLineStiffeners.
					Member newlyAdded = mLineStiffeners.Last<Member>();
					var cpy = new CopyItem<Member> {Original = m, New = newlyAdded};
					map.Members.Add(cpy);
				}
			}
		}

		/// <summary>
		/// Same steps as spinBeam, but each copy is added with AddLineSupport and recorded from
		/// mLineSupports.
		/// </summary>
		private void spinWall(Member m, CopyInformation copy, Change change, ref CopyMap map)
		{
			// COPY node 1
			var origOrigin = copy.CircularPattern.CenterPoint.Point;
			var axis = copy.CircularPattern.RotationAxis;
			Node firstOrig = m.Node1;
			double newRadius;
			double newAngle;
			circularGeometry(axis, firstOrig, origOrigin, out newRadius, out newAngle);

			// COPY node 2
			Node secondOrig = m.Node2;
			double newRadiusOrig;
			double newAngleOrig;
			circularGeometry(axis, secondOrig, origOrigin, out newRadiusOrig, out newAngleOrig);

			bool createdNewNode = false;
			var newPoint1 = new Point3D(firstOrig);
			var newPoint2 = new Point3D(secondOrig);

			double inc = copy.CircularPattern.IncrementAngle;
			for (int i = 1; i <= copy.CircularPattern.Copies && change.ErrorMsg == null; i++)
			{
				double incTotal = newAngle + i * inc;
				double cx = newRadius * System.Math.Cos(incTotal);
				double cy = newRadius * System.Math.Sin(incTotal);
				nextCircularPoint(origOrigin, axis, cx, cy, ref newPoint1);


				double incTotalOrig = newAngleOrig + i * inc;
				double cxOrig = newRadiusOrig * System.Math.Cos(incTotalOrig);
				double cyOrig = newRadiusOrig * System.Math.Sin(incTotalOrig);
				nextCircularPoint(origOrigin, axis, cxOrig, cyOrig, ref newPoint2);

				Node newNode1 = FindOrCreateNode(newPoint1, firstOrig, change, out createdNewNode);
				if (createdNewNode)
				{
					var cpyI = new CopyItem<Node> {Original = firstOrig, New = newNode1};
					map.Nodes.Add(cpyI);
				}

				Node newNode2 = FindOrCreateNode(newPoint2, secondOrig, change, out createdNewNode);
				if (createdNewNode)
				{
					var cpyO = new CopyItem<Node> {Original = secondOrig, New = newNode2};
					map.Nodes.Add(cpyO);
				}

				AddLineSupport(newNode1, newNode2, m, change);
				if (change.ErrorMsg == null)
				{
					Member newlyAdded = mLineSupports.Last<Member>();
					var cpy = new CopyItem<Member> {Original = m, New = newlyAdded};
					map.Members.Add(cpy);
				}
			}
		}

		/// <summary>
		/// Each copy rotates every vertex of area a by the total angle i * inc, with the per-vertex
		/// rotation done in spinChain. The copied area gets its centre and orientation updated to
		/// match.
		/// </summary>
		private void spinArea(Area a, CopyInformation copy, Change change, ref CopyMap map)
		{
			double inc = copy.CircularPattern.IncrementAngle;
			for (int i = 1; i <= copy.CircularPattern.Copies && change.ErrorMsg == null; i++)
			{
				var area = new Area();
				area = new Area(a);
				double incTotal = i * inc;

				// The chain is rebuilt from the original vertices on every iteration, so copy i is
				// rotated by i * inc from the original rather than from the previous copy.
				IPolygon3D ch = new Polygon3D(a.Vertices);
				spinChain(ref ch, copy, incTotal);

				if (a.Type != Area.AreaType.Polygon)
				{
					// if spinning a circle or rectangle, calculate center point
					Vertex center = mAreaModel.FindOrCreateVertex(ch.Centroid, change);
					area.Center = center;
					if (a.Type == Area.AreaType.Rectangle)
					{
						// A rectangle keeps its shape relative to its centre, so its orientation
						// simply advances by the same total angle.
						area.Theta += incTotal;
					}
					else if (a.Type == Area.AreaType.EqualSidedPolygon)
					{
						// An equal-sided polygon takes its orientation from the direction of its
						// first rotated corner as seen from the centre; Atan2 gives a value in
						// (-π, π].
						area.Theta = System.Math.Atan2(ch.CornerPoints.ElementAt(0).Y - center.Y,
							ch.CornerPoints.ElementAt(0).X - center.X);
					}
				}

				// The rotated corners are added with the copied area as the template for its other
				// properties.
				mAreaModel.AddArea(ch.CornerPoints, area, change);
				if (change.ErrorMsg == null)
				{
					Area newlyAdded = mAreaModel.Areas.Last<Area>();
					var cpy = new CopyItem<Area> {Original = a, New = newlyAdded};
					map.Areas.Add(cpy);
				}
			}
		}

		/// <summary>
		///   Rotate a chain of points about an axis by a set angle increment
		///   Updates pCh by reference.
		/// </summary>
		private void spinChain(ref IPolygon3D pCh, CopyInformation copy,
			double dA)
		{
			// Works in two passes: first the radius and angle of every corner about the pattern
			// centre, then each corner rotated by dA.
			int nch = pCh.CornerCount;
			IPoint3D pt;
			double[] newRadius = new double[nch];
			double[] newAngle = new double[nch];
			Point3D[] newPoints = new Point3D[nch];
			Node aNode = new Node();

			for (int i = 0; i < nch; i++)
			{
				pt = pCh.Corner(i);
				if (pt != null)
				{
					// A null corner keeps radius 0, angle 0 and no point in newPoints.
					newRadius[i] = 0;
					newAngle[i] = 0;
					// One Node instance is reused for every corner, and only its X and Y are set
					// from the corner before circularGeometry reads it.
					aNode.X = pt.X;
					aNode.Y = pt.Y;
					circularGeometry(copy.CircularPattern.RotationAxis, aNode,
						copy.CircularPattern.CenterPoint.Point,
						out newRadius[i], out newAngle[i]);
					newPoints[i] = new Point3D(pt);
				}
			}

			for (int i = 0; i < nch; i++)
			{
				double incTotalOrig = newAngle[i] + dA;
				double cxOrig = newRadius[i] * System.Math.Cos(incTotalOrig);
				double cyOrig = newRadius[i] * System.Math.Sin(incTotalOrig);
				nextCircularPoint(copy.CircularPattern.CenterPoint.Point, copy.CircularPattern.RotationAxis,
					cxOrig, cyOrig, ref newPoints[i]);
			}

			// The caller's variable now refers to a new Polygon3D built from the rotated points.
			pCh = new Polygon3D(newPoints);
		}

		private void mirrorNode(Node n, CopyInformation copy, Change change, ref CopyMap map)
		{
			// A node lying on the mirror plane (distance zero within DoubleUtility's tolerance) is
			// skipped, since its mirror image would coincide with it.
			if (!DoubleUtility.IsZero(copy.MirrorPattern.Plane.DistanceTo(n)))
			{
				Point3D newPt = copy.MirrorPattern.Plane.Mirror(n);
				bool createdNewNode;
				Node newNode = FindOrCreateNode(newPt, n, change, out createdNewNode);

				if (createdNewNode)
				{
					var cpy = new CopyItem<Node> {Original = n, New = newNode};
					map.Nodes.Add(cpy);
				}
			}
		}

		private void mirrorPointSupport(PointSupport aPointSupport,
			CopyInformation copy, Change change, ref CopyMap map)
		{
			PointSupport pSup = aPointSupport;
			if (!DoubleUtility.IsZero(copy.MirrorPattern.Plane.DistanceTo(pSup)))
			{
				Point3D newPt = copy.MirrorPattern.Plane.Mirror(pSup);
				// The original support is passed in as the template for the new one, which is then
				// read back as the last entry of mPointSupports.
				AddPointSupport(newPt, change, aPointSupport);
				if (change.ErrorMsg == null)
				{
					PointSupport newSup = mPointSupports.Last<PointSupport>();
					var cpy = new CopyItem<PointSupport> {Original = aPointSupport, New = newSup};
					map.PointSupports.Add(cpy);
				}
			}
		}

		private void mirrorLoadPoint(LoadPoint aLoadPoint,
			CopyInformation copy, Change change, ref CopyMap map)
		{
			LoadPoint lp = aLoadPoint;
			if (!DoubleUtility.IsZero(copy.MirrorPattern.Plane.DistanceTo(lp)))
			{
				Point3D newPt = copy.MirrorPattern.Plane.Mirror(lp);
				// Same pattern as mirrorPointSupport, using AddLoadPoint and mLoadPoints.
				AddLoadPoint(newPt, change, aLoadPoint);
				if (change.ErrorMsg == null)
				{
					LoadPoint newSup = mLoadPoints.Last<LoadPoint>();
					var cpy = new CopyItem<LoadPoint> {Original = aLoadPoint, New = newSup};
					map.LoadPoints.Add(cpy);
				}
			}
		}

		/// <summary>
		/// An end lying on the plane is kept and shared by the mirrored beam; an end off the plane
		/// is replaced by its mirror image. For example, if Node1 is on the plane and Node2 is 3
		/// units off it, the new beam runs from Node1 to the mirrored Node2.
		/// </summary>
		private void mirrorBeam(Member m, CopyInformation copy, Change change, ref CopyMap map)
		{
			// MIRROR node 1
			Node firstOrig = m.Node1;
			double newdist = copy.MirrorPattern.Plane.DistanceTo(firstOrig);

			if (!DoubleUtility.IsZero(newdist))
			{
				Point3D newPoint1 = copy.MirrorPattern.Plane.Mirror(firstOrig);

				bool createdNewNode;
				Node newPoint2 = FindOrCreateNode(newPoint1, firstOrig, change, out createdNewNode);

				if (createdNewNode)
				{
					var cpyI = new CopyItem<Node> {Original = m.Node1, New = newPoint2};
					map.Nodes.Add(cpyI);
				}

				// firstOrig now refers to the mirrored node, so the AddLineStiffener call below
				// uses it; the map entry above still names m.Node1 as the original.
				firstOrig = newPoint2;
			}

			// MIRROR node 2
			Node secondOrig = m.Node2;
			double newdist2 = copy.MirrorPattern.Plane.DistanceTo(secondOrig);

			if (!DoubleUtility.IsZero(newdist2))
			{
				Point3D newPoint12 = copy.MirrorPattern.Plane.Mirror(secondOrig);

				bool createdNewNode;
				Node newPoint22 = FindOrCreateNode(newPoint12, secondOrig, change, out createdNewNode);

				if (createdNewNode)
				{
					var cpyO = new CopyItem<Node> {Original = m.Node2, New = newPoint22};
					map.Nodes.Add(cpyO);
				}

				secondOrig = newPoint22;
			}
			// create the mirrored beam unless both ends lie on the mirror plane
			if (!DoubleUtility.IsZero(newdist) || !DoubleUtility.IsZero(newdist2))
			{
				AddLineStiffener(firstOrig, secondOrig, m, change);
				if (change.ErrorMsg == null)
				{
					Member newlyAdded = mLineStiffeners.Last<Member>();
					var cpy = new CopyItem<Member> {Original = m, New = newlyAdded};
					map.Members.Add(cpy);
				}
			}
		}

		/// <summary>
		/// Same end handling as mirrorBeam, but the result is added as a line support.
		/// </summary>
		private void mirrorWall(Member m, CopyInformation copy, Change change, ref CopyMap map)
		{
			// MIRROR node 1
			Node firstOrig = m.Node1;
			double newdist = copy.MirrorPattern.Plane.DistanceTo(firstOrig);

			if (!DoubleUtility.IsZero(newdist))
			{
				Point3D newPoint1 = copy.MirrorPattern.Plane.Mirror(firstOrig);
				bool createdNewNode;
				Node newPoint2 = FindOrCreateNode(newPoint1, firstOrig, change, out createdNewNode);

				if (createdNewNode)
				{
					var cpyI = new CopyItem<Node> {Original = m.Node1, New = newPoint2};
					map.Nodes.Add(cpyI);
				}

				firstOrig = newPoint2;
			}

			// MIRROR node 2
			Node secondOrig = m.Node2;
			double newdist2 = copy.MirrorPattern.Plane.DistanceTo(secondOrig);

			if (!DoubleUtility.IsZero(newdist2))
			{
				Point3D newPoint12 = copy.MirrorPattern.Plane.Mirror(secondOrig);

				bool createdNewNode;
				Node newPoint22 = FindOrCreateNode(newPoint12, secondOrig, change, out createdNewNode);

				if (createdNewNode)
				{
					var cpyO = new CopyItem<Node> {Original = m.Node2, New = newPoint22};
					map.Nodes.Add(cpyO);
				}

				secondOrig = newPoint22;
			}
			// create the mirrored line support unless both ends lie on the mirror plane
			if (!DoubleUtility.IsZero(newdist) || !DoubleUtility.IsZero(newdist2))
			{
				AddLineSupport(firstOrig, secondOrig, m, change);
				if (change.ErrorMsg == null)
				{
					Member newlyAdded = mLineSupports.Last<Member>();
					var cpy = new CopyItem<Member> {Original = m, New = newlyAdded};
					map.Members.Add(cpy);
				}
			}
		}

		private void mirrorArea(Area a, CopyInformation copy, Change change, ref CopyMap map)
		{
			// mirror outside boundary
			IPolygon3D p = a.OutsideBoundary;
			var newLine = new List<Point3D>();
			// Boundary corners on the plane are kept as they are; every other corner is replaced
			// by its mirror image, in the same order.
			foreach (Point3D aPt in p.CornerPoints)
			{
				double newdist = copy.MirrorPattern.Plane.DistanceTo(aPt);

				if (!DoubleUtility.IsZero(newdist))
				{
					Point3D newPt = copy.MirrorPattern.Plane.Mirror(aPt);
					newLine.Add(newPt);
				}
				else
				{
					newLine.Add(aPt);
				}
			}

			var area = new Area(a);
			if (a.Type != Area.AreaType.Polygon)
			{
				// if mirroring a circle or rectangle, mirror the center point and orientation
				Point3D mirroredCentre = copy.MirrorPattern.Plane.Mirror(a.Centroid);
				Vertex center = mAreaModel.FindOrCreateVertex(mirroredCentre, change);
				area.Center = center;
				if (a.Type == Area.AreaType.Rectangle)
				{
					// Theta cannot be mirrored directly, so a point one unit from the centroid in
					// direction Theta is mirrored and the angle is measured again from the
					// mirrored centre. For example, with the plane x = 0 and Theta = 0, the tip
					// (cx+1, cy) maps to (-cx-1, cy) and the centre to (-cx, cy), which gives
					// Theta = π.
					var tip = new Point3D(a.Centroid.X + System.Math.Cos(a.Theta),
						a.Centroid.Y + System.Math.Sin(a.Theta), a.Centroid.Z);
					Point3D mirroredTip = copy.MirrorPattern.Plane.Mirror(tip);
					area.Theta = System.Math.Atan2(mirroredTip.Y - center.Y, mirroredTip.X - center.X);
				}
				else if (a.Type == Area.AreaType.EqualSidedPolygon)
				{
					// An equal-sided polygon takes its orientation from its first mirrored corner
					// relative to the mirrored centre.
					area.Theta = System.Math.Atan2(newLine[0].Y - center.Y, newLine[0].X - center.X);
				}
			}

			mAreaModel.AddArea(newLine, area, change);
			if (change.ErrorMsg == null)
			{
				Area newlyAdded = mAreaModel.Areas.Last<Area>();
				var cpy = new CopyItem<Area> {Original = a, New = newlyAdded};
				map.Areas.Add(cpy);
			}
		}

		#endregion


		/// <summary>
		/// Reports the total and selected counts of six element groups to the control, then lets it
		/// collect the user's options. If CollectInput returns false, nothing is written and the
		/// method returns false. Otherwise it returns true once WriteCADFile returns.
		/// </summary>
		public bool ExportDxf(string filePath, IDXFExportControl control)
		{
			control.SetInitialCounts(
				mLoadPoints.Count(), mPointSupports.Count(), Vertices.Count(),
				mLineStiffeners.Count(), mLineSupports.Count(), Areas.Count(),
				mLoadPoints.Count(lp => lp.Selected), mPointSupports.Count(s => s.Selected), Vertices.Count(v => v.Selected),
				mLineStiffeners.Count(m => m.Selected), mLineSupports.Count(m => m.Selected), Areas.Count(a => a.Selected));
			if (!control.CollectInput())
			{
				return false;
			}

			// Model coordinates are divided by this factor and, if swapMode is set, reoriented in
			// Point3DTodxf.
			double factor = control.UnitFactor;
			bool swapMode = control.SwapYandZ;

			var dxfLoadPoints = new List<IPoint3D>();
			if (control.ExportLoadPoints)
			{
				IEnumerable<IPoint3D> l = mLoadPoints;
				// With UseSelectedItems, only selected elements are exported; the same filter is
				// applied to every group below.
				if (control.UseSelectedItems)
				{
					l = mLoadPoints.Where(item => item.Selected).ToList();
				}

				foreach (var lp in l)
				{
					Point3D newPt = Point3DTodxf(lp, factor, swapMode);
					dxfLoadPoints.Add(newPt);
				}
			}

			var dxfPointSupports = new List<IPoint3D>();
			if (control.ExportPointSupports)
			{
				IEnumerable<IPoint3D> l = mPointSupports;
				if (control.UseSelectedItems)
				{
					l = mPointSupports.Where(item => item.Selected).ToList();
				}

				foreach (var lp in l)
				{
					Point3D newPt = Point3DTodxf(lp, factor, swapMode);
					dxfPointSupports.Add(newPt);
				}
			}

			var dxfVertices = new List<IPoint3D>();
			if (control.ExportVertices)
			{
				IEnumerable<IPoint3D> l = Vertices;
				if (control.UseSelectedItems)
				{
					l = Vertices.Where(item => item.Selected).ToList();
				}

				foreach (var lp in l)
				{
					Point3D newPt = Point3DTodxf(lp, factor, swapMode);
					dxfVertices.Add(newPt);
				}
			}

			var lines = new List<ILine3D>();
			if (control.ExportBeams)
			{
				IEnumerable<Member> members = mLineStiffeners;
				if (control.UseSelectedItems)
				{
					members = mLineStiffeners.Where(item => item.Selected).ToList();
				}

				foreach (var m in members)
				{
					Point3D p1 = Point3DTodxf(m.Node1, factor, swapMode);
					Point3D p2 = Point3DTodxf(m.Node2, factor, swapMode);
					var newLine = new Line3D(p1, p2);
					lines.Add(newLine);
				}
			}

			var linesplt = new List<ILine3D>();
			if (control.ExportLineSupports)
			{
				IEnumerable<Member> members = mLineSupports;
				if (control.UseSelectedItems)
				{
					members = mLineSupports.Where(item => item.Selected).ToList();
				}

				foreach (var m in members)
				{
					Point3D p1 = Point3DTodxf(m.Node1, factor, swapMode);
					Point3D p2 = Point3DTodxf(m.Node2, factor, swapMode);
					var newLine = new Line3D(p1, p2);
					linesplt.Add(newLine);
				}
			}

			var areas = new List<IPolygon3D>();
			var circles = new List<Tuple<double, IPoint3D>>();

			if (control.ExportAreas)
			{
				IEnumerable<Area> l = Areas;
				if (control.UseSelectedItems)
				{
					l = Areas.Where(item => item.Selected).ToList();
				}

				foreach (var a in l)
				{
					var polygon = new Polygon3D();
					// Circles are exported as a centre and a radius, with the radius divided by
					// the same factor as the coordinates; every other area type is exported as a
					// polygon of its vertices.
					if (a.Type == Area.AreaType.Circle)
					{
						Point3D p = Point3DTodxf(a.Centroid, factor, swapMode);
						circles.Add(new Tuple<double, IPoint3D>(a.Radius / factor, p));
					}
					else
					{
						for (int i = 0; i < a.Vertices.Count(); i++)
						{
							Point3D p = Point3DTodxf(a.Vertices.ElementAt(i), factor, swapMode);
							polygon.AddCorner(p, i == a.Vertices.Count() - 1);
						}

						areas.Add(polygon);
					}
				}
			}

			DXFSupport.Instance.WriteCADFile(
				filePath,
				dxfLoadPoints, control.LoadPointLayer,
				dxfPointSupports, control.PointSupportLayer,
				dxfVertices, control.VertexLayer,
				lines, control.BeamLayer,
				linesplt, control.LineSupportLayer,
				areas, control.AreaLayer,
				circles
			);

			return true;
		}

		/// <summary>
		/// Scales a model point into DXF coordinates. With mSwapYZ, Y and Z are exchanged and X is
		/// negated; negating X makes up for the axis swap so the coordinate system keeps its
		/// handedness. For example, p = (2, 4, 6) with scale 2 and swap gives (-1, 3, 2). A scale
		/// of zero or less trips the assertion and leaves the point at the origin.
		/// </summary>
		private Point3D Point3DTodxf(IPoint3D p, double mCoordinateScale, bool mSwapYZ,
			IPoint3D insert = null)
		{
			Debugging.AssertCondition(mCoordinateScale > 0, "Zero or negative coordinate scale in DXF Export");
			var dxfPoint = new Point3D(0.0, 0.0, 0.0);
			if (mCoordinateScale > 0)
			{
				dxfPoint.X = p.X / mCoordinateScale;
				if (mSwapYZ)
				{
					dxfPoint.Y = p.Z / mCoordinateScale;
					dxfPoint.Z = p.Y / mCoordinateScale;
					dxfPoint.X *= -1;
				}
				else
				{
					dxfPoint.Y = p.Y / mCoordinateScale;
					dxfPoint.Z = p.Z / mCoordinateScale;
				}
			}

			// The optional insert offset is added after scaling and is not itself scaled. With
			// swap, its X is subtracted, its Y goes to Z and its Z goes to Y.
			if (insert != null)
			{
				if (mSwapYZ)
				{
					dxfPoint.X -= insert.X;
					dxfPoint.Z += insert.Y;
					dxfPoint.Y += insert.Z;
				}
				else
				{
					dxfPoint.X += insert.X;
					dxfPoint.Y += insert.Y;
					dxfPoint.Z += insert.Z;
				}
			}

			return dxfPoint;
		}

		/// <summary>
		/// Returns true when the caller should stop importing. A null or empty error, or messages
		/// that have already been suppressed, return false without asking.
		/// </summary>
		private bool ReportErrorsAndExit(string error)
		{
			if (!string.IsNullOrEmpty(error) && mShowImportMessages)
			{
				if (!MessageBoxLink.AskYesOrNo(
					"Import error: " + error +
					"\r\n  Continue anyway (further messages will be suppressed)?", Product.Information.Name))
				{
					return true;
				}

				// Answering yes continues the import and turns off all later import prompts for
				// this model.
				mShowImportMessages = false;
			}

			return false;
		}
	}
}
