/*
 * Keeps each dimension's bounds apart from its on/off switch, so turning a switch off hides the
 * bounds through the getters without discarding them. Each With method copies every field and
 * changes one, leaving the receiver as it was. Write stores the switches and the raw bounds
 * (hidden ones too) between two VERSION values, and Read restores them in the same order.
 */
using System.IO;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Design.Members
{
    /// <summary>
    /// The depth and width limits of a design search. Each dimension has an on/off switch and an
    /// optional minimum and maximum; a bound reads as null while its switch is off, and comes back
    /// when the switch is turned on again. It is immutable: every With method returns a copy.
    /// </summary>
    public sealed class SizeConstraint
    {
        private const int VERSION = 20180515;

        public static readonly SizeConstraint Default = new SizeConstraint(false, null, null, false, null, null);

        /// <summary>
        /// The switch fields; the bound fields next to them keep their values whichever way the
        /// switch is set.
        /// </summary>
        private readonly bool mHasDepth;
        private readonly double? mMinDepth;
        private readonly double? mMaxDepth;
        private readonly bool mHasWidth;
        private readonly double? mMinWidth;
        private readonly double? mMaxWidth;

        private SizeConstraint(bool hasDepth, double? minDepth, double? maxDepth, bool hasWidth, double? minWidth, double? maxWidth)
        {
            mHasDepth = hasDepth;
            mMinDepth = minDepth;
            mMaxDepth = maxDepth;
            mHasWidth = hasWidth;
            mMinWidth = minWidth;
            mMaxWidth = maxWidth;
        }

        public bool HasDepthConstraint => mHasDepth;
        public bool HasWidthConstraint => mHasWidth;
        /// <summary>
        /// The getters mask the stored value: with depth off and a stored minimum of 10,
        /// MinimumDepth is null; after WithConstrainedDepth it is 10 again.
        /// </summary>
        public double? MinimumDepth => mHasDepth ? mMinDepth : null;
        public double? MaximumDepth => mHasDepth ? mMaxDepth : null;
        public double? MinimumWidth => mHasWidth ? mMinWidth : null;
        public double? MaximumWidth => mHasWidth ? mMaxWidth : null;

        /// <summary>
        /// Only the switch changes; the stored bounds come along untouched, which is what lets them
        /// reappear.
        /// </summary>
        public SizeConstraint WithConstrainedDepth() => new SizeConstraint(true, mMinDepth, mMaxDepth, mHasWidth, mMinWidth, mMaxWidth);
        public SizeConstraint WithUnConstrainedDepth() => new SizeConstraint(false, mMinDepth, mMaxDepth, mHasWidth, mMinWidth, mMaxWidth);
        /// <summary>
        /// Setting a bound does not turn the switch on, so a bound set while the switch is off
        /// stays hidden until WithConstrainedDepth. The value is stored as given, without being
        /// compared to the maximum.
        /// </summary>
        public SizeConstraint WithMinimumDepth(double v) => new SizeConstraint(mHasDepth, v, mMaxDepth, mHasWidth, mMinWidth, mMaxWidth);
        public SizeConstraint WithMaximumDepth(double v) => new SizeConstraint(mHasDepth, mMinDepth, v, mHasWidth, mMinWidth, mMaxWidth);
        public SizeConstraint WithConstrainedWidth() => new SizeConstraint(mHasDepth, mMinDepth, mMaxDepth, true, mMinWidth, mMaxWidth);
        public SizeConstraint WithUnConstrainedWidth() => new SizeConstraint(mHasDepth, mMinDepth, mMaxDepth, false, mMinWidth, mMaxWidth);
        public SizeConstraint WithMinimumWidth(double v) => new SizeConstraint(mHasDepth, mMinDepth, mMaxDepth, mHasWidth, v, mMaxWidth);
        public SizeConstraint WithMaximumWidth(double v) => new SizeConstraint(mHasDepth, mMinDepth, mMaxDepth, mHasWidth, mMinWidth, v);

        public void Write(BinaryWriter stream)
        {
            stream.Write(VERSION);
            stream.Write(mHasDepth);
            // Writes the raw fields, not the masked getters, so bounds hidden by an off switch
            // survive a save and load.
            ReadFile.WriteNull(mMinDepth, stream);
            ReadFile.WriteNull(mMaxDepth, stream);
            stream.Write(mHasWidth);
            ReadFile.WriteNull(mMinWidth, stream);
            ReadFile.WriteNull(mMaxWidth, stream);
            stream.Write(VERSION);
        }

        public static SizeConstraint Read(BinaryReader stream)
        {
            int version = ReadFile.CheckVersion(stream, nameof(SizeConstraint), VERSION);
            // C# evaluates arguments left to right, so these reads follow the order Write used:
            // depth flag, minimum, maximum, then the same three for width.
            var constraint = new SizeConstraint(stream.ReadBoolean(), ReadFile.ReadNullDouble(stream), ReadFile.ReadNullDouble(stream),
                stream.ReadBoolean(), ReadFile.ReadNullDouble(stream), ReadFile.ReadNullDouble(stream));
            ReadFile.DoubleCheckVersion(stream, version);
            return constraint;
        }
    }
}
