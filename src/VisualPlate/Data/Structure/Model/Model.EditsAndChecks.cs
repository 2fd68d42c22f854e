/*
 * Edits the model's plan geometry and checks the result: renaming, moving, moving a grid line,
 * rotating, validating after a move, and listing problems for the user. Moves and rotations
 * collect the affected points through GetMoveablePoints and shift their X and Y in place,
 * recording each one in the Change. They then rebuild area boundaries and reset the model boundary
 * so later checks see the new positions. Errors travel through change.ErrorMsg, and callers test
 * it after each step and stop at the first one. CheckRequirementsForStability collects every
 * stability message; ValidateMove reports only the first, and Problems adds overlap and meshing
 * warnings to the full list.
 */
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Data;
using IXRARIX.Data.Management;
using IXRARIX.Data.UI;
using IXRARIX.Core.Engineering.MemberMesh;
using IXRARIX.VisualPlate.Data.Meshing;
using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Utility;
using Point3D = IXRARIX.Core.Geometry.Point3D;
using Vector3D = IXRARIX.Core.Geometry.Vector3D;

namespace IXRARIX.VisualPlate.Data.Structure.Model
{
    public partial class Model : IReadonlyModel
    {
        // Return if this Model contains the specified BaseData record
        public bool Contains(BaseData baseData)
        {
            // Builds the whole AllSelectableObjects list on every call and then searches it
            // linearly, so repeated calls over a large model rebuild the list each time.
            return AllSelectableObjects.Contains<BaseData>(baseData);
        }

        /// <summary>
        /// Returns a new list on every get, so callers may change it without touching the model;
        /// mesh nodes and plates are included only while a mesh exists.
        /// </summary>
        public IEnumerable<StructureObject> AllSelectableObjects
        {
            get
            {
                List<StructureObject> list = new List<StructureObject>();
                // The selectable children of every collection in mAllCollections come first,
                // followed by mesh nodes and then mesh plates.
                list.AddRange(mAllCollections.SelectMany(c => c.SelectableChildren));
                if (mMesh != null)
                {
                    list.AddRange(mMesh.DataNodes);
                    list.AddRange(mMesh.DataPlates);
                }
                return list;
            }
        }

        // Rename this Model and the BaseData contained in it
        public void RenameModel(RenameData renamer, Change change)
        {
            // Rename BaseData containing system data
            string errorMsg = RenameObject(Vertices, v => v, renamer, change, "Vertices");
            // The other collections are renamed only if the vertices were renamed without an error
            // message.
            if (errorMsg == null)
            {
                // The ?? chain calls each RenameObject only while every call before it returned
                // null, so the first error message stops the remaining renames; each call also
                // gets a selector for a point on the object (StartPoint or Centroid) and the label
                // used in messages.
                errorMsg = RenameObject(LineStiffeners, m => m.StartPoint, renamer, change, "Line Stiffeners")
                    ?? RenameObject(LineSupports, m => m.StartPoint, renamer, change, "Line Supports")
                    ?? RenameObject(PointSupports, p => p, renamer, change, "Point Supports")
                    ?? RenameObject(LoadPoints, p => p, renamer, change, "Load Points")
                    ?? RenameObject(Areas, a => a.Centroid, renamer, change, "Plates");
            }
            // Null here means every rename succeeded; in either case this overwrites any ErrorMsg
            // already on change.
            change.ErrorMsg = errorMsg;
        }
        // Return the list of valid TargetName values that can be passed to Rename
        public IEnumerable<string> RenameOptions()
        { return Rename.Options(( Vertices, "Vertices" ),
                                ( LineStiffeners, "Line Stiffeners" ),
                                ( LineSupports, "Line Supports" ),
                                ( PointSupports, "Point Supports" ),
                                ( LoadPoints, "Load Points" ),
                                ( Areas, "Plates" ) 
                                );
        }

