/*
 * Holds the effective length factor K and the sway flag of one buckling axis as an immutable value
 * saved in a versioned binary record. UIKParameters puts that value in a property grid: it keeps
 * the value it was given, and each edit builds a new copy in a template, so HasChange and Template
 * show what to apply. Calling ResetTemplate with the saved value drops the pending edits.
 */
using System.ComponentModel;
using System.IO;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;

namespace IXRARIX.Design.Members.KFactors
{
    /// <summary>
    /// The effective length factor K of one buckling axis and whether the member is part of a
    /// sway frame for that axis. It is immutable: every With method returns a copy.
    /// </summary>
    public sealed class KParameters
    {
        /// <summary>
        /// Written before and after the fields; Read checks the leading copy against this value and
        /// the trailing copy against what was read.
        /// </summary>
        private const int VERSION = 20180515;

        /// <summary>
        /// K of 1.0 and not part of a sway frame.
        /// </summary>
        public static readonly KParameters Default = new KParameters(1.0, false);

        private readonly double mK;
        private readonly bool mIsSway;

        private KParameters(double k, bool isSway)
        {
            mK = k;
            mIsSway = isSway;
        }

        public double K => mK;
        public bool IsSway => mIsSway;

        public KParameters WithK(double v) => new KParameters(v, mIsSway);
        public KParameters WithSway(bool v) => new KParameters(mK, v);

        public void Write(BinaryWriter stream)
        {
            stream.Write(VERSION);
            stream.Write(mK);
            stream.Write(mIsSway);
            stream.Write(VERSION);
        }

        public static KParameters Read(BinaryReader stream)
        {
            int version = ReadFile.CheckVersion(stream, nameof(KParameters), VERSION);
            // C# evaluates arguments left to right, so the double is read before the boolean, in
            // the order Write put them.
            var k = new KParameters(stream.ReadDouble(), stream.ReadBoolean());
            ReadFile.DoubleCheckVersion(stream, version);
            return k;
        }
    }

    /// <summary>
    /// Grid rows for the K factor of one axis (Kz for the strong axis, Ky for the weak one). Edits
    /// add up in Template, which stays null while nothing changed.
    /// </summary>
    public class UIKParameters : UIObject
    {
        private readonly bool mIsWeak;
        private KParameters mOriginal;
        private KParameters mTemplate;

        public UIKParameters(KParameters k, bool isWeak)
        {
            mIsWeak = isWeak;
            ResetTemplate(k);
        }

        /// <summary>
        /// The template once anything is edited, else the value given to ResetTemplate.
        /// </summary>
        private KParameters Current => mTemplate ?? mOriginal;

        [Browsable(false)]
        public bool HasChange => mTemplate != null;

        [Browsable(false)]
        public KParameters Template => mTemplate;

        public void ResetTemplate(KParameters k)
        {
            mOriginal = k;
            mTemplate = null;
        }

        [Description("The effective length factor for flexural buckling about this axis.")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double K
        {
            get { return Current.K; }
            set
            {
                // An equal value leaves Template null, so HasChange stays false. A new value
                // copies Current, which keeps an earlier sway edit: setting IsSway true and then K
                // to 1.2 gives a template with K 1.2 and sway true.
                if (!DoubleUtility.Equals(K, value))
                    mTemplate = Current.WithK(value);
            }
        }

        [Description("Is the member part of a frame that sways about this axis?")]
        [BooleanText("Yes", "No")]
        public bool IsSway
        {
            get { return Current.IsSway; }
            set
            {
                if (IsSway != value)
                    mTemplate = Current.WithSway(value);
            }
        }

        public override string DisplayName(string propertyName)
        {
            // The weak axis is y and the strong axis is z, so K shows as "Ky" or "Kz".
            string axis = mIsWeak ? "y" : "z";
            switch (propertyName)
            {
                case nameof(K): return "K" + axis;
                case nameof(IsSway): return "Sway (" + axis + ")?";
                default: return base.DisplayName(propertyName);
            }
        }

        public override string Category(string propertyName)
        {
            // Every property of this grid is listed under "Axial".
            return "Axial";
        }
    }
}
