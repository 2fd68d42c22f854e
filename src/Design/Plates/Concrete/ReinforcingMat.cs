/*
 * Holds one mat of bars in two directions that never changes after it is built: the constructor
 * stores both bar sets and the layer order, and every With or To method returns a new mat built
 * from the current fields. Write and the stream constructor share one field sequence: version,
 * x-bars, y-bars, layer flag, version. Equality is by value over both bar sets and the flag, so
 * two separately built mats with equal bars compare equal under Equals and ==.
 */
using System;
using System.IO;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.Design.Members.Concrete;

namespace IXRARIX.Design.Plates.Concrete
{
    /// <summary>
    /// A mat of bars in two directions laid one layer over the other. IsXOnTop tells which layer
    /// is on the local +z side. Immutable: the With and To methods return new mats.
    /// </summary>
    public sealed class ReinforcingMat : IEquatable<ReinforcingMat>
    {
        /// <summary>
        /// #4 bars at 12 in both ways, x-bars on top.
        /// </summary>
        public static ReinforcingMat FoursAtTwelve { get { return sFoursAtTwelve; } }

        public ReinforcingMat(SlabRebarSet xBars, SlabRebarSet yBars, bool isXOnTop)
        {
            Debugging.AssertObject(xBars, "xBars sent to ReinforcingMat");
            Debugging.AssertObject(yBars, "yBars sent to ReinforcingMat");
            mXBars = xBars;
            mYBars = yBars;
            mIsXOnTop = isXOnTop;
        }

        public SlabRebarSet XBars { get { return mXBars; } }
        public SlabRebarSet YBars { get { return mYBars; } }
        public bool IsXOnTop { get { return mIsXOnTop; } }

        public ReinforcingMat WithXOnTop() { return new ReinforcingMat(XBars, YBars, true); }
        public ReinforcingMat WithYOnTop() { return new ReinforcingMat(XBars, YBars, false); }
        public ReinforcingMat WithXBars(SlabRebarSet bars) { return new ReinforcingMat(bars, YBars, IsXOnTop); }
        public ReinforcingMat WithYBars(SlabRebarSet bars) { return new ReinforcingMat(XBars, bars, IsXOnTop); }

        /// <summary>
        /// Only the bar sets are converted, by SlabRebarSet, and the layer order is kept, so a mat
        /// with x on top still has x on top in the other system.
        /// </summary>
        public ReinforcingMat ToMetric() { return new ReinforcingMat(XBars.ToMetric(), YBars.ToMetric(), IsXOnTop); }
        public ReinforcingMat ToImperial() { return new ReinforcingMat(XBars.ToImperial(), YBars.ToImperial(), IsXOnTop); }

        /// <summary>
        /// Both directions at the smallest bar of their system, with the spacings kept.
        /// </summary>
        public ReinforcingMat ToSmallestSize() { return new ReinforcingMat(XBars.ToSmallestSize(), YBars.ToSmallestSize(), IsXOnTop); }

        /// <summary>
        /// Null when the mat is usable, else the message to show.
        /// </summary>
        public string Error()
        {
            // Spacing is the only thing checked, and both directions must pass. Example: x-bars at
            // 12 and y-bars at 0 returns the message.
            if (XBars.Spacing <= 0.0 || YBars.Spacing <= 0.0)
                return "Bar spacing must be greater than zero.";
            return null;
        }

        public void Write(BinaryWriter stream)
        {
            // The version goes before and after the fields. The stream constructor must read them
            // in the same order and hands the leading version to DoubleCheckVersion once the
            // fields are read, so any field added here must also be added there in the same place.
            stream.Write(VERSION);
            XBars.Write(stream);
            YBars.Write(stream);
            stream.Write(IsXOnTop);
            stream.Write(VERSION);
        }
        public ReinforcingMat(BinaryReader stream)
        {
            var version = ReadFile.CheckVersion(stream, nameof(ReinforcingMat), VERSION);
            mXBars = new SlabRebarSet(stream);
            mYBars = new SlabRebarSet(stream);
            mIsXOnTop = stream.ReadBoolean();
            ReadFile.DoubleCheckVersion(stream, version);
        }

        public override bool Equals(object obj) { return Equals(obj as ReinforcingMat); }
        public bool Equals(ReinforcingMat other)
        {
            // Checking for null first makes Equals(null) return false instead of dereferencing
            // other.
            return !ReferenceEquals(other, null) && XBars.Equals(other.XBars) && YBars.Equals(other.YBars) && IsXOnTop == other.IsXOnTop;
        }
        /// <summary>
        /// The hash uses the same three parts that Equals compares, so equal mats hash alike. The
        /// flag adds 1 when x is on top.
        /// </summary>
        public override int GetHashCode() { return XBars.GetHashCode() * 31 + YBars.GetHashCode() * 2 + (IsXOnTop ? 1 : 0); }

        public static bool operator ==(ReinforcingMat a, ReinforcingMat b)
        {
            // ReferenceEquals makes two nulls equal. A null a with a non-null b falls to false,
            // and a non-null a passes to Equals, which rejects a null b.
            return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
        }
        public static bool operator !=(ReinforcingMat a, ReinforcingMat b) { return !(a == b); }

        private const int VERSION = 20160323;

        private readonly SlabRebarSet mXBars;
        private readonly SlabRebarSet mYBars;
        private readonly bool mIsXOnTop;

        /// <summary>
        /// Every caller of FoursAtTwelve gets this one instance, which no member ever changes.
        /// </summary>
        private static readonly ReinforcingMat sFoursAtTwelve = new ReinforcingMat(
            new SlabRebarSet(RebarSize.REBAR_4, 12.0), new SlabRebarSet(RebarSize.REBAR_4, 12.0), true);
    }
}