        /// <param name="x">amount to move in x direction</param>
        /// <param name="y">amount to move in y direction</param>
        /// <param name="method">one of the move methods</param>
        /// <param name="change">accumulates changes and error message</param>
        public void MoveModel(double x, double y, StructureObject.MoveMethod method, Change change,
            out double moveX, out double moveY)
        {
            // Only MoveMethod.Selected limits the points to the selection; every other method,
            // including both whole-model methods, gathers all moveable points.
            GetMoveablePoints(method == StructureObject.MoveMethod.Selected, out List<Node> pointLocations, out List<Vertex> vertices,
                out List<LoadPoint> loadPoints, out List<PointSupport> pointSupports);
            // The given x and y are used as they stand unless one of the two whole-model methods
            // below replaces them with a computed offset.
            moveX = x;
            moveY = y;
            if (method == StructureObject.MoveMethod.EntireModelToGeometricCenter)
            {
                // Shifts by the negated centroid so the geometric centre lands on the origin, e.g.
                // a centroid at (5, 3) gives moveX -5 and moveY -3.
                moveX = -this.GeometricCentroid.X;
                moveY = -this.GeometricCentroid.Y;
            }
            else if (method == StructureObject.MoveMethod.EntireModelOriginAtMinCoordinate)
            {
                // Shifts by the negated minimum corner so it lands on the origin, e.g. a minimum
                // of (2, -4) gives moveX -2 and moveY 4.
                moveX = -this.MinimumCoordinates.X;
                moveY = -this.MinimumCoordinates.Y;
            }
            foreach (var vertex in vertices)
            {
                // X and Y are written while the ID check is suppressed, and the check is turned
                // back on before the vertex is recorded as modified in change; the same pattern
                // repeats for nodes, load points and point supports below.
                vertex.PrivateProjectSuppressIDCheck(true);
                vertex.X += moveX;
                vertex.Y += moveY;
                vertex.PrivateProjectSuppressIDCheck(false);
                change.Modify(vertex);
            }
            foreach (var point in pointLocations)
            {
                point.PrivateProjectSuppressIDCheck(true);
                point.X += moveX;
                point.Y += moveY;
                point.PrivateProjectSuppressIDCheck(false);
                change.Modify(point);
            }
            foreach (var point in loadPoints)
            {
                point.PrivateProjectSuppressIDCheck(true);
                point.X += moveX;
                point.Y += moveY;
                point.PrivateProjectSuppressIDCheck(false);
                change.Modify(point);
            }
            foreach (var point in pointSupports)
            {
                point.PrivateProjectSuppressIDCheck(true);
                point.X += moveX;
                point.Y += moveY;
                point.PrivateProjectSuppressIDCheck(false);
                change.Modify(point);
            }
            // Every area sets up its boundary again from the moved points, and then the model
            // boundary is reset so later boundary tests use the new positions.
            foreach (var area in Areas)
            {
                area.SetupBoundary();
            }
            ResetBoundary();
        }

