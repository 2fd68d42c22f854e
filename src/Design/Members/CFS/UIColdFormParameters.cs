/*
 * Exposes cold-formed steel design settings as editable properties for a UI editor. Every getter
 * reads the original CFSParameters builder (mOriginal), and changes go into a fresh template copy
 * (mTemplate). Each setter first clears the template. Only when the new value differs from the
 * original does it rebuild the template and change that one field, so at most one pending edit
 * exists at a time. Overrides of the base hooks supply enum display names, drop-down strings,
 * visibility rules, category names, default expansion and category order to the editor.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;

namespace IXRARIX.Design.Members.CFS
{
    /// <summary>
    /// Binds the base editor to CFSParameters.Builder, so mOriginal and mTemplate are both of that
    /// builder type.
    /// </summary>
    [DisplayName("CFS Design")]
    public class UIColdFormParameters : UIDesignParameters<CFSParameters.Builder>
    {
        /// <summary>
        /// Built once, on first use, and shared by every instance; keys are the names that
        /// ColdFormCodes.Name gives for each entry in ColdFormCodes.Specifications, and they map
        /// back to the enum value.
        /// </summary>
        private static readonly Lazy<IReadOnlyDictionary<string, Enum>> mSpecificationMap = MakeLazyMap<ColdFormCodes.Specification>(ColdFormCodes.Specifications, ColdFormCodes.Name);
        /// <summary>
        /// Same scheme as the specification map, but each key is the GetNiceName text of a
        /// braced-flange option.
        /// </summary>
        private static readonly Lazy<IReadOnlyDictionary<string, Enum>> mBracedFlangeMap = MakeLazyMap<ColdFormCodes.BracedFlange>(ColdFormCodes.BracedFlangeOptions, p => p.GetNiceName());

        /// <summary>
        /// Copies mOriginal into a new builder, so any edit held in the previous template is thrown
        /// away.
        /// </summary>
        protected override void UpdateTemplate()
        {
            mTemplate = new CFSParameters.Builder(mOriginal);
        }

        /// <summary>
        /// These two strings must match the literals that GlobalBuckling reads and writes exactly;
        /// any other text is treated as Spec Equations.
        /// </summary>
        private static readonly Lazy<IReadOnlyList<string>> mBucklingValues = new Lazy<IReadOnlyList<string>>(() =>

            new List<string> { "Spec Equations", "Elastic Theory" }
        );
        

        /// <summary>
        /// Passes both arguments straight to the base constructor and adds no state of its own.
        /// </summary>
        public UIColdFormParameters(
			CFSParameters.Builder parameters,
			IEnumerable<double> LLReductions)
            : base(parameters, LLReductions)
        {
        }

        [Category("Cold-Formed")]
        [Description("The specification used for code checks and design.")]
        [DisplayName("Specification")]
        public ColdFormCodes.Specification Specification
        {
            // Reads mOriginal, not mTemplate, so a pending change does not show here until
            // mOriginal itself changes.
            get => mOriginal.Specification;
            set
            {
                // Clearing first means that setting a property to its current value also drops any
                // edit left pending by an earlier setter.
                mTemplate = null;
                if (mOriginal.Specification != value)
                {
                    // The new template equals mOriginal except for the one field set next, so
                    // edits to two properties never combine in one template.
                    UpdateTemplate();
                    mTemplate.Specification = value;
                }
            }
        }

        [Category("Cold-Formed")]
        [Description("Checking this box will allow higher stress values\r\ndue to strain hardening effects in cold-worked steel.")]
        [BooleanText("Yes", "No")]
        [DisplayName("Strength Increase?")]
        public bool StrengthIncrease
        {
            get => mOriginal.AllowColdWorkIncrease;
            set
            {
                mTemplate = null;
                if (mOriginal.AllowColdWorkIncrease != value)
                {
                    UpdateTemplate();
                    mTemplate.AllowColdWorkIncrease = value;
                }
            }
        }

        [Category("Cold-Formed")]
        [Description("For members having one flange fastened to deck, sheathing, roof system, or other continually\r\nconnected system, select the flange that is attached/braced by the connected system.\r\n\r\nNOTE: This parameter is used in conjunction with the 'R' and 'K-Phi' parameter's below, as well\r\nas in the calculation of the Distortional Buckling Capacity of the member.  It is independent of\r\nthe member's lateral/strong axis bracing locations and has no effect on the member's unbraced length.\r\nA value of 'None' is acceptable when the flexural or torsional unbraced length is zero for the \r\nbraced flange.\r\n\r\nGEOMETRIC COORDINATE SYSTEM: The braced flange set by this parameter referrs to the shape's\r\ngeometric coordinate system, which does not align with the member's local coordinate system.\r\nFor additional information on this topic, plesae reference the Help file.")]
        [DisplayName("Braced Flange")]
        public ColdFormCodes.BracedFlange BracedFlange
        {
            get => mOriginal.BracedFlange;
            set
            {
                mTemplate = null;
                // Compares through the getter, which reads mOriginal, so this behaves like the
                // direct checks in the other setters.
                if (!BracedFlange.Equals(value))
                {
                    UpdateTemplate();
                    mTemplate.BracedFlange = value;
                }
            }
        }

        [Category("Cold-Formed")]
        [Description("The moment reduction factor as defined by the AISI or ASCE Specification.\r\n\r\nThis value is incorporated into the flexure unity check when the shape's\r\ntension flange is restrained (e.g. attached to deck or sheathing), with the\r\ncompression flange laterally unbraced.\r\n\r\nNOTE: The section's braced flange is determined by the Design Group's\r\n'Braced Flange' parameter and is independent of the member's lateral/strong \r\naxis bracing parameters.")]
        [DisplayName("R")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.SPECIFIED_RANGE, 0, 1)]
        public double R
        {
            get => mOriginal.R;
            set
            {
                mTemplate = null;
                // Doubles are compared with DoubleUtility.Equals rather than ==; for example, an R
                // of 0.6 entered over 0.6 builds no template.
                if (!DoubleUtility.Equals(R, value))
                {
                    UpdateTemplate();
                    mTemplate.R = value;
                }
            }
        }

        [Category("Cold-Formed")]
        [Description("K-Phi, the rotational stiffness provided by a restraining element (brace, panel, sheathing) \r\nto the flange/web juncture of a member (zero if the compression flange is unrestrained).\r\n\r\nWhile it is always conservative to ignore the rotational restraint, K-Phi, in many cases \r\nit may be beneficial to include this effect.  It is conservative to use 0 for this value.\r\n\r\nNOTE: This stiffness is incorporated in the distortional buckling calculations for the braced\r\nflange. The section's braced flange is determined by the Design Group's 'Braced Flange' \r\nparameter and is independent of the member's lateral/strong axis bracing parameters.")]
        [DisplayName("Flange Conn. K-Phi")]
        [Units(ETUnit.FORCE_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE)]
        public double KPhi
        {
            get => mOriginal.Kf;
            set
            {
                mTemplate = null;
                // KPhi is stored in the builder's Kf field; the getter and setter both use it.
                if (!DoubleUtility.Equals(KPhi, value))
                {
                    UpdateTemplate();
                    mTemplate.Kf = value;
                }
            }
        }

        [Category("Cold-Formed")]
        [Description("The method used for global buckling calculations.")]
        [DisplayName("Global Buckling")]
        [StringComboBox]
        public string GlobalBuckling
        {
            // Maps the builder's boolean to one of the two drop-down strings: true gives Elastic
            // Theory and false gives Spec Equations.
            get => mOriginal.ElasticBuckling ? "Elastic Theory" : "Spec Equations";
            set
            {
                mTemplate = null;
                // Any text other than exactly "Elastic Theory" yields false, which means Spec
                // Equations.
                var elastic = value == "Elastic Theory";
                // Compares strings, not booleans, so a value the getter never returns still counts
                // as a change and builds a template.
                if (GlobalBuckling != value)
                {
                    UpdateTemplate();
                    mTemplate.ElasticBuckling = elastic;
                }
            }
        }

        [Category("Overrides")]
        [Description("Disables the automatic determination of Cb.  In situations where beams \r\nare split into multiple elements, Cb may be conservatively determined in \r\nthe software.  Checking this allows you to perform your own calculation.")]
        [DisplayName("Override Cb?")]
        [BooleanText("Yes", "No")]
        public bool OverrideCb
        {
            // Either coefficient being set counts as overridden; for example, Cbz 1.3 with Cby
            // null reads true.
            get => mOriginal.Cbz != null || mOriginal.Cby != null;
            set
            {
                mTemplate = null;
                // If the flag already matches, no template is built, so toggling true on an
                // existing override keeps its custom Cbz and Cby.
                var newCb = OverrideCb != value;
                if (newCb)
                {
                    UpdateTemplate();
                    // Turning the override on seeds both axes with 1.0, and turning it off clears
                    // both to null.
                    mTemplate.Cbz = value ? 1.0 : (double?)null;
                    mTemplate.Cby = value ? 1.0 : (double?)null;
                }
            }
        }

        [Category("Overrides")]
        [Description("Bending coefficient for bending about the strong axis.")]
        [DisplayName("Cbz")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Cbz
        {
            // An unset override reads as 1.0, the value the override toggle seeds.
            get => mOriginal.Cbz ?? 1.0;
            set
            {
                mTemplate = null;
                // The check runs against the 1.0 fallback. Typing 1.0 with no override builds no
                // template, while typing 1.2 sets Cbz, and OverrideCb then reads true.
                if (!DoubleUtility.Equals(Cbz, value))
                {
                    UpdateTemplate();
                    mTemplate.Cbz = value;
                }
            }
        }

        [Category("Overrides")]
        [Description("Bending coefficient for bending about the weak axis.")]
        [DisplayName("Cby")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Cby
        {
            // Same fallback as Cbz; hidden in the editor while Cby is null.
            get => mOriginal.Cby ?? 1.0;
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(Cby, value))
                {
                    UpdateTemplate();
                    mTemplate.Cby = value;
                }
            }
        }

        [Category("Overrides")]
        [Description("Check this option to override the automatically calculated Cm values.  In \r\ncases where a member element in the model only represents one segment of the real member, \r\nit may be advisable to override Cm and enter a manually calculated value based on the \r\nresults in the real member.")]
        [DisplayName("Override Cm?")]
        [BooleanText("Yes", "No")]
        public bool OverrideCm
        {
            // Works like OverrideCb, but for the Cmz and Cmy pair.
            get => mOriginal.Cmz != null || mOriginal.Cmy != null;
            set
            {
                mTemplate = null;
                // As with Cb, setting the flag to its current state keeps the existing Cm values.
                var newCm = OverrideCm != value;
                if (newCm)
                {
                    UpdateTemplate();
                    mTemplate.Cmz = value ? 1.0 : (double?)null;
                    mTemplate.Cmy = value ? 1.0 : (double?)null;
                }
            }
        }

        [Category("Overrides")]
        [Description("Moment coefficient for the strong axis, as defined in the AISI code.")]
        [DisplayName("Cmz")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Cmz
        {
            // Reads 1.0 when no override is stored; setting a different value here also turns
            // OverrideCm on.
            get => mOriginal.Cmz ?? 1.0;
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(Cmz, value))
                {
                    UpdateTemplate();
                    mTemplate.Cmz = value;
                }
            }
        }

        [Category("Overrides")]
        [Description("Moment coefficient for the weak axis, as defined in the AISI code.")]
        [DisplayName("Cmy")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double Cmy
        {
            get => mOriginal.Cmy ?? 1.0;
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(Cmy, value))
                {
                    UpdateTemplate();
                    mTemplate.Cmy = value;
                }
            }
        }

        [Category("Torsional Bracing")]
        [Description("Do the braces at the specified locations provide torsional restraint?\r\nThis is used to determine the Torsional Unbraced Length")]
        [DisplayName("Lateral Top (+y)")]
        [BooleanText("Torsion Restrained", "Torsion Unrestrained")]
        public bool TopBraceIsTorsion
        {
            // Asks the original bracing whether the top lateral location is a torsional restraint.
            get => mOriginal.Bracing.IsTorsionalRestraint(Model.BraceLocation.TopLateral);
            set
            {
                mTemplate = null;
                if (TopBraceIsTorsion != value)
                {
                    UpdateTemplate();
                    // The new bracing is derived from mOriginal.Bracing, so only this location's
                    // torsion flag differs from the original.
                    mTemplate.Bracing = mOriginal.Bracing.WithTorsionalRestraint(Model.BraceLocation.TopLateral, value);
                }
            }
        }

        [Category("Torsional Bracing")]
        [Description("Do the braces at the specified locations provide torsional restraint?\r\nThis is used to determine the Torsional Unbraced Length")]
        [DisplayName("Lateral Bottom (-y)")]
        [BooleanText("Torsion Restrained", "Torsion Unrestrained")]
        public bool BottomBraceIsTorsion
        {
            get => mOriginal.Bracing.IsTorsionalRestraint(Model.BraceLocation.BottomLateral);
            set
            {
                mTemplate = null;
                if (BottomBraceIsTorsion != value)
                {
                    UpdateTemplate();
                    // Same pattern as the top brace, for the bottom lateral location.
                    mTemplate.Bracing = mOriginal.Bracing.WithTorsionalRestraint(Model.BraceLocation.BottomLateral, value);
                }
            }
        }

        [Category("Torsional Bracing")]
        [Description("Do the braces at the specified locations provide torsional restraint?\r\nThis is used to determine the Torsional Unbraced Length")]
        [DisplayName("Strong (z)")]
        [BooleanText("Torsion Restrained", "Torsion Unrestrained")]
        public bool StrongBraceIsTorsion
        {
            get => mOriginal.Bracing.IsTorsionalRestraint(Model.BraceLocation.Strong);
            set
            {
                mTemplate = null;
                if (StrongBraceIsTorsion != value)
                {
                    UpdateTemplate();
                    // Same pattern again, for the strong-axis bracing location.
                    mTemplate.Bracing = mOriginal.Bracing.WithTorsionalRestraint(Model.BraceLocation.Strong, value);
                }
            }
        }

        /// <summary>
        /// Gives the editor the string-to-enum maps for the two enum properties; every other
        /// property falls through to the base class.
        /// </summary>
        public override IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
        {
            // Reading Value builds the shared map on its first request; later calls reuse it.
            if (propertyName == nameof(Specification)) return mSpecificationMap.Value;
            if (propertyName == nameof(BracedFlange)) return mBracedFlangeMap.Value;
            return base.EnumConverter(propertyName);
        }

        public override IReadOnlyList<string> StringDropDownOptions(string propertyName)
        {
            // Only GlobalBuckling gets the two-string list.
            if (propertyName == nameof(GlobalBuckling))
                return mBucklingValues.Value;
            return base.StringDropDownOptions(propertyName);
        }

        public override bool Visible(string propertyName, string categoryName)
        {
            // R and K-Phi apply only to a member with a braced flange, so they are hidden while
            // BracedFlange is None.
            if (propertyName == nameof(R)) return BracedFlange != ColdFormCodes.BracedFlange.None;
            if (propertyName == nameof(KPhi)) return BracedFlange != ColdFormCodes.BracedFlange.None;
            // Each coefficient is shown only while its own nullable value is set in mOriginal, so
            // a cleared override hides both fields of its pair.
            if (propertyName == nameof(Cbz)) return mOriginal.Cbz != null;
            if (propertyName == nameof(Cby)) return mOriginal.Cby != null;
            if (propertyName == nameof(Cmz)) return mOriginal.Cmz != null;
            if (propertyName == nameof(Cmy)) return mOriginal.Cmy != null;
            // GlobalBuckling is always hidden, so its drop-down options are never shown in the
            // editor.
            if (propertyName == nameof(GlobalBuckling)) return false;
            // Properties not listed above, including all the bracing flags, use the base class's
            // visibility rule.
            return base.Visible(propertyName, categoryName);
        }

        public override string Category(string propertyName)
        {
            // The base category is renamed to Cold-Formed only when it equals the exact text
            // "Change This"; all other names pass through unchanged.
            var value = base.Category(propertyName);
            if (value == "Change This")
            {
                return "Cold-Formed";
            }

            return value;
        }

        public override bool CategoryStartsExpanded(string categoryName)
        {
            // Checked before the switch, so "Bracing" starts expanded and "Torsional Bracing"
            // starts collapsed; those names never reach the cases below.
            if (categoryName.Contains("Bracing"))
            {
                // don't expand Torsional Bracing
                return !categoryName.Contains("Torsional");
            }
            // Names not listed here fall back to the base class's default.
            switch (categoryName)
            {
                case "Cold-Formed":
                case "Deflections - Strong (dy)":
                case "Deflections - Weak (dz)":
                case "Size Constraints":
                    return true;
                case "Axial":
                case "Overrides":
                    return false;
                default:
                    return base.CategoryStartsExpanded(categoryName);
            }
        }

        /// <summary>
        /// A single immutable list shared by all instances. It holds eight category names in
        /// display order, and must use the same spelling as the Category attributes and the switch
        /// above.
        /// </summary>
        private static readonly ImmutableList<string> mCategoryOrder = ImmutableList<string>.Empty
            .Add("Cold-Formed")
            .Add("Bracing")
            .Add("Torsional Bracing")
            .Add("Deflections - Strong (dy)")
            .Add("Deflections - Weak (dz)")
            .Add("Axial")
            .Add("Size Constraints")
            .Add("Overrides");

        /// <summary>
        /// Returns the shared list itself; because it is immutable, callers cannot reorder it for
        /// other instances.
        /// </summary>
        public override ImmutableList<string> GetOrderedCategories()
        {
            return mCategoryOrder;
        }
    }
}
