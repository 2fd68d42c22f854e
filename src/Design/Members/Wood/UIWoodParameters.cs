/*
 * Presents the wood design parameters as editable properties for a property grid, with attributes
 * supplying display names, categories, units, ranges and Yes/No labels. Each getter reads the
 * current value from mOriginal, either directly, through the Configuration shorthand mConfig, or
 * through the C-factor data. Each setter first clears mTemplate. Only when the new value differs
 * does it rebuild mTemplate from mOriginal through UpdateTemplate and write that single change
 * into it. The UIObject overrides tell the grid how to name enum choices, fill the
 * bearing-direction drop-down, hide inputs that depend on other settings, and group, order and
 * expand the categories. Private C-factor helpers turn option, toggle and value edits into new
 * CData objects built from the original's factor data.
 */
using IXRARIX.Core.Utility.Reflection;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using IXRARIX.Data;
using IXRARIX.Core;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Units;

namespace IXRARIX.Design.Members.Wood
{
    /// <summary>
    /// Holds no per-instance fields of its own. Every edit is staged in the inherited mTemplate as
    /// a builder made from mOriginal plus one changed value, while reads keep coming from
    /// mOriginal.
    /// </summary>
    [DisplayName("Wood Design")]
    public class UIWoodParameters : UIDesignParameters<WoodParameters.Builder>
	{
		#region Static maps


		/// <summary>
		/// These name-to-enum maps are static and shared by every instance, and each is built
		/// lazily on first use. MakeLazyMap pairs each listed enum value with the display text from
		/// the given Name function, and EnumConverter hands the maps to the grid.
		/// </summary>
		private static Lazy<IReadOnlyDictionary<string, Enum>> mSpecificationMap = MakeLazyMap(WoodCodes.Specifications, s => WoodCodes.Name(s));
		private static Lazy<IReadOnlyDictionary<string, Enum>> mBeamTypeMap = MakeLazyMap(WoodParameterEnums.BeamTypes, bt => WoodParameterEnums.Name(bt));
		private static Lazy<IReadOnlyDictionary<string, Enum>> mLoadingPatternMap = MakeLazyMap(WoodParameterEnums.LoadingPatterns, lp => WoodParameterEnums.Name(lp));
		private static Lazy<IReadOnlyDictionary<string, Enum>> mNotchTypeMap = MakeLazyMap(WoodParameterEnums.NotchTypes, nt => WoodParameterEnums.Name(nt));
		private static Lazy<IReadOnlyDictionary<string, Enum>> mConditionTreatmentMap = MakeLazyMap(WoodParameterEnums.ConditionTreatments, ct => WoodParameterEnums.Name(ct));
		private static Lazy<IReadOnlyDictionary<string, Enum>> mWoodKMMap = MakeLazyMap(WoodParameterEnums.WoodKMs, km => WoodParameterEnums.Name(km));
		private static Lazy<IReadOnlyDictionary<string, Enum>> mWoodMoistureMap = MakeLazyMap(WoodParameterEnums.WoodMoistures, m => WoodParameterEnums.Name(m));
		private static Lazy<IReadOnlyDictionary<string, Enum>> mTempRangeMap = MakeLazyMap(WoodParameterEnums.WoodTemps, t => WoodParameterEnums.Name(t));
		/// <summary>
		/// This one map serves all six CFactorOption properties (CrOption, CMOption, CtempOption,
		/// CincisingOption, CTOption and CbOption), so they all offer the same choices.
		/// </summary>
		private static Lazy<IReadOnlyDictionary<string, Enum>> mCFactorOptoinsMap = MakeLazyMap(WoodParameterEnums.CFactorOptions, cf => WoodParameterEnums.Name(cf));
		/// <summary>
		/// The two strings here must match the text the BearingForceIsVy getter returns and the
		/// "Vy" test in its setter, or the drop-down choice would not round-trip to the stored
		/// bool.
		/// </summary>
		private static readonly Lazy<IReadOnlyList<string>> mBearingDirectionValues = new Lazy<IReadOnlyList<string>>(() => new List<string> { "Vy", "Vz" });

		#endregion


		/// <summary>
		/// Called by each setter only after it finds a difference. It builds a new builder from
		/// mOriginal, so any pending change already held in mTemplate is dropped and each setter
		/// leaves at most one pending edit.
		/// </summary>
		protected override void UpdateTemplate() { mTemplate = new WoodParameters.Builder(mOriginal); }

		/// <summary>
		/// Both arguments go straight to the base class. This class adds no construction logic.
		/// </summary>
		public UIWoodParameters(WoodParameters.Builder parameters, IEnumerable<double> LLReductions)
			: base(parameters, LLReductions)
		{ }


		#region Categories

		/// <summary>
		/// Gives the order in which GetOrderedCategories lists the eleven categories. The strings
		/// must match the Category attribute text exactly, for example "C-Factors" or "Deflections
		/// - Strong (dy)", for a property to land in the intended group.
		/// </summary>
		private static readonly ImmutableList<string> mCategoryOrder = ImmutableList.Create<string>().Add("Wood").
																									   Add("Bracing").
																									   Add("Size Constraints").
																									   Add("Configuration").
																									   Add("Axial").
																									   Add("Beam").
																									   Add("Deflections - Strong (dy)").
																									   Add("Deflections - Weak (dz)").
																									   Add("C-Factors").
																									   Add("Overrides").
																									   Add("Material Overrides");

		#endregion


		[DisplayName("Specification")]
		[Description("The specification used for code checks and design.")]
		[Category("Wood")]
		public WoodCodes.Specification Specification
		{
            // Reads from mOriginal, not from the pending template, so right after a set the getter
            // still returns the old value while the new one sits only in mTemplate.
            get { return mOriginal.CodeType; }
			// Clearing mTemplate first means that writing back the current value leaves no pending
			// change. For example, if CodeType is A, setting A leaves mTemplate null, while
			// setting B produces a template from the original with CodeType B.
			set { mTemplate = null; if (mOriginal.CodeType != value) { UpdateTemplate();  mTemplate.CodeType = value; } }
		}

        [BooleanText("Yes", "No")]
		[DisplayName("Has Bolt Holes")]
		[Category("Configuration")]
		[Description("This allows you to specify the existence of bolt holes in the member.  Note that \r\n" +
			"the bolt holes affect axial checks only (pure axial and combined axial + bending).  \r\n" +
			"It is assumed that the bolts go through the width of the member (‘b’ dimension) and \r\n" +
			"not the depth.  It is also assumed that all bolt holes are at the same section.  \r\n" +
			"A third assumption is that the section is rectangular.  This option should not be \r\n" +
			"used for shape groups with circular or other non-rectangular cross sections.")]
		public bool HasBoltHoles
		{
			// Bolt-hole settings live in the Configuration object, reached through mConfig, rather
			// than directly on the builder.
			get { return mConfig.UseBoltHoleReduction; }
			// The setter replaces the whole Configuration with a copy from the original's
			// configuration, changed by one With call, instead of editing a field in place.
			set { mTemplate = null; if (mConfig.UseBoltHoleReduction != value) { UpdateTemplate(); mTemplate.Configuration = mConfig.WithBoltHoleReduction(value); } }
		}

