/*
 * Keeps the vertices, areas and material of a plate model in the AreaModel part of Model, and
 * rebuilds the shared overall boundary after edits. Edits go through a Change: vertices are looked
 * up within the nodal tolerance or created, areas are built on them, and each method stops as soon
 * as change.ErrorMsg is set. Prefab shapes, area moves, vertex edits and merges all resolve points
 * through FindOrCreateVertex before touching mAreas. Read and Write move the material, vertices
 * and areas in one fixed order between matching version markers. The nested collections check new
 * items pairwise for uniqueness or overlap and supply name prefixes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.Data;
using IXRARIX.Data.Management;
using IXRARIX.Data.Materials;
using IXRARIX.Data.Shapes;
using IXRARIX.Data.TwoD;

namespace IXRARIX.VisualPlate.Data.Structure.Model
{
    public partial class Model : IReadonlyModel
    {
        #region Area Model

        private partial class AreaModel
        {
            #region Methods
            /// <summary>
            /// Merges overlapping areas through Merger. Any vertex it needs is found within the
            /// nodal tolerance or created, and each hole it reports is added as a new area with
            /// IsHole set. The hole callback passes the change it is given, not the outer one.
            /// The overall boundary is rebuilt once the holes are holes.
            /// </summary>
            public void MergeAreas(Change change)
            {
                Merger.Merge(mVertices, mAreas, mCriteria.NodalTolerance,
                             (pt, c) => FindOrCreateVertex(pt, c as Change),
                             (hole, c) => AddArea(hole.CornerPoints, change: c as Change).Map(h => h.IsHole = true), change);
                // This runs after Merge returns, so the boundary is computed with the new hole
                // areas already flagged.
                ResetBoundary();
                change.Modify(mOverallBoundary);
            }



            #endregion

            #region Vertex Methods
            /// <summary>
            /// Returns the mVertices field itself rather than a snapshot, so it reflects later adds
            /// and removals.
            /// </summary>
            public IReadOnlyList<Vertex> Vertices { get { return mVertices; } }

            /// <summary>
            /// Counts areas, not occurrences: an area whose vertex list holds v more than once
            /// still adds one.
            /// </summary>
            public int AreasAt(Vertex v, bool countSubRegions) { return mAreas.Count(a => a.Vertices.Contains(v)); }
            /// <summary>
            /// The z value is kept here, unlike MoveArea and the prefab shapes, which place
            /// generated points at z = 0.
            /// </summary>
            public void AddVertex(double x, double y, double z, Change change)
            {
                var newPt = new Point3D(x, y, z);
                AddVertices(new[] { newPt }, change);
            }
            /// <summary>
            /// Locations are added in order, and the loop stops at the first error, so vertices
            /// added before it stay in the model and in change.
            /// </summary>
            public void AddVertices(IEnumerable<IPoint3D> locations, Change change)
            {
                foreach (var l in locations)
                {
                    // The out vertices are not used here; success is read only from
                    // change.ErrorMsg.
                    InternalAddVertex(l, change, out Vertex v1, out Vertex v2);

                    if (change.ErrorMsg != null) { return; }
                }
            }
            /// <summary>
            /// Translates an area's control points and center by the X and Y of moveAmount,
            /// snapping each moved point to an existing vertex within tolerance or creating one.
            /// The area is rebuilt on those vertices, unused vertices are reported to change, and
            /// the overall boundary is reset.
            /// </summary>
            public void MoveArea(Area original, IPoint3D moveAmount, Change change)
            {
                // The assert only fires in debug checks, so the runtime test below is what refuses
                // customized areas in every build.
                Debugging.AssertCondition(original.Type != Area.AreaType.Customized, "Can modify customized area center");
                if (original.Type == Area.AreaType.Customized)
                {
                    change.ErrorMsg = "Tried to modify a customized area's center";
                    return;
                }

                // The test uses all three components, so a move of (0, 0, 5) passes it (squared
                // distance 25) but leaves every X and Y unchanged.
                if (moveAmount.DistanceSquaredTo(new Point3D(0, 0, 0)).IsZero())
                {
                    change.ErrorMsg = "Move amount is zero";
                    return;
                }

                var oldVertDescs = original.GetControlPoints();
                var vertDescs = new List<Point3D>();

                // Z is dropped: a control point (1, 2, 5) moved by (3, -1, 7) becomes (4, 1, 0).
                foreach (var v in oldVertDescs) { vertDescs.Add(new Point3D(v.X + moveAmount.X, v.Y + moveAmount.Y, 0)); }
                // A moved corner that lands within the nodal tolerance of an existing vertex
                // shares that vertex instead of creating a new one.
                var verts = FindOrCreateVertices(vertDescs, change);

                if (change.ErrorMsg != null) { return; }

                var center = new Point3D(original.Center.X + moveAmount.X,
                                         original.Center.Y + moveAmount.Y, 0);
                var cent = FindOrCreateVertex(center, change);

                if (change.ErrorMsg != null) { return; }

                var newArea = new Area(cent, verts, original);

                // The new area is checked before anything in the model is changed, so an invalid
                // shape leaves the areas as they were.
                change.ErrorMsg = newArea.IsValid();

                if (change.ErrorMsg != null) { return; }

                // The collection records the modification first. Then original itself is pointed
                // at the new center and vertices.
                mAreas.Modify(original, newArea, change);
                original.PrivateProjectSetBoundary(cent, verts);

                // Vertices that lost their last area in the move are reported to change here.
                CleanUpVertices(change);
                if (change.ErrorMsg == null)
                {
                    ResetBoundary();
                    change.Modify(mOverallBoundary);
                }
            }

            /// <summary>
            /// Applies a set of vertex edits. A rename-only edit goes straight to the vertex
            /// collection. A customized area that uses the vertex keeps it and sees the vertex
            /// move. Any other area that uses a moved vertex is queued and moved whole by that
            /// vertex's delta through MoveArea. Every area then rebuilds its boundary.
            /// </summary>
            public void ModifyVertices(ModificationSet<Vertex> verts, Change change)
            {
                Debugging.AssertObject(verts, "verts sent to area manager's ModifyVertices");

                // An empty set returns without touching areas or the boundary.
                if (verts.Count < 1) { return; }

                var areasToMove = new List<Tuple<Area, IPoint3D>>();

                foreach (var vv in verts)
                {
                    var orig = vv.Original;
                    var template = vv.Template;
                    // The delta is taken in X and Y only: orig (0, 0) with template (2, 1) gives a
                    // move of (2, 1, 0).
                    var moveAmt = new Point3D(template.X - orig.X, template.Y - orig.Y, 0);

                    //No point in nothing changed
                    if (orig.IsSameLocation(template) && (orig.Name == template.Name)) { continue; }

                    // A name change goes through the collection here even when no area uses the
                    // vertex.
                    if (orig.Name != template.Name)
                    {
                        mVertices.Modify(orig, template, change);

                        if (change.ErrorMsg != null) { return; }
                    }
                    // These are lazy queries, evaluated when enumerated below after any rename
                    // above.
                    var vertAreas = mAreas.Where(a => a.Type == Area.AreaType.Customized && a.UsesVertex(orig));
                    var cmptVertAreas = mAreas.Where(a => a.Type != Area.AreaType.Customized && a.UsesVertex(orig));

                    foreach (var a in cmptVertAreas)
                    {
                        // Each area is queued at most once, with the delta of the first of its
                        // vertices seen. If vertex A moves by (1, 0) and vertex B by (0, 2), and
                        // both are in area R, then R moves by (1, 0).
                        if (!orig.IsSameLocation(template) && !areasToMove.Any(tup => tup.Item1 == a))
                        {
                            areasToMove.Add(new Tuple<Area, IPoint3D>(a, moveAmt));
                        }
                    }

                    if (vertAreas.Count() > 0)
                    {
                        mVertices.Modify(orig, template, change);

                        if (change.ErrorMsg != null) { return; }
                    }
                }

                // Moves run after the loop, so each queued area is moved once. Each MoveArea call
                // also cleans up vertices and resets the boundary.
                if (areasToMove.Count() > 0)
                {
                    foreach (var t in areasToMove)
                    {
                        MoveArea(t.Item1, t.Item2, change);

                        if (change.ErrorMsg != null) { return; }
                    }
                }

                foreach (var a in Areas)
                {
                    // The first area that cannot rebuild stops the method, and the edits already
                    // applied stay in change.
                    if (!a.SetupBoundary()) { change.ErrorMsg = "Modifying vertices created an invalid boundary"; return; }
                }

                CleanUpVertices(change);
                if (change.ErrorMsg == null)
                {
                    ResetBoundary();
                    change.Modify(mOverallBoundary);
                }
            }

            /// <summary>
            /// Names the new vertex, checks it alone, then checks it against the collection, where
            /// VertexCollection.Validate rejects a location within tolerance of another vertex.
            /// Only a vertex passing both checks is added to mVertices and recorded in change. If
            /// the collection rejects it, newVert is set to null.
            /// </summary>
            private void InternalAddVertex(IPoint3D pt, Change change, out Vertex newVert, out Vertex conflictingVert)
            {
                Debugging.AssertCondition((pt != null) && !pt.IsUndefined(), "bad pt sent to InternalAddVertex");

                var nameToUse = mVertices.NextName();
                newVert = new Vertex(nameToUse, pt);
                conflictingVert = null;

                change.ErrorMsg = newVert.IsValid();
                if (change.ErrorMsg == null)
                {
                    change.ErrorMsg = mVertices.Validate(newVert);

                    if (change.ErrorMsg == null)
                    {
                        mVertices.Add(newVert);
                        change.Add(newVert);
                    }
                    else
                    {
                        newVert = null;
                    }
                }

                // The boundary is rebuilt after every successful add, so adding n vertices
                // rebuilds it n times.
                if (change.ErrorMsg == null) { ResetBoundary(); }
            }

            /// <summary>
            /// The loop does not stop on an error and adds whatever FindOrCreateVertex returns.
            /// Callers check change.ErrorMsg once the whole list is built.
            /// </summary>
            private List<Vertex> FindOrCreateVertices(IEnumerable<IPoint3D> pts, Change change)
            {
                var returnList = new List<Vertex>();
                foreach (var pt in pts)
                {
                    var vert = FindOrCreateVertex(pt, change);

                    returnList.Add(vert);
                }

                return returnList;
            }
            /// <summary>
            /// The first vertex within the nodal tolerance is reused without any change entry. For
            /// example, with tolerance 0.01 and V1 at (0, 0, 0), the point (0.005, 0, 0) returns
            /// V1. Otherwise a new vertex is added and recorded.
            /// </summary>
            public Vertex FindOrCreateVertex(IPoint3D pt, Change change)
            {
                if (mVertices.FirstAt(pt, mCriteria.NodalTolerance) is Vertex vert)
                {
                    //do nothing
                }
                else
                {
                    InternalAddVertex(pt, change, out vert, out Vertex trash);
                    // This check only reports problems; the vertex returned is whatever
                    // InternalAddVertex produced.
                    Debugging.AssertCondition((change.ErrorMsg == null) && (vert != null) && (trash == null),
                                              "failed in FindOrCreateVertex");
                }

                return vert;
            }

            private void CleanUpVertices(Change change)
            {
                foreach (var v in mVertices)
                {
                    // A vertex counts as used only when an Area is among its observers. Every
                    // vertex without one is passed to change.Remove, including vertices that were
                    // added directly with no area.
                    if (v.GetObservers().Where(obs => obs is Area).Count() is int c && c == 0) { change.Remove(v); }
                }
            }
            #endregion

            #region Area Methods

            /// <summary>
            /// Each read builds a fresh template. With persistent properties off, or with no areas
            /// yet, it starts from a default Area; otherwise it copies the last area. The template
            /// is then given the next area name and a placeholder triangle.
            /// </summary>
            public Area NextAreaTemplate
            {
                get
                {
                    Area a;

                    if (Model.DefaultPersistantProperties.BoolValue == false)
                    {
                        a = PreferenceArea();
                    }
                    else if (mAreas.LastOrDefault() is Area ar)
                    {
                        a = new Area(ar);
                    }
                    else
                    {
                        a = PreferenceArea();
                    }

                    a.Name = mAreas.NextName();
                    // These vertices are standalone objects and are not added to mVertices or to
                    // any change. The triangle has its center at (0, 0) and corners (-10, 0), (10,
                    // 0) and (5, 10).
                    a.PrivateProjectSetBoundary(new Vertex(0.0, 0.0, "center"),
                                                new List<Vertex>()
                                                {
                                                    new Vertex(-10.0, 0.0, "v1"),
                                                    new Vertex(10.0, 0.0, "v2"),
                                                    new Vertex(5.0, 10.0, "v3"),
                                                });

                    return a;
                }
            }

            private static Area PreferenceArea() { return new Area(); }

            #endregion

            #region Boundary Interface Methods

            /// <summary>
            /// Called after each successful vertex add and after area edits, so the boundary
            /// follows the current areas, material and element count.
            /// </summary>
            public void ResetBoundary() { mOverallBoundary.UpdateBoundary(mCriteria.ApproximateElementCount, Areas, Material); }

            public ModelBoundary OverallBoundary { get { return mOverallBoundary; } }
            #endregion

            #region Material Interface Methods

            public Material Material { get { return mMaterial; } }
            /// <summary>
            /// Returns the validation error, or null on success. A rejected material leaves
            /// mMaterial unchanged, and the boundary is not reset here.
            /// </summary>
            public String ChangeMaterial(Material newMaterial)
            {
                Debugging.AssertObject(newMaterial, "newMaterial sent to ChangeMaterial");

                String error = newMaterial.IsValid();

                if (error == null) { mMaterial = newMaterial; }

                return error;
            }
            #endregion

            #region Other Methods

            /// <summary>
            /// Returns the first error in collection order, or null when every collection is valid
            /// or there are none.
            /// </summary>
            public string ValidateAll()
            {
                foreach (var c in mAllCollections)
                {
                    String error = c.IsValid();

                    if (error != null) { return error; }
                }

                return null;
            }
            public IEnumerable<IModelCollection> AllCollections { get { return mAllCollections; } }

            #endregion

            #region Read/Write

            /// <summary>
            /// Read consumes the same sequence, so this order must match it: marker, material,
            /// vertices, areas, marker.
            /// </summary>
            public void Write(BinaryWriter stream)
            {
                stream.Write(20170622);
                MaterialFactory.Write(stream, mMaterial);
                mVertices.Write(stream);
                mAreas.Write(stream);
                stream.Write(20170622);
            }
            public void Read(BinaryReader stream, IReadReference project)
            {
                int readVer = ReadFile.CheckVersion(stream, "VAModel", 20170622);
                // Files whose version is older than the threshold hold no material record, so
                // Concrete.Default is used and reading goes straight on to the vertices.
                mMaterial = (readVer < 20160620) ? Concrete.Default : MaterialFactory.Read(stream);
                mVertices.Read(stream, project);
                mAreas.Read(stream, project);
                ReadFile.DoubleCheckVersion(stream, readVer);

                // The boundary is not stored in the file; it is rebuilt from the loaded areas.
                ResetBoundary();
            }
            #endregion

            #region Prefab Methods

            /// <summary>
            /// Builds four corners around center, resolves each to a vertex, and then builds a
            /// rectangle area. For center (0, 0), width 4 and height 2, the corners are (-2, -1),
            /// (2, -1), (2, 1) and (-2, 1), in that order at z = 0. The center vertex keeps the z
            /// of center.
            /// </summary>
            public void AddRectangleBoundary(IPoint3D center, double width, double height, double minThickness, Change change)
            {
                if (width <= 0) { change.ErrorMsg = "Rectangle width is not greater than zero"; return; }
                if (height <= 0) { change.ErrorMsg = "Rectangle height is not greater than zero"; return; }

                List<Point3D> verticesDescription = new List<Point3D>();

                verticesDescription.Add(new Point3D(center.X - width / 2, center.Y - height / 2, 0));
                verticesDescription.Add(new Point3D(center.X + width / 2, center.Y - height / 2, 0));
                verticesDescription.Add(new Point3D(center.X + width / 2, center.Y + height / 2, 0));
                verticesDescription.Add(new Point3D(center.X - width / 2, center.Y + height / 2, 0));

                // Corners and center are resolved before the area exists, so a failure here
                // returns before any area is built. Vertices created before the failure stay in
                // change.
                List<Vertex> verts = FindOrCreateVertices(verticesDescription, change);

                if (change.ErrorMsg != null) { return; }

                Vertex cent = FindOrCreateVertex(center, change);

                if (change.ErrorMsg != null) { return; }

                Area area = new Area(mAreas.NextName(), cent, Area.AreaType.Rectangle, verts);

                InternalAddArea(area, minThickness, change);
            }
            /// <summary>
            /// A circle is stored as four points at 0, 90, 180 and 270 degrees. For center (1, 1)
            /// and radius 2 they are (3, 1), (1, 3), (-1, 1) and (1, -1), up to floating-point
            /// rounding of the cosine and sine.
            /// </summary>
            public void AddCircleBoundary(IPoint3D center, double radius, double minThickness, Change change)
            {
                if (radius <= 0) { change.ErrorMsg = "Circle radius is not greater than zero"; return; }

                List<Point3D> verticesDescription = new List<Point3D>();

                double radians = 0;
                double radChange = Math.PI / 2;

                for (int i = 0; i < 4; ++i)
                {
                    verticesDescription.Add(new Point3D(center.X + radius * Math.Cos(radians),
                                                        center.Y + radius * Math.Sin(radians),
                                                        0));
                    radians += radChange;

                }

                List<Vertex> verts = FindOrCreateVertices(verticesDescription, change);

                if (change.ErrorMsg != null) { return; }

                Vertex cent = FindOrCreateVertex(center, change);

                if (change.ErrorMsg != null) { return; }

                Area area = new Area(mAreas.NextName(), cent, Area.AreaType.Circle, verts);

                InternalAddArea(area, minThickness, change);
            }
            /// <summary>
            /// Places sides points evenly from the starting angle, given in radians. For 6 sides,
            /// radius 1 and angle 0, the first point is (1, 0) and each next one is 60 degrees on.
            /// With 2 sides, the two points lie opposite each other.
            /// </summary>
            public void AddEqualSidePolygonBoundary(IPoint3D center, double radius, int sides, double angle, double minThickness, Change change)
            {
                if (sides < 2) { change.ErrorMsg = "Not enough sides for generation"; return; }
                if (radius <= 0) { change.ErrorMsg = "Polygon radius is not greater than zero"; return; }

                List<Point3D> verticesDescription = new List<Point3D>();

                double radians = angle;
                double radChange = (2 * Math.PI) / sides;

                for (int i = 0; i < sides; ++i)
                {
                    verticesDescription.Add(new Point3D(center.X + radius * Math.Cos(radians),
                                                        center.Y + radius * Math.Sin(radians),
                                                        0));
                    radians += radChange;

                }

                List<Vertex> verts = FindOrCreateVertices(verticesDescription, change);

                if (change.ErrorMsg != null) { return; }

                Vertex cent = FindOrCreateVertex(center, change);

                if (change.ErrorMsg != null) { return; }

                Area area = new Area(mAreas.NextName(), cent, Area.AreaType.EqualSidedPolygon, verts);

                InternalAddArea(area, minThickness, change);
            }

            #endregion

        }
        #endregion

        #region ModelCollections
        /// <summary>
        /// Base class for the model's collections. It ties ManagingCollection to IModelCollection,
        /// and by default every item is selectable in collection order.
        /// </summary>
        private abstract class ModelCollection<T> : ManagingCollection<T>, IModelCollection
         where T : StructureObject, new()
        {
            public ModelCollection(String typeName) : base(typeName) { }
            public virtual IEnumerable<StructureObject> SelectableChildren { get { return this.Skip(0); } }
        }

        /// <summary>
        /// Vertex names default to the prefix "V". Two vertices within the nodal tolerance of each
        /// other are rejected.
        /// </summary>
        private class VertexCollection : ModelCollection<Vertex>
        {
            #region Associated Data
            private IModelCriteria mCriteria;
            #endregion

            public VertexCollection(IModelCriteria criteria)
                : base("Vertex")
            {
                Debugging.AssertObject(criteria, "criteria sent to VertexCollection");

                mCriteria = criteria;
            }

            #region Validation
            protected override string Validate(Vertex iVert, Vertex jVert)
            {
                // The tolerance is read from the criteria at each check, so a change to it affects
                // later validations.
                if (iVert.IsClose(jVert, mCriteria.NodalTolerance))
                {
                    return "Vertex locations must be unique.";
                }
                else
                {
                    return null;
                }
            }
            #endregion

            #region Misc.

            protected override String DefaultPrefix { get { return "V"; } }

            #endregion

        }

        /// <summary>
        /// Any pair of plates is accepted. The name prefix is read from the model setting each time
        /// it is needed.
        /// </summary>
        private class PlateCollection : ModelCollection<Plate>
        {
            public PlateCollection() : base("Plate") { }

            #region Validation

            protected override string Validate(Plate iObject, Plate jObject)
            {
                return null;
            }
            #endregion

            #region Misc

            protected override String DefaultPrefix { get { return Model.DefaultPlateNamePrefix.Text; } }

            #endregion
        }

        /// <summary>
        /// Reads a member-section record only to move the stream past it. The section read by
        /// ISectionFactory.Read is not kept.
        /// </summary>
        private class DummyMemberSection : StructureObject
        {
            public DummyMemberSection() : base("section") { }

            public override String IsValid() { return null; }

            public override void Read(BinaryReader stream, IReadReference project)
            {
                int readVer = ReadFile.CheckVersion(stream, "MemberSection", 20140923);
                {
                    // No project reference is passed to the base read.
                    base.Read(stream, null);

                    ISectionFactory.Read(stream);
                }
                ReadFile.DoubleCheckVersion(stream, readVer);
            }
        }

        /// <summary>
        /// Nodes follow the same rule as vertices: two nodes within the nodal tolerance are
        /// rejected.
        /// </summary>
        private class NodeCollection : ModelCollection<Node>
        {
            #region Associated Data
            private IModelCriteria mCriteria;
            #endregion


            public NodeCollection(IModelCriteria criteria)
                : base("Node")
            {
                Debugging.AssertObject(criteria, "criteria sent to NodeCollection");

                mCriteria = criteria;
            }

            #region Validation
            protected override string Validate(Node iObject, Node jObject)
            {
                if (iObject.IsClose(jObject, mCriteria.NodalTolerance))
                {
                    return "Node locations must be unique.";
                }
                else
                {
                    return null;
                }
            }
            #endregion

            #region Misc.

            protected override String DefaultPrefix { get { return Model.DefaultNodeNamePrefix.Text; } }

            #endregion


            #region Manager Exclusive

            /// <summary>
            /// Returns the first node within the nodal tolerance of pt.
            /// </summary>
            public Node Find(IPoint3D pt) { return this.FirstAt(pt, mCriteria.NodalTolerance); }

            #endregion
        }

        private class LineSupportCollection : ModelCollection<Member>
        {
            public LineSupportCollection()
                : base("Line Support")
            {
            }

            #region Validation
            /// <summary>
            /// A new support is rejected if it joins the same two nodes in either order or overlaps
            /// an existing one. For example, an existing N1-N2 rejects a new N2-N1.
            /// </summary>
            protected override string Validate(Member member, Member newMember)
            {
                if (member.Node1 == newMember.Node1 && member.Node2 == newMember.Node2
                    || member.Node2 == newMember.Node1 && member.Node1 == newMember.Node2
                    || member.IsOverlapping(newMember))
                {
                    return "Line supports cannot overlap.";
                }
                else
                {
                    return null;
                }
            }
            #endregion
            #region Misc.

            /// <summary>
            /// When naming by orientation is on, Beam and Roof orientations on the same axis share
            /// a prefix, so BeamX and RoofX both give "LSuppX". Any other orientation gives
            /// "LSupp". When it is off, NamePrefix is used.
            /// </summary>
            public string NextName(Member member, Cartesian vertDirection)
            {
                string defaultPrefix = NamePrefix;
                if (NameLineSupportsByOrientation.BoolValue)
                {
                    Member.Orientation orient = member.GetOrientation(vertDirection);
                    switch (orient)
                    {
                        case Member.Orientation.BeamX: defaultPrefix = "LSuppX"; break;
                        case Member.Orientation.BeamY: defaultPrefix = "LSuppY"; break;
                        case Member.Orientation.BeamZ: defaultPrefix = "LSuppZ"; break;
                        case Member.Orientation.RoofX: defaultPrefix = "LSuppX"; break;
                        case Member.Orientation.RoofY: defaultPrefix = "LSuppY"; break;
                        case Member.Orientation.RoofZ: defaultPrefix = "LSuppZ"; break;
                        default: defaultPrefix = "LSupp"; break;
                    }
                }

                return NextName(defaultPrefix);
            }

            protected override String DefaultPrefix { get { return Model.DefaultLineSupportNamePrefix.Text; } }

            #endregion
        }
        private class LineStiffenerCollection : ModelCollection<Member>
        {
            public LineStiffenerCollection()
                : base("Line Stiffener")
            {
            }

            #region Validation
            /// <summary>
            /// Uses the same rule as line supports: the same node pair in either order, or any
            /// overlap, is rejected.
            /// </summary>
            protected override string Validate(Member member, Member newMember)
            {
                if (member.Node1 == newMember.Node1 && member.Node2 == newMember.Node2
                    || member.Node2 == newMember.Node1 && member.Node1 == newMember.Node2
                    || member.IsOverlapping(newMember))
                {
                    return "Line stiffeners cannot overlap.";
                }
                else
                {
                    return null;
                }
            }
            #endregion
            #region Misc.

            /// <summary>
            /// Follows the line-support naming pattern with "LStif" prefixes, switched by the
            /// NameBeamsByOrientation setting.
            /// </summary>
            public string NextName(Member member, Cartesian vertDirection)
            {
                string defaultPrefix = NamePrefix;
                if (NameBeamsByOrientation.BoolValue)
                {
                    Member.Orientation orient = member.GetOrientation(vertDirection);
                    switch (orient)
                    {
                        case Member.Orientation.BeamX: defaultPrefix = "LStifX"; break;
                        case Member.Orientation.BeamY: defaultPrefix = "LStifY"; break;
                        case Member.Orientation.BeamZ: defaultPrefix = "LStifZ"; break;
                        case Member.Orientation.RoofX: defaultPrefix = "LStifX"; break;
                        case Member.Orientation.RoofY: defaultPrefix = "LStifY"; break;
                        case Member.Orientation.RoofZ: defaultPrefix = "LStifZ"; break;
                        default: defaultPrefix = "LStif"; break;
                    }
                }

                return NextName(defaultPrefix);
            }

            protected override String DefaultPrefix { get { return Model.DefaultBeamNamePrefix.Text; } }
            #endregion
        }

        #endregion
    }
}
