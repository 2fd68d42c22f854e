/*
 * Records a request to move one end of a member to a new point: the member, whether the start end
 * moves, and the target, held as the result of ToImmutable.
 */
using IXRARIX.Core.Interfaces;


namespace IXRARIX.VisualPlate.Data.Structure.Model
{
    public class MemberMove
    {
        private readonly Member mMember;
        private readonly bool mIsStart;
        private readonly IPoint3D mTo;

        public Member Member => mMember;
        public bool Start => mIsStart;
        public IPoint3D To => mTo;

        public MemberMove(Member m, bool isStart, IPoint3D to)
        {
            mMember = m;
            mIsStart = isStart;
            mTo = to.ToImmutable();
        }
    }
}
