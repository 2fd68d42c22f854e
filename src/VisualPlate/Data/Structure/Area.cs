using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Mesher;
using IXRARIX.Core.Utility;
using IXRARIX.Data;
using IXRARIX.Data.TwoD;

namespace IXRARIX.VisualPlate.Data.Structure
{
    /// <summary>
    /// A slab (or a hole in the slabs) of the model: an outline through vertices that areas share,
    /// with its mesh settings and its support by the ground.
    /// A user-drawn area (Polygon) is the polygon of its vertices. The other types are shapes: a
    /// center vertex and the control vertices the shape is rebuilt from (the corners of a
    /// rectangle, four points of a circle, the corners of an equal-sided polygon). The vertices
    /// decide: SetupBoundary reads the shape's sizes from them; a template's sizes, once changed,
    /// give the vertices through GetControlPoints.
    /// </summary>
    public class Area : StructureObject, IArea
    {
        #region Members

        public enum AreaType
        {
            Polygon,
            Customized = Polygon,
            CustomizedVertexList = Polygon,
            Rectangle,
            Circle,
            EqualSidedPolygon
        }

        /// <summary>
        /// How the ground carries the area: not at all, rigidly, or on springs of a subgrade
        /// modulus.
        /// </summary>
        public enum AreaSupport
        {
            None,
            Rigid,
            Flexible
        }

        private const int cCircleSegments = 36;
        private const double cHitTolerance = 1e-6;

        private AreaType mType;
        private List<Vertex> mVertices = new List<Vertex>();
        private Vertex mCenter;
        private MeshSettings mMesh;
        private bool mIsHole;
        private AreaSupport mSupport;
        private double mSupportSubgrade;
        private double mTheta;
        private double mWidth;
        private double mHeight;
        private double mRadius;
        private int mSideCount;
        private Polygon3D mOutline = new Polygon3D();

        #endregion

        #region Constructors

        //--------------------------------------------------------------------------
        public Area()
            : base("area")
        {
            mMesh = new MeshSettings();
        }

        public Area(Area toCopy)
            : base(toCopy)
        {
            Copy(toCopy);
        }

        /// <summary>
        /// A user-drawn area.
        /// </summary>
        public Area(string name, List<Vertex> vertices)
            : base(name)
        {
            mMesh = new MeshSettings();
            SetBoundary(null, vertices);
        }

        /// <summary>
        /// An area with the properties of template through vertices. It keeps template's shape
        /// when template's center is the centroid of vertices (a copy of the shape moved or turned
        /// there); otherwise it is user-drawn.
        /// </summary>
        public Area(string name, List<Vertex> vertices, Area template)
            : base(name)
        {
            Copy(template);
            bool keepsShape = template.mType != AreaType.Polygon && template.mCenter != null && vertices.Count > 2
                && new Polygon3D(vertices).Centroid.IsClose(template.mCenter, cHitTolerance);
            if (!keepsShape)
                mType = AreaType.Polygon;
            SetBoundary(keepsShape ? template.mCenter : null, vertices);
        }

        /// <summary>
        /// A shape about center through its control vertices.
        /// </summary>
        public Area(string name, Vertex center, AreaType type, List<Vertex> vertices)
            : base(name)
        {
            mMesh = new MeshSettings();
            mType = type;
            SetBoundary(type == AreaType.Polygon ? null : center, vertices);
        }

        /// <summary>
        /// A copy of template moved to center and vertices.
        /// </summary>
        public Area(Vertex center, List<Vertex> vertices, Area template)
            : base(template)
        {
            Copy(template);
            SetBoundary(center, vertices);
        }

        private void Copy(Area toCopy)
        {
            mType = toCopy.mType;
            mMesh = new MeshSettings(toCopy.mMesh);
            mIsHole = toCopy.mIsHole;
            mSupport = toCopy.mSupport;
            mSupportSubgrade = toCopy.mSupportSubgrade;
            mTheta = toCopy.mTheta;
            mWidth = toCopy.mWidth;
            mHeight = toCopy.mHeight;
            mRadius = toCopy.mRadius;
            mSideCount = toCopy.mSideCount;
            SetBoundary(toCopy.mCenter, toCopy.mVertices);
        }

        #endregion

        #region Properties

        //--------------------------------------------------------------------------
        // Properties

        public AreaType Type => mType;

        /// <summary>
        /// A shape, rebuilt from its sizes, not a polygon of vertices the user placed.
        /// </summary>
        public bool NotUserVertexPolygon => mType != AreaType.Polygon;

        public MeshSettings Mesh
        {
            get { return mMesh; }
            set
            {
                CheckID();
                mMesh = value;
            }
        }

        public bool IsHole
        {
            get { return mIsHole; }
            set
            {
                CheckID();
                mIsHole = value;
            }
        }

        public AreaSupport Support
        {
            get { return mSupport; }
            set
            {
                CheckID();
                mSupport = value;
            }
        }

        /// <summary>
        /// The modulus of subgrade reaction of a flexible support.
        /// </summary>
        public double SupportSubgrade
        {
            get { return mSupportSubgrade; }
            set
            {
                CheckID();
                mSupportSubgrade = value;
            }
        }

