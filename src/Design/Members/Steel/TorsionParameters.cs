/*
 * Holds three torsion settings in an immutable object: whether the advanced torsion check runs,
 * and the warping restraint at each end. Its With methods copy it with one value replaced. Write
 * and Read store the flag and the two end conditions, as shorts, between two copies of a version
 * stamp.
 */
using System.IO;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Design.Members.Steel
{
    /// <summary>
    /// Whether warping stresses from torsion are checked, and the warping restraint at each end of
    /// the member. It is immutable: every With method returns a copy.
    /// </summary>
    public sealed class TorsionParameters
    {
        private const int VERSION = 20180515;

        /// <summary>
        /// No advanced check and both ends pinned; SteelParameters.Builder starts from this value.
        /// </summary>
        public static readonly TorsionParameters Default = new TorsionParameters(false, TorsionBC.Pinned, TorsionBC.Pinned);

        private readonly bool mPerformAdvancedTorsion;
        private readonly TorsionBC mStartBC;
        private readonly TorsionBC mEndBC;

        private TorsionParameters(bool performAdvancedTorsion, TorsionBC startBC, TorsionBC endBC)
        {
            mPerformAdvancedTorsion = performAdvancedTorsion;
            mStartBC = startBC;
            mEndBC = endBC;
        }

        public bool PerformAdvancedTorsion => mPerformAdvancedTorsion;
        public TorsionBC StartBC => mStartBC;
        public TorsionBC EndBC => mEndBC;

        public TorsionParameters WithAdvancedTorsionCheck(bool v) => new TorsionParameters(v, mStartBC, mEndBC);
        public TorsionParameters WithStartBC(TorsionBC v) => new TorsionParameters(mPerformAdvancedTorsion, v, mEndBC);
        public TorsionParameters WithEndBC(TorsionBC v) => new TorsionParameters(mPerformAdvancedTorsion, mStartBC, v);

        public void Write(BinaryWriter stream)
        {
            stream.Write(VERSION);
            stream.Write(mPerformAdvancedTorsion);
            stream.Write((short)mStartBC);
            stream.Write((short)mEndBC);
            stream.Write(VERSION);
        }

        public static TorsionParameters Read(BinaryReader stream)
        {
            int version = ReadFile.CheckVersion(stream, nameof(TorsionParameters), VERSION);
            // C# evaluates arguments left to right, so the flag, the start condition and the end
            // condition are read in the order Write stored them.
            var torsion = new TorsionParameters(stream.ReadBoolean(), (TorsionBC)stream.ReadInt16(), (TorsionBC)stream.ReadInt16());
            ReadFile.DoubleCheckVersion(stream, version);
            return torsion;
        }
    }
}
