using System.Collections;
using System.Collections.Generic;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.VisualPlate.Data.Structure
{
    /// <summary>
    /// A member as a support and as its two end points.
    /// </summary>
    public partial class Member : ISupport, IEnumerable<IPoint3D>
    {
        /// <summary>
        /// A template of the kind source, with no section or material yet: a member built from it
        /// gets the defaults of its kind.
        /// </summary>
        public Member(MemberSource source)
            : base("member")
        {
            mSource = source;
        }

        /// <summary>
        /// The point at ratio of the way from Node1 to Node2.
        /// </summary>
        public Point3D PointAtRatio(double ratio) => ILine3DExtensions.PointAtRatio(this, ratio);

        public IEnumerable<Node> Nodes()
        {
            yield return Node1;
            yield return Node2;
        }

        /// <summary>
        /// What a wall restrains: a fixed one the vertical movement and the rotations, a pinned
        /// one the vertical movement; a free wall and a beam nothing.
        /// </summary>
        public GlobalDOF? Fixity
        {
            get
            {
                if (mSource != MemberSource.LineSupport || mLineSupportType == LineSupportType.Free)
                    return null;
                return mLineSupportType == LineSupportType.Fixed ? GlobalDOF.DZ | GlobalDOF.RX | GlobalDOF.RY : GlobalDOF.DZ;
            }
        }

        public IEnumerator<IPoint3D> GetEnumerator()
        {
            yield return StartPoint;
            yield return EndPoint;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