        /// <summary>
        /// The angle of a rectangle's width side, or of the first vertex of a circle or polygon from
        /// the center, in radians.
        /// </summary>
        public double Theta
        {
            get { return mTheta; }
            set
            {
                CheckID();
                mTheta = value;
            }
        }

        public double Width
        {
            get { return mWidth; }
            set
            {
                CheckID();
                mWidth = value;
            }
        }

        public double Height
        {
            get { return mHeight; }
            set
            {
                CheckID();
                mHeight = value;
            }
        }

        /// <summary>
        /// Of a circle, or the distance from center to corner of an equal-sided polygon.
        /// </summary>
        public double Radius
        {
            get { return mRadius; }
            set
            {
                CheckID();
                mRadius = value;
            }
        }

        public int SideCount
        {
            get { return mSideCount; }
            set
            {
                CheckID();
                mSideCount = value;
            }
        }

        public double SideLength
        {
            get { return mSideCount > 0 ? 2.0 * mRadius * Math.Sin(Math.PI / mSideCount) : 0.0; }
            set
            {
                CheckID();
                if (mSideCount > 0)
                    mRadius = value / (2.0 * Math.Sin(Math.PI / mSideCount));
            }
        }

        /// <summary>
        /// The center vertex of a shape; null for a user-drawn area.
        /// </summary>
        public Vertex Center
        {
            get { return mCenter; }
            set
            {
                CheckID();
                SetBoundary(value, mVertices);
            }
        }

        public IReadOnlyList<Vertex> Vertices => mVertices;

        public IPolygon3D OutsideBoundary => mOutline;

        public IPoint3D Centroid => mOutline.Centroid;

        public double NetArea => mOutline.PlanArea();

        public bool UsesVertex(Vertex v) => v != null && (v == mCenter || mVertices.Contains(v));

        bool IArea.UsesVertex(IVertex v) => UsesVertex(v as Vertex);

        /// <summary>
        /// AREA_HIT for a point in (or on) a slab, HOLE_HIT for one in (or on) a hole.
        /// </summary>
        public ETAreaHit HitTest(IPoint3D pt)
        {
            if (mOutline.CornerCount < 3 || !mOutline.Contains(pt, true, cHitTolerance, out _))
                return ETAreaHit.NO_HIT;
            return mIsHole ? ETAreaHit.HOLE_HIT : ETAreaHit.AREA_HIT;
        }

        #endregion

        #region Outline

        //--------------------------------------------------------------------------
        // Outline

        /// <summary>
        /// The control points of the shape from its center and sizes; the vertices of a user-drawn
        /// area.
        /// </summary>
        public IEnumerable<IPoint3D> GetControlPoints()
        {
            if (mType == AreaType.Polygon || mCenter == null)
                return mVertices.Select(v => (IPoint3D)new Point3D(v));
            double c = Math.Cos(mTheta), s = Math.Sin(mTheta);
            switch (mType)
            {
                case AreaType.Rectangle:
                    double w = mWidth / 2, h = mHeight / 2;
                    return new[] { At(c, s, -w, -h), At(c, s, w, -h), At(c, s, w, h), At(c, s, -w, h) };
                case AreaType.Circle:
                    return Enumerable.Range(0, 4).Select(i => At(c, s, mRadius * Math.Cos(i * Math.PI / 2), mRadius * Math.Sin(i * Math.PI / 2))).ToList();
                default:
                    return Enumerable.Range(0, mSideCount).Select(i => At(c, s, mRadius * Math.Cos(2 * Math.PI * i / mSideCount), mRadius * Math.Sin(2 * Math.PI * i / mSideCount))).ToList();
            }
        }

        /// <summary>
        /// The point at u, v in the shape's axes (turned by the angle of cosine c and sine s) from
        /// its center.
        /// </summary>
        private Point3D At(double c, double s, double u, double v) => new Point3D(mCenter.X + u * c - v * s, mCenter.Y + u * s + v * c, 0);

        /// <summary>
        /// Reads the shape's sizes from its vertices and rebuilds the outline; false when the
        /// outline is not a proper polygon.
        /// </summary>
        public bool SetupBoundary()
        {
            if (mCenter != null && mVertices.Count > 1)
            {
                Vertex v0 = mVertices[0], v1 = mVertices[1];
                switch (mType)
                {
                    case AreaType.Rectangle:
                        mWidth = v0.DistanceTo(v1);
                        mHeight = mVertices.Count > 2 ? v1.DistanceTo(mVertices[2]) : 0.0;
                        mTheta = Math.Atan2(v1.Y - v0.Y, v1.X - v0.X);
                        break;
                    case AreaType.Circle:
                    case AreaType.EqualSidedPolygon:
                        mRadius = mCenter.DistanceTo(v0);
                        mSideCount = mType == AreaType.Circle ? 0 : mVertices.Count;
                        mTheta = Math.Atan2(v0.Y - mCenter.Y, v0.X - mCenter.X);
                        break;
                }
            }
            var corners = new List<IPoint3D>();
            if (mType == AreaType.Circle && mCenter != null)
                BoundaryCreator.CreateCircle(mCenter, mRadius, ref corners, cCircleSegments);
            else
                corners.AddRange(mVertices);
            mOutline = new Polygon3D(corners);
            return mOutline.IsWellDefined;
        }

