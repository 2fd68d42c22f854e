/*
 * Represents a structural line element between two nodes: a line support or a line stiffener with
 * a cross section, material, rotation and Z offset. Setting a node routes through SubscribeToNode,
 * which moves the member's change handler from the old node to the new one; PrivateProjectDelete
 * and UnSubscribeNodes detach it again. The local axes come from a 3×3 transformation matrix built
 * from both nodes and Theta, and they feed both the orientation classification and the offset
 * eccentricities used for section properties. ToFEA turns the member into one or more analysis
 * members, split at intermediate ratios along its length. Write and Read serialize the same fields
 * in the same order between matching version markers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using IXRARIX.Data;
using IXRARIX.Data.Materials;
using IXRARIX.Data.Shapes;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Engineering;
using IXRARIX.Data.Shapes.Database;
using IXRARIX.Data.Shapes.Parametric;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.VisualPlate.Data.Structure
{
    public partial class Member : StructureObject, ILine3D, IVector3D, IBoundsProvider, Core.Engineering.MemberMesh.IMember
    {
        /// <summary>
        /// Static hook that CreateVisual calls with this member; while it is unassigned, no visual
        /// is made.
        /// </summary>
        public static Action<Member> GraphicsFactory;
        /// <summary>
        /// Classification returned by GetOrientation, which compares the member's local X axis with
        /// the global axes.
        /// </summary>
        public enum Orientation
        {
            Column, BeamX, BeamY, BeamZ, RoofX, RoofY, RoofZ, VBrace, HBrace
        }

        private Node mReferencedNode1 = null;
        private Node mReferencedNode2 = null;
        private MemberSource mSource;
        private MemberSection mCrossSection = null;
        private Material mMaterial;
        private double mTheta = 0.0;
        private double mOffsetZ = 0.0;
        private bool mAdditionalSelfWeight = false;

        private LineSupportType mLineSupportType;
        /// <summary>
        /// Default stiffness for the spring line-support case; the setter only accepts values above
        /// zero.
        /// </summary>
        private double mLineSupportSpringStiffness = 57.29577951308232;
        
        /// <summary>
        /// Constructor for deserialization: it sets defaults of a line support with default steel
        /// and no section, and Read fills in the real values afterwards.
        /// </summary>
        public Member() : base("serialization member")
        {
            mSource = MemberSource.LineSupport;
            mOffsetZ = 0.0;
            mCrossSection = null;
            mMaterial = Steel.Default;
        }

        /// <summary>
        /// The base copies its own state, then Copy takes the nodes, section and material
        /// references and the scalar settings.
        /// </summary>
        public Member(Member toCopy) : base(toCopy)
        {
            Copy(toCopy);
        }

        /// <summary>
        /// Builds a new member of the template's source on the given nodes, copying the template's
        /// settings. When the template has no section, one is made from the source: a stiffener
        /// gets a named shape from the shape database (left null if not found) with default steel,
        /// and a support gets a 24 by 12 rectangle with default concrete. Example: a support
        /// template with no section and no material yields a 24×12 concrete member. A non-null
        /// template material then overrides that default.
        /// </summary>
        public static Member BuildFromTemplate(Node n1, Node n2, string name, Member template)
        {
            Member newMember = new Member(template.Source);
            newMember.Name = name;
            // Nodes are only assigned when both are given, because the Node setters assert on
            // null.
            if (n1 != null && n2 != null)
            {
                newMember.Node1 = n1;
                newMember.Node2 = n2;
            }
            newMember.mSource = template.mSource;
            newMember.mOffsetZ = template.mOffsetZ;
            newMember.mAdditionalSelfWeight = template.mAdditionalSelfWeight;
            newMember.mLineSupportType = template.mLineSupportType;
            newMember.mLineSupportSpringStiffness = template.mLineSupportSpringStiffness;

            if (template.mCrossSection != null)
            {
                newMember.mCrossSection = template.mCrossSection;
            }
            else
            {
                switch (template.mSource)
                {
                    case MemberSource.LineStiffener:
                        {
                            DB_Base defaultSection = ShapeDatabase.DB.FindShape("W16X31", true, true);
                            if (defaultSection != null)
                            {
                                newMember.mCrossSection = new MemberSection(defaultSection);
                            }
                            newMember.mMaterial = Steel.Default;
                        }
                        break;
                    case MemberSource.LineSupport:
                        {
                            RectangleShape defaultShape = new RectangleShape(24.0, 12.0);
                            newMember.mCrossSection = new MemberSection(defaultShape);
                            newMember.mMaterial = Concrete.Default;
                        }
                        break;
                }
            }

            // Runs after the source defaults, so the template's own material wins over them.
            if (template.mMaterial != null)
            {
                newMember.mMaterial = template.mMaterial;
            }
            newMember.mTheta = template.mTheta;

            return newMember;
        }

        public MemberSource Source
        {
            get { return mSource; }
        }

        public double OffsetZ
        {
            get { return mOffsetZ; }
            set
            {
                // Like every setter here, checks the object's ID before the change is applied.
                CheckID();
                mOffsetZ = value;
            }
        }

        public LineSupportType LineSupportType
        {
            get { return mLineSupportType; }
            set
            {
                CheckID();
                mLineSupportType = value;
            }
        }

        public double LineSupportSpringStiffness
        {
            get { return mLineSupportSpringStiffness; }
            set
            {
                CheckID();
                Debugging.AssertCondition(value > 0, "line support spring stiffness <= 0");
                mLineSupportSpringStiffness = value;
            }
        }

        public Node Node1
        {
            get { return mReferencedNode1;  }
            set
            {
                CheckID();
                Debugging.AssertObject(value, "Must have a node to set");
                // Goes through SubscribeToNode so the change handler leaves the old node before it
                // is attached to the new one.
                SubscribeToNode(ref mReferencedNode1, value);
            }
        }

        public Node Node2
        {
            get { return mReferencedNode2; }
            set
            {
                CheckID();
                Debugging.AssertObject(value, "Must have a node to set");
                SubscribeToNode(ref mReferencedNode2, value);
            }
        }

        /// <summary>
        /// atStart true picks Node1 and false picks Node2; SetNode follows the same rule.
        /// </summary>
        public Node GetNode(bool atStart)
        {
            return atStart ? this.Node1 : this.Node2;
        }

        public void SetNode(bool atStart, Node newNode)
        {
            if (atStart)
            {
                this.Node1 = newNode;
            }
            else
            {
                this.Node2 = newNode;
            }
        }


        public Material Material
        {
            get { return mMaterial; }
            set
            {
                CheckID();
                mMaterial = value;
            }
        }


        public MemberSection Section
        {
            get { return mCrossSection; }
            set
            {
                // Null is asserted against because Weight, Iy, Iz, IsValid and Write all depend on
                // the section.
                Debugging.AssertObject(value, "cross section sent to Member Section");
                CheckID();
                mCrossSection = value;
            }
        }

        public double Theta
        {
            get { return mTheta; }
            set
            {
                CheckID();
                SetTheta(value);
            }
        }

        /// <summary>
        /// Set the rotation, normalized to the range from 0 up to 2 pi
        /// </summary>
        /// <param name="value">Theta to set</param>
        private void SetTheta(double value)
        {
            // Wraps into [0, 2π) by whole turns: -π/2 becomes 3π/2, and 5π becomes 3π and then π.
            double newValue = value;
            while (newValue < 0) newValue += IXRARIX.Core.Utility.GeometryConstants.TwoPi;
            while (newValue >= GeometryConstants.TwoPi) newValue -= IXRARIX.Core.Utility.GeometryConstants.TwoPi;
            mTheta = newValue;
        }

        public bool NeedSelfWeight
        {
            get { return mAdditionalSelfWeight; }
            set
            {
                CheckID();
                mAdditionalSelfWeight = value;
            }
        }

        /// <summary>
        /// The Z of the point at the ratio is replaced by OffsetZ rather than added to it, so the
        /// result lies at that absolute height.
        /// </summary>
        public Point3D OffsetPointAtRatio(double ratio)
        {
            Point3D p3d = this.PointAtRatio(ratio);
            p3d.Z = mOffsetZ;
            return p3d;
        }

        /// <summary>
        /// Node index 0 gives the start point and any other value gives the end point, both at the
        /// offset height.
        /// </summary>
        public Point3D OffsetCenterLineLocation(int zeroBasedNode)
        {
            return (zeroBasedNode == 0) ? OffsetPointAtRatio(0.0) : OffsetPointAtRatio(1.0);
        }

        public bool ConnectCrossings
        {
            get { return true; }
        }

        public double Weight
        {
            get
            {
                // Section area times length times the material's unit weight Gamma.
                return mCrossSection.Area * Length * mMaterial.Gamma; 
            }
        }

        /// <summary>
        /// Each of these axis properties rebuilds the whole transformation matrix; rows 0, 1 and 2
        /// are the local X, Y and Z axes.
        /// </summary>
        public IVector3D LocalX
        {
            get
            {
                double[,] mat = GetTransformationMatrix();
                return new Vector3D(mat[0, 0], mat[0, 1], mat[0, 2]);
            }
        }

        public IVector3D LocalY
        {
            get
            {
                double[,] mat = GetTransformationMatrix();
                return new Vector3D(mat[1, 0], mat[1, 1], mat[1, 2]);
            }
        }

        public IVector3D LocalZ
        {
            get
            {
                double[,] mat = GetTransformationMatrix();
                return new Vector3D(mat[2, 0], mat[2, 1], mat[2, 2]);
            }
        }

        // Aggregate functions for parts that can be overriden
        public override void Write(BinaryWriter stream)
        {
            // Write a version marker
            stream.Write(20170622);
            // then let the base class have a go
            base.Write(stream);
            // Then, write our own information
            stream.Write(mReferencedNode1.ID);
            // Nodes are stored by ID only, and Read resolves them back through the project.
            stream.Write(mReferencedNode2.ID);
            mCrossSection.PrivateProjectSetID(0); // Force it to be saved in situ
            mCrossSection.Write(stream);
            stream.Write(Material.Path);
            // The enums are written as UInt16, so Read has to read them back with ReadUInt16 in
            // this exact order.
            stream.Write((UInt16)mSource);
            stream.Write(mAdditionalSelfWeight);

            stream.Write((UInt16)mLineSupportType);
            stream.Write(mLineSupportSpringStiffness);

            stream.Write(mTheta);
            // write our associated geometry info
            stream.Write(mOffsetZ);
            // End with the version marker again
            stream.Write(20170622);
        }
        /// <summary>
        /// Reads the fields in the same order Write wrote them, checking the version marker before
        /// and after.
        /// </summary>
        public override void Read(BinaryReader stream, Core.Interfaces.IReadReference project)
        {
            int version = Core.Interfaces.ReadFile.CheckVersion(stream, "Member", 20170622);
            // Read our base class first
            base.Read(stream, project);
            // Then, read our own information
            int refId = stream.ReadInt32();
            // SubscribeToNode attaches the change handler to each resolved node, just as the Node
            // setters do.
            SubscribeToNode(ref mReferencedNode1, project.FindObjectByID<Node>(refId));
            refId = stream.ReadInt32();
            SubscribeToNode(ref mReferencedNode2, project.FindObjectByID<Node>(refId));
            mCrossSection = new MemberSection();
            mCrossSection.Read(stream, project);
            string path = stream.ReadString();
            // The material is resolved through its database path; when no match is found, the
            // assert fires and the current material is kept.
            Material material = MaterialDatabase.DB.FindMaterial(path);
            Debugging.AssertObject(material, "Bad material");
            if (material != null)
            {
                mMaterial = material;
            }
            mSource = (MemberSource)stream.ReadUInt16();
            mAdditionalSelfWeight = stream.ReadBoolean();
            mLineSupportType = (LineSupportType)stream.ReadUInt16();
            mLineSupportSpringStiffness = stream.ReadDouble();
            mTheta = stream.ReadDouble();
            // read our associated geometry info
            mOffsetZ = stream.ReadDouble();
            // Check the trailing version marker
            ReadFile.DoubleCheckVersion(stream, version);
        }

        public double Length
        {
            get
            {
                // A missing node on either end makes the length 0 instead of a distance.
                if ((StartPoint != null) && (EndPoint != null))
                {
                    return StartPoint.DistanceTo(EndPoint);
                }
                else
                {
                    return 0.0;
                }
            }
        }

        public IPoint3D StartPoint { get { return mReferencedNode1; } }
        public IPoint3D EndPoint { get { return mReferencedNode2; } }

        /// <summary>
        /// The components are end minus start; if either node is null, the nullable result falls
        /// back to 0. Z is always reported as 0.
        /// </summary>
        public double X => EndPoint?.X - StartPoint?.X ?? 0;
        public double Y => EndPoint?.Y - StartPoint?.Y ?? 0;
        public double Z => 0;

        /// <summary>
        /// The bounds span both end nodes.
        /// </summary>
        Core.Interfaces.IBox3D IBoundsProvider.Bounds => new[] { Node1, Node2 }.Enumerate().Bounds();

        bool Core.Engineering.MemberMesh.IMember.ConnectCrossings => true;

        Core.Engineering.MemberMesh.INode Core.Engineering.MemberMesh.IMember.Node1 => Node1;

        Core.Engineering.MemberMesh.INode Core.Engineering.MemberMesh.IMember.Node2 => Node2;

        /// <summary>
        /// Takes the absolute dot products of the local X axis with the three global axes and tests
        /// them in a fixed order for the chosen vertical axis; the first test that passes decides.
        /// Example with vertical Z and local X (0.6, 0, 0.8): dotZ 0.8 is below 8/9 but at least
        /// 0.3444, so the result is VBrace. Any vertical value other than Y or Z is handled as if X
        /// were vertical.
        /// </summary>
        public Orientation GetOrientation(Cartesian vertical)
        {
            IVector3D lx = LocalX;
            double dotX = Math.Abs(Vector3D.GlobalX.Dot(lx));
            double dotY = Math.Abs(Vector3D.GlobalY.Dot(lx));
            double dotZ = Math.Abs(Vector3D.GlobalZ.Dot(lx));
            if (vertical == Cartesian.Y)
            {
                if (dotY >= 8.0/9.0)
                {
                    return Orientation.Column;
                }
                if (dotY >= 0.34444444444444444)
                {
                    return Orientation.VBrace;
                }
                // A small vertical component together with strong alignment to a horizontal axis
                // counts as a sloped roof member, and it is tested before the plain beam cases.
                if (dotY >= 0.12222222222222222 && dotX >= 8.0/9.0)
                {
                    return Orientation.RoofX;
                }
                if (dotY >= 0.12222222222222222 && dotZ >= 8.0 / 9.0)
                {
                    return Orientation.RoofZ;
                }
                if (dotX >= 8.0 / 9.0)
                {
                    return Orientation.BeamX;
                }
                if (dotZ >= 8.0 / 9.0)
                {
                    return Orientation.BeamZ;
                }
                // Anything that is neither near-vertical nor strongly aligned with one horizontal
                // axis ends up as a horizontal brace.
                return Orientation.HBrace;
            }
            if (vertical == Cartesian.Z)
            {
                if (dotZ >= 8.0 / 9.0)
                {
                    return Orientation.Column;
                }
                if (dotZ >= 0.34444444444444444)
                {
                    return Orientation.VBrace;
                }
                if (dotZ >= 0.12222222222222222 && dotX >= 8.0 / 9.0)
                {
                    return Orientation.RoofX;
                }
                if (dotZ >= 0.12222222222222222 && dotY >= 8.0 / 9.0)
                {
                    return Orientation.RoofY;
                }
                if (dotX >= 8.0 / 9.0)
                {
                    return Orientation.BeamX;
                }
                if (dotY >= 8.0 / 9.0)
                {
                    return Orientation.BeamY;
                }
                return Orientation.HBrace;

            }
            if (dotX >= 8.0 / 9.0)
            {
                return Orientation.Column;
            }
            if (dotX >= 0.34444444444444444)
            {
                return Orientation.VBrace;
            }
            if (dotX >= 0.12222222222222222 && dotY >= 8.0 / 9.0)
            {
                return Orientation.RoofY;
            }
            if (dotX >= 0.12222222222222222 && dotZ >= 8.0 / 9.0)
            {
                return Orientation.RoofZ;
            }
            if (dotY >= 8.0 / 9.0)
            {
                return Orientation.BeamY;
            }
            if (dotZ >= 8.0 / 9.0)
            {
                return Orientation.BeamZ;
            }
            return Orientation.HBrace;
        }

        #region FEA Methods
        /// <summary>
        /// Gets the moment of inertia about the local Y axis
        /// </summary>
        public double Iy => mCrossSection?.Iy(ez) ?? 0;
        /// <summary>
        /// Gets the moment of inertia about the local Z axis
        /// </summary>
        public double Iz => mCrossSection?.Iz(ey) ?? 0;

        /// <summary>
        /// Asserts validity first, then builds one FEA material and one FEA section that every
        /// segment shares. The modulus factor only applies to concrete: with eFactor 0.5 and
        /// concrete E of 3600 the FEA E is 1800, while steel keeps its E. Each node pair from
        /// Segments becomes one FEA member.
        /// </summary>
        internal IReadOnlyList<FEA.Model.Member> ToFEA(Func<IPoint3D, FEA.Model.Node> getNode, IEnumerable<double> intermediateNodes, double eFactor)
        {
            string whyInvalid = IsValid();
            Debugging.AssertCondition(whyInvalid == null, "Members must be valid before mapping to FEA. Details: " + whyInvalid);

            double ef = mMaterial.IsConcrete() ? eFactor : 1.0;
            var feaMaterial = ToFEAMaterial(mMaterial, ef);
            // The section is given the offset eccentricities along local Y and Z, so a Z offset
            // changes the section properties used in analysis.
            var feaSection = mCrossSection.ToFEA(ey, ez);
            return
                Segments(intermediateNodes, getNode)
                .Select(nodePair => MakeFEAMember(nodePair.Item1, nodePair.Item2, feaMaterial, feaSection))
                .ToList();
        }

        /// <summary>
        /// Gets the eccentricity of the offset along the local Y axis
        /// </summary>
        private double ey => mOffsetZ * LocalY.Z;
        /// <summary>
        /// Gets the eccentricity of the offset along the local Z axis
        /// </summary>
        private double ez => mOffsetZ * LocalZ.Z;

        /// <summary>
        /// Every segment gets this member's name and Theta plus π/2, the same rotation
        /// GetTransformationMatrix uses.
        /// </summary>
        private FEA.Model.Member MakeFEAMember(FEA.Model.Node node1, FEA.Model.Node node2, FEA.Model.Material material, FEA.Model.MemberShape section)
        {
            return new FEA.Model.Member(Name, node1, node2, material, section, EndReleases.None, OneWayAction.Normal,
                Theta + GeometryConstants.PiOverTwo, 0, 0,
                1, 1, 1, 1, 1, null, null);
        }
        /// <summary>
        /// Self weight is passed as the material's Gamma only when NeedSelfWeight is set; otherwise
        /// it is 0.
        /// </summary>
        private FEA.Model.Material ToFEAMaterial(Material material, double eFactor)
            => new FEA.Model.Material(material.ShortName, material.E * eFactor, material.Nu, material.Alpha, NeedSelfWeight ? material.Gamma : 0);

        /// <summary>
        /// Chains FEA node pairs from start to end through each interior ratio, in the order the
        /// ratios are given. Example: ratios {0, 0.25, 0.5, 1.2} skip 0 and 1.2 and give (start,
        /// A), (A, B), (B, end), three segments. A ratio whose node is the same object as the
        /// previous node or the end node is skipped, so duplicate ratios add no zero-length
        /// segment.
        /// </summary>
        private IReadOnlyList<Tuple<FEA.Model.Node, FEA.Model.Node>> Segments(IEnumerable<double> ratios, Func<IPoint3D, FEA.Model.Node> getNode)
        {
            List<Tuple<FEA.Model.Node, FEA.Model.Node>> results = new List<Tuple<FEA.Model.Node, FEA.Model.Node>>();
            FEA.Model.Node node1 = getNode(mReferencedNode1);
            FEA.Model.Node node2 = getNode(mReferencedNode2);

            foreach (double ratio in ratios)
            {
                // Skip ratios at or beyond the member ends
                if (ratio <= 0 || ratio >= 1)
                {
                    continue;
                }

                FEA.Model.Node node = getNode(PointAtRatio(ratio));
                if (!ReferenceEquals(node1, node) && !ReferenceEquals(node, node2))
                {
                    results.Add(Tuple.Create(node1, node));
                    node1 = node;
                }
            }
            // The closing segment is always added, so with no usable ratios the result is the
            // single pair from start to end.
            results.Add(Tuple.Create(node1, node2));
            return results;
        }
        #endregion

        // Extra structural object methods
        public override string IsValid()
        {
            // The same node object at both ends is rejected before the distance is computed.
            if (ReferenceEquals(mReferencedNode1, mReferencedNode2))
            {
                return TypeName + " cannot be zero length.";
            }
            if (mReferencedNode1.DistanceTo(mReferencedNode2) <= 0)
            {
                return TypeName + " cannot be zero length.";
            }
            if (mCrossSection == null)
            {
                return TypeName + " cross section must be defined.";
            }
            // Null means valid; any other value is a message naming the member kind.
            return null;
        }

        private string TypeName
        {
            // Any source other than LineStiffener is reported as a line support.
            get { return (mSource == MemberSource.LineStiffener) ? "Line Stiffener" : "Line Support"; }
        }
        #region IUndoable and Copy methods
        /// <summary>
        /// Copies state from another member into this one: first the base state, then Copy.
        /// </summary>
        public override void PrivateProjectAssignment(IBaseData idata)
        {
            Member fromMember = idata as Member;
            base.PrivateProjectAssignment(fromMember);
            Copy(fromMember);
        }

        /// <summary>
        /// The section and material are shared by reference with the source member, not cloned.
        /// </summary>
        private void Copy(Member toCopy)
        {
            // Protect against a template not being ready yet
            if (toCopy.mReferencedNode1 != null)
            {
                // Nodes are only taken when present, since SubscribeToNode asserts on null.
                SubscribeToNode(ref mReferencedNode1, toCopy.mReferencedNode1);
            }
            if (toCopy.mReferencedNode2 != null)
            {
                SubscribeToNode(ref mReferencedNode2, toCopy.mReferencedNode2);
            }
            mSource = toCopy.mSource;

            mCrossSection = toCopy.mCrossSection;
            mMaterial = toCopy.mMaterial;
            mTheta = toCopy.mTheta;
            mOffsetZ = toCopy.mOffsetZ;
            mAdditionalSelfWeight = toCopy.mAdditionalSelfWeight;
            mLineSupportType = toCopy.mLineSupportType;
            mLineSupportSpringStiffness = toCopy.mLineSupportSpringStiffness;
        }
        #endregion
        #region IGraphicalObject methods
        protected override void CreateVisual()
        {
            base.CreateVisual();

            // Without graphics (GraphicsFactory not assigned) no visual is made.
            GraphicsFactory?.Invoke(this);
        }
        #endregion
        /// <summary>
        /// Detaches the change handler from both nodes so deleted members stop receiving node
        /// notifications.
        /// </summary>
        public override void PrivateProjectDelete()
        {
            base.PrivateProjectDelete();
            mReferencedNode1.ChangeEvent -= OnReferenceNotification;
            mReferencedNode2.ChangeEvent -= OnReferenceNotification;
        }

        /// <summary>
        /// Removing the handler from the old node before adding it to the new one keeps one
        /// subscription per reference; setting the same node twice removes the handler and adds it
        /// back once.
        /// </summary>
        private void SubscribeToNode(ref Node currentNode, Node newNode)
        {
            Debugging.AssertObject(newNode, "new node sent to SubscribeToNode");
            if (currentNode != null)
            {
                currentNode.ChangeEvent -= OnReferenceNotification;
            }
            currentNode = newNode;
            currentNode.ChangeEvent += OnReferenceNotification;
        }


        /// <summary>
        /// Builds the local axis matrix from the two nodes and Theta plus π/2; LocalX, LocalY and
        /// LocalZ read its rows.
        /// </summary>
        private double[,] GetTransformationMatrix()
        {
            double[,] matrix = new double[3, 3];
            FEA.Model.Member.MemberTransformationMatrix(mReferencedNode1, mReferencedNode2, mTheta + IXRARIX.Core.Utility.GeometryConstants.PiOverTwo, matrix);
            return matrix;
        }

        /// <summary>
        /// Unsubscribe the nodes from this member
        /// </summary>
        /// <remarks>
        /// This should be used very sparingly, and only when a large number of member ends are being changed
        /// </remarks>
        public void UnSubscribeNodes()
        {
            // Reversed by assigning the nodes again through Node1 and Node2, which subscribe the
            // handler once more.
            Node1.ChangeEvent -= OnReferenceNotification;
            Node2.ChangeEvent -= OnReferenceNotification;
        }
    }
}
