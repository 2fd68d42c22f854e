/*
 * Presents a design-parameter object to a property grid as editable properties. Displayed values
 * are read from an original parameter set, and edits go into a separate template object that stays
 * null until something differs. Most setters discard any pending template; when the new value
 * differs, they call the derived class's UpdateTemplate and write the single change into
 * mTemplate, often building bracing from the original's bracing. The deflection limits, K factors
 * and size constraints are wrapper objects that track their own edits, and the Template getter
 * turns the first of these that reports a change into a template only when no setter has already
 * made one. ClearTemplate swaps in a new original and resets the template and each wrapper, while
 * the Visible, EnumConverter and StringDropDownOptions overrides decide which bracing fields show
 * and what choices the grid offers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Data;
using IXRARIX.Data.Load;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;

using IXRARIX.Design.Members;
using IXRARIX.Design.Members.KFactors;
using IXRARIX.Design.Members.Model;
using System.ComponentModel;
using IXRARIX.Core.Utility.Reflection;

namespace IXRARIX.Design.Members
{
    /// <summary>
    /// TParameters fixes the concrete builder type so setters can write typed fields on mTemplate.
    /// The value getters read only mOriginal, so after a set they keep showing the original value
    /// until ClearTemplate installs a new original.
    /// </summary>
    public abstract class UIDesignParameters<TParameters> : UIDesignParameters where TParameters : ParametersBuilder
    {
        // Original SteelProfileDeigner values.
        protected TParameters mOriginal;
        /// <summary>
        /// Pending edit, where null means no change. Setters reset it to null before deciding
        /// whether to rebuild it, and every caller of UpdateTemplate dereferences it right
        /// afterwards, so UpdateTemplate must leave it non-null.
        /// </summary>
        protected TParameters mTemplate;

        /// <summary>
        /// Copied to a list in the constructor, so the drop-down built by StringDropDownOptions
        /// neither re-enumerates the caller's sequence nor follows later changes to it.
        /// </summary>
        private readonly IEnumerable<double> mLLReductions;

        /// <summary>
        /// Static fields of a generic class, so each closed TParameters type has its own pair,
        /// built once on first access through Value; EnumConverter hands the brace map to all three
        /// brace-type properties.
        /// </summary>
        private static readonly Lazy<IReadOnlyDictionary<string, Enum>> mBraceTypeMap;
        private static readonly Lazy<IReadOnlyDictionary<string, Enum>> mCheckLevelMap;

        /// <summary>
        /// Wraps mOriginal.StrongLimit and tracks its own edits through HasChange and Template,
        /// which the Template getter consults.
        /// </summary>
        private UIDeflectionLimit mStrongLimit;
        public UIDeflectionLimit StrongLimit
        {
            get { return mStrongLimit; }
            private set { mStrongLimit = value; }
        }

        private UIDeflectionLimit mWeakLimit;
        public UIDeflectionLimit WeakLimit
        {
            get { return mWeakLimit; }
            private set { mWeakLimit = value; }
        }

        private UIKParameters mKz;
        [Category("Axial")]
        public UIKParameters Kz
        {
            get { return mKz; }
            private set { mKz = value; }
        }

        private UIKParameters mKy;
        [Category("Axial")]
        public UIKParameters Ky
        {
            get { return mKy; }
            private set { mKy = value; }
        }

        /// <summary>
        /// Readonly: ClearTemplate reassigns its Wrapped value instead of replacing the object, and
        /// the Template getter detects an edit by comparing Wrapped with the original's
        /// SizeConstraints.
        /// </summary>
        private readonly UISizeConstraint mConstraints;
        public UISizeConstraint Constraints
        {
            get { return mConstraints; }
        }

        /// <summary>
        /// The Lazy wrappers defer building the display-name maps until EnumConverter first asks
        /// for them.
        /// </summary>
        static UIDesignParameters()
        {
            mBraceTypeMap = UIObject.MakeLazyMap(BraceEnums.Types, t => BraceEnums.DisplayName(t));
            mCheckLevelMap = UIObject.MakeLazyMap(CheckLevelHelpers.Levels, t => CheckLevelHelpers.DisplayName(t));
        }

        /// <summary>
        /// Requires a non-null parameters, which is asserted, and a non-null LLReductions, which
        /// ToList enumerates immediately. The limit and K-factor wrappers get the flag false for
        /// strong and z and true for weak and y.
        /// </summary>
        protected UIDesignParameters(TParameters parameters, IEnumerable<double> LLReductions)
        {
            Debugging.AssertObject(parameters, "parameters sent to UIDesignParameters");
            mOriginal = parameters;

            StrongLimit = new UIDeflectionLimit(mOriginal.StrongLimit, false);
            WeakLimit = new UIDeflectionLimit(mOriginal.WeakLimit, true);
            Kz = new UIKParameters(mOriginal.Kz, false);
            Ky = new UIKParameters(mOriginal.Ky, true);

            mTemplate = default; // There are no changes until the user changes the original.
            mLLReductions = LLReductions.ToList();
            mConstraints = new UISizeConstraint(mOriginal.SizeConstraints);
        }

        /// <summary>
        /// Unlike most setters this one does not clear mTemplate first, so an existing template
        /// keeps its other edits and only its live load reduction is replaced. The comparison uses
        /// the displayed name, so choosing the name already shown does nothing.
        /// </summary>
        [Category("Change This")]
        [DisplayName("Live Load Reduction")]
        [Description("If specified, design checks will only consider result cases with the matching live load reduction.\r\nCombinations with live load reduction can be created in the Load Case Manager.")]
        [StringComboBox]
        public string LLReduction
        {
            get { return LiveLoadReduction.Name(mOriginal.LiveLoadReduction); }
            set
            {
                if (value != LLReduction)
                {
                    // We changed the template.
                    UpdateTemplate();
                    // Turns the chosen drop-down name back into a reduction value for the
                    // template.
                    mTemplate.LiveLoadReduction = LiveLoadReduction.Parse(value);
                }
            }
        }

        [Category("Change This")]
        [DisplayName("Overstrength?")]
        [BooleanText("Yes", "No")]
        [Description("Should the elements use the seismic overstrength load combinations for design?")]
        public bool Overstrength
        {
            get
            {
                return mOriginal.UseSeismicOverstrength;
            }
            set
            {
                // Clearing first drops any template built by an earlier setter, even when the new
                // value equals the current one and nothing is rebuilt.
                mTemplate = default;
                if (Overstrength != value)
                {
                    // We changed the template.
                    UpdateTemplate();
                    mTemplate.UseSeismicOverstrength = value;
                }
            }
        }

        /// <summary>
        /// Derived classes must assign mTemplate here; every caller in this class writes to
        /// mTemplate immediately after calling it.
        /// </summary>
        protected abstract void UpdateTemplate();

        [Category("Change This")]
        [DisplayName("Disable Checks?")]
        [Description("When turned on, members in this group will not be checked.")]
        [BooleanText("Yes", "No")]
        public bool DisableChecks
        {
            // Stored inverted: the parameters keep Enabled, so setting DisableChecks to true
            // writes Enabled = false into the template.
            get { return !mOriginal.Enabled; }
            set
            {
                mTemplate = default;
                if (DisableChecks != value)
                {
                    UpdateTemplate();
                    mTemplate.Enabled = !value;
                }
            }
        }

        /// <summary>
        /// How deeply we're supposed to check this grouup.
        /// </summary>
        [Category("Change This")]
        [DisplayName("Check Level")]
        [Description("Determines the level of detail reported from design checks.\r\n" +
                     "To Failure: \r\n    The checks stop as soon as a failure is detected. This is the fastest option. \r\n    If an early limit state fails, subsequent limit states will not be checked.\r\n    For example, if shear fails, bending checks may not be performed.\r\n    It is possible that a greater failure would have been found if the checks\r\n    had continued.\r\n" +
                     "Each Limit State: \r\n    Checks each limit state even if a previous limit state failed.\r\n    This level will only consider the controlling location and result case\r\n    for each limit state.\r\n" +
                     "All:\r\n    No attempt is made to search for extremes during the design checks. \r\n    Every point along the member and every result case is checked\r\n    and reported. This is the slowest options and may lead to very\r\n    large reports.")]
        public CheckLevel Level
        {
            get { return mOriginal.CheckLevel; }
            set
            {
                mTemplate = default;
                if (Level != value)
                {
                    UpdateTemplate();
                    mTemplate.CheckLevel = value;
                }
            }
        }

        [Category("Bracing")]
        [DisplayName("Lateral Top (+y)")]
        [Description("Lateral bracing at the top (+y) side of a beam member.  Selects from common lateral \r\n" +
                "brace arrangements for the compression flange in positive moment regions.")]
        public BraceType TopBraceType
        {
            get
            {
                return mOriginal.Bracing.Type(BraceLocation.TopLateral);
            }
            set
            {
                mTemplate = default;
                if (TopBraceType != value)
                {
                    // We changed the template.
                    UpdateTemplate();
                    // The new bracing is derived from the original's bracing, not from any earlier
                    // template, so only this location's type differs from the original.
                    mTemplate.Bracing = mOriginal.Bracing.WithType(location: BraceLocation.TopLateral, type: value);
                }
            }
        }

        [Category("Bracing")]
        [DisplayName("  Length (+y)")]
        [Description("Specifies the longest unbraced length for the compression flange in positive moment regions.\r\n" +
                "It is not accurate for the calculation of Cb where the unbraced moment diagram is required.")]
        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double TopBraceLu
        {
            get
            {
                // When the type is not Specified the getter reports 1.0 and Visible hides the
                // property. The setter compares against this same value, so assigning 1.0 in that
                // state builds no template.
                return TopBraceType == BraceType.Specified ? mOriginal.Bracing.SpecifiedLu(BraceLocation.TopLateral) : 1.0;
            }
            set
            {
                mTemplate = default;
                if (TopBraceLu != value)
                {
                    // We changed the template.
                    UpdateTemplate();
                    // WithSpecifiedLu is applied to the original's bracing whatever the current
                    // brace type is.
                    mTemplate.Bracing = mOriginal.Bracing.WithSpecifiedLu(location: BraceLocation.TopLateral, v: value);
                }
            }
        }
        
        [Category("Bracing")]
        [DisplayName("  Fractions (+y)")]
        [Description("A list of brace point locations for lateral bracing of the top flange.  For columns, \r\n" +
                "you should normally set both the top and bottom braces identically for weak axis bracing.\r\n" +
                "A value of 0.5 means 0.5*L, where L is the length of the member element.  You may enter\r\n" +
                "a list of fractions here such as 0.20, 0.45, 0.70.  Braces are then placed at these fractions\r\n" +
                "along each member element.  This is especially useful for irregularly spaced braces.")]
        public string TopFractionsDisplay
        {
            // Edited as comma-separated text: the getter formats the original's fractions and the
            // setter parses the text through WithNewFractions.
            get
            {
                return DisplayFractions(BraceLocation.TopLateral);
            }
            set
            {
                // No equality check and no clearing here, so UpdateTemplate runs on every
                // assignment. Blank or wholly unparsable text still leaves a template, holding the
                // original's bracing.
                UpdateTemplate();
                mTemplate.Bracing = WithNewFractions(BraceLocation.TopLateral, value);
            }
        }

        [Category("Bracing")]
        [DisplayName("Lateral Bottom (-y)")]
        [Description("Lateral bracing at the bottom (-y) side of a beam member.  Selects from common lateral \r\n" +
                "brace arrangements for the compression flange in positive moment regions.")]
        public BraceType BottomBraceType
        {
            get
            {
                return mOriginal.Bracing.Type(BraceLocation.BottomLateral);
            }
            set
            {
                mTemplate = default;
                if (BottomBraceType != value)
                {
                    // We changed the template
                    UpdateTemplate();
                    mTemplate.Bracing = mOriginal.Bracing.WithType(location: BraceLocation.BottomLateral, type: value);
                }
            }
        }

        [Category("Bracing")]
        [DisplayName("  Length (-y)")]
        [Description("Specifies the longest unbraced length for the compression flange in negative moment regions.\r\n" +
                "It is not accurate for the calculation of Cb where the unbraced moment diagram is required.")]
        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double BottomBraceLu
        {
            get
            {
                return BottomBraceType == BraceType.Specified ? mOriginal.Bracing.SpecifiedLu(BraceLocation.BottomLateral) : 1.0;
            }
            set
            {
                mTemplate = default;
                if (BottomBraceLu != value)
                {
                    // We changed the template.
                    UpdateTemplate();
                    mTemplate.Bracing = mOriginal.Bracing.WithSpecifiedLu(location: BraceLocation.BottomLateral, v: value);
                }
            }
        }

        [Category("Bracing")]
        [DisplayName("  Fractions (-y)")]
        [Description("A list of brace point locations for lateral bracing of the bottom flange.  For columns, \r\n" +
                "you should normally set both the top and bottom braces identically for weak axis bracing.\r\n" +
                "A value of 0.5 means 0.5*L, where L is the length of the member element.  You may enter\r\n" +
                "a list of fractions here such as 0.20, 0.45, 0.70.  Braces are then placed at these fractions\r\n" +
                "along each member element.  This is especially useful for irregularly spaced braces.")]
        public string BottomFractionsDisplay
        {
            get
            {
                return DisplayFractions(BraceLocation.BottomLateral);
            }
            set
            {
                UpdateTemplate();
                mTemplate.Bracing = WithNewFractions(BraceLocation.BottomLateral, value);
            }
        }

        [Category("Bracing")]
        [DisplayName("Strong (z)")]
        [Description("Bracing against strong axis buckling for columns.  Generally left as 'Unbraced' for beams.")]
        public BraceType StrongBraceType
        {
            get
            {
                return mOriginal.Bracing.Type(BraceLocation.Strong);
            }
            set
            {
                mTemplate = default;
                if (StrongBraceType != value)
                {
                    // We changed the template.
                    UpdateTemplate();
                    mTemplate.Bracing = mOriginal.Bracing.WithType(location: BraceLocation.Strong, type: value);
                }
            }
        }

        [Category("Bracing")]
        [DisplayName("  Length (z)")]
        [Description("Specifies the longest unbraced length for the compression flange for strong-axis\r\n" +
                "column buckling.  It is not accurate for the calculation of Cb where the unbraced\r\n" +
                "moment diagram is required.")]
        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double StrongBraceLu
        {
            get
            {
                // Same rule as TopBraceLu: 1.0 is reported unless the strong-axis type is
                // Specified.
                return StrongBraceType == BraceType.Specified ? mOriginal.Bracing.SpecifiedLu(BraceLocation.Strong) : 1.0;
            }
            set
            {
                mTemplate = default;
                if (StrongBraceLu != value)
                {
                    // We changed the template.
                    UpdateTemplate();
                    mTemplate.Bracing = mOriginal.Bracing.WithSpecifiedLu(location: BraceLocation.Strong, v: value);
                }
            }
        }

        [Category("Bracing")]
        [DisplayName("  Fractions (z)")]
        [Description("A list of brace point locations for the strong direction.  Normally, you leave beams \r\n" +
                "unbraced in the strong direction; it is intended for colmns.  A value of 0.5 means 0.5*L,\r\n" +
                "where L is the length of the member element.  You may enter a list of fractions here such\r\n" +
                "as 0.20, 0.45, 0.70.  Braces are then placed at these fractions along each member element. \r\n" +
                "This is especially useful for irregularly spaced braces.")]
        public string StrongFractionsDisplay
        {
            get
            {
                return DisplayFractions(BraceLocation.Strong);
            }
            set
            {
                UpdateTemplate();
                mTemplate.Bracing = WithNewFractions(BraceLocation.Strong, value);
            }
        }

        /// <summary>
        /// Hidden from the grid; exposes the original through the base ParametersBuilder type.
        /// </summary>
        [Browsable(false)]
        public override ParametersBuilder Original
        {
            get
            {
                return mOriginal;
            }
        }

        [Browsable(false)]
        public override ParametersBuilder Template
        {
            get
            {
                // Built lazily: only when no setter has produced a template are the wrappers
                // checked, in the order strong limit, weak limit, Kz, Ky, size constraints, and
                // only the first that differs is copied in. For example, if both Kz and Ky
                // changed, the template carries the Kz edit alone. Returns null when nothing has
                // changed.
                if (mTemplate == null)
                {
                    if (StrongLimit.HasChange)
                    {
                        UpdateTemplate();
                        mTemplate.StrongLimit = StrongLimit.Template;
                    }
                    else if (WeakLimit.HasChange)
                    {
                        UpdateTemplate();
                        mTemplate.WeakLimit = WeakLimit.Template;
                    }
                    else if (Kz.HasChange)
                    {
                        UpdateTemplate();
                        mTemplate.Kz = Kz.Template;
                    }
                    else if (Ky.HasChange)
                    {
                        UpdateTemplate();
                        mTemplate.Ky = Ky.Template;
                    }
                    else if (Constraints.Wrapped != mOriginal.SizeConstraints)
                    {
                        UpdateTemplate();
                        mTemplate.SizeConstraints = Constraints.Wrapped;
                    }
                }
                return mTemplate;
            }
        }

        /// <summary>
        /// Installs a new original and forgets all pending edits. The argument must be a
        /// TParameters, since the as-cast otherwise leaves mOriginal null and the wrapper resets
        /// below would dereference it.
        /// </summary>
        public override void ClearTemplate(ParametersBuilder original)
        {
            mTemplate = default;
            mOriginal = original as TParameters;
            Debugging.AssertObject(original, "original of wrong type in ClearTemplate");

            // Each wrapper is reset to the new original's value, so the wrappers start from the
            // new original rather than the old one.
            StrongLimit.ResetTemplate(mOriginal.StrongLimit);
            WeakLimit.ResetTemplate(mOriginal.WeakLimit);
            Kz.ResetTemplate(mOriginal.Kz);
            Ky.ResetTemplate(mOriginal.Ky);
            Constraints.Wrapped = mOriginal.SizeConstraints;
        }

        /// <summary>
        /// Formats each fraction with at most three decimals in the current culture and joins them
        /// with a comma and space; for example, 0.2 and 0.4567 display as "0.2, 0.457". No
        /// fractions give an empty string.
        /// </summary>
        private string DisplayFractions(BraceLocation location)
        {
            return mOriginal.Bracing.GetFractions(location)
                .Select(f => f.ToString("0.###"))
                .Map(fractions => string.Join(", ", fractions));
        }

        /// <summary>
        /// Returns the original's bracing unchanged for blank input or when no comma-separated
        /// piece parses. Otherwise the parsed values go to WithFractions on the original's bracing;
        /// for example, "0.2,x,0.7" keeps 0.2 and 0.7 if DoubleUtility.TryParse rejects x. No range
        /// check, sorting or de-duplication is done here.
        /// </summary>
        private BracingParameters WithNewFractions(BraceLocation location, string input)
        {
            if (!string.IsNullOrWhiteSpace(input))
            {
                return input.Split(',')
                    .Select(sf => DoubleUtility.TryParse(sf))
                    .Where(nf => nf.HasValue)
                    .Select(nf => nf.Value)
                    .Map(fractions => fractions.Any() ? mOriginal.Bracing.WithFractions(location, fractions) : mOriginal.Bracing);
            }
            return mOriginal.Bracing;
        }

        /// <summary>
        /// Supplies the display-name maps that let the grid show enum values by name. The three
        /// brace-type properties share one map, Level uses the check-level map, and other names
        /// fall back to the base class.
        /// </summary>
        public override IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(TopBraceType):
                case nameof(BottomBraceType):
                case nameof(StrongBraceType):
                    return mBraceTypeMap.Value;
                case nameof(Level):
                    return mCheckLevelMap.Value;
                default:
                    return base.EnumConverter(propertyName);
            }
        }

        /// <summary>
        /// Hides each Lu field unless its brace type is Specified and each fractions field unless
        /// the type is Fraction, so the grid only shows the input the chosen brace type uses.
        /// </summary>
        public override bool Visible(string propertyName, string categoryName)
        {
            switch (propertyName)
            {
                case nameof(TopBraceLu):
                    return TopBraceType == BraceType.Specified;
                case nameof(BottomBraceLu):
                    return BottomBraceType == BraceType.Specified;
                case nameof(StrongBraceLu):
                    return StrongBraceType == BraceType.Specified;
                // The three count names are not properties of this class; they are matched by
                // string and follow the same Fraction rule.
                case "TopFractionsCount":
                    return TopBraceType == BraceType.Fraction;
                case nameof(TopFractionsDisplay):
                    return TopBraceType == BraceType.Fraction;
                case "BottomFractionsCount":
                    return BottomBraceType == BraceType.Fraction;
                case nameof(BottomFractionsDisplay):
                    return BottomBraceType == BraceType.Fraction;
                case "StrongFractionsCount":
                    return StrongBraceType == BraceType.Fraction;
                case nameof(StrongFractionsDisplay):
                    return StrongBraceType == BraceType.Fraction;
                default:
                    return base.Visible(propertyName, categoryName);
            }
        }

        /// <summary>
        /// Builds a new list on each call: "None" first, then the name of each stored reduction in
        /// order, so two stored reductions give three entries.
        /// </summary>
        public override IReadOnlyList<string> StringDropDownOptions(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(LLReduction):
                    // None is the default option if None is not specified in LiveLoadReduction
                    return MoreLinq.cons("None", mLLReductions.Select(r => LiveLoadReduction.Name(r))).ToList();
                default:
                    return base.StringDropDownOptions(propertyName);
            }
        }
    }
}
