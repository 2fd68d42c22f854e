/*
 * Implements the model's read-only checks, extent queries, mesh bookkeeping and pattern copying.
 * Warnings gathers messages about overlapping boundaries, points that sit too close together for
 * the current mesh, and an overly thick plate. The extent properties all scan nodes and area
 * vertices; the selected-only variants route every selected object through SelectedExtents with a
 * min or max callback. GenerateCopies expands a linear or rectangular pattern into a list of
 * offsets for GenerateTranslatedObject, or sends each object to a spin or mirror helper. Each
 * created copy is paired with its original in the CopyMap, and the first error left in change ends
 * the copying.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;

using IXRARIX.VisualPlate.Data.Meshing;

namespace IXRARIX.VisualPlate.Data.Structure.Model
{
    /// <summary>
    /// Represents the collection of Members, PointSupports, LoadPoints and associated Nodes
    /// </summary>
    public partial class Model : IReadonlyModel
    {
        /// <summary>
        /// Builds a new list on each call, so callers get a fresh, possibly empty, set of messages;
        /// overlapThickness only chooses the word used in the overlap message.
        /// </summary>
        public IEnumerable<string> Warnings(ModelBoundary.OverlapThickness overlapThickness)
        {
            List<string> warnings = new List<string>();

            // OverlapName is indexed by the requested mode, so it needs an entry for every
            // OverlapThickness value.
            if (Boundary.HasOverlaps)
            {
                warnings.Add("Boundaries overlap, the thickness at these location will be the " + ModelBoundary.OverlapName[overlapThickness] + " of all overlapping boundaries.");
            }

            // Check for points too close

            List<Tuple<StructureObject, IPoint3D, string>> objectList = new List<Tuple<StructureObject, IPoint3D, string>>();
            foreach (PointSupport item in this.PointSupports)
            {
                objectList.Add(new Tuple<StructureObject, IPoint3D, string>(item, item, "Point Support"));
            }
            foreach (LoadPoint item in this.LoadPoints)
            {
                objectList.Add(new Tuple<StructureObject, IPoint3D, string>(item, item, "Load Point"));
            }
            // Each beam adds both its start and its end point, so its own two ends are also
            // compared with each other, and a very short beam can be reported against itself.
            foreach (Member item in LineStiffeners)
            {
                objectList.Add(new Tuple<StructureObject, IPoint3D, string>(item, item.StartPoint, "Beam"));
                objectList.Add(new Tuple<StructureObject, IPoint3D, string>(item, item.EndPoint, "Beam"));
            }

            // Search for points closer than half the average plate diagonal and produce warning message
            if (mMesh != null)
            {
                // This is the mean plate area of the current mesh. With an empty plate list it is
                // 0.0 / 0, which is NaN, so no pair passes the distance test below.
                double avgPlateSize = mMesh.DataPlates.Sum(pl => pl.Area) / mMesh.DataPlates.Count();
                // Gives the diagonal of a square with the mean plate area; for example, an area of
                // 0.5 gives sqrt(1.0) = 1.0, so points closer than 0.5 are reported.
                double diagonalSize = Math.Sqrt(2 * avgPlateSize);
                // Visits each unordered pair once (j starts after i), so with n points the check
                // does n(n-1)/2 distance computations and gives at most one message per pair.
                for (int i = 0; i < objectList.Count() - 1; i++)
                {
                    for (int j = i + 1; j < objectList.Count(); j++)
                    {
                        IPoint3D p1 = objectList[i].Item2;
                        IPoint3D p2 = objectList[j].Item2;

                        double distance = p1.DistanceTo(p2);
                        // Distances below NodalTolerance are skipped, because such points count as
                        // coincident rather than as dangerously close.
                        if ((distance >= mCriteria.NodalTolerance) && (distance < diagonalSize / 2))
                        {

                            warnings.Add($"{objectList[i].Item3} {objectList[i].Item1.Name} point at {p1.PrintXY()} " +
                                        $"is {Unit.show(ETUnit.LENGTH_SMALL_UNIT, distance)} away from " +
                                        $"{objectList[j].Item3} {objectList[j].Item1.Name} point at {p2.PrintXY()}.  " +
                                         "This might lead to meshing problems.");
                        }
                    }
                }
            }

            double maximumMeasurement = Math.Max(Boundary.OutsideWidth, Boundary.OutsideHeight); // find max of width and height

            // The positive check means a boundary with zero width and height never triggers the
            // thickness message.
            if (maximumMeasurement > 0 && Boundary.MaximumThickness > maximumMeasurement) // if it is thicker than it is wide or tall...
            {
                warnings.Add($"The plate is very thick. Analysis results may not be accurate.");
            }

            return warnings;
        }

        /// <summary>
        /// Collects the objects that a move would shift. Without the selection filter it copies the
        /// full node, vertex, point support and load point collections into new lists. With it, it
        /// also pulls in the end nodes of selected members and the vertices of selected areas, even
        /// when those are not selected themselves.
        /// </summary>
        private void GetMoveablePoints(bool onlySelected, out List<Node> nodes, out List<Vertex> vertices, out List<LoadPoint> loadPoints, out List<PointSupport> pointSupports)
        {
            if (!onlySelected)
            {
                // ToList gives the caller its own lists, so adding to or removing from them leaves
                // the model's collections unchanged.
                nodes = mNodes.ToList();
                vertices = Vertices.ToList();
                pointSupports = mPointSupports.ToList();
                loadPoints = mLoadPoints.ToList();
                return;
            }

            nodes = mNodes.Where(n => n.IsSelected).ToList();
            pointSupports = PointSupports.Where(p => p.IsSelected).ToList();
            loadPoints = LoadPoints.Where(p => p.IsSelected).ToList();
            vertices = Vertices.Where(v => v.IsSelected).ToList();

            // Line stiffeners and line supports are merged so that both kinds add their end nodes
            // the same way.
            List<Member> members = LineStiffeners.Where(m => m.IsSelected).ToList();
            members.AddRange(LineSupports.Where(m => m.IsSelected));

            // The Contains checks keep a node shared by several selected members, or already
            // selected itself, from appearing twice and being moved twice.
            foreach (Member member in members)
            {
                if (!nodes.Contains(member.Node1))
                {
                    nodes.Add(member.Node1);
                }
                if (!nodes.Contains(member.Node2))
                {
                    nodes.Add(member.Node2);
                }
            }

            // Only areas that are selected add their vertices here; vertices that are selected on
            // their own came in through the filter above.
            foreach (Area area in Areas.Where(a => a.IsSelected))
            {
                foreach (Vertex vertex in area.Vertices)
                {
                    if (!vertices.Contains(vertex))
                    {
                        vertices.Add(vertex);
                    }
                }
                // Non-polygon areas also carry a center vertex, which must move along with the
                // boundary; it is added only when present and not already listed.
                if (area.Type != Area.AreaType.Polygon && area.Center != null && !vertices.Contains(area.Center))
                {
                    vertices.Add(area.Center);
                }
            }
        }

        /// <summary>
        /// Returns an encapsulating box of the maximum and minimum extents of the model
        /// </summary>
        public Box3D BoundingBox(bool selectedItems)
        {
            // Without nodes or vertices, or with nothing selected when only the selection counts,
            // the min and max searches would return the double.MaxValue and double.MinValue seeds,
            // so an empty box is returned instead.
            if (mNodes.Any() || Vertices.Any())
            {
                // The selected extents are seeded with double.MaxValue and double.MinValue, so
                // when nothing is selected min.X stays above max.X.
                Point3D min = selectedItems ? MinimumSelectedCoordinates : MinimumCoordinates;
                Point3D max = selectedItems ? MaximumSelectedCoordinates : MaximumCoordinates;

                // The min.X <= max.X test tells an empty selection apart from a real one; a single
                // selected point gives min equal to max and still yields a box.
                if (!selectedItems || min.X <= max.X)
                {
                    return new Box3D(min, max);
                }
            }

            return new Box3D();
        }

        /// <summary>
        /// The total length of the model in the x,y,z directions
        /// </summary>
        public Point3D Size
        {
            // Returns a zero size when there are no nodes and no vertices, so the min and max
            // seeds never leak into the result.
            get
            {
                Point3D size = new Point3D(0, 0, 0);
                if (mNodes.Any() || Vertices.Any())
                {
                    Point3D min = MinimumCoordinates;
                    Point3D max = MaximumCoordinates;

                    // Each component is max minus min; for example, points spanning X from -2 to 3
                    // give size.X = 5. Only X and Y are scanned by the min and max properties.
                    size.X = max.X - min.X;
                    size.Y = max.Y - min.Y;
                    size.Z = max.Z - min.Z;
                }

                return size;
            }
        }

        /// <summary>
        /// Returns the midpoint of the overall extents. Unlike Size, it has no empty-model guard
        /// and uses the min and max seeds directly.
        /// </summary>
        public Point3D GeometricCentroid
        {
            get
            {
                Point3D max = MaximumCoordinates;
                Point3D min = MinimumCoordinates;

                return new Point3D((max.X + min.X) / 2, (max.Y + min.Y) / 2, (max.Z + min.Z) / 2);
            }
        }

        public Point3D MaximumCoordinates
        {
            get
            {
                // Seeded with double.MinValue so that the first scanned coordinate always replaces
                // it. Only X and Y are compared; Z keeps whatever the two-argument Point3D
                // constructor sets.
                Point3D max = new Point3D(double.MinValue, double.MinValue);

                foreach (Node node in mNodes)
                {
                    if (node.X > max.X) { max.X = node.X; }
                    if (node.Y > max.Y) { max.Y = node.Y; }
                }

                // Area vertices are read from mAreaModel, so the extents take in both structural
                // nodes and area outlines.
                foreach (Vertex vertex in mAreaModel.Vertices)
                {
                    if (vertex.X > max.X) { max.X = vertex.X; }
                    if (vertex.Y > max.Y) { max.Y = vertex.Y; }
                }

                return max;
            }
        }

        public Point3D MinimumCoordinates
        {
            get
            {
                Point3D min = new Point3D(double.MaxValue, double.MaxValue);

                foreach (Node node in mNodes)
                {
                    if (node.X < min.X) { min.X = node.X; }
                    if (node.Y < min.Y) { min.Y = node.Y; }
                }

                foreach (Vertex vertex in mAreaModel.Vertices)
                {
                    if (vertex.X < min.X) { min.X = vertex.X; }
                    if (vertex.Y < min.Y) { min.Y = vertex.Y; }
                }

                return min;
            }
        }

        public Point3D MaximumSelectedCoordinates
        {
            get
            {
                // All three axes are seeded here, unlike MaximumCoordinates, so selected extents
                // also cover Z.
                Point3D max = new Point3D(double.MinValue, double.MinValue, double.MinValue);

                // The local function captures max, so each call from SelectedExtents widens the
                // same point in place.
                void expand(IPoint3D point)
                {
                    if (point.X > max.X ) { max.X = point.X; }
                    if (point.Y > max.Y) { max.Y = point.Y; }
                    if (point.Z > max.Z) { max.Z = point.Z; }
                }

                // A point reached through more than one route, such as a selected node that is
                // also the end of a selected member, is passed in again; that does no harm because
                // max and min are idempotent.
                SelectedExtents(expand);

                return max;
            }
        }

        public Point3D MinimumSelectedCoordinates
        {
            get
            {
                Point3D min = new Point3D(double.MaxValue, double.MaxValue, double.MaxValue);

                void contract(IPoint3D point)
                {
                    if (point.X < min.X) { min.X = point.X; }
                    if (point.Y < min.Y) { min.Y = point.Y; }
                    if (point.Z < min.Z) { min.Z = point.Z; }
                }

                SelectedExtents(contract);

                return min;
            }
        }

        /// <summary>
        /// Passes every selected object's point, or points, to the callback and keeps no state of
        /// its own. Both MaximumSelectedCoordinates and MinimumSelectedCoordinates rely on it, so
        /// an object kind added here changes both at once.
        /// </summary>
        private void SelectedExtents(Action<IPoint3D> expand)
        {
            foreach (Node node in mNodes)
            {
                if (node.IsSelected)
                {
                    expand(node);
                }
            }

            foreach (Vertex vertex in mAreaModel.Vertices)
            {
                if (vertex.IsSelected)
                {
                    expand(vertex);
                }
            }

            // A selected member adds both end nodes, even when the nodes themselves are not
            // selected.
            foreach (Member member in mLineStiffeners)
            {
                if (member.IsSelected)
                {
                    expand(member.Node1);
                    expand(member.Node2);
                }
            }

            foreach (Member member in mLineSupports)
            {
                if (member.IsSelected)
                {
                    expand(member.Node1);
                    expand(member.Node2);
                }
            }

            // Areas add the corner points of their outside boundary rather than their vertex list,
            // so the extents follow the drawn outline.
            foreach (Area area in mAreaModel.Areas)
            {
                if (area.IsSelected)
                {
                    foreach (var p in area.OutsideBoundary.CornerPoints)
                    {
                        expand(p);
                    }
                }
            }

            foreach (PointSupport support in mPointSupports)
            {
                if (support.IsSelected)
                {
                    expand(support);
                }
            }

            foreach (LoadPoint load in mLoadPoints)
            {
                if (load.IsSelected)
                {
                    expand(load);
                }
            }            
        }

        /// <summary>
        /// Null until SetMesh is called and again after DeleteMesh; the Meshed* properties below
        /// turn null into an empty sequence.
        /// </summary>
        public MeshData Mesh => mMesh;

        /// <summary>
        /// Replaces the stored mesh reference without recording anything in a Change, unlike
        /// DeleteMesh.
        /// </summary>
        internal void SetMesh(MeshData meshData)
        {
            mMesh = meshData;
        }

        /// <summary>
        /// Records the removal of each mesh node and plate in change before the mesh is dropped, so
        /// the change reflects what left the model. It does nothing when no mesh is stored.
        /// </summary>
        public void DeleteMesh(Change change)
        {
            if (mMesh != null)
            {
                foreach (var node in mMesh.DataNodes)
                {
                    change.Remove(node);
                }

                foreach (var plate in mMesh.DataPlates)
                {
                    change.Remove(plate);
                }

                // Cleared only after the loops, because they read the node and plate lists through
                // this reference.
                mMesh = null;
            }
        }

        /// <summary>
        /// Clears only the member meshing results; the plate mesh held in mMesh is untouched.
        /// </summary>
        public void DeleteMemberMesh()
        {
            mMemberMeshingResults = null;
        }

        /// <summary>
        /// Yields an empty sequence when there is no mesh, so callers can enumerate without a null
        /// check.
        /// </summary>
        public IEnumerable<Node> MeshedNodes => mMesh != null ? mMesh.DataNodes : Enumerable.Empty<Node>();
        /// <summary>
        /// Model nodes come first, then mesh nodes. Concat is lazy, so the sequence reflects the
        /// mesh stored at the time it is enumerated.
        /// </summary>
        public IEnumerable<Node> AllNodes => mNodes.Concat(MeshedNodes);

        public IEnumerable<MeshedPlate> MeshedPlates => mMesh != null ? mMesh.DataPlates : Enumerable.Empty<MeshedPlate>();
        /// <summary>
        /// Only mesh plates are returned, so this is empty until a mesh has been set.
        /// </summary>
        public IEnumerable<Plate> AllPlates => MeshedPlates;


        /// <summary>
        /// Linear and rectangular patterns are offset lists applied by GenerateTranslatedObject.
        /// Circular and mirror patterns are dispatched by type. A Node is handled only by the
        /// mirror branch, and other node copies come only through their members. The first copy
        /// that the model refuses stops the copying, with its message in change.
        /// </summary>
        public void GenerateCopies(IEnumerable<StructureObject> objectsToCopy, CopyInformation modelData, Change change, ref CopyMap map)
        {
            // Create a List of all requested copy translations.
            if (modelData.Method == CopyInformation.CopyMethod.LinearPattern)
            {
                // The offsets accumulate from the original position, and the original itself is
                // not in the list, so only new copies are produced.
                List<IPoint3D> linearSpacing = new List<IPoint3D>();
                double moveLinearX = 0;
                double moveLinearY = 0;
                double lenZ = 0.0;

                // For example, three copies with spacing (2, 1) give offsets (2,1,0), (4,2,0) and
                // (6,3,0); Z is always zero.
                for (int i = 0; i < modelData.LinearPattern.Copies; i++)
                {
                    moveLinearX += modelData.LinearPattern.SpacingX;
                    moveLinearY += modelData.LinearPattern.SpacingY;
                    linearSpacing.Add(new Point3D(moveLinearX, moveLinearY, lenZ));
                }

                // Translate the objects to create copies for each linear spacing translation.
                foreach (Point3D shift in linearSpacing)
                {
                     // Every object is copied at one offset before the next offset begins, so
                     // nodes created for the first copy already exist when later objects look for
                     // them.
                     foreach (StructureObject item in objectsToCopy)
                     {
                        GenerateTranslatedObject(item, shift, modelData, change, ref map);
                        if (change.ErrorMsg != null)
                            return;
                     }
                }
            }
            else if (modelData.Method == CopyInformation.CopyMethod.RectangularPattern)
            {
                // Create the base translation for the X translation.
                double moveX = 0;
                double moveY = 0;
                double lenZ = 0.0;
                // The row starts with the zero offset so that the Y rows below also include a copy
                // in the original column.
                List<Point3D> translationsInX = new List<Point3D>();
                translationsInX.Add(new Point3D(moveX, moveY, lenZ));
                for (int i = 0; i < modelData.RectangularPattern.CopiesX; i++)
                {
                    moveX += modelData.RectangularPattern.SpacingX;
                    translationsInX.Add(new Point3D(moveX, moveY, lenZ));
                }

                // Create the Y translations by translating the X translations by the Y increment.
                List<Point3D> allTranslations = new List<Point3D>();
                foreach (Point3D point in translationsInX)
                {
                    allTranslations.Add(point);
                }
                // Each Y step repeats the whole X row at the new Y. For example, CopiesX = 2 with
                // SpacingX = 3 and CopiesY = 1 with SpacingY = 4 give (0,0), (3,0), (6,0), (0,4),
                // (3,4) and (6,4).
                for (int i = 0; i < modelData.RectangularPattern.CopiesY; i++)
                {
                    moveY += modelData.RectangularPattern.SpacingY;
                    foreach (Point3D point in translationsInX)
                    {
                        allTranslations.Add(new Point3D(point.X, moveY, point.Z));
                    }
                }

                // Remove the first translation from the list.
                List<Point3D> translations = new List<Point3D>();
                foreach (Point3D point in allTranslations)
                {
                    translations.Add(point);
                }
                // Index 0 is always the zero offset, which would place a copy on top of the
                // original, so (CopiesX+1)(CopiesY+1)-1 offsets remain; five in the example above.
                translations.RemoveAt(0);

                // Translate the objects to create copies for each translation.
                foreach (Point3D point in translations)
                {
                    // The order matches the linear case, with all objects copied at one offset
                    // before the next offset.
                    foreach (StructureObject item in objectsToCopy)
                    {
                        GenerateTranslatedObject(item, point, modelData, change, ref map);
                        if (change.ErrorMsg != null)
                            return;
                    }
                }
            }
            else if (modelData.Method == CopyInformation.CopyMethod.CircularPattern)
            {
                // Each object is spun through all of its copies before the next object starts.
                foreach (StructureObject item in objectsToCopy)
                {
                    // Objects of any other type, including a plain Node, fall through every branch
                    // and are not copied.
                    if (item is PointSupport)
                    {
                        spinPointSupport(item as PointSupport, modelData, change, ref map);
                    }
                    else if (item is LoadPoint)
                    {
                        spinLoadPoint(item as LoadPoint, modelData, change, ref map);
                    }
                    else if (item is Member)
                    {
                        Member member = item as Member;

                        // A member whose source is LineSupport is spun as a wall; every other
                        // source goes through spinBeam.
                        if (member.Source == MemberSource.LineSupport)
                        {
                            spinWall(member, modelData, change, ref map);
                        }
                        else
                        {
                            spinBeam(member, modelData, change, ref map);
                        }
                    }
                    else if (item is Area)
                    {
                        spinArea(item as Area, modelData, change, ref map);
                    }
                    // Checked after each object, so an error raised inside a spin helper stops the
                    // remaining objects as well.
                    if (change.ErrorMsg != null)
                        return;
                }
            }
            else if (modelData.Method == CopyInformation.CopyMethod.MirrorCopy)
            {
                foreach (StructureObject item in objectsToCopy)
                {
                    // The Node test comes first, so a node object is mirrored by mirrorNode before
                    // any of the later type checks.
                    if (item is Node)
                    {
                        mirrorNode(item as Node, modelData, change, ref map);
                    }
                    else if (item is PointSupport)
                    {
                        mirrorPointSupport(item as PointSupport, modelData, change, ref map);
                    }
                    else if (item is LoadPoint)
                    {
                        mirrorLoadPoint(item as LoadPoint, modelData, change, ref map);
                    }
                    else if (item is Member)
                    {
                        Member member = item as Member;

                        if (member.Source == MemberSource.LineSupport)
                        {
                            mirrorWall(member, modelData, change, ref map);
                        }
                        else
                        {
                            mirrorBeam(member, modelData, change, ref map);
                        }
                    }
                    else if (item is Area)
                    {
                        mirrorArea(item as Area, modelData, change, ref map);
                    }
                    if (change.ErrorMsg != null)
                        return;
                }
            }
        }

        /// <summary>
        /// Creates a translated copy of an object.  It is called when a rectangular or linear pattern copy
        /// is created.
        /// </summary>
        private void GenerateTranslatedObject(StructureObject o, IPoint3D moveBy, CopyInformation copy, Change change, ref CopyMap map)
        {
            // Point objects are copied only when no object of the same kind already sits at the
            // target position; members get their end nodes found or created first, and areas are
            // rebuilt from translated points. Each successful copy is paired with its original in
            // the map.
            if (o is PointSupport)
            {
                PointSupport nPlateElement = o as PointSupport;

                Point3D newPoint1 = new Point3D(nPlateElement);
                newPoint1.MoveBy(moveBy.X, moveBy.Y, moveBy.Z);

                // An existing support at the target makes the copy a silent no-op: nothing is
                // added, no map entry is made, and no error is set.
                PointSupport result = mPointSupports.FirstOrDefault(p => p.SameAs(newPoint1));
                if (result == null)
                {
                    // The original is passed along so that the new support can take its
                    // properties; a null result means nothing was added, so nothing is mapped.
                    PointSupport ps = AddPointSupport(newPoint1, change, nPlateElement);

                    if (ps != null)
                    {
                        CopyItem<PointSupport> item = new CopyItem<PointSupport>();
                        item.Original = nPlateElement;
                        item.New = ps;

                        map.PointSupports.Add(item);
                    }
                }
            }
            else if (o is LoadPoint)
            {
                LoadPoint nPlateElement = o as LoadPoint;
                Point3D newPoint1 = new Point3D(nPlateElement);
                newPoint1.MoveBy(moveBy.X, moveBy.Y, moveBy.Z);

                // Uses the same rule as point supports: an existing load point at the target is
                // skipped without an error.
                LoadPoint result = mLoadPoints.FirstOrDefault(p => p.SameAs(newPoint1));
                if (result == null)
                {
                    LoadPoint lp = AddLoadPoint(newPoint1, change, nPlateElement);

                    if (lp != null)
                    {
                        CopyItem<LoadPoint> item = new CopyItem<LoadPoint>();
                        item.Original = nPlateElement;
                        item.New = lp;

                        map.LoadPoints.Add(item);
                    }
                }
            }
            else if (o is Member)
            {
                Member member = o as Member;

                // The end positions are computed separately, and the same points are later passed
                // on to create the member.
                Point3D newPoint1 = new Point3D(member.Node1);
                newPoint1.MoveBy(moveBy.X, moveBy.Y, moveBy.Z);
                bool nodeAdded;
                // nodeAdded is true only when a new node was created, so nodes reused at the
                // target, for example ones shared by copies made earlier at this offset, are not
                // mapped again.
                Node newNode1 = FindOrCreateNode(newPoint1, member.Node1, change, out nodeAdded);
                if (nodeAdded)
                {
                    CopyItem<Node> item = new CopyItem<Node>();
                    item.Original = member.Node1;
                    item.New = newNode1;

                    map.Nodes.Add(item);
                }

                Point3D newPoint2 = new Point3D(member.Node2);
                newPoint2.MoveBy(moveBy.X, moveBy.Y, moveBy.Z);
                Node newNode2 = FindOrCreateNode(newPoint2, member.Node2, change, out nodeAdded);
                if (nodeAdded)
                {
                    CopyItem<Node> item = new CopyItem<Node>();
                    item.Original = member.Node2;
                    item.New = newNode2;

                    map.Nodes.Add(item);
                }

                // Only a LineStiffener source goes to AddLineStiffener; every other source is
                // added as a line support.
                if (member.Source == MemberSource.LineStiffener)
                {
                    // The member passed in is a copy of the original, so adding it does not hand
                    // the original object to the new position.
                    Member mm = new Member(member);

                    AddLineStiffener(newPoint1, newPoint2, mm, change);

                    if (change.ErrorMsg == null)
                    {
                        // Taking the last stiffener as the new one holds only if AddLineStiffener
                        // appends exactly one member when it sets no error.
                        Member newMember = mLineStiffeners.Last();
                        CopyItem<Member> item = new CopyItem<Member>();
                        item.Original = member;
                        item.New = newMember;

                        map.Members.Add(item);
                    }
                }
                else
                {
                    Member mm = new Member(member);
                    AddLineSupport(newPoint1, newPoint2, mm, change);

                    if (change.ErrorMsg == null)
                    {
                        Member newMember = mLineSupports.Last();
                        CopyItem<Member> item = new CopyItem<Member>();
                        item.Original = member;
                        item.New = newMember;

                        map.Members.Add(item);
                    }
                }
            }
            else if (o is Area)
            {
                Area area = o as Area;

                // Polygon areas are rebuilt from their translated vertices; other area types are
                // rebuilt from a center and control points.
                if (area.Type == Area.AreaType.Polygon)
                {
                    List<IPoint3D> vertices2 = new List<IPoint3D>();
                    foreach (Vertex vertex in area.Vertices)
                    {
                        Point3D point = new Point3D(vertex);
                        point.MoveBy(moveBy.X, moveBy.Y, moveBy.Z);
                        vertices2.Add(point);
                    }

                    // The source area is passed along with the new vertices so the copy can take
                    // its settings.
                    AddArea(vertices2, area, change);
                }
                else
                {
                    // The center and every control point are moved by the same offset, so the
                    // shape keeps its size and orientation.
                    IEnumerable<IPoint3D> controlPoints = area.GetControlPoints();

                    Point3D newCenter = new Point3D(area.Center);
                    newCenter.MoveBy(moveBy.X, moveBy.Y, moveBy.Z);

                    List<Point3D> translatedControlPoints = new List<Point3D>();
                    foreach (IPoint3D oldControlPoint in controlPoints)
                    {
                        Point3D translatedControlPoint = new Point3D(oldControlPoint as Point3D);
                        translatedControlPoint.MoveBy(moveBy.X, moveBy.Y, moveBy.Z);

                        translatedControlPoints.Add(translatedControlPoint);
                    }
                    // This path adds through mAreaModel directly, while the polygon path goes
                    // through the model's AddArea.
                    mAreaModel.AddArea(newCenter, translatedControlPoints, area, change);
                }

                if (change.ErrorMsg == null)
                {
                    // Relies on both add paths appending the new area to mAreaModel.Areas when no
                    // error is set.
                    Area item = mAreaModel.Areas.Last();
                    CopyItem<Area> newItem = new CopyItem<Area>();
                    newItem.Original = area;
                    newItem.New = item;

                    map.Areas.Add(newItem);
                }
            }
        }

        /// <summary>
        /// Converts the offset of pN from point into polar form in the plane normal to the rotation
        /// axis: d is the radius and a is the angle that nextCircularPoint expects. The axis
        /// coordinate itself is ignored.
        /// </summary>
        private void circularGeometry(Cartesian axis, IPoint3D pN, Point3D point, out double d, out double a)
        {
            double lenX = pN.X - point.X;
            double lenY = pN.Y - point.Y;
            double lenZ = pN.Z - point.Z;

            d = 0;
            a = 0;

            // Both outputs are already zeroed, so an axis value outside X, Y and Z gives a radius
            // of zero and an angle of zero.
            switch (axis)
            {
                case Cartesian.X:
                    // About X the angle is measured from +Y toward +Z. A point on the axis gives d
                    // = 0 and a = 0, and a point straight along Z gets plus or minus pi/2, the
                    // same as Atan2 would give.
                    d = Math.Sqrt(lenY * lenY + lenZ * lenZ);
                    if (DoubleUtility.Equals(lenY, 0))
                    {
                        if (DoubleUtility.Equals(lenZ, 0))
                        { a = 0; }
                        else if (lenZ > 0)
                        { a = Math.PI / 2.0; }
                        else
                        { a = -Math.PI / 2.0; }
                    }
                    else
                    {
                        a = Math.Atan2(lenZ, lenY);
                    }
                    break;
                case Cartesian.Y:
                    d = Math.Sqrt(lenX * lenX + lenZ * lenZ);
                    // About Y the angle is measured from +Z toward +X, so the zero-X case gives 0
                    // for +Z and pi for -Z, which matches Atan2(0, lenZ).
                    if (DoubleUtility.Equals(lenX, 0))
                    {
                        if (DoubleUtility.Equals(lenZ, 0))
                        { a = 0; }
                        else if (lenZ > 0)
                        { a = 0; }
                        else
                        { a = Math.PI; }
                    }
                    else
                    {
                        a = Math.Atan2(lenX, lenZ);
                    }
                    break;
                case Cartesian.Z:
                    // About Z the angle is measured from +X toward +Y. For example, an offset of
                    // (3, 4) gives d = 5 and a = Atan2(4, 3), about 0.927 rad.
                    d = Math.Sqrt(lenX * lenX + lenY * lenY);
                    if (DoubleUtility.Equals(lenX, 0))
                    {
                        if (DoubleUtility.Equals(lenY, 0))
                        { a = 0; }
                        else if (lenY > 0)
                        { a = Math.PI / 2.0; }
                        else
                        { a = -Math.PI / 2.0; }
                    }
                    else
                    {
                        a = Math.Atan2(lenY, lenX);
                    }
                    break;
            }
        }

        /// <summary>
        /// Undoes circularGeometry for one axis: c, the cosine part, and s, the sine part, are
        /// added to the center on the same pair of axes that set up the angle. The third coordinate
        /// of np is left as it was.
        /// </summary>
        private void nextCircularPoint(Point3D op, Cartesian axis, double c, double s, ref Point3D np)
        {
            switch (axis)
            {
                // About X: cosine goes to Y and sine to Z, matching the Atan2(lenZ, lenY)
                // convention.
                case Cartesian.X:
                    np.Y = c + op.Y;
                    np.Z = s + op.Z;
                    break;
                // About Y: cosine goes to Z and sine to X, matching the Atan2(lenX, lenZ)
                // convention.
                case Cartesian.Y:
                    np.Z = c + op.Z;
                    np.X = s + op.X;
                    break;
                // About Z: cosine goes to X and sine to Y, matching the Atan2(lenY, lenX)
                // convention.
                case Cartesian.Z:
                    np.X = c + op.X;
                    np.Y = s + op.Y;
                    break;
            }
        }

        /// <summary>
        /// Places Copies rotated copies of one point support around the pattern center, one
        /// increment apart. A position already holding a support is skipped, and an error from
        /// adding a support ends the loop.
        /// </summary>
        private void spinPointSupport(PointSupport pointSupport, CopyInformation copy, Change change, ref CopyMap map)
        {
            PointSupport pNodalPlateElement = pointSupport;

            double radius1 = 0.0;
            double angle1 = 0.0;
            // The radius and start angle are computed once from the original position, so each
            // copy's angle comes straight from the original rather than from the previous copy.
            circularGeometry(copy.CircularPattern.RotationAxis, pNodalPlateElement, copy.CircularPattern.CenterPoint.Point,
                out radius1, out angle1);

            // Starts as a copy of the original, so the coordinate along the rotation axis, which
            // nextCircularPoint never writes, keeps the original's value in every copy.
            Point3D newPoint1 = new Point3D(pNodalPlateElement);
            double increment = copy.CircularPattern.IncrementAngle;
            // Counting starts at 1 so that no copy lands on the original; the loop also stops as
            // soon as change carries an error.
            for (int i = 1; i <= copy.CircularPattern.Copies && change.ErrorMsg == null; i++)
            {
                // Math.Cos and Math.Sin take radians, so the increment is in radians. For example,
                // a radius of 5, a start angle of 0 and an increment of pi/2 about Z give offsets
                // (0,5), (-5,0) and (0,-5) for three copies.
                double angle2 = angle1 + (double)i * increment;
                double compX = radius1 * Math.Cos(angle2);
                double compY = radius1 * Math.Sin(angle2);
                nextCircularPoint(copy.CircularPattern.CenterPoint.Point,
                                  copy.CircularPattern.RotationAxis,
                                  compX, compY, ref newPoint1);
                // Skipping an occupied position neither adds nor maps a support and sets no error,
                // so the loop goes on to the next angle.
                if (mPointSupports.FirstOrDefault(p => p.SameAs(newPoint1)) == null)
                {
                    AddPointSupport(newPoint1, change, pointSupport);

                    // The new item is taken as the last one in the list, so this depends on
                    // AddPointSupport appending when no error is set; an error ends the copies.
                    if (change.ErrorMsg == null)
                    {
                        PointSupport newSupport = mPointSupports.Last();
                        CopyItem<PointSupport> item = new CopyItem<PointSupport>();
                        item.Original = pointSupport;
                        item.New = newSupport;

                        map.PointSupports.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Works the same way as spinPointSupport, but checks for and adds load points, and records
        /// them in map.LoadPoints.
        /// </summary>
        private void spinLoadPoint(LoadPoint loadPoint, CopyInformation copy, Change change, ref CopyMap map)
        {
            LoadPoint pNodalPlateElement = loadPoint;

            double radius1 = 0.0;
            double angle1 = 0.0;
            circularGeometry(copy.CircularPattern.RotationAxis, pNodalPlateElement, copy.CircularPattern.CenterPoint.Point,
                out radius1, out angle1);

            Point3D newPoint1 = new Point3D(pNodalPlateElement);
            double increment = copy.CircularPattern.IncrementAngle;
            for (int i = 1; i <= copy.CircularPattern.Copies && change.ErrorMsg == null; i++)
            {
                double angle2 = angle1 + (double)i * increment;
                double compX = radius1 * Math.Cos(angle2);
                double compY = radius1 * Math.Sin(angle2);
                nextCircularPoint(copy.CircularPattern.CenterPoint.Point,
                                  copy.CircularPattern.RotationAxis,
                                  compX, compY, ref newPoint1);
                // A load point already at the rotated position is skipped without an error.
                if (mLoadPoints.FirstOrDefault(p => p.SameAs(newPoint1)) == null)
                {
                    AddLoadPoint(newPoint1, change, loadPoint);

                    // As with point supports, the new load point is taken as the last one in
                    // mLoadPoints, which holds only when AddLoadPoint appends on success.
                    if (change.ErrorMsg == null)
                    {
                        LoadPoint newLoad = mLoadPoints.Last();
                        CopyItem<LoadPoint> item = new CopyItem<LoadPoint>();
                        item.Original = loadPoint;
                        item.New = newLoad;

                        map.LoadPoints.Add(item);
                    }
                }
            }
        }
    }
}