        [DisplayName("  # bolts")]
        [IntValueRange(0, false)]
        [Category("Configuration")]
        [Description("Specify the number of bolt holes through the member.")]
        public int BoltCount
		{
            get { return mConfig.NumBolts; }
            // The IntValueRange attribute above limits the grid input. The setter itself stores
            // whatever count it receives once it differs from the original.
            set { mTemplate = null; if (mConfig.NumBolts != value) { UpdateTemplate(); mTemplate.Configuration = mConfig.WithNumBolts(value); } }
		}

        [DisplayName("  Hole Diameter")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Category("Configuration")]
        [Description("Specify the diameter of the bolt holes.  All bolt holes are assumed to have this diameter.")]
        public double BoltHoleDiameter
		{
            get { return mConfig.BoltHoleDiameter; }
            // Doubles are compared with DoubleUtility.Equals rather than !=, and a change again
            // replaces the whole Configuration through WithBoltHoleDiameter.
            set { mTemplate = null; if (!DoubleUtility.Equals(mConfig.BoltHoleDiameter, value)) { UpdateTemplate(); mTemplate.Configuration = mConfig.WithBoltHoleDiameter(value); } }
		}

		[DisplayName("Multi-piece Lams")]
		[Description("Use this option to indicate that a glued laminated timber member has multiple-piece\r\n" +
					 "laminations that have not been edge glued.  This may determine which shear stress \r\n" +
					 "value is chosen from Table 5B.")]
		[Category("Configuration")]
		[BooleanText("Yes", "No")]
		public bool MultiPieceLams
		{
			get { return mConfig.HasMultiPieceLams; }
			set { mTemplate = null; if (mConfig.HasMultiPieceLams != value) { UpdateTemplate(); mTemplate.Configuration = mConfig.WithMultiPieceLams(value); } }
		}


		[Category("Beam")]
		[DisplayName("Beam Type")]
		[Description("This option allows you to specify whether a bending member is simply supported, continuous, \r\nor cantilevered.  Your choice here will affect the effective length (le) used in the calculation \r\nof the Beam Stability Factor, CL.  See NDS Table 3.3.3..")]
		public WoodBeamType BeamType
		{
			get { return mOriginal.BeamType; }
			// Enum properties like this take their display names from EnumConverter, which maps
			// BeamType to the shared beam-type map.
			set { mTemplate = null; if (mOriginal.BeamType != value) { UpdateTemplate(); mTemplate.BeamType = value; } }
		}

		[DisplayName("Loading Pattern")]
		[Category("Beam")]
		[Description("Specifies how a bending member is loaded.  Your selection here will affect the effective \r\n" +
					 "length (le) used in the calculation of the Beam Stability Factor, CL.  See NDS Table 3.3.3.")]
		public LoadingPattern LoadingPattern
		{
			get { return mOriginal.LoadingPattern; }
			set { mTemplate = null; if (mOriginal.LoadingPattern != value) { UpdateTemplate(); mTemplate.LoadingPattern = value; } }
		}

		[DisplayName("Tension Flange On Bottom?")]
		[BooleanText("Yes", "No")]
		[Category("Beam")]
		[Description("Is the tension flange/side of the beam on the bottom (geometric -y face) of the member?\r\n" +
		             "Important: this refers to the shape's XY coordinate system, not the member's YZ system.\r\n" +
		             "Check the allowable stress in the design report to verify your setting.")]
		public bool TensionFlangeOnBottom
		{
            get { return mOriginal.TensionFlangeOnBottom; }
            // The comparison goes through the property getter, which itself reads mOriginal, so it
            // is the same test as comparing mOriginal.TensionFlangeOnBottom.
            set { mTemplate = null; if (TensionFlangeOnBottom != value) { UpdateTemplate(); mTemplate.TensionFlangeOnBottom = value; } }
		}

		[BooleanText("Yes", "No")]
		[DisplayName("Override Lbi?")]
		[Category("Beam")]
		[Description("This option allows you to set the length between inflection points to be used at all sections along the beam.\r\n" +
					 "This may be necessary in cases where the length between inflection points extends beyond the endpoint(s) of a model member.  \r\n" +
					 "This option is only used when calculating CV for glued laminated timber members.")]
		public bool OverrideLbi
		{
			// No separate flag is stored. Lbi being null means no override, and a non-null Lbi
			// means the override is on.
			get { return mOriginal.Lbi != null; }
			// Turning the override on seeds Lbi with 0.1, the same default the Lbi getter shows
			// while it is null. Turning it off sets null, which discards any length that was
			// entered.
			set { mTemplate = null; if (OverrideLbi != value) { UpdateTemplate(); mTemplate.Lbi = value ? 0.1 : (double?)null; } }
		}

		[DisplayName("Lbi")]
        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Category("Beam")]
		[Description("The length between inflection points to be used at all sections along the beam.  \r\n" +
					 "This may be necessary in cases where the length between inflection points extends beyond the endpoint(s) of a model member.  \r\n" +
					 "This option is only used when calculating CV for glued laminated timber members.")]
		public double Lbi
		{
			// While Lbi is null this shows 0.1, the value the override toggle would seed.
			get { return mOriginal.Lbi ?? 0.1; }
			// The comparison uses the displayed value, so entering 0.1 while Lbi is null counts as
			// no change and leaves the override off. Entering 0.2 stores 0.2, which also makes
			// OverrideLbi true.
			set { mTemplate = null; if (!DoubleUtility.Equals(Lbi, value)) { UpdateTemplate(); mTemplate.Lbi = value; } }
		}

		[DisplayName("End Notch Type")]
		[Description("Indicates whether or not the beam has end notches.  Refer to NDS 3.4.3.2 for information regarding shear strength effects.")]
		[Category("Beam")]
		public NotchType EndNotchType
		{
            get { return mConfig.NotchType; }
            // The notch type also drives Visible, which shows NotchDepth and NotchOffset only for
            // certain notch types.
            set { mTemplate = null; if (mConfig.NotchType != value) { UpdateTemplate(); mTemplate.Configuration = mConfig.WithNotchType(value); } }
		}