        /// <summary>
        /// Moves everything lying on a grid line to the line's new position: a Y-direction line
        /// moves only in X and any other line only in Y. For example, a Y-direction line at X = 10
        /// dragged to a point with X = 12.5 gives deltax 2.5 and deltay 0.
        /// </summary>
        public void MoveGridLine(ColumnLineXY gridLine, IPoint3D toPoint, Change change)
        {
            var gridNodes = new List<Node>();
            var gridPointSupports = new List<PointSupport>();
            var gridLoadPoints = new List<LoadPoint>();
            var deltax = 0.0;
            var deltay = 0.0;
            if (gridLine.Direction == ColumnLineXY.ETGridLineXYDir.Y)
                deltax = toPoint.X - gridLine.X;
            else 
                deltay = toPoint.Y - gridLine.Y;
            // A drag that does not change the line's position returns without changing anything
            // and without an error.
            if (DoubleUtility.IsZero(deltax) && DoubleUtility.IsZero(deltay)) return;

            // Nodes, point supports and load points are matched against the line's current
            // position with DoubleUtility.Equals before anything moves, so items moved later
            // cannot change which items match.
            foreach (var node in mNodes)
            {
                if (gridLine.Direction == ColumnLineXY.ETGridLineXYDir.Y)
                {
                    if (DoubleUtility.Equals(node.X, gridLine.X)) gridNodes.Add(node);
                }
                else if (DoubleUtility.Equals(node.Y, gridLine.Y)) gridNodes.Add(node);
            }
            foreach (var pt in PointSupports)
            {
                if (gridLine.Direction == ColumnLineXY.ETGridLineXYDir.Y)
                {
                    if (DoubleUtility.Equals(pt.X, gridLine.X)) gridPointSupports.Add(pt);
                }
                else if (DoubleUtility.Equals(pt.Y, gridLine.Y)) gridPointSupports.Add(pt);
            }
            foreach (var pt in LoadPoints)
            {
                if (gridLine.Direction == ColumnLineXY.ETGridLineXYDir.Y)
                {
                    if (DoubleUtility.Equals(pt.X, gridLine.X)) gridLoadPoints.Add(pt);
                }
                else if (DoubleUtility.Equals(pt.Y, gridLine.Y)) gridLoadPoints.Add(pt);
            }
            // Vertices are not shifted in place; each matching vertex is paired with a shifted
            // copy, and the set goes to mAreaModel.ModifyVertices, which works on change.
            ModificationSet<Vertex> modifications = new ModificationSet<Vertex>();
            foreach (var vtx in Vertices)
            {
                if (gridLine.Direction == ColumnLineXY.ETGridLineXYDir.Y)
                {
                    if (DoubleUtility.Equals(vtx.X, gridLine.X))
                    {
                        var vNew = new Vertex(vtx);
                        vNew.X += deltax;
                        vNew.Y += deltay;
                        modifications.Add(new ModificationPair<Vertex>(vtx, vNew));
                    }
                }
                else if (DoubleUtility.Equals(vtx.Y, gridLine.Y))
                {
                    var vNew = new Vertex(vtx);
                    vNew.X += deltax;
                    vNew.Y += deltay;
                    modifications.Add(new ModificationPair<Vertex>(vtx, vNew));
                }
            }
            if (modifications.Count() > 0)
            {
                mAreaModel.ModifyVertices(modifications, change);
            }
            // A vertex error stops the move before any node moves, but modifications already
            // recorded in change stay there.
            if (change.ErrorMsg != null) return;
            
            // Each node is replaced through ModifyNode with a shifted copy, and the loop stops at
            // the first error.
            foreach (var node in gridNodes)
            {
                var nNew = new Node(node);
                nNew.X += deltax;
                nNew.Y += deltay;
                ModifyNode(node, nNew, change);
                if (change.ErrorMsg != null) return;
            }
            foreach (var pt in gridPointSupports)
            {
                // The target position, not the current one, must lie on the model boundary; if it
                // does not, the whole move stops with an error, and edits made before that point
                // remain in change.
                if (Boundary.IsPointOnModelBoundary(new Point3D(pt.X+deltax, pt.Y+deltay, 0), true))
                {
                    var pNew = new PointSupport(pt);
                    pNew.X += deltax;
                    pNew.Y += deltay;
                    ModifyPointSupport(pt, pNew, change);
                    if (change.ErrorMsg != null) return;
                }
                else
                {
                    // Vertex and node changes already made in this call are not undone here.
                    change.ErrorMsg = "Can not move point support off boundary";
                    return;
                }
            }
            // Load points follow the same rule as point supports: the shifted position must pass
            // the boundary test, or the move stops with an error.
            foreach (var pt in gridLoadPoints)
            {
                if (Boundary.IsPointOnModelBoundary(new Point3D(pt.X+deltax, pt.Y+deltay, 0), true))
                {
                    var pNew = new LoadPoint(pt);
                    pNew.X += deltax;
                    pNew.Y += deltay;
                    ModifyLoadPoint(pt, pNew, change);
                    if (change.ErrorMsg != null) return;
                }
                else
                {
                    change.ErrorMsg = "Can not move load point off plate model";
                    return;
                }
            }
            // The grid line's own end positions are shifted last, so the line moves only when
            // every point and vertex move has succeeded.
            gridLine.StartPos = new Point3D(gridLine.StartPos.X + deltax, gridLine.StartPos.Y + deltay);
            gridLine.EndPos = new Point3D(gridLine.EndPos.X + deltax, gridLine.EndPos.Y + deltay);
        }


