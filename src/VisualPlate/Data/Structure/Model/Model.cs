namespace IXRARIX.VisualPlate.Data.Structure.Model
{
    using IXRARIX.Core.Engineering.MemberMesh;
    using IXRARIX.Core.Geometry;
    using IXRARIX.Core.Interfaces;
    using IXRARIX.Core.Utility;
    using IXRARIX.Data;
    using IXRARIX.Data.Materials;
    using IXRARIX.Data.Preferences;
    using IXRARIX.Data.Shapes;
    using IXRARIX.Data.Shapes.Database;
    using IXRARIX.VisualPlate.Data.Meshing;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Contains a collection of <see cref="Node"/>s, <see cref="Member"/>s, and <see cref="Load"/> objects
    /// </summary>
    public partial class Model : IReadonlyModel
    {
        public static readonly StringPreference DefaultAreaNamePrefix = new StringPreference("DefaultAreaPrefix", "Vis-A");
        public static readonly StringPreference DefaultBeamNamePrefix = new StringPreference("DefaultBeamPrefix", "Vis-Beam");
        public static readonly BoolPreference NameBeamsByOrientation = new BoolPreference("DefaultBeamNamingByOrientation", false);
        public static readonly StringPreference DefaultLineSupportNamePrefix = new StringPreference("DefaultWallPrefix", "Vis-IW");
        public static readonly BoolPreference NameLineSupportsByOrientation = new BoolPreference("DefaultWallNamingByOrientation", false);
        public static readonly StringPreference DefaultPlateNamePrefix = new StringPreference("DefaultPlatePrefix", "Vis-P");

        //private members
        private readonly Model.NodeCollection mNodes;
        private readonly Model.LineStiffenerCollection mLineStiffeners;
        private readonly Model.LineSupportCollection mLineSupports;
        private readonly Model.PointSupportCollection mPointSupports;
        private readonly Model.LoadPointCollection mLoadPoints;
        private readonly AreaModel mAreaModel;
        private readonly IEnumerable<IModelCollection> mAllCollections;
        private  MeshData mMesh ;
        private MemberMeshResult mMemberMeshingResults;
        private readonly IModelCriteria mCriteria;

        public static readonly BoolPreference DefaultPersistantProperties
            = new BoolPreference("ModelDefaultPersistantProperties", false);

        private bool mShowImportMessages;

        /// <summary>
        /// Initializes a new instance of the <see cref="Model"/> class.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        public Model(IModelCriteria criteria)
        {
            mNodes = new Model.NodeCollection(criteria);

            mLineStiffeners = new Model.LineStiffenerCollection();
            mLineSupports = new Model.LineSupportCollection();
            mPointSupports = new Model.PointSupportCollection(criteria);
            mLoadPoints = new Model.LoadPointCollection(criteria);

            mCriteria = criteria;
            mAreaModel = new Model.AreaModel(mCriteria);
            mMesh = null;

            // Every collection is listed here, including those of the area model, so code that
            // walks all collections reaches each of them.
            var l = new List<IModelCollection>() { mNodes, mLineStiffeners, mLineSupports, mPointSupports, mLoadPoints }; 
            l.AddRange(mAreaModel.AllCollections);
            mAllCollections = l;
            this.mMemberMeshingResults = null;
        }

        /// <summary>
        /// Copies the model by writing it to a memory stream and reading it back into a new model
        /// built with the given criteria.
        /// </summary>
        public Model DeepClone(IXRARIX.Core.Interfaces.IReadReference project, IModelCriteria criteria)
        {
            Model model = null;
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryWriter bw = new BinaryWriter(ms);
                this.Write(bw);
                // The stream must be rewound after writing, or the reader would start at the end
                // and read nothing.
                ms.Seek(0, SeekOrigin.Begin);
                BinaryReader reader = new BinaryReader(ms);
                model = new Model(criteria);
                model.Read(reader, project);
            }

            // The mesh is not part of the binary stream, so it is cloned separately. It stays null
            // when this model has none.
            model.mMesh = null;
            if (mMesh != null)
            {
                model.mMesh = this.mMesh.DeepClone(project);
            }

            // The member meshing results are not copied: the clone refers to the same object as
            // this model.
            model.mMemberMeshingResults = mMemberMeshingResults;
            
            return model;
        }

        #region Materials

        public Material Material => mAreaModel.Material;

        public void ChangeMaterial(Material newMaterial, Change change)
        {
            // Only if the area model accepts the material are all areas, stiffeners and supports
            // marked as modified, since they all take the model material.
            change.ErrorMsg = mAreaModel.ChangeMaterial(newMaterial);

            if (change.ErrorMsg == null)
            {
                change.ModifyRange(Areas);
                change.ModifyRange(LineStiffeners);
                change.ModifyRange(LineSupports);
            }
        }
        #endregion

        #region Node Methods

        /// <summary>
        /// Gets all the nodes
        /// </summary>
        public IEnumerable<Node> Nodes => mNodes;

        /// <summary>
        /// Adds a <see cref="Node"/>
        /// </summary>
        /// <param name="x">The x coordinate of the new <see cref="Node"/></param>
        /// <param name="y">The y coordinate of the new <see cref="Node"/></param>
        /// <param name="z">The y coordinate of the new <see cref="Node"/></param>
        /// <param name="template">The <see cref="Node"/> to use as a template for the new node</param>
        /// <param name="change"/>
        public void AddNode(double x, double y, double z, Node template, Change change)
        {
            var node = new IXRARIX.Core.Geometry.Point3D(x, y, z);
            AddNodes(new IPoint3D[] { node }, template, change);
        }

        /// <summary>
        /// Stops at the first point that fails. Nodes already added stay in the model. The template
        /// is not used here.
        /// </summary>
        public void AddNodes(IEnumerable<IPoint3D> locations, Node template, Change change)
        {
            foreach (var node in locations)
            {
                InternalAddNode(node, change, out Node newNode);
                if (change.ErrorMsg != null)
                    return;
            }
        }

        public void ModifyNode(Node original, Node template, Change change)
        {
            mNodes.Modify(original, template, change);
        }

        public void MoveMembers(IReadOnlyList<MemberMove> moves, Change change)
        {
            foreach (var move in moves)
            {
                // A target that lands on an existing node, within the nodal tolerance, re-attaches
                // the member end to that node instead of creating a duplicate node there.
                var hitNode = mNodes.FirstAt(move.To, mCriteria.NodalTolerance);
                if (hitNode != null)
                {
                    ChangeMemberNode(move.Member, hitNode, move.Start, change);
                }
                else
                {
                    var toMove = move.Member.GetNode(move.Start);
                    if ((from m in LineStiffeners.Concat(LineSupports).Where(m => m != move.Member)
                         from n in m.Nodes()
                         where toMove.IsSamePosition(n, mCriteria.NodalTolerance)
                         select n).Any())
                    {
                        //need a new node
                        var node = new Node(move.To, mNodes.NextName());
                        mNodes.Add(node);
                        change.Add(node);
                        ChangeMemberNode(move.Member, node, move.Start, change);
                    }
                    else
                        Modify(toMove, change, na => na.Set(move.To));
                }
            }

            // Validation runs once, after all moves, so a batch is checked only in its final
            // state. The first error found among nodes, stiffeners and supports is the one
            // reported.
            change.ErrorMsg = mNodes.IsValid()
                ?? mLineStiffeners.IsValid()
                ?? mLineSupports.IsValid();
        }

        private void ChangeMemberNode(Member member, Node newNode, bool atStart, Change change)
        {
            Modify(member, change, na =>
            {
                if (atStart)
                    na.Node1 = newNode;
                else
                    na.Node2 = newNode;
            });
        }

        /// <summary>
        /// Applies an edit to existing data while the project ID check is turned off, then turns
        /// the check back on before the edit is recorded in the change.
        /// </summary>
        private void Modify<T>( T data, Change change, Action<T> modify) where T:BaseData
        {
            // The check is suppressed only while the modify action runs, so an intermediate state,
            // such as a member end pointing at a new node, is not checked during the edit.
            data.PrivateProjectSuppressIDCheck(true);
            
            modify(data);
            data.PrivateProjectSuppressIDCheck(false);
            
            change.Modify(data);
        }

        /// <summary>
        /// Internal method to add a new node to the model - does NOT validate
        /// </summary>
        /// <param name="pt">The <see cref="IPoint3D"/></param>
        /// <param name="change"/>
        /// <param name="newNode">The new <see cref="Node"/></param>
        private void InternalAddNode(IPoint3D pt, Change change, out Node newNode)
        {
            string name = mNodes.NextName();
            InternalAddNode(pt, name, change, out newNode);
        }

        /// <summary>
        /// Internal method to add a new node to the model - does NOT validate
        /// </summary>
        /// <param name="pt">The <see cref="IPoint3D"/></param>
        /// <param name="change"/>
        /// <param name="newNode">The new <see cref="Node"/></param>
        private void InternalAddNode(IPoint3D pt, string name, Change change, out Node newNode)
        {
            // Checks run in order: the node's own validity first, then validation against the
            // collection. The node is added and recorded only when both pass; otherwise newNode is
            // null.
            Debugging.AssertObject(pt, "bad pt sent to InternalAddNode");
            newNode = new Node(pt, name);
            change.ErrorMsg = newNode.IsValid();

            if (change.ErrorMsg == null)
            {
                change.ErrorMsg = mNodes.Validate(newNode);

                if (change.ErrorMsg == null)
                {
                    mNodes.Add(newNode);
                    change.Add(newNode);
                }
                else
                    newNode = null;
            }
        }

        private List<Node> FindOrCreateNodes(IEnumerable<IPoint3D> pts, Change change)
        {
            List<Node> ret = new List<Node>();

            foreach (var pt in pts)
            {
                Node newNode = FindOrCreateNode(pt, change);
                if (newNode == null || change.ErrorMsg != null)
                    return new List<Node>();
                ret.Add(newNode);
            }

            return ret;
        }

        /// <summary>
        /// Finds a node at the point or adds one there. isNew is true only when a node was actually
        /// added. The template is passed to AddNode, and the result is null if adding fails.
        /// </summary>
        private Node FindOrCreateNode(IPoint3D pt, Node template, Change change, out bool isNew)
        {
            Node result = mNodes.Find(pt);
            isNew = false;

            if (result == null)
            {
                AddNode(pt.X, pt.Y, pt.Z, template, change);

                if (change.ErrorMsg == null)
                {
                    // A successful add places the new node last in the collection.
                    result = mNodes.Last();
                    isNew = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Finds a <see cref="Node"/> or creates one at the given <see cref="IPoint3D"/>
        /// </summary>
        /// <param name="pt">The <see cref="IPoint3D"/> to find, or create if not found</param>
        /// <returns>Thew found or newly created <see cref="Node"/></returns>
        private Node FindOrCreateNode(IPoint3D pt, Change change)
        {
            // An existing node at the point is reused, so members that share a point share one
            // node.
            Node result = mNodes.Find(pt);

            if (result == null)
            {
                //create Node at this location
                InternalAddNode(pt, change, out result);
                // A failed add leaves result null and the error set on the change. The assertion
                // only reports this; the null is still returned.
                Debugging.AssertCondition(change.ErrorMsg == null && result != null,
                    "failed in FindOrCreateNode");
            }

            return result;
        }

        #endregion

        #region Line Stiffener Methods
        /// <summary>
        /// Gets all the <see cref="Member"/>s of this <see cref="Model"/>
        /// </summary>
        public IReadOnlyList<Member> LineStiffeners => mLineStiffeners;

        /// <summary>
        /// With persistent properties off, or with no stiffener yet, the template is built from
        /// preferences. Otherwise it copies the last stiffener added. Either way it gets the next
        /// free name.
        /// </summary>
        public Member NextLineStiffenerTemplate
        {
            get
            {
                Member result;
                if (!DefaultPersistantProperties.BoolValue)
                {
                    result = PreferenceLineStiffener();
                    result.Name = mLineStiffeners.NextName();
                }
                else
                {
                    var lastBeam = mLineStiffeners.LastOrDefault();
                    if (lastBeam == null)
                    {
                        result = PreferenceLineStiffener();
                        result.Name = mLineStiffeners.NextName();
                    }
                    else
                        result = Member.BuildFromTemplate(null, null, mLineStiffeners.NextName(), lastBeam);
                }
                return result;
            }
        }

        private Member PreferenceLineStiffener()
        {
            // Placeholder end nodes give the template a defined geometry of length 10 along X.
            // Real nodes replace them when a member is built from it.
            return new Member(MemberSource.LineStiffener)
            {
                Node1 = new Node(0, 0, "TestNode1"),
                Node2 = new Node(10, 0, "TestNode2")
            };
        }

        public void AddLineStiffener(IPoint3D p1, IPoint3D p2, Member templateMember, Change change)
        {
            AddLineStiffeners(new IPoint3D[] { p1, p2 }, change, templateMember);
        }

        public void AddLineStiffeners(IEnumerable<IPoint3D> members, Change change, Member templateMember = null)
        {
            var nodes = FindOrCreateNodes(members, change);

            // Points are used in pairs. The ++i in the call advances past the second node, so
            // (0,1), (2,3)... each make one stiffener. With 3 points only one member is built and
            // the last point is left unused.
            for (int i = 0; i < nodes.Count - 1; i++)
            {
                var newMember = NextLineStiffener(nodes[i], nodes[++i], change, templateMember);
                change.ErrorMsg = newMember.IsValid();

                //if failed in base IsValid() quit immediately
                if (change.ErrorMsg == null)
                {
                    change.ErrorMsg = mLineStiffeners.Validate(newMember);

                    //if valid then add the beam
                    if (change.ErrorMsg == null)
                    {
                        mLineStiffeners.Add(newMember);
                        change.Add(newMember);
                    }
                }

                //if anything failed, bail
                if (change.ErrorMsg != null)
                    break;
            }
        }

        public void ModifyLineStiffeners(ModificationSet<Member> members, Change change)
        {
            mLineStiffeners.Modify(members, change);
        }

        /// <summary>
        /// Each member is replaced by a copy that gets the new section. Its material is changed
        /// only when GetMaterial returns one that differs from the member's own material. Its angle
        /// is changed only when the section has a non-zero principal angle.
        /// </summary>
        public void ModifyLineStiffeners(IEnumerable<Member> beams, ISection newSection, Change change)
        {
            //create a template beam for the section update
            MemberSection ms = new MemberSection(newSection);

            //test for section material update
            Material mat = GetMaterial(beams, ms);

            //build a ModificationSet to push to LineStiffenerCollection
            ModificationSet<Member> mods = new ModificationSet<Member>();

            foreach (Member member in beams)
            {
                //create new beam from original
                Member newBeam = new Member(member);
                //update with template values
                newBeam.Section = ms;
                if (mat != null)
                    if (!newBeam.Material.IsSameMaterial(mat))
                        newBeam.Material = mat;
                if (ms.PrincipalAngle.NotZero())
                    newBeam.Theta = ms.PrincipalAngle;

                //create pair and add to ModificationSet
                mods.Add(new ModificationPair<Member>(member, newBeam));
            }

            mLineStiffeners.Modify(mods, change);
        }

        /// <summary>
        /// test IEnumerable<Member> for same material, returns a new material if different from beam material
        /// </summary>
        /// <param name="members"></param>
        /// <param name="memberSection"></param>
        /// <returns></returns>
        private Material GetMaterial(IEnumerable<Member> members, MemberSection memberSection)
        {
            //null return if not DatabaseShape
            if (memberSection.Source != ShapeSource.DatabaseShape)
                return null;

            //make a database shape clone
            DB_Base dbsect = memberSection.DatabaseClone();

            //grab a material clone that matches the database clone
            Material mat = MaterialDatabase.DB.MaterialFromShortName(dbsect.DefaultMaterial);
            if (mat == null)
                return null;

            //get the list of DatabaseShape categories from that list of Members
            List<string> categories = members
                .Select(m => m.Section)
                .OfType<DB_Base>()
                .Select(a => a.CategoryPath)
                .ToList();

            //if any member is not a DatabaseShape, return the mat material 
            if (categories.Count != members.Count())
                return mat;

            //if categories are all the same as the template shape, return null
            bool sameAsTemplate = categories.FirstOrDefault() == dbsect.CategoryPath;
            // All members already come from the template's category, so their materials are left
            // alone.
            if (!categories.Varies() && sameAsTemplate)
                return null;

            //test the material list
            //if the materials vary, return the mat material
            if (members.Select(m => m.Material).Varies(EqualMaterials.Instance))
                return mat;

            Material first = members.First().Material;
            // With one shared material, it is kept only if both it and the default material are
            // wood and they are of the same material type.
            bool isWoodCheck = first.IsWood() && mat.IsWood();
            bool isSameCheck = first.GetType() == mat.GetType();
            if (!(isWoodCheck && isSameCheck))
                return mat;
            else
                return null;
        }

        private Member NextLineStiffener(Node n1, Node n2, Change change, Member templateMember = null)
        {
            // With no template given, the current next-template is used, so the
            // persistent-properties preference decides the defaults.
            templateMember = templateMember ?? NextLineStiffenerTemplate;

            var newMember = Member.BuildFromTemplate(n1, n2, "member", templateMember);
            // The name given at build time is only temporary. The final name comes from the
            // collection and can depend on the member's orientation relative to the vertical
            // direction.
            newMember.Name = mLineStiffeners.NextName(newMember, mCriteria.VerticalDirection);

            return newMember;
        }
        #endregion

        #region Beam Over Lap Methods

        /// <summary>
        /// gives a bool if the beam can extend in either of its local directions
        /// by querying line collisions
        /// </summary>
        /// <param name="member"></param>
        /// <param name="backward"></param>
        /// <param name="forward"></param>
        public void CanExtendMember(Member member, out bool backward, out bool forward)
        {
            // Both directions start as extendable. Only a parallel member sharing an end node
            // blocks that end.
            backward = true;
            forward = true;

            foreach (var other in AllMembers)
            {
                if (other != member)
                {
                    if (other.IsParallel(member))
                    {
                        //point contact with passed in member
                        //means it cannot be extended
                        if (other.Node1 == member.Node1 || other.Node2 == member.Node1)
                            backward = false;

                        if (other.Node1 == member.Node2 || other.Node2 == member.Node2)
                            forward = false;
                    }
                }
            }
        }

        /// <summary>
        /// gives IPoint3D lists for both directions of a member that are suitable for extension
        /// based on intersections with other members
        /// </summary>
        /// <param name="member"></param>
        /// <param name="backwardPoints"></param>
        /// <param name="forwardPoints"></param>
        public void GetMemberExtendCrossings(Member member, out List<IPoint3D> backwardPoints, out List<IPoint3D> forwardPoints)
        {
            backwardPoints = new List<IPoint3D>();
            forwardPoints = new List<IPoint3D>();
            // Tolerance scales with the member, e.g. a member of length 12 gets 0.012.
            double tolerance = member.Length / 1000.0;
            foreach (var other in AllMembers)
            {
                if (other != member)
                {
                    if (!other.IsParallel(member))
                    {
                        // Only non-parallel members can give a single crossing point on the
                        // member's infinite line.
                        IPoint3D intPoint = other.InfiniteIntersection(member, tolerance);
                        if (intPoint != null)
                        {
                            if (other.IsOnSegment(intPoint, true, tolerance))
                            {
                                //on segment! now check member as well
                                if (!member.IsOnSegment(intPoint, true, tolerance))
                                {
                                    double distBackward = intPoint.DistanceSquaredTo(member.Node1);
                                    double distForward = intPoint.DistanceSquaredTo(member.Node2);
                                    
                                    // A point that coincides with either end node is not an
                                    // extension.
                                    if (!distBackward.IsZero() && !distForward.IsZero())
                                    {
                                        // The point is assigned to the nearer end: closer to Node1
                                        // means backward, otherwise forward. Squared distances
                                        // give the same order as true distances.
                                        if (distBackward < distForward)
                                        {
                                            // Several members can cross at one point, so duplicate
                                            // positions are kept only once.
                                            if ((from bp in backwardPoints
                                                 where bp.IsSamePosition(intPoint)
                                                 select bp).Count() == 0)
                                            {
                                                backwardPoints.Add(intPoint);
                                            }
                                        }
                                        else
                                        {
                                            if ((from fp in forwardPoints
                                                 where fp.IsSamePosition(intPoint)
                                                 select fp).Count() == 0)
                                            {
                                                forwardPoints.Add(intPoint);
                                            }
                                        }
                                    } 
                                }
                            }
                        }
                    }
                }
            }

            //sort the points by distance from the beam nodes
            backwardPoints.Sort((p1, p2) =>
            {
                return member.Node1.DistanceSquaredTo(p1).CompareTo(member.Node1.DistanceSquaredTo(p2));
            });

            forwardPoints.Sort((p1, p2) =>
            {
                return member.Node2.DistanceSquaredTo(p1).CompareTo(member.Node2.DistanceSquaredTo(p2));
            });
        }

        #endregion

        #region Line Support Methods
        /// <summary>
        /// Gets all the line support <see cref="Member"/>s of this <see cref="Model"/>
        /// </summary>
        public IReadOnlyList<Member> LineSupports => mLineSupports;

        public Member NextLineSupportTemplate
        {
            get
            {
                Member result;
                if (!DefaultPersistantProperties.BoolValue)
                {
                    result = PreferenceWall();
                    result.Name = mLineSupports.NextName();
                }
                else
                {
                    var lastWall = mLineSupports.LastOrDefault();
                    if (lastWall == null)
                    {
                        result = PreferenceWall();
                        result.Name = mLineSupports.NextName();
                    }
                    else
                        result = Member.BuildFromTemplate(null, null, mLineSupports.NextName(), lastWall);
                }

                // Placeholder nodes are set on every path here, including a copy of the last
                // support, so the template always has the same 19-unit geometry.
                result.Node1 = new Node(0, 0, "TestNode1");
                result.Node2 = new Node(19, 0, "TestNode2");

                return result;
            }
        }

        private Member PreferenceWall()
        {
            return new Member(MemberSource.LineSupport);
        }

        public void AddLineSupport(IPoint3D p1, IPoint3D p2, Member templateMember, Change change)
        {
            AddLineSupports(new IPoint3D[] { p1, p2 }, change, templateMember);
        }

        public void AddLineSupports(IEnumerable<IPoint3D> members, Change change, Member templateMember = null)
        {
            var nodes = FindOrCreateNodes(members, change);

            // Same pairing as for stiffeners: points (0,1), (2,3)... each make one support, and an
            // odd trailing point is ignored.
            for (int i = 0; i < nodes.Count - 1; i++)
            {
                var newMember = NextLineSupport(nodes[i], nodes[++i], change, templateMember);
                change.ErrorMsg = newMember.IsValid();

                //if failed in base IsValid() quit immediately
                if (change.ErrorMsg == null)
                {
                    change.ErrorMsg = mLineSupports.Validate(newMember);

                    //if valid then add the beam
                    if (change.ErrorMsg == null)
                    {
                        mLineSupports.Add(newMember);
                        change.Add(newMember);
                    }
                }

                //if anything failed, bail
                if (change.ErrorMsg != null)
                    break;
            }
        }

        public void ModifyWalls(ModificationSet<Member> members, Change change)
        {
            mLineSupports.Modify(members, change);
        }

        private Member NextLineSupport(Node n1, Node n2, Change change, Member templateMember = null)
        {
            templateMember = templateMember ?? NextLineSupportTemplate;

            var newMember = Member.BuildFromTemplate(n1, n2, "member", templateMember);
            newMember.Name = mLineSupports.NextName(newMember, mCriteria.VerticalDirection);

            return newMember;
        }

        #endregion Line Support Methods

        #region Point Support Methods
        /// <summary>
        /// True when the node is a scissor candidate. This holds if it lies on a member at a
        /// position matching that member's meshing results, or if at least three in-plane members
        /// end at it and two of them are parallel.
        /// </summary>
        public bool IsAScissorCandidate(Node pN)
        {
            Debugging.AssertCondition(pN != null, "Null node in scissor");
            if (pN == null) return false;

            bool hasScissor = false;
            int addVal = 0;
            var parallels = new List<Vector3D>();
            var mtList = mLineStiffeners.ToList();
            mtList.AddRange(mLineSupports.ToList());
            foreach (var member in mtList)
            {
                Debugging.AssertCondition(member != null, "Null member");
                if (member == null) return false;

                // The meshing results are consulted only when they have been set. A match returns
                // immediately.
                if (mMemberMeshingResults != null)
                {
                    if (member.IsOnSegment(pN, false))
                    {
                        var mRatio = member.RatioFromStart(pN, true);
                        var memberResults = mMemberMeshingResults.Results(member.ID);
                        if (memberResults != null && memberResults.Count > 0)
                        {
                            if (memberResults.Any(x => DoubleUtility.Equals(mRatio, x)))
                            {
                                addVal += 2;
                                hasScissor = true;
                                return true;
                            }
                        }
                    }
                }
                var v = new Vector3D(member.X, member.Y, member.Z);
                v.Normalize();
                // Only members lying in a global plane take part in the count and the parallel
                // check.
                if (v.IsInGlobalPlane())
                {
                    if (member.Node1 == pN || member.Node2 == pN)
                    {
                        addVal++;
                        if (!hasScissor)
                        {
                            for (int pc = 0; pc < parallels.Count; pc++)
                            {
                                if (parallels[pc].IsParallel(v))
                                {
                                    hasScissor = true;
                                }
                            }
                        }
                        parallels.Add(v);
                    }
                }
                // The search stops once three in-plane members end at the node and a parallel pair
                // has been found.
                if (addVal >= 3 && hasScissor)
                {
                    break;
                }
            }
            parallels.Clear();
            return (addVal >= 3 && hasScissor);
        }
        /// <summary>
        /// Returns true if there is exists any one way elements and false otherwise
        /// </summary>
        public bool HaveOneWayElements
        {
            get
            {
                return false;
            }
        }

        public MemberMeshResult MemberMeshResults
        {
            get { return mMemberMeshingResults; }
            set { mMemberMeshingResults = value; }
        }

        /// <summary>
        /// Gets all the <see cref="PointSupport"/>s of this <see cref="Model"/>
        /// </summary>
        public IReadOnlyList<PointSupport> PointSupports => mPointSupports;

        /// <summary>
        /// Adds a <see cref="PointSupport"/>
        /// </summary>
        /// <param name="p">The <see cref="IPoint3D"/> to add the new <see cref="PointSupport"/></param>
        public void AddPointSupport(IPoint3D p, Change change, string name = null)
        {
            // A supplied name overrides the generated one before validation, so the collection can
            // reject a duplicate name.
            var newPS = NextPointSupport(p, change);

            if (name != null)
                newPS.Name = name;

            change.ErrorMsg = newPS.IsValid();

            if (change.ErrorMsg == null)
            {
                change.ErrorMsg = mPointSupports.Validate(newPS);

                if (change.ErrorMsg == null)
                {
                    mPointSupports.Add(newPS);
                    change.Add(newPS);
                }
            }
        }

        /// <summary>
        /// Returns the new support even if validation failed. Callers must check the change's error
        /// message to know whether it was added.
        /// </summary>
        public PointSupport AddPointSupport(IPoint3D p, Change change, PointSupport template)
        {
            var newPS = NextPointSupport(p, change, template);

            change.ErrorMsg = newPS.IsValid();

            if (change.ErrorMsg == null)
            {
                change.ErrorMsg = mPointSupports.Validate(newPS);

                if (change.ErrorMsg == null)
                {
                    mPointSupports.Add(newPS);
                    change.Add(newPS);
                }
            }

            return newPS;
        }

        public void ModifyPointSupport(PointSupport original, PointSupport template, Change change)
        {
            mPointSupports.Modify(original, template, change);
        }

        public void ModifyPointSupports(ModificationSet<PointSupport> pointSupports, Change change)
        {
            mPointSupports.Modify(pointSupports, change);
        }

        /// <summary>
        /// Returns the next <see cref="PointSupport"/> based on the <see cref="IPoint3D"/>
        /// </summary>
        /// <param name="p">The <see cref="IPoint3D"/></param>
        /// <returns>The next <see cref="PointSupport"/></returns>
        private PointSupport NextPointSupport(IPoint3D p, Change change)
        {
            return new PointSupport(mPointSupports.NextName(), p);
        }

        private PointSupport NextPointSupport(IPoint3D p, Change change, PointSupport template)
        {
            return new PointSupport(mPointSupports.NextName(), p, template);
        }

        /// <summary>
        /// Gets all the <see cref="LoadPoint"/>s of this <see cref="Model"/>
        /// </summary>
        public IReadOnlyList<LoadPoint> LoadPoints => mLoadPoints;

        /// <summary>
        /// Adds a <see cref="LoadPoint"/>
        /// </summary>
        /// <param name="p">The <see cref="IPoint3D"/> to add the new <see cref="LoadPoint"/></param>
        public void AddLoadPoint(IPoint3D p, Change change, string name = null)
        {
            // A supplied name overrides the generated one before validation, so the collection can
            // reject a duplicate name.
            var newLP = NextLoadPoint(p, change);

            if (name != null)
                newLP.Name = name;

            change.ErrorMsg = newLP.IsValid();

            if (change.ErrorMsg == null)
            {
                change.ErrorMsg = mLoadPoints.Validate(newLP);

                if (change.ErrorMsg == null)
                {
                    mLoadPoints.Add(newLP);
                    change.Add(newLP);
                }
            }
        }

        /// <summary>
        /// Returns the new load point even if validation failed. Check the change's error message
        /// before relying on it.
        /// </summary>
        public LoadPoint AddLoadPoint(IPoint3D p, Change change, LoadPoint template)
        {
            var newLP = NextLoadPoint(p, change, template);

            change.ErrorMsg = newLP.IsValid();

            if (change.ErrorMsg == null)
            {
                change.ErrorMsg = mLoadPoints.Validate(newLP);

                if (change.ErrorMsg == null)
                {
                    mLoadPoints.Add(newLP);
                    change.Add(newLP);
                }
            }

            return newLP;
        }

        public void ModifyLoadPoint(LoadPoint original, LoadPoint template, Change change)
        {
            mLoadPoints.Modify(original, template, change);
        }

        public void ModifyLoadPoint(ModificationSet<LoadPoint> loadPoints, Change change)
        {
            mLoadPoints.Modify(loadPoints, change);
        }

        /// <summary>
        /// Returns the next <see cref="LoadPoint"/> based on the <see cref="IPoint3D"/>
        /// </summary>
        /// <param name="p">The <see cref="IPoint3D"/></param>
        /// <returns>The next <see cref="LoadPoint"/></returns>
        private LoadPoint NextLoadPoint(IPoint3D p, Change change)
        {
            return new LoadPoint(mLoadPoints.NextName(), p);
        }

        private LoadPoint NextLoadPoint(IPoint3D p, Change change, LoadPoint template)
        {
            return new LoadPoint(mLoadPoints.NextName(), p, template);
        }
        #endregion Point Support Methods

        #region Plates

        /// <summary>
        /// Always returns an empty sequence.
        /// </summary>
        public IEnumerable<Plate> Plates => Enumerable.Empty<Plate>();

        #endregion

        #region Area Methods

        internal void AddArea(IEnumerable<IPoint3D> nodes, double minThickness, Change change)
        {
            mAreaModel.AddArea(nodes, "", minThickness, change);
        }

        internal void AddArea(IEnumerable<IPoint3D> nodes, Area template, Change change)
        {
            mAreaModel.AddArea(nodes, template, change);
        }

        internal void ModifyAreas(ModificationSet<Area> areas, Change change)
        {
            mAreaModel.ModifyAreas(areas, change);
        }

        /// <summary>
        /// Merges the areas of this model
        /// </summary>
        public void MergeAreas(Change change)
        {
            mAreaModel.MergeAreas(change);
        }

        internal void ModifyVertices(ModificationSet<Vertex> verts, Change change)
        {
            mAreaModel.ModifyVertices(verts, change);
        }

        public IReadOnlyList<Area> Areas => mAreaModel.Areas;

        public IReadOnlyList<Vertex> Vertices => mAreaModel.Vertices;

        public Area NextAreaTemplate => mAreaModel.NextAreaTemplate;

        /// <summary>
        /// Determines if the boundry has a <see cref="Area"/> at the given point
        /// </summary>
        /// <param name="x">The x position</param>
        /// <param name="y">The Y position</param>
        /// <returns>True if an <see cref="Area"/> exists at the given position</returns>
        public bool HasBoundaryAt(double x, double y)
        {
            return BoundaryAt(x, y) != null;
        }

        /// <summary>
        /// Returns the boundry at the given point
        /// </summary>
        /// <param name="x">The x position</param>
        /// <param name="y">The Y position</param>
        /// <returns>The <see cref="Area"/> at the given position or null</returns>
        public Area BoundaryAt(double x, double y)
        {
            return BoundariesAt(x, y).FirstOrDefault();
        }

        /// <summary>
        /// Returns the boundries at the given point
        /// </summary>
        /// <param name="x">The x position</param>
        /// <param name="y">The Y position</param>
        /// <returns>An IEnumerable of all <see cref="Area"/>s at the given position</returns>
        public IEnumerable<Area> BoundariesAt(double x, double y)
        {
            return Areas.Where(a => a.HitTest(new Point3D(x, y)) == Core.Mesher.ETAreaHit.AREA_HIT);
        }

        /// <summary>
        /// Adds a rectangle boundary to the model
        /// </summary>
        /// <param name="center">The center of the rectangle</param>
        /// <param name="width">The width of the rectangle</param>
        /// <param name="height">The height of the rectangle</param>
        /// <param name="minThickness">The minimum <see cref="Thickness"/> of the rectangle</param>
        /// <param name="change">The <see cref="Change"/> that is being created</param>
        public void AddRectangleBoundary(IPoint3D center, double width, double height, double minThickness, Change change)
        {
            mAreaModel.AddRectangleBoundary(center, width, height, minThickness, change);
        }

        /// <summary>
        /// Adds a circle boundry to the model
        /// </summary>
        /// <param name="center">The center of the circle</param>
        /// <param name="radius">The radius of the circle</param>
        /// <param name="minThickness">The minimum <see cref="Thickness"/> of the circle</param>
        /// <param name="change">The <see cref="Change"/> that is being created</param>
        public void AddCircleBoundary(IPoint3D center, double radius, double minThickness, Change change)
        {
            mAreaModel.AddCircleBoundary(center, radius, minThickness, change);
        }

        public void AddEqualSidePolygonBoundary(IPoint3D center, double radius, int sides, double angle, double minThickness, Change change)
        {
            mAreaModel.AddEqualSidePolygonBoundary(center, radius, sides, angle, minThickness, change);
        }

        public ModelBoundary Boundary => mAreaModel.OverallBoundary;


        public void ResetBoundary()
        {
            mAreaModel.ResetBoundary();
        }

        public double PlateThicknessAt(double x, double y)
        {
            return PlateThicknessAt(new Point3D(x, y, 0));
        }

        public double PlateThicknessAt(IPoint3D pt)
        {
            // Returns 0 when there is no overall boundary. Overlapping areas are resolved by the
            // criteria's overlap thickness type.
            return Boundary?.Thickness(pt, mCriteria.OverlapThicknessType) ?? 0;
        }

        public double PlateThicknessAt(Member member)
        {
            // A member's thickness is sampled at its midpoint only.
            return PlateThicknessAt(member.MidPoint());
        }

        #endregion

        public static readonly StringPreference DefaultNodeNamePrefix = new StringPreference("DefaultNodePrefix", "Vis-N");

        /// <summary>
        /// Gets the number of elements at a given node. This counts elements as members AND meshed elements if the node is in a meshed plate.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public int ElementsAt(Node n)
        {
            // Counts stiffeners and supports that end at the node, plus meshed plates with an
            // element at it. When member meshing results exist, members found at the node by those
            // results are added to the count as well.
            int count = LineStiffeners.Count(l => l.Node1 == n || l.Node2 == n) + LineSupports.Count(l => l.Node1 == n || l.Node2 == n) + MeshedPlates.Count(m => m.IncludesElementAtNode(n));
            if (mMemberMeshingResults != null)
                count += mMemberMeshingResults.MembersAt(n, AllMembers, this.mCriteria.NodalTolerance).Count();
            return count;
        }
    }
}
