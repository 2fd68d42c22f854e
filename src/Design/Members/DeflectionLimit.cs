using System.IO;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Design.Members
{
    /// <summary>
    /// The deflection limits of one member axis for each kind of load. With a span-ratio type a
    /// limit is the ratio x of L/x; otherwise it is a deflection (internal length units). A null
    /// limit is not checked. It is immutable: every With method returns a copy.
    /// </summary>
    public sealed class DeflectionLimit
    {
        private const int VERSION = 20180515;

        /// <summary>
        /// Strong axis: L/360 under live load and L/240 under dead plus live load.
        /// </summary>
        public static readonly DeflectionLimit StrongDefault = new DeflectionLimit(DeflectionType.MemberSpanRatio, 360.0, null, 240.0, null);

        /// <summary>
        /// Weak axis: nothing is checked.
        /// </summary>
        public static readonly DeflectionLimit WeakDefault = new DeflectionLimit(DeflectionType.MemberSpanRatio, null, null, null, null);

        private readonly DeflectionType mType;
        private readonly double? mLive;
        private readonly double? mWindOrSnow;
        private readonly double? mDeadPlusLive;
        private readonly double? mOther;

        private DeflectionLimit(DeflectionType type, double? live, double? windOrSnow, double? deadPlusLive, double? other)
        {
            mType = type;
            mLive = live;
            mWindOrSnow = windOrSnow;
            mDeadPlusLive = deadPlusLive;
            mOther = other;
        }

        public DeflectionType Type => mType;
        public double? Live => mLive;
        public double? WindOrSnow => mWindOrSnow;
        public double? DeadPlusLive => mDeadPlusLive;
        public double? Other => mOther;

        /// <summary>
        /// True when the limits are span ratios (L/x) rather than deflections.
        /// </summary>
        public bool IsSpanRatio => mType == DeflectionType.MemberSpanRatio || mType == DeflectionType.TotalSpanRatio;

        public DeflectionLimit WithType(DeflectionType v) => new DeflectionLimit(v, mLive, mWindOrSnow, mDeadPlusLive, mOther);
        public DeflectionLimit WithLive(double? v) => new DeflectionLimit(mType, v, mWindOrSnow, mDeadPlusLive, mOther);
        public DeflectionLimit WithWindOrSnow(double? v) => new DeflectionLimit(mType, mLive, v, mDeadPlusLive, mOther);
        public DeflectionLimit WithDeadPlusLive(double? v) => new DeflectionLimit(mType, mLive, mWindOrSnow, v, mOther);
        public DeflectionLimit WithOther(double? v) => new DeflectionLimit(mType, mLive, mWindOrSnow, mDeadPlusLive, v);

        public void Write(BinaryWriter stream)
        {
            stream.Write(VERSION);
            stream.Write((short)mType);
            ReadFile.WriteNull(mLive, stream);
            ReadFile.WriteNull(mWindOrSnow, stream);
            ReadFile.WriteNull(mDeadPlusLive, stream);
            ReadFile.WriteNull(mOther, stream);
            stream.Write(VERSION);
        }

        public static DeflectionLimit Read(BinaryReader stream)
        {
            int version = ReadFile.CheckVersion(stream, nameof(DeflectionLimit), VERSION);
            var limit = new DeflectionLimit((DeflectionType)stream.ReadInt16(), ReadFile.ReadNullDouble(stream), ReadFile.ReadNullDouble(stream),
                ReadFile.ReadNullDouble(stream), ReadFile.ReadNullDouble(stream));
            ReadFile.DoubleCheckVersion(stream, version);
            return limit;
        }
    }

    /// <summary>
    /// The pending edit of the deflection limits of one axis. Edits add up in Template (null while
    /// nothing changed); the grid rows that use it are declared by UIDesignParameters.
    /// </summary>
    public sealed class UIDeflectionLimit
    {
        private DeflectionLimit mOriginal;
        private DeflectionLimit mTemplate;

        public UIDeflectionLimit(DeflectionLimit limit, bool isWeak)
        {
            ResetTemplate(limit);
        }

        /// <summary>
        /// The limits as edited so far.
        /// </summary>
        public DeflectionLimit Current => mTemplate ?? mOriginal;

        public bool HasChange => mTemplate != null;

        public DeflectionLimit Template => mTemplate;

        public void Edit(DeflectionLimit edited)
        {
            mTemplate = edited;
        }

        public void ResetTemplate(DeflectionLimit limit)
        {
            mOriginal = limit;
            mTemplate = null;
        }
    }
}