        public void RotateModel(IPoint3D aboutPoint, double angle, bool onlySelection, Change change)
        {
            // The axis is always the global Z axis, so rotation changes only plan X and Y.
            IVector3D axis = Vector3D.GlobalZ;
            Debugging.AssertCondition(axis.X == 0 && axis.Y == 0 && axis.Z != 0, "Only Z axis rotation allowed");
            if (axis.X != 0 || axis.Y != 0 || axis.Z == 0) 
            {
                change.ErrorMsg = "Can only rotate about Z axis";
                return;
            }
            // Turns a plan point about aboutPoint by angle (radians, anticlockwise).
            double cos = Math.Cos(angle), sin = Math.Sin(angle);

            // onlySelection limits the points to the current selection; otherwise every moveable
            // point is rotated.
            GetMoveablePoints(onlySelection, out List<Node> pointLocations, out List<Vertex> vertices, 
                out List<LoadPoint> loadPoints, out List<PointSupport> pointSupports);
            // Nodes, load points and point supports are turned in place first, while vertices wait
            // until the affected areas have been modified.
            foreach (var point in pointLocations)
            {
                // Only plan (X,Y) positions are rotated.
                var pt = Turn(point, aboutPoint, cos, sin);
                point.PrivateProjectSuppressIDCheck(true);
                point.X = pt.X;
                point.Y = pt.Y;
                point.PrivateProjectSuppressIDCheck(false);
                change.Modify(point);
            }
            foreach (var point in loadPoints)
            {
                // Worked example: with aboutPoint (0, 0) and angle π/2, cos is 0 and sin is 1, so
                // the point (2, 1) turns to (0 + 2·0 − 1·1, 0 + 2·1 + 1·0) = (-1, 2).
                var pt = Turn(point, aboutPoint, cos, sin);
                point.PrivateProjectSuppressIDCheck(true);
                point.X = pt.X;
                point.Y = pt.Y;
                point.PrivateProjectSuppressIDCheck(false);
                change.Modify(point);
            }
            foreach (var point in pointSupports)
            {
                var pt = Turn(point, aboutPoint, cos, sin);
                point.PrivateProjectSuppressIDCheck(true);
                point.X = pt.X;
                point.Y = pt.Y;
                point.PrivateProjectSuppressIDCheck(false);
                change.Modify(point);
            }
            //modifyAreas can be a long opreation.  This is a better way to handle it.
            ModificationSet<Area> areaModifications = new ModificationSet<Area>();
            // Each area that is not a Polygon and uses at least one of the moving vertices is
            // queued once, as a pair of itself and a copy, because the inner loop breaks after the
            // first match; Polygon areas are never queued.
            foreach (var area in Areas)
            {
                foreach (var vertex in vertices)
                {
                    if (area.Type != Area.AreaType.Polygon && area.UsesVertex(vertex))
                    {
                        var areaModified = new Area(area);
                        var pair = new ModificationPair<Area>(area, areaModified);
                        areaModifications.Add(pair);
                        if (change.ErrorMsg != null) return;
                        break;
                    }
                }
            }
            if (areaModifications.Count() > 0)
            {
                // All queued areas go to ModifyAreas in one set rather than one call per area.
                ModifyAreas(areaModifications, change);
            }
            if (change.ErrorMsg != null) return;
            // Vertices that ModifyAreas already recorded as modified or removed are dropped from
            // the list, so they are not turned a second time below.
            foreach (BaseData mod in change.Modified)
            {
                if (mod is Vertex && vertices.Contains((Vertex)mod))
                    vertices.Remove((Vertex)mod);
            }
            foreach (BaseData rem in change.Removed)
            {
                if (rem is Vertex && vertices.Contains((Vertex)rem))
                    vertices.Remove((Vertex)rem);
            }
            // Only the vertices left in the list are turned in place here.
            foreach (var vertex in vertices)
            {
                var pt = Turn(vertex, aboutPoint, cos, sin);
                vertex.PrivateProjectSuppressIDCheck(true);
                vertex.X = pt.X;
                vertex.Y = pt.Y;
                vertex.PrivateProjectSuppressIDCheck(false);
                change.Modify(vertex);
            }

            // Every area, not only the modified ones, runs FixupAfterRotation after all points
            // have moved.
            foreach (var area in Areas)
            {
                area.FixupAfterRotation();
            }

            ResetBoundary();
            // ValidateMove runs after the boundary reset, so its checks see the rotated positions;
            // it leaves the final ErrorMsg on change.
            ValidateMove(change);
        }

