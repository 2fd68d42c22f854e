/*
 * Base for a named two-dimensional point in the structure model, stored as a Point3D whose Z is
 * always reported as 0, with an optional mesh refinement that gives a circular outline around the
 * point. Setters call CheckID before changing state, the copy paths share the refinement object
 * rather than copying it, and Write and the protected Read keep a versioned binary layout framed
 * by a marker at both ends.
 */
using System.Collections.Generic;
using System.IO;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.Data;
using IXRARIX.Data.TwoD;

namespace IXRARIX.VisualPlate.Data.Structure
{
    public abstract class DataPoint : StructureObject, IMutablePoint2D, IPoint3D, IRefine
    {
        private Point3D mLocation;

        private MeshRefinement mRefineMesh;

        public double X
        {
            get => mLocation.X;
            set
            {
                CheckID();
                mLocation.X = value;
            }
        }

        public double Y
        {
            get => mLocation.Y;
            set
            {
                CheckID();
                mLocation.Y = value;
            }
        }

        double IPoint3D.Z => 0.0;

        public MeshRefinement Refinement
        {
            get => mRefineMesh;
            set
            {
                CheckID();
                mRefineMesh = value;
            }
        }

        IMutablePoint2D IMutablePoint2D.Clone()
        {
            return Clone();
        }

        protected abstract DataPoint Clone();

        protected DataPoint()
            : base("point")
        {
            mLocation = new Point3D();
        }

        protected DataPoint(string name, IPoint3D node)
            : base(name)
        {
            Debugging.AssertObject(node, "node sent to DataPoint");
            mLocation = new Point3D(node);
            mRefineMesh = null;
        }

        public DataPoint(string name, IPoint3D node, DataPoint point)
            : base(name)
        {
            Debugging.AssertObject(node, "node sent to DataPoint");
            mLocation = new Point3D(node);
            mRefineMesh = point.mRefineMesh;
        }

        public DataPoint(DataPoint point)
            : base(point)
        {
            mLocation = new Point3D(point.mLocation);
            mRefineMesh = point.mRefineMesh;
        }

        Polygon3D IRefine.OutlineWithOffset(double dOffset)
        {
            List<IPoint3D> points = new List<IPoint3D>();
            // A 25-point circle of radius 2.0 plus the offset, centred on the point's X and Y; for
            // example an offset of 0.5 gives radius 2.5.
            BoundaryCreator.CreateCircle(new Point3D(X, Y), 2.0 + dOffset, ref points, 25);
            return new Polygon3D(points);
        }

        public override string IsValid()
        {
            // Null, meaning no message, when there is no refinement; otherwise the refinement's
            // own result.
            return mRefineMesh?.IsValid();
        }

        public override void PrivateProjectAssignment(IBaseData idata)
        {
            // Cast with as, so idata must be a DataPoint for the copy to succeed.
            DataPoint dataPoint = idata as DataPoint;
            base.PrivateProjectAssignment(dataPoint);
            mLocation = new Point3D(dataPoint.mLocation);
            mRefineMesh = dataPoint.mRefineMesh;
        }

        public override void Write(BinaryWriter stream)
        {
            stream.Write(20220316);
            base.Write(stream);
            mLocation.Write(stream);
            // WriteNull pairs with the ReadNull call in Read so that an absent refinement can be
            // told apart from a present one.
            ReadFile.WriteNull(mRefineMesh, delegate
            {
                mRefineMesh?.Write(stream);
            }, stream);
            stream.Write(20220316);
        }

        protected void Read(BinaryReader stream, IReadReference project, int derivedVersion)
        {
            int check = -1;
            // Layouts before 20170823 begin with an Int32 that is read and discarded, and carry no
            // refinement.
            if (derivedVersion < 20170823)
            {
                stream.ReadInt32();
                base.Read(stream, project);
                mLocation = new Point3D();
                mLocation.Read(stream);
                mRefineMesh = null;
            }
            else
            {
                // Exactly 20170823 has no leading marker, so check stays -1 and neither the
                // refinement nor the trailing DoubleCheckVersion is read.
                if (derivedVersion >= 20170824)
                {
                    check = stream.CheckVersion("DataPoint", 20220316);
                }
                base.Read(stream, project);
                mLocation = new Point3D();
                mLocation.Read(stream);
                // Refinement data is read only when the marker returned by CheckVersion is at
                // least 20220316, the value Write emits; older markers leave it null.
                mRefineMesh = ((check >= 20220316) ? ReadFile.ReadNull(() => new MeshRefinement(stream), stream) : null);
            }
            if (check > -1)
            {
                stream.DoubleCheckVersion(check);
            }
        }
    }
}