		[DisplayName("Notch Depth")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE)]
		[Category("Beam")]
		[Description("Specify the notch depth.  Refer to NDS 3.4.3.2.  The depth dn in Figure 3D is the total depth minus this entered value.")]
		public double NotchDepth
		{
            get { return mConfig.NotchDepth; }
            set { mTemplate = null; if (!DoubleUtility.Equals(mConfig.NotchDepth, value)) { UpdateTemplate(); mTemplate.Configuration = mConfig.WithNotchDepth(value); } }
		}

		[DisplayName("Notch Offset, e")]
		[Category("Beam")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE)]
        [Description("Specify the notch offset.  Refer to NDS Figure 3E.  The value entered is the e dimension shown in NDS Figure 3D.")]
		public double NotchOffset
		{
            get { return mConfig.NotchOffset; }
            set { mTemplate = null; if (!DoubleUtility.Equals(mConfig.NotchOffset, value)) { UpdateTemplate(); mTemplate.Configuration = mConfig.WithNotchOffset(value); } }
		}

        [DisplayName("Bearing length at start")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE)]
		[Category("Beam")]
        [Description("The length of bearing at the start of the member.")]
        public double BearingLengthStart
		{
            get { return mOriginal.BearingLengthStart; }
            // Bearing lengths are stored directly on the builder, not in Configuration or CData.
            set { mTemplate = null; if (!DoubleUtility.Equals(mOriginal.BearingLengthStart, value)) { UpdateTemplate(); mTemplate.BearingLengthStart = value; } }
		}

        [DisplayName("Bearing length at end")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE)]
		[Category("Beam")]
        [Description("The length of bearing at the end of the member.")]
        public double BearingLengthEnd
		{
            get { return mOriginal.BearingLengthEnd; }
            set { mTemplate = null; if (!DoubleUtility.Equals(mOriginal.BearingLengthEnd, value)) { UpdateTemplate(); mTemplate.BearingLengthEnd = value; } }
		}

		[DisplayName("Check bearing at start?")]
		[Category("Beam")]
		[Description("Should the design members be checked for bearing perpendicular to the grain at the start of the member?")]
		[BooleanText("Yes", "No")]
        public bool CheckBearingAtStart
		{
			get { return mOriginal.CheckBearingAtStart; }
			set { mTemplate = null; if (CheckBearingAtStart != value) { UpdateTemplate(); mTemplate.CheckBearingAtStart = value; } }
		}

		[DisplayName("Check bearing at end?")]
		[Category("Beam")]
		[Description("Should the design members be checked for bearing perpendicular to the grain at the end of the member?")]
        [BooleanText("Yes", "No")]
        public bool CheckBearingAtEnd
		{
			get { return mOriginal.CheckBearingAtEnd; }
			set { mTemplate = null; if (CheckBearingAtEnd != value) { UpdateTemplate(); mTemplate.CheckBearingAtEnd = value; } }
		}

		[DisplayName("Bearing force direction")]
		[Category("Beam")]
		[StringComboBox]
		[Description("The member force direction to use for bearing checks.")]
		public string BearingForceIsVy
		{
			// The stored bool is shown as the text "Vy" when true and "Vz" when false, to fit the
			// string combo box.
			get { return mOriginal.BearingForceIsVy ? "Vy" : "Vz" ; }
			// Any string other than exactly "Vy" stores false, so "Vz" or an unexpected entry both
			// select the Vz direction.
			set { mTemplate = null; if (BearingForceIsVy != value) { UpdateTemplate(); mTemplate.BearingForceIsVy = "Vy" == value; } }
		}

		[DisplayName("Shear @ d from start?")]
		[Category("Beam")]
		[Description("Calculate the critical shear \"@ d\" from the face of the supporting member?\r\n" +
					 "If Yes, locations between the face of the support and \"d\" are not checked for shear. See NDS 3.4.3.1(a)")]
		[BooleanText("Yes", "No")]
		public bool ShearAtDFromStart
		{
			get { return mOriginal.CalcStartShearAtD; }
			set { mTemplate = null; if (mOriginal.CalcStartShearAtD != value) { UpdateTemplate(); mTemplate.CalcStartShearAtD = value; } }
		}

		[DisplayName("Shear @ d from end?")]
		[Category("Beam")]
		[Description("Calculate the critical shear \"@ d\" from the face of the supporting member?\r\n" +
					 "If Yes, locations between the face of the support and \"d\" are not checked for shear. See NDS 3.4.3.1(a)")]
		[BooleanText("Yes", "No")]
		public bool ShearAtDFromEnd
		{
			get { return mOriginal.CalcEndShearAtD; }
			set { mTemplate = null; if (mOriginal.CalcEndShearAtD != value) { UpdateTemplate(); mTemplate.CalcEndShearAtD = value; } }
		}

		[DisplayName("Moisture Condition")]
		[Category("C-Factors")]
		[Description("Select the service moisture condition, which will influence the \r\n" +
					 "Wet Service Factor (CM) and the Temperature Factor (Ct).")]
		public WoodMoisture MoistureCondition
		{
            get { return cData.MoistureCondition; }
            set { mTemplate = null; if (cData.MoistureCondition != value) { UpdateTemplate(); mTemplate.CData = cData.WithMoisture(value); } }
		}

		[DisplayName("Temp. Range")]
		[Category("C-Factors")]
		[Description("Specify the extreme temperature conditions which will influence the Temperature Factor (Ct).  See NDS 2.3.3.")]
		public WoodTemp TempRange
		{
            get { return cData.Temperature; }
            set { mTemplate = null; if (cData.Temperature != value) { UpdateTemplate(); mTemplate.CData = cData.WithTemperature(value); } }
		}

		[DisplayName("Wet Service Factor, CM")]
		[Category("C-Factors")]
		[Description("Select how to use the Wet Service Factor, CM.  Reference design values are based on the moisture service conditions\r\nspecified in NDS 4.1.4 (sawn lumber) or 5.1.4 (glulam).  Note that by overriding this factor you cause the overridden\r\nvalue to apply for checks made at every location on every member for every load case.  Some factors might otherwise\r\nhave various different values calculated, so think carefully before deciding to override the factor.")]
		public CFactorOption CMOption
		{
			// The option comes from the original CData's info for CM. A change replaces the whole
			// CData with one from CFactorUsingOption.
			get { return GetCFactorUseOption(CFactor.CM); }
			set { mTemplate = null; if (GetCFactorUseOption(CFactor.CM) != value) { UpdateTemplate(); mTemplate.CData = CFactorUsingOption(CFactor.CM, value); } }
		}

		[DisplayName(" CM")]
		[Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Category("C-Factors")]
		[Description("The value you wish to set for the wet service factor, CM.")]
		public double CM
		{
			get { return GetCFactorValue(CFactor.CM); }
			// Writing a value always stores it as an override, so entering a CM value also
			// switches CM to Override even if it was Calculate. The comparison uses
			// GetCFactorValue, which gives 1.0 when no value is stored, so entering 1.0 in that
			// state makes no change.
			set { mTemplate = null; if (!AreEqual(CFactor.CM, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.CM, value); } }
		}

		[DisplayName("Temperature Factor, Ct")]
		[Category("C-Factors")]
		[Description("Select how to use the Temperature Factor, Ct.  When structural members will experience sustained exposure to elevated\r\ntemperatures, reference design values should be multiplied by Ct, specified inNDS 2.3.3.  Note that by overriding this \r\nfactor you cause the overridden value to apply for checks made at every location on every member for every load case.  \r\nSome factors might otherwise have various different values calculated, so think carefully before deciding to override the factor.")]
		public CFactorOption CtempOption
		{
			get { return GetCFactorUseOption(CFactor.Ctemp); }
			set { mTemplate = null; if (GetCFactorUseOption(CFactor.Ctemp) != value) { UpdateTemplate(); mTemplate.CData = CFactorUsingOption(CFactor.Ctemp, value); } }
		}

		[DisplayName(" Ct")]
		[Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Category("C-Factors")]
		[Description("The value you wish to set for the temperature factor, Ct.")]
		public double Ctemp
		{
			get { return GetCFactorValue(CFactor.Ctemp); }
			set { mTemplate = null; if (!AreEqual(CFactor.Ctemp, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.Ctemp, value); } }
		}

		[DisplayName("Incising Factor, Ci")]
		[Category("C-Factors")]
		[Description("Select how to use the Incising Factor (Ci) for the members in the design group.  If the factor is set\r\nto 'Override', the incising criteria listed in NDS 4.3.8 is assumed to be met and the value will be used\r\nat every location, for every member and every load case.  Calculated Ci factors might otherwise vary.")]
		public CFactorOption CincisingOption
		{
			get { return GetCFactorUseOption(CFactor.Cincising); }
			set { mTemplate = null; if (GetCFactorUseOption(CFactor.Cincising) != value) { UpdateTemplate(); mTemplate.CData = CFactorUsingOption(CFactor.Cincising, value); } }
		}

		[DisplayName(" Ci")]
		[Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Category("C-Factors")]
		[Description("The value to use for the incising factor, Ci.")]
		public double Cincising
		{
			get { return GetCFactorValue(CFactor.Cincising); }
			set { mTemplate = null; if (!AreEqual(CFactor.Cincising, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.Cincising, value); } }
		}

		[DisplayName("Repetitive Member Factor, Cr")]
		[Category("C-Factors")]
		[Description("Select how to use the Repetitive Factor (Cr) for the members in the design group.\r\nWhen set to Calculate, the repetitive factor will be uses per NDS 4.3.9.\r\nThis option is only available for visually and mechanically graded dimension lumber.")]
		public CFactorOption CrOption
		{
			get { return GetCFactorUseOption(CFactor.Cr); }
			set { mTemplate = null; if (GetCFactorUseOption(CFactor.Cr) != value) { UpdateTemplate(); mTemplate.CData = CFactorUsingOption(CFactor.Cr, value); } }
		}

		[DisplayName(" Cr")]
		[Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Category("C-Factors")]
		[Description("The value to use for the repetitive member factor, Cr.")]
		public double Cr
		{
			get { return GetCFactorValue(CFactor.Cr); }
			set { mTemplate = null; if (!AreEqual(CFactor.Cr, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.Cr, value); } }
		}

		[DisplayName("Buckling Stiffness Factor, CT")]
		[Category("C-Factors")]
		[Description("Select how to use the Buckling Stiffness Factor (CT) for the members in the design group. \r\n" +
					 "This option is only available for visually and mechanically graded dimension lumber \r\n" +
					 "and assumes the members meet the criteria listed in NDS 4.4.2.1.")]
		public CFactorOption CTOption
		{
			get { return GetCFactorUseOption(CFactor.CT); }
			set { mTemplate = null; if (GetCFactorUseOption(CFactor.CT) != value) { UpdateTemplate(); mTemplate.CData = CFactorUsingOption(CFactor.CT, value); } }
		}

		[DisplayName(" CT")]
		[Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Category("C-Factors")]
		[Description("The value to use for the buckling stiffness factor, CT.")]
		public double CT
		{
			get { return GetCFactorValue(CFactor.CT); }
			set { mTemplate = null; if (!AreEqual(CFactor.CT, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.CT, value); } }
		}

		[DisplayName("Bearing Area Factor, Cb")]
		[Category("C-Factors")]
		[Description("Select how to use the Bearing Area Factor (Cb) for the members in the design group, per NDS 3.10.4.")]
		public CFactorOption CbOption
		{
			get { return GetCFactorUseOption(CFactor.Cb); }
			set { mTemplate = null; if (GetCFactorUseOption(CFactor.Cb) != value) { UpdateTemplate(); mTemplate.CData = CFactorUsingOption(CFactor.Cb, value); } }
		}

		[DisplayName(" Cb")]
		[Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Category("C-Factors")]
		[Description("The value to use for the bearing area factor, Cb.")]
		public double Cb
		{
			get { return GetCFactorValue(CFactor.Cb); }
			set { mTemplate = null; if (!AreEqual(CFactor.Cb, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.Cb, value); } }
		}

		[DisplayName(" KM Value")]
		[Category("C-Factors")]
		[Description("KM is a parameter used in calculating the buckling stiffness factor. KM = 2300 for wood seasoned \r\n" +
					 "to 19% moisture content or less at the time of plywood attachment. KM = 1200 for unseasoned or \r\n" +
					 "partially seasoned wood at the time of plywood attachment. See NDS 4.4.2.1.")]
		public WoodKM KM
		{
            // KM is stored in CData beside the factors, and Visible shows it only while the CT
            // option is Calculate.
            get { return cData.KM; }
            set { mTemplate = null; if (cData.KM != value) { UpdateTemplate(); mTemplate.CData = cData.WithKM(value); } }
		}

        [DisplayName("Slenderness Limit Increase")]
        [BooleanText("Yes", "No")]
		[Category("C-Factors")]
		[Description("Should the slenderness limit be increased to 75 when considering the Column Stability Factor, Cp.\r\n" +
					 "See NDS 3.7.1.4")]
		public bool SlendernessLimitIncrease
		{
            get { return cData.SlendernessLimitIncrease; }
            // A change rebuilds the template with CData copied from the original through
            // WithSlendernessLimitIncrease.
            set { mTemplate = null; if (SlendernessLimitIncrease != value) { UpdateTemplate(); mTemplate.CData = cData.WithSlendernessLimitIncrease(value); } }
		}

		[DisplayName("Curvature Factor, Cc")]
		[Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Category("C-Factors")]
		[Description("Enter a Curvature Factor to use adjust the Reference Design Bending Value, Fb, for glued laminated beams only.\r\n" +
					 "The value entered here will apply for checks made at every location on every member for every load case.\r\n" +
					 "Think carefully before setting this to a value other than 1.0.")]
		public double Cc
		{
			// Cc has no matching option or override-toggle property, and Visible has no case for
			// it, so its visibility is left to the base. Any value entered is stored as an
			// override.
			get { return GetCFactorValue(CFactor.Cc); }
			set { mTemplate = null; if (!AreEqual(CFactor.Cc, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.Cc, value); } }
		}

		[DisplayName("Pole/Pile Treatment")]
		[Category("C-Factors")]
		[Description("Indicate what type of treatment this pole/pile has.  This affects the condition treatment factor, Cct.")]
		public ConditionTreatment Treatment
		{
            get { return mOriginal.ConditionTreatment; }
            // Stored on the builder itself, while the related Cct factor is controlled through
            // CData on the Overrides page.
            set { mTemplate = null; if (mOriginal.ConditionTreatment != value) { UpdateTemplate(); mTemplate.ConditionTreatment = value; } }
		}

		[DisplayName("Pole/Pile Group Count")]
		[Category("C-Factors")]
		[Description("Indicate how many piles are in a group sharing load.  This affects the load sharing factor, Cls.")]
		[IntValueRange(1, false)]
		public int PoleGroupCount
		{
            get { return mOriginal.PolePileGroupCount; }
            set { mTemplate = null; if (mOriginal.PolePileGroupCount != value) { UpdateTemplate(); mTemplate.PolePileGroupCount = value; } }
		}

		[DisplayName("Override CF")]
		[Category("Overrides")]
		[BooleanText("Yes", "No")]
		[Description("Checking this option allows you to override the size factor, CF.  Used when conditions meet those \r\n" +
					 "specified in NDS 4.3.6.  Note that by overriding this factor you cause the overridden value to apply \r\n" +
					 "for checks made at every location on every member for every load case.  Some factors might otherwise \r\n" +
					 "have various different values calculated, so think carefully before deciding to override the factor.")]
		public bool OverrideCF
		{
			// The toggle reads override status straight from the factor table. Switching it goes
			// through OverrideCFactor, which uses Override(1.0) for on and Calculate for off.
			get { return IsOverride(CFactor.CF); }
			// Because turning the toggle on always seeds 1.0, switching it off and on again loses
			// any earlier CF value.
			set { mTemplate = null; if (IsOverride(CFactor.CF) != value) { UpdateTemplate(); mTemplate.CData = OverrideCFactor(CFactor.CF, value); } }
		}

		[DisplayName("CF")]
		[Category("Overrides")]
		[Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Description("The value you wish to set for the size factor, CF.")]
		public double CF
		{
			get { return GetCFactorValue(CFactor.CF); }
			// The same value path as the other factor properties: a differing value is wrapped
			// with CFactorInfo.Override and placed in a new CData.
			set { mTemplate = null; if (!AreEqual(CFactor.CF, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.CF, value); } }
		}

		[DisplayName("Override CI")]
		[Category("Overrides")]
		[BooleanText("Yes", "No")]
		[Description("Checking this option allows you to override the stress interaction factor, CI.  Used for tapered \r\n" +
					 "glulam members, specified in NDS 5.3.9.  Note that by overriding this factor you cause the overridden \r\n" +
					 "value to apply for checks made at every location on every member for every load case.  Some factors \r\n" +
					 "might otherwise have various different values calculated, so think carefully before deciding to override \r\n" +
					 "the factor.")]
		public bool OverrideCI
		{
			get { return IsOverride(CFactor.CI); }
			set { mTemplate = null; if (IsOverride(CFactor.CI) != value) { UpdateTemplate(); mTemplate.CData = OverrideCFactor(CFactor.CI, value); } }
		}

		[DisplayName("CI")]
		[Category("Overrides")]
		[Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Description("The value you wish to set for the stress interaction factor, CI.")]
		public double CI
		{
			get { return GetCFactorValue(CFactor.CI); }
            set { mTemplate = null; if (!AreEqual(CFactor.CI, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.CI, value); } }
		}

		[DisplayName("Override CL")]
		[Category("Overrides")]
		[BooleanText("Yes", "No")]
		[Description("Checking this option allows you to override the Beam Stability Factor, CL.  Used for reference bending \r\n" +
					 "design values, Fb, specified in NDS 3.3.3.  Note that by overriding this factor you cause the overridden \r\n" +
					 "value to apply for checks made at every location on every member for every load case.  Some factors might \r\n" +
					 "otherwise have various different values calculated, so think carefully before deciding to override the factor.")]
		public bool OverrideCL
		{
			get { return IsOverride(CFactor.CL); }
			set { mTemplate = null; if (IsOverride(CFactor.CL) != value) { UpdateTemplate(); mTemplate.CData = OverrideCFactor(CFactor.CL, value); } }
		}

		[DisplayName("CL")]
		[Category("Overrides")]
		[Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Description("The value you wish to set for the Beam Stability Factor, CL.")]
		public double CL
		{
			get { return GetCFactorValue(CFactor.CL); }
			set { mTemplate = null; if (!AreEqual(CFactor.CL, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.CL, value); } }
		}

		[DisplayName("Override CP")]
		[Category("Overrides")]
		[BooleanText("Yes", "No")]
		[Description("Checking this option allows you to override the column stability factor, CP.  Used for reference design \r\n" +
					 "values parallel to grain, Fc, specified in NDS 3.7.  Note that by overriding this factor you cause the \r\n" +
					 "overridden value to apply for checks made at every location on every member for every load case.  Some \r\n" +
					 "factors might otherwise have various different values calculated, so think carefully before deciding to \r\n" +
					 "override the factor.")]
		public bool OverrideCP
		{
			get { return IsOverride(CFactor.CP); }
			set { mTemplate = null; if (IsOverride(CFactor.CP) != value) { UpdateTemplate(); mTemplate.CData = OverrideCFactor(CFactor.CP, value); } }
		}

		[DisplayName("CP")]
		[Category("Overrides")]
		[Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Description("The value you wish to set for the column stability factor, CP.")]
		public double CP
		{
			get { return GetCFactorValue(CFactor.CP); }
			set { mTemplate = null; if (!AreEqual(CFactor.CP, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.CP, value); } }
		}

		[DisplayName("Override CV")]
		[Category("Overrides")]
		[BooleanText("Yes", "No")]
		[Description("Checking this option allows you to override the volume factor, CV.  Used when structural glulam or structural composite lumber members \r\n" +
					 "are loaded in bending about the x-x axis, specified in NDS 5.3.6.  Note that by overriding this factor you \r\n" +
					 "cause the overridden value to apply for checks made at every location on every member for every load case.  \r\n" +
					 "Some factors might otherwise have various different values calculated, so think carefully before deciding \r\n" +
					 "to override the factor.")]
		public bool OverrideCV
		{
			get { return IsOverride(CFactor.CV); }
			set { mTemplate = null; if (IsOverride(CFactor.CV) != value) { UpdateTemplate(); mTemplate.CData = OverrideCFactor(CFactor.CV, value); } }
		}

		[DisplayName("CV")]
		[Category("Overrides")]
		[Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Description("The value you wish to set for the volume factor, CV.")]
		public double CV
		{
			get { return GetCFactorValue(CFactor.CV); }
			set { mTemplate = null; if (!AreEqual(CFactor.CV, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.CV, value); } }
		}

		[DisplayName("Override Ccs")]
		[Category("Overrides")]
		[BooleanText("Yes", "No")]
		[Description("Checking this option allows you to override the critical section factor, Ccs.  Compression design \r\n" +
					 "values for piles and poles are based on the strength at the tip.  The increase for location of critical \r\n" +
					 "section shall not exceed 10% (Ccs<= 1.10), specified in NDS 6.3.9.  Note that by overriding this factor \r\n" +
					 "you cause the overridden value to apply for checks made at every location on every member for every load \r\n" +
					 "case.  Some factors might otherwise have various different values calculated, so think carefully before \r\n" +
					 "deciding to override the factor.")]
		public bool OverrideCcs
		{
			get { return IsOverride(CFactor.Ccs); }
			set { mTemplate = null; if (IsOverride(CFactor.Ccs) != value) { UpdateTemplate(); mTemplate.CData = OverrideCFactor(CFactor.Ccs, value); } }
		}

		[DisplayName("Ccs")]
		[Category("Overrides")]
		[Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Description("The value you wish to set for the critical section factor, Ccs.")]
		public double Ccs
		{
			get { return GetCFactorValue(CFactor.Ccs); }
			set { mTemplate = null; if (!AreEqual(CFactor.Ccs, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.Ccs, value); } }
		}

		[DisplayName("Override Cct")]
		[Category("Overrides")]
		[BooleanText("Yes", "No")]
		[Description("Checking this option allows you to override the condition treatment factor, Cct.  This factor is applied \r\n" +
					 "to piles and poles if conditioning other than air-dried was used prior to treatment, specified in NDS 6.3.5.  \r\n" +
					 "Note that by overriding this factor you cause the overridden value to apply for checks made at every location \r\n" +
					 "on every member for every load case.  Some factors might otherwise have various different values calculated, \r\n" +
					 "so think carefully before deciding to override the factor.")]
		public bool OverrideCct
		{
			get { return IsOverride(CFactor.Cct); }
			set { mTemplate = null; if (IsOverride(CFactor.Cct) != value) { UpdateTemplate(); mTemplate.CData = OverrideCFactor(CFactor.Cct, value); } }
		}

		[DisplayName("Cct")]
		[Category("Overrides")]
		[Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Description("The value you wish to set for the condition treatment factor, Cct.")]
		public double Cct
		{
			get { return GetCFactorValue(CFactor.Cct); }
			set { mTemplate = null; if (!AreEqual(CFactor.Cct, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.Cct, value); } }
		}

        [DisplayName("Override Cfu")]
        [Category("Overrides")]
        [BooleanText("Yes", "No")]
        [Description("Checking this option allows you to override the flat use factor, Cfu.  Used when sawn lumber 2 to 4 \r\n" +
                     "in. thick is loaded on the wide face, specified in NDS 4.3.7.  Note that by overriding this factor you \r\n" +
                     "cause the overridden value to apply for checks made at every location on every member for every load case.  \r\n" +
                     "Some factors might otherwise have various different values calculated, so think carefully before deciding \r\n" +
                     "to override the factor.")]
        public bool OverrideCfu
		{
			get { return IsOverride(CFactor.Cfu); }
			set { mTemplate = null; if (IsOverride(CFactor.Cfu) != value) { UpdateTemplate(); mTemplate.CData = OverrideCFactor(CFactor.Cfu, value); } }
		}

		[DisplayName("Cfu")]
		[Category("Overrides")]
		[Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Description("The value you wish to set for the flat use factor, Cfu.")]
		public double Cfu
		{
			get { return GetCFactorValue(CFactor.Cfu); }
			set { mTemplate = null; if (!AreEqual(CFactor.Cfu, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.Cfu, value); } }
		}

		[DisplayName("Override Cls")]
		[Category("Overrides")]
		[BooleanText("Yes", "No")]
		[Description("Checking this option allows you to override the load sharing factor, Cls.  For piles, reference design \r\n" +
					 "values are based on single piles.  If multiple piles are connected by force distributing elements so that \r\n" +
					 "the pile group deforms as a single element, this factor is used, specified in NDS 6.3.11.  Note that by \r\n" +
					 "overriding this factor you cause the overridden value to apply for checks made at every location on every \r\n" +
					 "member for every load case.  Some factors might otherwise have various different values calculated, so think \r\n" +
					 "carefully before deciding to override the factor.")]
		public bool OverrideCls
		{
			get { return IsOverride(CFactor.Cls); }
			set { mTemplate = null; if (IsOverride(CFactor.Cls) != value) { UpdateTemplate(); mTemplate.CData = OverrideCFactor(CFactor.Cls, value); } }
		}

		[DisplayName("Cls")]
        [Category("Overrides")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("The value you wish to set for the load sharing factor, Cls.")]
		public double Cls
		{
			get { return GetCFactorValue(CFactor.Cls); }
			set { mTemplate = null; if (!AreEqual(CFactor.Cls, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.Cls, value); } }
		}

		[DisplayName("Override Cvr")]
		[Category("Overrides")]
		[BooleanText("Yes", "No")]
		[Description("Checking this option allows you to override the shear reduction factor, Cvr.  Used for the design of \r\n" +
					 "non-prismatic members, members subject to impact or cyclic loading, members at notches, or members at \r\n" +
					 "connections, specified in NDS 5.3.10.  Note that by overriding this factor you cause the overridden value \r\n" +
					 "to apply for checks made at every location on every member for every load case.  Some factors might otherwise \r\n" +
					 "have various different values calculated, so think carefully before deciding to override the factor.")]
        public bool OverrideCvr
		{
			get { return IsOverride(CFactor.Cvr); }
			set { mTemplate = null; if (IsOverride(CFactor.Cvr) != value) { UpdateTemplate(); mTemplate.CData = OverrideCFactor(CFactor.Cvr, value); } }
		}

		[DisplayName("Cvr")]
		[Category("Overrides")]
		[Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Description("The value you wish to set for the shear reduction factor, Cvr.")]
		public double Cvr
		{
			get { return GetCFactorValue(CFactor.Cvr); }
			set { mTemplate = null; if (!AreEqual(CFactor.Cvr, value)) { UpdateTemplate(); mTemplate.CData = SetOverriddenCFactor(CFactor.Cvr, value); } }
		}


		#region Wood Material Overrides -- Allowable stress for axial tension and compression perpendicular to grain


		[DisplayName("Override Ft (Poles & Piles)")]
		[Category("Material Overrides")]
		[BooleanText("Yes", "No")]
		[Description("Checking this option allows you to override the allowable stress for axial tension, Ft.")]
		public bool OverrideFt
		{
            // Ft follows the same nullable-override scheme as Lbi: null means no override, and
            // turning it on seeds 1.0.
            get { return mOriginal.Ft != null; }
            set { mTemplate = null; if (OverrideFt != value) { UpdateTemplate(); mTemplate.Ft = value ? 1.0 : (double?)null; } }
		}

		[DisplayName("Ft (Poles & Piles)")]
		[Category("Material Overrides")]
		[Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Description("The value you wish to set for the allowable stress for axial tension, Ft.")]
		public double Ft
		{
            // Shows 1.0 while no override is stored. Entering 1.0 in that state is treated as
            // unchanged because the setter compares against this displayed value.
            get { return mOriginal.Ft ?? 1.0; }
            set { mTemplate = null; if (!DoubleUtility.Equals(Ft, value)) { UpdateTemplate(); mTemplate.Ft = value; } }
		}

		[DisplayName("Override Fcp")]
		[Category("Material Overrides")]
		[BooleanText("Yes", "No")]
		[Description("Checking this option allows you to override the allowable stress for compression perpendicular to grain, Fcp.")]
		public bool OverrideFcp
		{
            get { return mOriginal.Fcp != null; }
            set { mTemplate = null; if (OverrideFcp != value) { UpdateTemplate(); mTemplate.Fcp = value ? 1.0 : (double?)null; } }
		}

		[DisplayName("Fcp")]
		[Category("Material Overrides")]
		[Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
		[Description("The value you wish to set for the allowable stress for compression perpendicular to grain, Fcp.")]
		public double Fcp
		{
            // Shows 1.0 when Fcp is null, matching the seed value used by OverrideFcp.
            get { return mOriginal.Fcp ?? 1.0; }
            set { mTemplate = null; if (!DoubleUtility.Equals(mOriginal.Fcp, value)) { UpdateTemplate(); mTemplate.Fcp = value; } }
		}


		#endregion


		[DisplayName("Neglect Size Constraints?")]
		[BooleanText("Yes", "No")]
		[Category("Material Overrides")]
		[Description("Should the Size Checks allow a Beam/Stringer material to be used with Post/Timber shapes? Ref. NDS 4.1.3.3")]
		public bool NeglectBeamStringerSizeConstraints
		{
			get { return mOriginal.NeglectBeamStringerSizeConstraints; }
			// A plain flag on the builder, staged the same way as the other builder fields.
			set { mTemplate = null; if (NeglectBeamStringerSizeConstraints != value) { UpdateTemplate(); mTemplate.NeglectBeamStringerSizeConstraints= value; } }
		}


		#region Overrides for UIObject


		/// <summary>
		/// Returns the name-to-enum map for an enum-typed property. Reading Value builds the lazy
		/// map on first use. The cases use nameof, so renaming a property keeps its case in step.
		/// Any name not listed falls through to the base class.
		/// </summary>
		public override IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
		{
			switch (propertyName)
			{
				case nameof(Specification): return mSpecificationMap.Value;
				case nameof(BeamType): return mBeamTypeMap.Value;
				case nameof(LoadingPattern): return mLoadingPatternMap.Value;
				case nameof(EndNotchType): return mNotchTypeMap.Value;
				case nameof(MoistureCondition): return mWoodMoistureMap.Value;
				case nameof(TempRange): return mTempRangeMap.Value;
				case nameof(KM): return mWoodKMMap.Value;
				case nameof(Treatment): return mConditionTreatmentMap.Value;
				// All six CFactorOption properties share this one map.
				case nameof(CrOption): return mCFactorOptoinsMap.Value;
				case nameof(CMOption): return mCFactorOptoinsMap.Value;
				case nameof(CtempOption): return mCFactorOptoinsMap.Value;
				case nameof(CincisingOption): return mCFactorOptoinsMap.Value;
				case nameof(CTOption): return mCFactorOptoinsMap.Value;
				case nameof(CbOption): return mCFactorOptoinsMap.Value;
			}
			return base.EnumConverter(propertyName);
		}

		/// <summary>
		/// Supplies the choices for properties marked StringComboBox.
		/// </summary>
		public override IReadOnlyList<string> StringDropDownOptions(string propertyName)
		{
			// Only BearingForceIsVy gets the two-item list here; every other name is passed to the
			// base class.
			if (nameof(BearingForceIsVy) == propertyName) return mBearingDirectionValues.Value;

			return base.StringDropDownOptions(propertyName);
		}

		#region Visible

		/// <summary>
		/// Decides whether a dependent input is shown, reading state from mOriginal. A field
		/// therefore appears or hides according to the original values, not a pending template. For
		/// example, with UseBoltHoleReduction true, BoltCount and BoltHoleDiameter are shown.
		/// </summary>
		public override bool Visible(string propertyName, string categoryName)
		{
			switch (propertyName)
			{
				case nameof(BoltCount): return mConfig.UseBoltHoleReduction;
				case nameof(BoltHoleDiameter): return mConfig.UseBoltHoleReduction;
				// Notch depth applies to both compression-face and tension-face notches. The
				// offset below applies only to compression-face notches, and any other notch type
				// hides both.
				case nameof(NotchDepth): 
					return mConfig.NotchType == NotchType.CompressionFace 
						|| mConfig.NotchType == NotchType.TensionFace;
				case nameof(NotchOffset): return mConfig.NotchType == NotchType.CompressionFace;
				// Each factor value field appears only while its factor is overridden. Turning an
				// override toggle on, or picking Override in an option list, is what reveals the
				// value box.
				case nameof(CM): return IsOverride(CFactor.CM);
				case nameof(Ctemp): return IsOverride(CFactor.Ctemp);
				case nameof(Cincising): return IsOverride(CFactor.Cincising);
				case nameof(Cr): return IsOverride(CFactor.Cr);
				case nameof(CT): return IsOverride(CFactor.CT);
				// KM is shown only while CT is set to Calculate, and hidden under Ignore or
				// Override.
				case nameof(KM): return GetCFactorUseOption(CFactor.CT) == CFactorOption.Calculate;
				case nameof(Cb): return IsOverride(CFactor.Cb);
				case nameof(CF): return IsOverride(CFactor.CF);
				case nameof(CI): return IsOverride(CFactor.CI);
				case nameof(CL): return IsOverride(CFactor.CL);
				case nameof(CP): return IsOverride(CFactor.CP);
				case nameof(CV): return IsOverride(CFactor.CV);
				case nameof(Ccs): return IsOverride(CFactor.Ccs);
				case nameof(Cct): return IsOverride(CFactor.Cct);
				case nameof(Cfu): return IsOverride(CFactor.Cfu);
				case nameof(Cls): return IsOverride(CFactor.Cls);
				case nameof(Cvr): return IsOverride(CFactor.Cvr);
				// Lbi, Ft and Fcp appear only while their nullable value is set, which is exactly
				// when the matching override toggle reads true.
				case nameof(Lbi): return mOriginal.Lbi != null;
				case nameof(Ft): return mOriginal.Ft != null;
				case nameof(Fcp): return mOriginal.Fcp != null;
				// The bearing force direction is shown only when at least one end has its bearing
				// check switched on.
				case nameof(BearingForceIsVy): return mOriginal.CheckBearingAtEnd || mOriginal.CheckBearingAtStart;
			}

			// Any property not listed here, including the base class's own properties, is left to
			// the base rule.
			return base.Visible(propertyName, categoryName);
		}

		#endregion

		/// <summary>
		/// Keeps the base category for each property, except that the base's "Change This" label is
		/// renamed to "Wood".
		/// </summary>
		public override string Category(string propertyName)
		{
			string category = base.Category(propertyName);

			return (category == "Change This") ? "Wood" : category;
		}

		/// <summary>
		/// The Axial, Overrides and Material Overrides categories start collapsed. Every other
		/// category starts expanded only if the base class also says so.
		/// </summary>
		public override bool CategoryStartsExpanded(string categoryName)
		{
			return categoryName != "Axial" &&
				   categoryName != "Overrides" &&
				   categoryName != "Material Overrides" &&
				   base.CategoryStartsExpanded(categoryName);
		}

		/// <summary>
		/// Returns the shared immutable list defined above, so callers all see the same order.
		/// </summary>
		public override ImmutableList<string> GetOrderedCategories() => mCategoryOrder;


		#endregion


		/// <summary>
		/// A shorthand for the original's CData. Every helper below reads and derives from this
		/// object, never from mTemplate, so each CData it returns is the original data with one
		/// change applied.
		/// </summary>
		private CData cData => mOriginal.CData;
		/// <summary>
		/// Looks up one factor's stored info, holding its use option and optional value, from the
		/// original factor table.
		/// </summary>
		private CFactorInfo GetCFactorInfo(CFactor factor)
		{
			return cData.Factors.Info(factor);
		}
		/// <summary>
		/// A missing value reads as 1.0, so a factor with no stored number shows 1.0 in the grid.
		/// </summary>
		private double GetCFactorValue(CFactor factor)
		{
			return GetCFactorInfo(factor).Value ?? 1.0;
		}
		/// <summary>
		/// Gives the Ignore, Calculate or Override choice shown by the option properties.
		/// </summary>
		private CFactorOption GetCFactorUseOption(CFactor factor)
		{
			return GetCFactorInfo(factor).UseOption;
		}
		/// <summary>
		/// Override status is asked of the factor table directly, through IsFactorOverriden. Both
		/// the value-field visibility and the override toggles depend on it.
		/// </summary>
		private bool IsOverride(CFactor factor)
		{
			return cData.Factors.IsFactorOverriden(factor);
		}
		/// <summary>
		/// Compares a proposed value with the displayed value, after the 1.0 default, using
		/// DoubleUtility.Equals.
		/// </summary>
		private bool AreEqual(CFactor factor, double value)
		{
			return DoubleUtility.Equals(GetCFactorValue(factor), value);
		}
		/// <summary>
		/// Switching on stores an override of 1.0, and switching off returns the factor to
		/// Calculate. For example, if CL is overridden at 0.85, toggling off and then on again
		/// leaves CL at 1.0.
		/// </summary>
		private CData OverrideCFactor(CFactor factor, bool ovrRide)
		{
			return ovrRide ? SetOverriddenCFactor(factor, 1.0) : SetCFactor(factor, CFactorInfo.Calculate);
		}
		/// <summary>
		/// Wraps the number with CFactorInfo.Override, which is the single route by which value
		/// setters store a factor value.
		/// </summary>
		private CData SetOverriddenCFactor(CFactor factor, double value)
		{
			return SetCFactor(factor, CFactorInfo.Override(value));
		}
		/// <summary>
		/// Builds a new factor table with one entry replaced and returns a new CData holding it.
		/// Nothing is stored here; the calling setter assigns the result to mTemplate.CData.
		/// </summary>
		private CData SetCFactor(CFactor factor, CFactorInfo info)
		{
			return cData.WithFactors(cData.Factors.WithOverride(factor, info));
		}
		/// <summary>
		/// Converts a chosen option into new CData. Ignore and Calculate map to the matching shared
		/// infos, while Override goes through OverrideCFactor and so starts at 1.0 rather than
		/// keeping any earlier value.
		/// </summary>
		private CData CFactorUsingOption(CFactor factor, CFactorOption option)
		{
			switch (option)
			{
				case CFactorOption.Ignore: return SetCFactor(factor, CFactorInfo.Ignore);
				case CFactorOption.Calculate: return SetCFactor(factor, CFactorInfo.Calculate);
				case CFactorOption.Override: return OverrideCFactor(factor, true);
				// An option value outside the three handled cases raises an IXRARIXException
				// instead of being stored.
				default: throw new IXRARIXException("was a new CFactorOption added?");
			}
		}

		/// <summary>
		/// A shorthand for the original's Configuration. The bolt, lamination and notch properties
		/// read it, Visible reads it, and their setters build replacement Configurations from it.
		/// </summary>
		private ConfigurationParameters mConfig => mOriginal.Configuration;
	}
}