        /// <summary>
        /// The plan point p turned about aboutPoint by the angle of cos and sin (anticlockwise).
        /// </summary>
        private static Point3D Turn(IPoint3D p, IPoint3D aboutPoint, double cos, double sin) =>
            new Point3D(aboutPoint.X + (p.X - aboutPoint.X) * cos - (p.Y - aboutPoint.Y) * sin,
                aboutPoint.Y + (p.X - aboutPoint.X) * sin + (p.Y - aboutPoint.Y) * cos);


        /// <summary>
        /// Checks nodes, line stiffeners and line supports in that order, and the first message
        /// from IsValid wins. After each collection passes, the stability rules also run, but only
        /// when change has no added or modified Area, and only the first stability message is
        /// reported. If nothing fails, ErrorMsg is set to mAreaModel.ValidateAll(), which replaces
        /// any message that was on change before.
        /// </summary>
        public void ValidateMove(Change change)
        {
            var checkExceedingConstraints = new List<IModelCollection>
            {
                mNodes, mLineStiffeners, mLineSupports
            };
            foreach (var collection in checkExceedingConstraints)
            {
                string msg = collection.IsValid();
                if (msg != null)
                {
                    change.ErrorMsg = msg;
                    return;
                }
                // Stability is not checked here when the change adds or modifies any Area.
                if (!(change.Added.Any(b => b is Area) || change.Modified.Any(b => b is Area)))
                {
                    var reqs = CheckRequirementsForStability();
                    if (reqs.Count() > 0)
                    {
                        msg = "Cannot perform this operation because: " + reqs.ElementAt(0);
                        change.ErrorMsg = msg;
                        return;
                    }
                }
            }
            // Reached only when no earlier check failed; a null result leaves change without an
            // error.
            change.ErrorMsg = mAreaModel.ValidateAll();
        }