        /// <summary>
        /// After the vertices were turned: the shape's angle follows them.
        /// </summary>
        public void FixupAfterRotation()
        {
            SetupBoundary();
        }

        /// <summary>
        /// Takes vertices as the area's vertices; resetShape makes the area a user-drawn polygon
        /// of them (a shape that got another vertex is no longer that shape).
        /// </summary>
        public void ModifyOutsideBoundary(IEnumerable<Vertex> vertices, bool resetShape)
        {
            CheckID();
            if (resetShape)
                mType = AreaType.Polygon;
            SetBoundary(resetShape ? null : mCenter, vertices);
        }

        /// <summary>
        /// Not for base code: the project gives the area a new outline.
        /// </summary>
        public void PrivateProjectSetBoundary(Vertex center, IEnumerable<Vertex> vertices)
        {
            SetBoundary(center, vertices);
        }

        /// <summary>
        /// A merged outline: the area becomes user-drawn.
        /// </summary>
        void IArea.PrivateProjectModifyBoundary(IReadOnlyList<IVertex> list)
        {
            mType = AreaType.Polygon;
            SetBoundary(null, list.Cast<Vertex>());
        }

        /// <summary>
        /// The area observes its vertices: it goes with a deleted one.
        /// </summary>
        private void SetBoundary(Vertex center, IEnumerable<Vertex> vertices)
        {
            var newVertices = vertices.ToList();
            foreach (var v in mVertices.Append(mCenter).Where(v => v != null))
                v.ChangeEvent -= OnReferenceNotification;
            mCenter = center;
            mVertices = newVertices;
            foreach (var v in mVertices.Append(mCenter).Where(v => v != null).Distinct())
                v.ChangeEvent += OnReferenceNotification;
            SetupBoundary();
        }

        #endregion

        #region Project

        //--------------------------------------------------------------------------
        // Project

        /// <summary>
        /// A moved vertex moves the outline; a deleted one takes the area with it.
        /// </summary>
        protected override void OnReferenceNotification(object sender, DataChangeEventArgs args)
        {
            if (args.Type == DataChangeType.Modified)
                SetupBoundary();
            else
                base.OnReferenceNotification(sender, args);
        }

        public override string IsValid()
        {
            if (mVertices.Count < 3 || !mOutline.IsWellDefined)
                return "Area " + Name + " needs at least three corners that enclose an area.";
            if (mVertices.Distinct().Count() != mVertices.Count)
                return "Area " + Name + " uses a vertex twice.";
            if (mSupport == AreaSupport.Flexible && mSupportSubgrade <= 0)
                return "The subgrade modulus of area " + Name + " must be greater than zero.";
            return mMesh.IsValid();
        }

        public override void PrivateProjectAssignment(IBaseData data)
        {
            base.PrivateProjectAssignment(data);
            Copy((Area)data);
        }

        public override void PrivateProjectDelete()
        {
            base.PrivateProjectDelete();
            SetBoundary(null, Enumerable.Empty<Vertex>());
        }

        private const int cVersion = 20170622;

        public override void Write(BinaryWriter stream)
        {
            stream.Write(cVersion);
            base.Write(stream);
            stream.Write((short)mType);
            stream.Write(mIsHole);
            stream.Write((short)mSupport);
            stream.Write(mSupportSubgrade);
            stream.Write(mTheta);
            stream.Write(mWidth);
            stream.Write(mHeight);
            stream.Write(mRadius);
            stream.Write(mSideCount);
            stream.Write(mCenter?.ID ?? 0);
            stream.Write(mVertices.Count);
            foreach (var v in mVertices)
                stream.Write(v.ID);
            mMesh.Write(stream);
            stream.Write(cVersion);
        }

        public override void Read(BinaryReader stream, IReadReference project)
        {
            int version = stream.CheckVersion(nameof(Area), cVersion);
            base.Read(stream, project);
            mType = (AreaType)stream.ReadInt16();
            mIsHole = stream.ReadBoolean();
            mSupport = (AreaSupport)stream.ReadInt16();
            mSupportSubgrade = stream.ReadDouble();
            mTheta = stream.ReadDouble();
            mWidth = stream.ReadDouble();
            mHeight = stream.ReadDouble();
            mRadius = stream.ReadDouble();
            mSideCount = stream.ReadInt32();
            int centerID = stream.ReadInt32();
            var vertices = Enumerable.Range(0, stream.ReadInt32()).Select(i => project.FindObjectByID<Vertex>(stream.ReadInt32())).ToList();
            mMesh = new MeshSettings();
            mMesh.Read(stream, project);
            SetBoundary(centerID == 0 ? null : project.FindObjectByID<Vertex>(centerID), vertices);
            stream.DoubleCheckVersion(version);
        }

        #endregion
    }
}
