/*
 * Describes a structural point support that restrains one translation (DZ) and two rotations (RX,
 * RY), each as free, fixed or a spring of given stiffness, and turns them into finite-element
 * springs at a node. Each direction holds an immutable Support value, so changing a direction
 * replaces the reference rather than editing a shared object. The setters also record the value in
 * static fields that seed the next support built by the name/node or default constructors. Write
 * and Read use a versioned binary layout, and Read still accepts an older layout that stored the
 * three directions inline.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Core.Engineering;

namespace IXRARIX.VisualPlate.Data.Structure
{
    public class PointSupport : DataPoint, ISupport
    {
        /// <summary>
        /// Shared instances are fine because Support is immutable. Free is also what GetSupport
        /// returns for an unmatched direction.
        /// </summary>
        private static readonly Support Fixed = new Support(PointSupportType.Fixed, 87000);
        private static readonly Support Free = new Support(PointSupportType.Free, 0);

        /// <summary>
        /// Static hook that CreateVisual invokes with this support; while it is null, no visual is
        /// created.
        /// </summary>
        public static Action<PointSupport> GraphicsFactory;

        /// <summary>
        /// Shared by every PointSupport, these hold the last value given to each direction setter
        /// and start as Fixed. For example, after one support's RX is set to a spring, the next
        /// support made with the default constructor starts with that spring for RX.
        /// </summary>
        private static Support mLastFz = Fixed, mLastRx = Fixed, mLastRy = Fixed;

        private Support mFz, mRx, mRy;

        public PointSupport()
        {
            mFz = mLastFz;
            mRx = mLastRx;
            mRy = mLastRy;
        }

        public PointSupport(string name, IPoint3D node)
            : base(name, node)
        {
            mFz = mLastFz;
            mRx = mLastRx;
            mRy = mLastRy;
        }

        public PointSupport(string name, IPoint3D node, PointSupport support)
            : base(name, node, support)
        {
            Copy(support);
        }

        public PointSupport(PointSupport support)
            : base(support)
        {
            Copy(support);
        }

        /// <summary>
        /// Takes the three directions explicitly and, unlike the setters, leaves the static
        /// last-used values unchanged.
        /// </summary>
        public PointSupport(PointSupport support, Support fz, Support rx, Support ry)
            :base(support)
        {
            mFz = fz;
            mRx = rx;
            mRy = ry;
        }

        protected override DataPoint Clone()
        {
            return new PointSupport(this);
        }
 
        public Support DZ 
        {
            get { return mFz; }
            // Storing the value in mLastFz as well makes it the starting DZ for supports created
            // later.
            set 
            { 
                CheckID();
                mFz = value;
                mLastFz = value;
            }
        }

        public Support RX 
        {
            get { return mRx; }
            set
            {
                CheckID();
                mRx = value;
                mLastRx = value;
            }
        }
        public Support RY 
        {
            get { return mRy; }
            set
            {
                CheckID();
                mRy = value;
                mLastRy = value;
            }
        }

        /// <summary>
        /// The degrees of freedom that are not free (a spring restrains too).
        /// </summary>
        public GlobalDOF Fixity
        {
            get
            {
                // Any non-free type, spring included, adds its flag. For example, DZ Fixed, RX
                // spring and RY Free gives DZ | RX.
                return (mFz.Type != PointSupportType.Free ? GlobalDOF.DZ : GlobalDOF.None)
                    | (mRx.Type != PointSupportType.Free ? GlobalDOF.RX : GlobalDOF.None)
                    | (mRy.Type != PointSupportType.Free ? GlobalDOF.RY : GlobalDOF.None);
            }
        }

        GlobalDOF? ISupport.Fixity => Fixity;

        public class Support
        {
            private readonly PointSupportType mType;
            private readonly double mK;

            public PointSupportType Type
            {
                get { return mType; }
            }

            public double K
            {
                // Only SpecifiedK reports the stored stiffness. Free reports 0 and Fixed reports
                // the same constant that the Fixed instance is built with, whatever k it was
                // constructed with.
                get { return Type == PointSupportType.SpecifiedK ? mK : (Type == PointSupportType.Free ? 0 : 87000); }
            }

            public Support(PointSupportType type, double k)
            {
                mType = type;
                mK = k;
            }

            /// <summary>
            /// Keeps the stored k even when the new type ignores it, so switching Fixed back to
            /// SpecifiedK restores the earlier spring value.
            /// </summary>
            public Support With(PointSupportType type)
            {
                return new Support(type, mK);
            }

            public Support With(double k)
            {
                return new Support(Type, k);
            }

            public override string ToString()
            {
                switch (Type)
                {
                    case PointSupportType.Fixed:
                        return "Fixed";
                    case PointSupportType.Free:
                        return "Free";
                    case PointSupportType.SpecifiedK:
                        return "Spring K = " + mK.ToString();
                }
                return null;
            }

            #region IPersist Members

            public void Write(System.IO.BinaryWriter stream)
            {
                // The type is written as a short between a leading and a trailing marker; the
                // constructor that reads a stream expects exactly this order.
                stream.Write(20170828);

                stream.Write((short)Type);
                stream.Write(mK);

                stream.Write(20170828);
            }


            public Support(System.IO.BinaryReader stream)
            {
                int version = ReadFile.CheckVersion(stream, "Support", 20170828);

                mType = (PointSupportType)stream.ReadInt16();
                mK = stream.ReadDouble();
                
                ReadFile.DoubleCheckVersion(stream, version);
            }

            #endregion
        }

        public override void PrivateProjectAssignment(IXRARIX.Data.IBaseData idata)
        {
            PointSupport isupport = idata as PointSupport;
            // Base data is assigned first, then the three directions are copied as references,
            // which is enough because Support cannot change.
            base.PrivateProjectAssignment(isupport);
            Copy(isupport);
        }

        private void Copy(PointSupport toCopy)
        {
            mFz = toCopy.mFz;
            mRx = toCopy.mRx;
            mRy = toCopy.mRy;
        }
       
        #region IPersist Members

        public override void Write(System.IO.BinaryWriter stream)
        {
            stream.Write(20170828);

            base.Write(stream);
            mFz.Write(stream);
            mRx.Write(stream);
            mRy.Write(stream);

            stream.Write(20170828);
        }

        public override void Read(System.IO.BinaryReader stream, IReadReference project)
        {
            int version = ReadFile.CheckVersion(stream, "PointSupport", 20170828);

            Read(stream, project, version);

            // Streams older than the current marker stored each direction as an int type and a
            // double k with no markers of its own. Newer streams hold three self-versioned Support
            // records with a short type.
            if (version < 20170828)
            {
                mFz = new Support((PointSupportType)stream.ReadInt32(), stream.ReadDouble());
                mRx = new Support((PointSupportType)stream.ReadInt32(), stream.ReadDouble());
                mRy = new Support((PointSupportType)stream.ReadInt32(), stream.ReadDouble());
            }
            else
            {
                mFz = new Support(stream);
                mRx = new Support(stream);
                mRy = new Support(stream);
            }

            ReadFile.DoubleCheckVersion(stream, version);
        }
     
        #endregion

        public Support GetSupport(GlobalDOF dof)
        {
            switch (dof)
            {
                // Matches single flags only, so None or a combination of flags falls through to
                // the shared Free value.
                case GlobalDOF.DZ:      return DZ;
                case GlobalDOF.RX:      return RX;
                case GlobalDOF.RY:      return RY;
            }
            return Free;
        }

        protected override void CreateVisual()
        {
            if (GraphicsFactory != null)
                GraphicsFactory(this);
        }

        public const string AxialName   = "FzAxialName";
        public const string MomentXName = "RxMomentXName";
        public const string MomentYName = "RyMomentYName";
        internal IEnumerable<IXRARIX.FEA.Model.Spring> ToFEA(IXRARIX.FEA.Model.Node feaNode)
        {
            // Produces up to three springs, one per direction, and drops the free ones. DZ acts
            // along minus global Z, while RX and RY rotate about global X and Y.
            return new[] 
                { 
                    BuildSpring(AxialName, feaNode, ImmutableVector.MinusGlobalZ, DOFType.Translation, DZ),
                    BuildSpring(MomentXName, feaNode, ImmutableVector.GlobalX, DOFType.Rotation, RX),
                    BuildSpring(MomentYName, feaNode, ImmutableVector.GlobalY, DOFType.Rotation, RY)
                }.Enumerate().Where(s => s != null);
        }

        private IXRARIX.FEA.Model.Spring BuildSpring(string dirName, IXRARIX.FEA.Model.Node feaNode, IVector3D dir, DOFType type, Support support)
        {
            if (support.Type == PointSupportType.Free)
            { return null; }

            // The spring name is the point name plus the direction constant, e.g. a point named
            // "S1" gives "S1FzAxialName".
            var name = Name + dirName;
            if (support.Type == PointSupportType.SpecifiedK)
            { return IXRARIX.FEA.Model.Spring.Build(name, feaNode, dir, type, OneWayAction.Normal, support.K); }
            // Fixed reaches this line and becomes an infinite spring, so its reported K is not
            // used by the analysis model.
            return IXRARIX.FEA.Model.Spring.BuildInfinite(name, feaNode, dir, type, OneWayAction.Normal);
        }
    }
}
