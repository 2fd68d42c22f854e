using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Mesher;
using IXRARIX.Data;
using IXRARIX.FEA.LoadGeneration;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Data.Structure.Model;

namespace IXRARIX.VisualPlate.Data.Loads
{
    /// <summary>
    /// A pressure along Z on a region of the slab: all of it, one area of the model, or a shape of
    /// its own (circle, rectangle, ring or tube around Center). The pressure is uniform, or varies
    /// linearly in X or Y from StartPressure at Start to EndPressure at End; on top of it a
    /// linearly varying pressure of no net force gives the overturning moments Mx and My. The
    /// model places the load (Model.AreaLoadGeometryGenerator: the region clipped to the slab),
    /// and the whole pressure field is a plane over the placed regions (PressurePlane).
    /// </summary>
    public class AreaLoad : Load, IAreaLoad
    {
        public enum AreaLoadType
        {
            AllBoundariesLoad,
            AreaSpecificLoad,
            Circle,
            Rectangle,
            Ring,
            Tube,
            /// <summary>A load assigned to an area of the model, which it follows.</summary>
            DubAssignment
        }

        public enum PressureType
        {
            Uniform,
            LinearX,
            LinearY
        }

        private const int cVersion = 20240601;
        private const int cCircleSides = 32;

        private static readonly IReadOnlyDictionary<AreaLoadType, string> sTypeNames = new Dictionary<AreaLoadType, string>
        {
            { AreaLoadType.AllBoundariesLoad, "All Boundaries" },
            { AreaLoadType.AreaSpecificLoad, "Single Boundary" },
            { AreaLoadType.Circle, "Circular Load" },
            { AreaLoadType.Rectangle, "Rectangular Load" },
            { AreaLoadType.Ring, "Ring Load" },
            { AreaLoadType.Tube, "Tube Load" },
            { AreaLoadType.DubAssignment, "Boundary" },
        };

        private AreaLoadType mType;
        private Area mArea;
        private PressureType mPressureType;
        private double mStartPressure, mEndPressure, mMx, mMy;
        private Point3D mCenter = new Point3D();
        private double mRadius, mWidth, mHeight, mThickness;

        public AreaLoad()
            : base("Area Load")
        {
        }

        /// <summary>
        /// A load on all boundaries, or on a shape of its own.
        /// </summary>
        public AreaLoad(AreaLoadType type)
            : base("Area Load")
        {
            mType = type;
        }

        /// <summary>
        /// A load assigned to area.
        /// </summary>
        public AreaLoad(Area area)
            : base(area.Name)
        {
            mType = AreaLoadType.DubAssignment;
            mArea = area;
        }

        public AreaLoad(AreaLoad toCopy)
            : base(toCopy)
        {
            Assign(toCopy);
        }

        //--------------------------------------------------------------------------
        // Definition

        public AreaLoadType Type
        {
            get { return mType; }
            set { CheckID(); mType = value; }
        }

        public IReadOnlyDictionary<AreaLoadType, string> AreaLoadTypeName => sTypeNames;

        /// <summary>
        /// The area of a load on one boundary, null for the others.
        /// </summary>
        public Area Area => mArea;

        protected override BaseData LoadedObject => mArea;

        public PressureType PressureLoadType
        {
            get { return mPressureType; }
            set { CheckID(); mPressureType = value; }
        }

        /// <summary>
        /// The pressure (negative down) of a uniform load, or at Start of a linear one.
        /// </summary>
        public double StartPressure
        {
            get { return mStartPressure; }
            set { CheckID(); mStartPressure = value; }
        }

        public double EndPressure
        {
            get { return mEndPressure; }
            set { CheckID(); mEndPressure = value; }
        }

        /// <summary>
        /// The overturning moment about the global X axis that comes with the pressure.
        /// </summary>
        public double Mx
        {
            get { return mMx; }
            set { CheckID(); mMx = value; }
        }

        public double My
        {
            get { return mMy; }
            set { CheckID(); mMy = value; }
        }

        /// <summary>
        /// The center of a shape; for a load on boundaries, the centroid of its region (null when
        /// it has none).
        /// </summary>
        public Point3D Center
        {
            get
            {
                if (IsShape)
                    return mCenter;
                var s = Integrals(Outline);
                return s[0] > 0.0 ? new Point3D(s[1] / s[0], s[2] / s[0]) : null;
            }
            set { CheckID(); mCenter = new Point3D(value); }
        }

        public double Radius
        {
            get { return mRadius; }
            set { CheckID(); mRadius = value; }
        }

        public double Width
        {
            get { return mWidth; }
            set { CheckID(); mWidth = value; }
        }

        public double Height
        {
            get { return mHeight; }
            set { CheckID(); mHeight = value; }
        }

        /// <summary>
        /// The wall thickness of a ring or a tube.
        /// </summary>
        public double Thickness
        {
            get { return mThickness; }
            set { CheckID(); mThickness = value; }
        }

        /// <summary>
        /// The load's pieces on the plates of the mesh, as the area-load step made them; none
        /// until it runs. Not kept in the project file, nor by a copy.
        /// </summary>
        public IEnumerable<AreaPlateLoad> GeneratePlateLoads { get; set; } = Enumerable.Empty<AreaPlateLoad>();