        /// <summary>
        /// This is the set of rules for checking the stabillity of the model.
        /// Uses: validation or checking the model for problems
        /// Requirements
        /// * must have supporting structure that is not crossing another supporting structure
        ///		and must have enough fixities to have a complete fixity. (non-symmetric check)
        /// * must have a outer plate boundary
        /// * Thickness of the plate must not be zero
        /// * The locations in X,Y of the points must lie on the plate model
        /// * The locations in X,Y of the lines must lie on the plate model
        /// * Beams must not cross any other beams or supports
        /// </summary>
        private IEnumerable<string> CheckRequirementsForStability()
        {
            // Collects every failing rule instead of stopping at the first, so the list can hold
            // many messages, including repeats.
            var msg = new List<string>();
            // A null Boundary or OutsideBoundary counts as zero points, and fewer than three
            // boundary points makes this the only message, because every later check is skipped.
            if ((Boundary?.OutsideBoundary?.Count() ?? 0) < 3)
            {
                msg.Add("Can not define an outside boundary. This could be the result of multiple separated & overlapping areas.");
            }
            else
            { 
                // MaximumThickness must be strictly positive, so a thickness of zero fails.
                if (Boundary.MaximumThickness <= 0)
                {
                    msg.Add("Thickness is zero or negative!. Change it.");
                }
                foreach (var loadPt in LoadPoints)
                {
                    bool throwing = false;
                    // A null load point is reported as an invalid location rather than
                    // dereferenced.
                    if (loadPt == null)
                    {
                        throwing = true;
                    }
                    if (throwing)
                    {
                        msg.Add("Load point has invalid location.");
                    }
                    else
                    {
                        // The second argument of IsPointOnModelBoundary is true for every boundary
                        // test in this method.
                        if (!Boundary.IsPointOnModelBoundary(loadPt, true))
                        {
                            msg.Add("Load point " + loadPt.Name + " does not lie on the plate model.");
                        }
                        // Duplicate locations compare X and Y with exact ==, not with a tolerance,
                        // and each point of a coincident pair gets its own message, so two
                        // coincident load points give two messages.
                        if (LoadPoints.Any(pt => pt != loadPt && pt.X == loadPt.X && pt.Y == loadPt.Y))
                        {
                            msg.Add("Load point " + loadPt.Name + " has same location as another load point.");
                        }
                    }
                }
                foreach (var pointS in PointSupports)
                {
                    bool throwing = false;
                    if (pointS == null)
                    {
                        throwing = true;
                    }
                    if (throwing)
                    {
                        msg.Add("Point support has invalid location.");
                    }
                    else
                    {
                        if (!Boundary.IsPointOnModelBoundary(pointS, true))
                        {
                            msg.Add("Point support " + pointS.Name + " does not lie on the structure.");
                        }
                        // Duplicate point supports use the same exact comparison, so a coincident
                        // pair is also reported twice.
                        if (PointSupports.Any(pt => pt != pointS && pt.X == pointS.X && pt.Y == pointS.Y))
                        {
                            msg.Add("Point support " + pointS.Name + " has same location as another point support.");
                        }
                    }
                }
                // Both end points of a line support must pass the boundary test; a null end point
                // is reported instead.
                foreach (var line in LineSupports)
                {
                    bool throwing = false;
                    if (line.StartPoint == null || line.EndPoint == null)
                    {
                        throwing = true;
                    }
                    if (throwing)
                    {
                        msg.Add("Line support " + line.Name + " has invalid end points.");
                    }
                    else
                    {
                        if (!Boundary.IsPointOnModelBoundary(line.StartPoint, true) ||
                            !Boundary.IsPointOnModelBoundary(line.EndPoint, true))
                        {
                            msg.Add("Line support " + line.Name + " does not lie on the plate model");
                        }
                    }
                }
                // Beams follow the same rule: a null end point is reported, otherwise both ends
                // must pass the boundary test.
                foreach (var line in LineStiffeners)
                {
                    bool throwing = false;
                    if (line.StartPoint == null || line.EndPoint == null)
                    {
                        throwing = true;
                    }
                    if (throwing)
                    {
                        msg.Add("Beam " + line.Name + " has invalid end points.");
                    }
                    else
                    {
                        if (!Boundary.IsPointOnModelBoundary(line.StartPoint, true) ||
                            !Boundary.IsPointOnModelBoundary(line.EndPoint, true))
                        {
                            msg.Add("Beam " + line.Name + " does not lie on the plate model.");
                        }
                    }
                }
                // Compares every ordered pair of distinct line supports, so one crossing pair can
                // be reported under both orders, and a null end point can produce its message
                // again here.
                foreach (var s1 in LineSupports)
                {
                    bool throwing = false;
                    if (s1.StartPoint == null || s1.EndPoint == null)
                    {
                        throwing = true;
                    }
                    if (throwing)
                    {
                        msg.Add("Line support " + s1.Name + " has invalid end points.");
                    }
                    else
                    {
                        foreach (var s2 in LineSupports)
                        {
                            if (s1 != s2)
                            {
                                throwing = false;
                                if (s2.StartPoint == null || s2.EndPoint == null)
                                {
                                    throwing = true;
                                }
                                if (throwing)
                                {
                                    msg.Add("Line support " + s2.Name + " has invalid end points.");
                                }
                                else if (ILine3DExtensions.SegmentCompare(s1, s2) == SegmentRelation.Overlap)
                                {
                                    msg.Add("Line support " + s1.Name + " crosses line support " + s2.Name + ".  They can not cross.");
                                }
                            }
                        }
                        // Each valid line support is also compared with every beam, again counting
                        // only Overlap.
                        foreach (var l in LineStiffeners)
                        {
                            throwing = false;
                            if (l.StartPoint == null || l.EndPoint == null)
                            {
                                throwing = true;
                            }
                            if (throwing)
                            {
                                msg.Add("Beam " + l.Name + " has invalid end points.");
                            }
                            else if (ILine3DExtensions.SegmentCompare(s1, l) == SegmentRelation.Overlap)
                            {
                                msg.Add("Line support " + s1.Name + " crosses beam " + l.Name + ".  They can not cross.");
                            }
                        }
                    }
                }
                // Beam pairs are compared the same way, over every ordered pair of distinct beams.
                foreach (var l1 in LineStiffeners)
                {
                    bool throwing = false;
                    if (l1.StartPoint == null || l1.EndPoint == null)
                    {
                        throwing = true;
                    }
                    if (throwing)
                    {
                        msg.Add("Beam " + l1.Name + " has invalid end points.");
                    }
                    else
                    {
                        foreach (var l2 in LineStiffeners)
                        {
                            if (l1 != l2)
                            {
                                throwing = false;
                                if (l2.StartPoint == null || l2.EndPoint == null)
                                {
                                    throwing = true;
                                }
                                if (throwing)
                                {
                                    msg.Add("Beam " + l2.Name + " has invalid end points.");
                                }
                                else if (ILine3DExtensions.SegmentCompare(l1, l2) == SegmentRelation.Overlap)
                                {
                                    msg.Add("Beam " + l1.Name + " crosses beam " + l2.Name + ".");
                                }
                            }
                        }
                    }
                }
                // Any area the ground supports counts as support in itself, so all support checks
                // are skipped.
                bool mixedSupport = mAreaModel.Areas.Any(a => a.Support != Area.AreaSupport.None);
                // "No Supports" is added only when there are no line or point supports and no area
                // has a support setting other than None.
                if (!LineSupports.Concat<ISupport>(PointSupports).Any() && !mixedSupport)
                {
                    msg.Add("No Supports");
                }
                else if (!mixedSupport)
                {
                    // A single line support with a non-null Fixity is enough to pass the support
                    // check.
                    bool valid = LineSupports.Any(l => l.Fixity != null);
                    if (!valid)
                    {
                        // For a given DOF, the check passes when some point support's Fixity has
                        // that flag set, or when any line support exists at all; DZ, RX and RY
                        // must all pass. For example, point supports that fix only DZ fail on RX.
                        Func<GlobalDOF, bool> checkForGlobalDof = gdof => (PointSupports.Any(pt => (pt.Fixity & gdof) != 0) || LineSupports.Any());
                        valid = checkForGlobalDof(GlobalDOF.DZ)
                            && checkForGlobalDof(GlobalDOF.RX)
                            && checkForGlobalDof(GlobalDOF.RY);
                    }
                    if (!valid)
                    {
                        // Last fallback: the points that each line support enumerates, plus point
                        // supports with a non-zero Fixity, are merged within NodalTolerance and
                        // added to a 2D convex hull, and the supports pass if TryGetHull returns a
                        // hull.
                        var pts = LineSupports.SelectMany(s => s)
                                        .Concat(PointSupports.Where(pt => pt.Fixity != 0)).DistinctByLocation(mCriteria.NodalTolerance);
                        var hull = new Convex2DHull();
                        foreach (var pt in pts)
                        {
                            hull.AddPoint(pt.X, pt.Y);
                        }
                        valid = (hull.TryGetHull() != null);
                    }
                    if (!valid) msg.Add("Inadequate Supports");
                }
            }
            return msg;
        }


