/*
 * Each deflection property reads the Current limit of one axis editor, found by property name. On
 * set, it hands that editor a new limit built from the current one, and skips the call when the
 * value is unchanged. The editors are UIDeflectionLimit objects that GetRawValue returns for the
 * names StrongLimit and WeakLimit, so a subclass must declare properties of those names. The grid
 * shows the eight limit values in units that follow the deflection type of their axis, and hides
 * the two editor properties themselves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;

namespace IXRARIX.Design.Members
{
    /// <summary>
    /// The grid view of the design parameters of a member group, whatever the material. The caller
    /// reads Template (null while nothing changed), applies it, and hands the result back through
    /// ClearTemplate. This base also shows the deflection limits of both axes: the rows below edit
    /// the StrongLimit and WeakLimit editors that UIDesignParameters&lt;T&gt; creates from its
    /// original, and its Template folds their edits in.
    /// </summary>
    public abstract class UIDesignParameters : UIObject
    {
        private const string STRONG = "Deflections - Strong (dy)";
        private const string WEAK = "Deflections - Weak (dz)";
        /// <summary>
        /// The \r\n breaks the description into two lines.
        /// </summary>
        private const string TYPE_TEXT = "How deflections are limited: as a ratio of the span (L/x) or as a deflection,\r\nmeasured along the member between its ends (Member) or including the movement of its ends (Total).";
        /// <summary>
        /// Starts with a space because it is appended to a load name, giving for example "The live
        /// load deflection limit: x of L/x ...".
        /// </summary>
        private const string LIMIT_TEXT = " deflection limit: x of L/x for a span ratio, else the largest deflection.\r\nLeave it blank to skip the check.";

        /// <summary>
        /// The eight numeric limit rows, named with nameof so they follow renames; the two
        /// deflection type rows are left out, so UnitsAttribute passes them to the base class.
        /// </summary>
        private static readonly HashSet<string> mLimitNames = new HashSet<string>
        {
            nameof(LiveDeflectionLimitStrong), nameof(WindOrSnowDeflectionLimitStrong), nameof(DeadPlusLiveDeflectionLimitStrong), nameof(OtherDeflectionLimitStrong),
            nameof(LiveDeflectionLimitWeak), nameof(WindOrSnowDeflectionLimitWeak), nameof(DeadPlusLiveDeflectionLimitWeak), nameof(OtherDeflectionLimitWeak)
        };

        public abstract ParametersBuilder Original { get; }

        public abstract ParametersBuilder Template { get; }

        public abstract void ClearTemplate(ParametersBuilder original);

        /// <summary>
        /// The deflection editor of an axis, declared by UIDesignParameters&lt;T&gt;.
        /// </summary>
        private UIDeflectionLimit Limit(bool isWeak)
        {
            // The names are plain strings, so they must match the properties declared in
            // UIDesignParameters<T>; whatever GetRawValue returns is cast to UIDeflectionLimit.
            return (UIDeflectionLimit)GetRawValue(isWeak ? "WeakLimit" : "StrongLimit");
        }

        private void Edit(bool isWeak, Func<DeflectionLimit, DeflectionLimit> edit)
        {
            UIDeflectionLimit editor = Limit(isWeak);
            // The callback maps the editor's current limit to a new one, and only that result is
            // passed to Edit.
            editor.Edit(edit(editor.Current));
        }

        //------------------------------------------------------------------------------------------

        [Category(STRONG), DisplayName("Deflection Type"), Description(TYPE_TEXT)]
        public DeflectionType StrongDeflectionType
        {
            get { return Limit(false).Current.Type; }
            // The comparison keeps a set to the same type from calling Edit.
            set { if (StrongDeflectionType != value) Edit(false, d => d.WithType(value)); }
        }

        [Category(STRONG), DisplayName("  Live"), Description("The live load" + LIMIT_TEXT)]
        public double? LiveDeflectionLimitStrong
        {
            get { return Limit(false).Current.Live; }
            // DoubleUtility.Equals compares the nullable values, so writing back the shown value
            // does not reach Edit; the other limit setters follow the same pattern for their own
            // field and axis.
            set { if (!DoubleUtility.Equals(LiveDeflectionLimitStrong, value)) Edit(false, d => d.WithLive(value)); }
        }

        [Category(STRONG), DisplayName("  Wind or Snow"), Description("The wind or snow load" + LIMIT_TEXT)]
        public double? WindOrSnowDeflectionLimitStrong
        {
            get { return Limit(false).Current.WindOrSnow; }
            set { if (!DoubleUtility.Equals(WindOrSnowDeflectionLimitStrong, value)) Edit(false, d => d.WithWindOrSnow(value)); }
        }

        [Category(STRONG), DisplayName("  Dead + Live"), Description("The dead plus live load" + LIMIT_TEXT)]
        public double? DeadPlusLiveDeflectionLimitStrong
        {
            get { return Limit(false).Current.DeadPlusLive; }
            set { if (!DoubleUtility.Equals(DeadPlusLiveDeflectionLimitStrong, value)) Edit(false, d => d.WithDeadPlusLive(value)); }
        }

        [Category(STRONG), DisplayName("  Other"), Description("The other loads" + LIMIT_TEXT)]
        public double? OtherDeflectionLimitStrong
        {
            get { return Limit(false).Current.Other; }
            set { if (!DoubleUtility.Equals(OtherDeflectionLimitStrong, value)) Edit(false, d => d.WithOther(value)); }
        }

        [Category(WEAK), DisplayName("Deflection Type"), Description(TYPE_TEXT)]
        public DeflectionType WeakDeflectionType
        {
            get { return Limit(true).Current.Type; }
            set { if (WeakDeflectionType != value) Edit(true, d => d.WithType(value)); }
        }

        [Category(WEAK), DisplayName("  Live"), Description("The live load" + LIMIT_TEXT)]
        public double? LiveDeflectionLimitWeak
        {
            get { return Limit(true).Current.Live; }
            set { if (!DoubleUtility.Equals(LiveDeflectionLimitWeak, value)) Edit(true, d => d.WithLive(value)); }
        }

        [Category(WEAK), DisplayName("  Wind or Snow"), Description("The wind or snow load" + LIMIT_TEXT)]
        public double? WindOrSnowDeflectionLimitWeak
        {
            get { return Limit(true).Current.WindOrSnow; }
            set { if (!DoubleUtility.Equals(WindOrSnowDeflectionLimitWeak, value)) Edit(true, d => d.WithWindOrSnow(value)); }
        }

        [Category(WEAK), DisplayName("  Dead + Live"), Description("The dead plus live load" + LIMIT_TEXT)]
        public double? DeadPlusLiveDeflectionLimitWeak
        {
            get { return Limit(true).Current.DeadPlusLive; }
            set { if (!DoubleUtility.Equals(DeadPlusLiveDeflectionLimitWeak, value)) Edit(true, d => d.WithDeadPlusLive(value)); }
        }

        [Category(WEAK), DisplayName("  Other"), Description("The other loads" + LIMIT_TEXT)]
        public double? OtherDeflectionLimitWeak
        {
            get { return Limit(true).Current.Other; }
            set { if (!DoubleUtility.Equals(OtherDeflectionLimitWeak, value)) Edit(true, d => d.WithOther(value)); }
        }

        //------------------------------------------------------------------------------------------

        /// <summary>
        /// A limit is a unitless ratio or a length, after the deflection type of its axis.
        /// </summary>
        public override UnitsAttribute UnitsAttribute(string propertyName)
        {
            if (mLimitNames.Contains(propertyName))
            {
                // The suffix picks the axis, and that axis's current type picks the unit:
                // LiveDeflectionLimitWeak with a span-ratio type is shown as a positive unitless
                // number such as 360 for L/360, otherwise as a positive small length.
                return Limit(propertyName.EndsWith("Weak")).Current.IsSpanRatio
                    ? new UnitsAttribute(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)
                    : new UnitsAttribute(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE);
            }
            // Anything outside the limit rows, including the deflection type rows, keeps the base
            // class's units.
            return base.UnitsAttribute(propertyName);
        }

        /// <summary>
        /// The deflection editors are shown through the rows above, not as rows of their own.
        /// </summary>
        public override bool Visible(string propertyName, string categoryName)
        {
            // Hidden because their values are already shown and edited through the ten deflection
            // rows.
            if (propertyName == "StrongLimit" || propertyName == "WeakLimit")
                return false;
            return base.Visible(propertyName, categoryName);
        }
    }
}