        private bool IsShape => mType == AreaLoadType.Circle || mType == AreaLoadType.Rectangle || mType == AreaLoadType.Ring || mType == AreaLoadType.Tube;

        //--------------------------------------------------------------------------
        // Geometry

        /// <summary>
        /// The load's own region, with its hole for a ring or a tube: the area's outline for a load
        /// on one boundary; null for a load on all boundaries.
        /// </summary>
        public MeshArea FullArea
        {
            get
            {
                switch (mType)
                {
                    case AreaLoadType.Rectangle:
                    case AreaLoadType.Tube:
                        return Region(Box(mWidth, mHeight), mType == AreaLoadType.Tube ? Box(mWidth - 2.0 * mThickness, mHeight - 2.0 * mThickness) : null);
                    case AreaLoadType.Circle:
                    case AreaLoadType.Ring:
                        return Region(Round(mRadius), mType == AreaLoadType.Ring ? Round(mRadius - mThickness) : null);
                    case AreaLoadType.AreaSpecificLoad:
                    case AreaLoadType.DubAssignment:
                        return mArea == null ? null : new MeshArea(mArea.OutsideBoundary);
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The regions the load covers on the slab, as the model of its service case places it;
        /// its own region while it is in no project.
        /// </summary>
        public IEnumerable<IMeshArea> Regions
        {
            get
            {
                var manager = (Parent as ServiceCase)?.Manager;
                if (manager != null)
                    return manager.Place(this) ?? Enumerable.Empty<IMeshArea>();
                var full = FullArea;
                return full == null ? Enumerable.Empty<IMeshArea>() : new IMeshArea[] { full };
            }
        }

        /// <summary>
        /// The net area the load covers on the slab.
        /// </summary>
        public double LoadArea => Integrals(Regions)[0];

        /// <summary>
        /// Where a linear pressure starts along its direction (X for LinearX, Y otherwise): the
        /// lowest coordinate of the load's region.
        /// </summary>
        public double Start => Bounds(true);

        public double End => Bounds(false);

        private IEnumerable<IMeshArea> Outline
        {
            get
            {
                var full = FullArea;
                return full != null ? new IMeshArea[] { full } : Regions;
            }
        }

        private double Bounds(bool start)
        {
            var coordinates = Outline.SelectMany(r => r.Boundary.CornerPoints).Select(p => mPressureType == PressureType.LinearX ? p.X : p.Y).ToList();
            if (coordinates.Count == 0)
                return 0.0;
            return start ? coordinates.Min() : coordinates.Max();
        }

        private IPolygon3D Box(double width, double height)
        {
            if (width <= 0.0 || height <= 0.0)
                return null;
            double x = mCenter.X, y = mCenter.Y, dx = width / 2.0, dy = height / 2.0;
            return new Polygon3D(new IPoint3D[] { new Point3D(x - dx, y - dy), new Point3D(x + dx, y - dy), new Point3D(x + dx, y + dy), new Point3D(x - dx, y + dy) });
        }

        private IPolygon3D Round(double radius)
        {
            if (radius <= 0.0)
                return null;
            return new Polygon3D(Enumerable.Range(0, cCircleSides).Select(i => (IPoint3D)new Point3D(
                mCenter.X + radius * Math.Cos(2.0 * Math.PI * i / cCircleSides), mCenter.Y + radius * Math.Sin(2.0 * Math.PI * i / cCircleSides))));
        }

        private static MeshArea Region(IPolygon3D outside, IPolygon3D hole)
        {
            if (outside == null)
                return null;
            var region = new MeshArea(outside);
            if (hole != null)
                region.AddTrustWorthyHole(hole);
            return region;
        }

        //--------------------------------------------------------------------------
        // Pressure

        /// <summary>
        /// The pressure over the load's regions: p = p0 + px * x + py * y.
        /// </summary>
        public void PressurePlane(out double p0, out double px, out double py)
        {
            PressurePlane(Integrals(Regions), out p0, out px, out py);
        }

        public double Pressure(IPoint3D pt)
        {
            PressurePlane(out double p0, out double px, out double py);
            return p0 + px * pt.X + py * pt.Y;
        }

        /// <summary>
        /// The total force along Z of the load as placed on the slab.
        /// </summary>
        public double CalculateResultant()
        {
            var s = Integrals(Regions);
            PressurePlane(s, out double p0, out double px, out double py);
            return p0 * s[0] + px * s[1] + py * s[2];
        }

        /// <summary>
        /// s holds the integrals over the regions of 1, x, y, x², y² and xy. The moments take the
        /// pressure q = a (x - xc) + b (y - yc) about the centroid (no net force) for which
        /// Mx = ∫ q (y - yc) dA and My = -∫ q (x - xc) dA.
        /// </summary>
        private void PressurePlane(double[] s, out double p0, out double px, out double py)
        {
            p0 = mStartPressure;
            px = py = 0.0;
            double start = Start, end = End;
            if (mPressureType != PressureType.Uniform && end > start)
            {
                double slope = (mEndPressure - mStartPressure) / (end - start);
                p0 = mStartPressure - slope * start;
                if (mPressureType == PressureType.LinearX)
                    px = slope;
                else
                    py = slope;
            }
            if ((mMx != 0.0 || mMy != 0.0) && s[0] > 0.0)
            {
                double xc = s[1] / s[0], yc = s[2] / s[0];
                double ixx = s[4] - s[0] * yc * yc, iyy = s[3] - s[0] * xc * xc, ixy = s[5] - s[0] * xc * yc;
                double det = ixx * iyy - ixy * ixy;
                if (det > 0.0)
                {
                    double a = (-mMx * ixy - ixx * mMy) / det;
                    double b = (ixy * mMy + iyy * mMx) / det;
                    px += a;
                    py += b;
                    p0 -= a * xc + b * yc;
                }
            }
        }

        /// <summary>
        /// The integrals over the regions (holes taken out) of 1, x, y, x², y² and xy.
        /// </summary>
        private static double[] Integrals(IEnumerable<IMeshArea> regions)
        {
            var s = new double[6];
            foreach (IMeshArea region in regions)
            {
                PolygonIntegrals.Accumulate(s, region.Boundary, 1.0, Powers);
                foreach (IPolygon3D hole in region.Holes)
                    PolygonIntegrals.Accumulate(s, hole, -1.0, Powers);
            }
            return s;
        }

        private static double[] Powers(double x, double y) => new[] { 1.0, x, y, x * x, y * y, x * y };

        //--------------------------------------------------------------------------
        // Project

        public override string IsValid()
        {
            if (mStartPressure == 0.0 && mEndPressure == 0.0 && mMx == 0.0 && mMy == 0.0)
                return "An area load needs a pressure or a moment.";
            switch (mType)
            {
                case AreaLoadType.Circle:
                case AreaLoadType.Ring:
                    if (mRadius <= 0.0)
                        return "Area load radius must be greater than zero.";
                    if (mType == AreaLoadType.Ring && (mThickness <= 0.0 || mThickness >= mRadius))
                        return "Ring load thickness must be greater than zero and less than its radius.";
                    break;
                case AreaLoadType.Rectangle:
                case AreaLoadType.Tube:
                    if (mWidth <= 0.0 || mHeight <= 0.0)
                        return "Area load width and height must be greater than zero.";
                    if (mType == AreaLoadType.Tube && (mThickness <= 0.0 || 2.0 * mThickness >= Math.Min(mWidth, mHeight)))
                        return "Tube load thickness must be greater than zero and less than half its width and height.";
                    break;
                case AreaLoadType.AreaSpecificLoad:
                case AreaLoadType.DubAssignment:
                    if (mArea == null)
                        return "An area load on a boundary needs its area.";
                    break;
            }
            return base.IsValid();
        }

        public override string MissingObject(IReadonlyModel model) =>
            mArea == null || model.Areas.Contains(mArea) ? null : "Area " + mArea.Name + " is not in the project.";

        private void Assign(AreaLoad from)
        {
            mType = from.mType;
            mArea = from.mArea;
            mPressureType = from.mPressureType;
            mStartPressure = from.mStartPressure;
            mEndPressure = from.mEndPressure;
            mMx = from.mMx;
            mMy = from.mMy;
            mCenter = new Point3D(from.mCenter);
            mRadius = from.mRadius;
            mWidth = from.mWidth;
            mHeight = from.mHeight;
            mThickness = from.mThickness;
        }

        public override void PrivateProjectAssignment(IBaseData data)
        {
            base.PrivateProjectAssignment(data);
            if (data is AreaLoad load)
                Assign(load);
        }

        public override void Write(BinaryWriter stream)
        {
            stream.Write(cVersion);
            base.Write(stream);
            stream.Write((int)mType);
            stream.Write(mArea?.ID ?? 0);
            stream.Write((int)mPressureType);
            stream.Write(mStartPressure);
            stream.Write(mEndPressure);
            stream.Write(mMx);
            stream.Write(mMy);
            mCenter.Write(stream);
            stream.Write(mRadius);
            stream.Write(mWidth);
            stream.Write(mHeight);
            stream.Write(mThickness);
            stream.Write(cVersion);
        }

        public override void Read(BinaryReader stream, IReadReference project)
        {
            int version = stream.CheckVersion(nameof(AreaLoad), cVersion);
            base.Read(stream, project);
            mType = (AreaLoadType)stream.ReadInt32();
            int areaID = stream.ReadInt32();
            mArea = areaID == 0 ? null : project.FindObjectByID<Area>(areaID);
            mPressureType = (PressureType)stream.ReadInt32();
            mStartPressure = stream.ReadDouble();
            mEndPressure = stream.ReadDouble();
            mMx = stream.ReadDouble();
            mMy = stream.ReadDouble();
            mCenter.Read(stream);
            mRadius = stream.ReadDouble();
            mWidth = stream.ReadDouble();
            mHeight = stream.ReadDouble();
            mThickness = stream.ReadDouble();
            stream.DoubleCheckVersion(version);
        }
    }
}
