using IXRARIX.Design.Results;

namespace IXRARIX.Design.Members.Results
{
    /// <summary>
    /// The result of one check of a member: which limit state, where, and its unity.
    /// </summary>
    public class CheckResult
    {
        private readonly CheckType mType;
        private readonly CheckPoint mPoint;
        private readonly CheckUnity mUnity;

        public CheckResult(CheckType type, CheckPoint point, CheckUnity unity)
        {
            mType = type;
            mPoint = point;
            mUnity = unity;
        }

        public CheckType Type => mType;
        public CheckPoint Point => mPoint;
        public CheckUnity Unity => mUnity;
    }

    /// <summary>
    /// The location along a member and the result case a check was made at. Only named by the
    /// results so far: no design process in the tree produces one yet.
    /// </summary>
    public class CheckPoint
    {
    }

    /// <summary>
    /// The combined checks of one member, returned by IDesignProcess.CalculateUnity. Only named so
    /// far: no design process in the tree produces one yet.
    /// </summary>
    public class MemberCheck
    {
    }
}