        /// <summary>
        /// This set of rules will tell the user what to warn them about. This is different from the stability rules.
        /// Requirements:
        ///		Meshing Errors:
        ///			a) point location does not have a matching node
        ///			b) load point left off plate
        ///		Possible mismatch with auto mesh settings
        /// </summary>
        public IEnumerable<string> Problems()
        {
            // Get the problems from the stability criteria and start the list. These are typically showstoppers.
            var list = new List<string>();
            // Stability messages come first, so Problems always includes everything
            // CheckRequirementsForStability reports.
            list.AddRange(CheckRequirementsForStability());
            if (Boundary != null && Boundary.HasOverlaps)
            {
                bool selfWeightProblem = false;
                bool plateSpacingProblem = false;
                // Each overlapping pair of areas is tested for differing self-weight settings and
                // differing mesh size settings, and each kind of warning is added at most once, as
                // the two flags ensure.
                var pairs = Boundary.OverlapPairs(Areas);
                if (pairs != null && pairs.Count()>0)
                {
                    foreach ((Area a1, Area a2) in pairs)
                    {
                        if (a1.Mesh.IncludeSelfWeight != a2.Mesh.IncludeSelfWeight && !selfWeightProblem)
                        {
                            selfWeightProblem = true;
                            list.Add("Boundaries overlap and also have different self weight settings.  The self weight settings must be the same to handle the overlap.");
                        }
                        if (!plateSpacingProblem)
                        {
                            // Mesh sizes differ when OverrideSize differs or MaxElementArea is not
                            // equal under DoubleUtility.Equals.
                            if (a1.Mesh.OverrideSize != a2.Mesh.OverrideSize || !DoubleUtility.Equals(a1.Mesh.MaxElementArea, a2.Mesh.MaxElementArea))
                            {
                                plateSpacingProblem = true;
                                list.Add("Boundaries overlap and also have different mesh size settings.  The mesh size settings must be the same to handle the overlap.");
                            }
                        }
                    }
                }
            }
            // A member-meshing error heading is split on '\n' and added one line per entry, and
            // the nearest-node checks below are skipped.
            var errors = MemberMeshResults?.TaskInfo?.Error?.Heading;
            if (errors!=null)
            {
                list.AddRange(errors.Split('\n'));
            }
            else if (mMemberMeshingResults!=null)
            {
                // Each entry holds the object, the position to test and a label; beams add both
                // end points, so one beam can produce two messages.
                var pointsToCheck = new List<Tuple<StructureObject, IPoint3D, string>>();
                foreach (PointSupport p in PointSupports)
                {
                    pointsToCheck.Add(new Tuple<StructureObject, IPoint3D, string>(p, p, "Point Support"));
                }
                foreach (var p in LoadPoints)
                {
                    pointsToCheck.Add(new Tuple<StructureObject, IPoint3D, string>(p, p, "Load Point"));
                }
                foreach (var m in LineStiffeners)
                {
                    pointsToCheck.Add(new Tuple<StructureObject, IPoint3D, string>(m, m.StartPoint, "Beam"));
                    pointsToCheck.Add(new Tuple<StructureObject, IPoint3D, string>(m, m.EndPoint, "Beam"));
                }
                foreach (var item in pointsToCheck)
                {
                    // Takes the smallest squared distance from the position to any node and
                    // compares its square root with NodalTolerance; for example, with a tolerance
                    // of 0.01, a squared distance of 0.0004 gives 0.02, which is reported as a
                    // point without a meshed node.
                    var closestX = AllNodes.Min(node => Point3D.GetDistanceSqrd(item.Item2, node));
                    if (Math.Sqrt(closestX) > mCriteria.NodalTolerance)
                    {
                        list.Add(item.Item3 + " " + item.Item1.Name +
                            " point at " + item.Item2.PrintXY() + " does not have a meshed node.  Consider moving it away from directly on the nearby object.");
                    }
                }
            }
            return list;
        }
    }
}
