/*
 * Presents steel member design settings as property grid rows, turns each grid edit into a builder
 * that holds one change, and decides which rows and groups the grid shows. Every editable property
 * reads its current value from mOriginal. Its setter first clears mTemplate, then, only when the
 * value really differs, rebuilds mTemplate from mOriginal and writes that one field or a
 * With-modified copy of a nested parameter object. The decoration overrides all read the same
 * original state. EnumConverter supplies display-name maps, Category renames placeholder groups by
 * composite status, and Visible hides rows by composite status, code edition and override flags.
 * GetOrderedCategories and CategoryStartsExpanded fix the grid layout.
 */
namespace IXRARIX.Design.Members.Steel
{
    using IXRARIX.Core.Utility;
    using IXRARIX.Core.Utility.Reflection;
    using IXRARIX.Core.Units;
    using IXRARIX.Data;
    using IXRARIX.Data.Shapes.Database;
    using System.Collections.Generic;
    using System.Collections.Immutable;
    using System.ComponentModel;
    using System.Linq;
    using Model;

    /// <summary>
    /// This is a UI view of parameters.  It hides parameters that are not relevant and adds categories to organize the parameter grid.
    /// </summary>
    [DisplayName("Steel Design")]
    public class UISteelParameters : UIDesignParameters<SteelParameters.Builder>
    {
        #region Map
        /// <summary>
        /// Each map is built by MakeLazyMap from a list of enum values and a naming function. Lazy
        /// defers building until the first read of Value, and because the fields are static, that
        /// one map is then shared by every instance of this class.
        /// </summary>
        static readonly System.Lazy<IReadOnlyDictionary<string, System.Enum>> mCodeTypeMap
            = MakeLazyMap(SteelCodes.Specifications, SteelCodes.Name);

        static readonly System.Lazy<IReadOnlyDictionary<string, System.Enum>> mConcreteWeightMap
            = MakeLazyMap(SteelParameterEnums.ConcreteWeights, SteelParameterEnums.Name);

        static readonly System.Lazy<IReadOnlyDictionary<string, System.Enum>> mDeckTypeMap
            = MakeLazyMap(SteelParameterEnums.MetalDecks, SteelParameterEnums.Name);

        static readonly System.Lazy<IReadOnlyDictionary<string, System.Enum>> mBoundaryConditionMap
            = MakeLazyMap(SteelParameterEnums.TorsionBCs, SteelParameterEnums.Name);

        /// <summary>
        /// Backs the SeismicCompact row, which Visible shows only for the 2005 specification
        /// family.
        /// </summary>
        static readonly System.Lazy<IReadOnlyDictionary<string, System.Enum>> mSeismicCompactMap
            = MakeLazyMap(SteelParameterEnums.SeismicCompact2005Types, SteelParameterEnums.Name);
        /// <summary>
        /// Backs the SeismicCompact2010 row, which Visible shows for the 2010, 2016 and 2022
        /// specification families.
        /// </summary>
        static readonly System.Lazy<IReadOnlyDictionary<string, System.Enum>> mSeismicCompact2010Map
            = MakeLazyMap(SteelParameterEnums.SeismicDuctilityTypes, SteelParameterEnums.Name);
        static readonly System.Lazy<IReadOnlyDictionary<string, System.Enum>> mCompositeConstructionMap
            = MakeLazyMap(SteelParameterEnums.CompositeConstructionTypes, SteelParameterEnums.Name);

        #endregion Map

        /// <summary>
        /// Discards any pending template and starts a fresh builder seeded from mOriginal. Every
        /// setter calls this just before writing its change, so a template made by a setter carries
        /// only that setter's change on top of mOriginal.
        /// </summary>
        protected override void UpdateTemplate()
        {
            mTemplate = new SteelParameters.Builder(mOriginal);
        }

        /// <summary>
        /// Falls back to the default composite parameters when the member is not composite. This
        /// lets composite getters and the Visible checks on DeckType and IsSpandrel return values
        /// even for a plain steel member.
        /// </summary>
        CompositeBeamParameters CompositeParams => mOriginal.CompositeBeamParameters ?? CompositeBeamParameters.Default;

        /// <summary>
        /// Both arguments go straight to the base constructor; this class adds no per-instance
        /// state of its own.
        /// </summary>
        public UISteelParameters(SteelParameters.Builder parameters, IEnumerable<double> LLReductions) : base(parameters, LLReductions)
        {
        }

        /// <summary>
        /// Copies a database deck's rib height, rib width, rib spacing and weight into the
        /// composite parameters in one template. The deck type itself is left as it was. Starting
        /// from mOriginal drops any earlier pending edit.
        /// </summary>
        public void SetDeckProperties(SteelDeck deck)
        {
            UpdateTemplate();
            // Each With call returns a copy with one value replaced, so the chain applies the four
            // deck values in turn over mOriginal's composite values.
            mTemplate.CompositeBeamParameters = mOriginal.CompositeBeamParameters.WithDeckRibHeight(deck.RibHeight).WithDeckRibWidth(deck.RibWidth)
                .WithDeckRibSpacing(deck.RibSpacing).WithDeckWeight(deck.Weight);
        }

        /// <summary>
        /// Swaps the whole stud definition into a fresh template. The StudText and StudSpacingText
        /// rows print from mOriginal's studs, so they show this change only once mOriginal itself
        /// carries it.
        /// </summary>
        public void SetStudParameters(StudParameters studs)
        {
            UpdateTemplate();
            mTemplate.CompositeBeamParameters = mOriginal.CompositeBeamParameters.WithStuds(studs);
        }

        #region General Properties

        [DisplayName("Specification"), Category("Change This")]
        [Description("The specification used for code checks and design.")]
        public SteelCodes.Specification CodeType
        {
            get { return this.mOriginal.CodeType; }
            // Every editable property uses this setter pattern. Clearing mTemplate first means
            // that setting a property to its current value leaves no pending template at all,
            // while a real change yields a template holding only this change. The getter keeps
            // returning mOriginal's value, so the comparison is always against the original, never
            // against an earlier edit.
            set
            {
                this.mTemplate = null;

                if (this.CodeType != value)
                {
                    this.UpdateTemplate();
                    this.mTemplate.CodeType = value;
                }
            }
        }

        [DisplayName("Composite Beam?"), BooleanText("Yes", "No")]
        [Description("Is the member intended to be a composite beam?")]
        [Category("Change This")]
        public bool IsCompositeBeam
        {
            // A member counts as composite exactly when its composite parameters are non-null.
            // This flag drives the group names in Category and many of the branches in Visible.
            get { return this.mOriginal.CompositeBeamParameters != null; }
            set
            {
                this.mTemplate = null;

                if (this.IsCompositeBeam != value)
                {
                    this.UpdateTemplate();
                    // Turning composite on seeds the parameters from GetPrefered. Turning it off
                    // stores null, after which CompositeParams falls back to the default values.
                    this.mTemplate.CompositeBeamParameters = value ? CompositeBeamParameters.GetPrefered() : null;
                }
            }
        }

        /// <summary>
        /// Shares its display name with SeismicCompact2010, and Visible chooses which of the two
        /// appears from the specification family.
        /// </summary>
        [DisplayName("Seismic Compactness"), Category("Change This")]
        [Description("Specify whether sections should be checked for seismic compactness per the AISC\r\nSeismic Provisions (341). Special Moment Frame and Buckling-Restrained Braced \r\nFrame systems have special compactness criteria.")]
        public SeismicCompact2005 SeismicCompact
        {
            get { return this.mOriginal.SeismicCompact2005; }
            set
            {
                this.mTemplate = null;

                if (SeismicCompact != value)
                {
                    this.UpdateTemplate();
                    this.mTemplate.SeismicCompact2005 = value;
                }
            }
        }

        [DisplayName("Seismic Compactness"), Category("Change This")]
        [Description("Specify whether sections should be checked for seismic compactness per the AISC\r\nSeismic Provisions (341).")]
        public SeismicDuctility2010 SeismicCompact2010
        {
            get { return this.mOriginal.SeismicDuctileType; }
            set
            {
                this.mTemplate = null;

                if (SeismicCompact2010 != value)
                {
                    this.UpdateTemplate();
                    this.mTemplate.SeismicDuctileType = value;
                }
            }
        }

        /// <summary>
        /// The Units attribute declares a unitless value with a specified range of 1 to 2. Visible
        /// shows this row for the 2016 family, and for the 2022 family only when a seismic
        /// ductility type other than Not is set.
        /// </summary>
        [DisplayName("  Material Ry"), Category("Change This")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.SPECIFIED_RANGE, 1, 2)]
        [Description("Ratio of the expected yield stress to the specified minimum yield stress, Fy")]
        public double MaterialRy
        {
            get => mOriginal.MaterialRy;
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(MaterialRy, value))
                {
                    UpdateTemplate();
                    mTemplate.MaterialRy = value;
                }
            }
        }

        /// <summary>
        /// Visible shows this row only for the 2016 and 2022 specification families.
        /// </summary>
        [DisplayName("Check Constrained Axis FTB?"), Category("Change This"), BooleanText("Yes", "No")]
        [Description("Should the limit state of Constrained Axis Flexural-Torsional Buckling be checked?\r\nThis Limit State only applies to I-shaped members with minor-axis lateral bracing at the flange. See AISC 360 Section E4.(d)")]
        public bool CheckConstrainedFTB
        {
            get => mOriginal.CheckConstrainedFTB;
            set
            {
                mTemplate = null;
                if (CheckConstrainedFTB != value)
                {
                    UpdateTemplate();
                    mTemplate.CheckConstrainedFTB = value;
                }
            }
        }

        #endregion General Properties

        #region Composite

        #region Construction Stage

        /// <summary>
        /// Choosing Shored also hides every bracing category except Torsional Bracing for a
        /// composite member, since Visible treats shored construction as having no pre-composite
        /// stage.
        /// </summary>
        [DisplayName("Construction Type"), Category("Concrete Slab")]
        [Description("Define the pre-composite demands (strength and deflection) for the beam-slab system.\nShored: The beam is continuously shored during construction resulting in no pre-composite demands.\nUnshored (Approximate): Calculate the pre-composite demands using a simple-span beam model loaded uniformly by the weight of the beam, slab, and deck.\nUnshored (Defined Loads): Use the analysis results from load combinations marked as 'Construction' to determine pre-composite demands.")]
        public CompositeConstructionType ConstructionType
        {
            // Reads through CompositeParams, so a non-composite member reports the default
            // construction type here. Visible depends on this value in its shored-bracing check.
            get { return CompositeParams.ConstructionType; }
            set
            {
                mTemplate = null;
                if (this.ConstructionType != value)
                {
                    UpdateTemplate();
                    // Only the construction type changes; the With copy carries every other
                    // composite value over from mOriginal.
                    mTemplate.CompositeBeamParameters = mOriginal.CompositeBeamParameters.WithConstructionType(value);
                }
            }
        }

        #endregion Construction Stage

        #region Slab

        [DisplayName("Strength, f'c"), Category("Concrete Slab")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("Specifies the 28-day compressive strength of the concrete.")]
        public double Fc
        {
            get { return CompositeParams.Fc; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(Fc, value))
                {
                    UpdateTemplate();
                    // Stores the 28-day strength inside a new composite parameter object, leaving
                    // the slab, deck and stud values unchanged.
                    mTemplate.CompositeBeamParameters = mOriginal.CompositeBeamParameters.WithFc(value);
                }
            }
        }

        [DisplayName("Thickness"), Category("Concrete Slab")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("Specifies the slab height, as measured from the top of the slab to the top of the steel beam.")]
        public double SlabThickness
        {
            get { return CompositeParams.SlabThickness; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(SlabThickness, value))
                {
                    UpdateTemplate();
                    mTemplate.CompositeBeamParameters = mOriginal.CompositeBeamParameters.WithSlabThickness(value);
                }
            }
        }

        [DisplayName("Weight"), Category("Concrete Slab")]
        [Description("Selects from typical concrete unit weights.  Normal-weight concrete is the default.  \r\nLightweight concrete may reduce shear stud capacities.")]
        public ConcreteWeight ConcreteWeight
        {
            get { return CompositeParams.ConcreteWeight; }
            set
            {
                mTemplate = null;
                if (ConcreteWeight != value)
                {
                    UpdateTemplate();
                    mTemplate.CompositeBeamParameters = mOriginal.CompositeBeamParameters.WithConcreteWeight(value);
                }
            }
        }

        [DisplayName("Beam Spacing"), Category("Concrete Slab")]
        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("Defines the distance between adjacent beams.  Effective slab width is based on this value.\r\nYou should conservatively use the smallest applicable distance.")]
        public double BeamSpacing
        {
            get { return CompositeParams.BeamSpacing; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(BeamSpacing, value))
                {
                    UpdateTemplate();
                    mTemplate.CompositeBeamParameters = mOriginal.CompositeBeamParameters.WithBeamSpacing(value);
                }
            }
        }

        /// <summary>
        /// This flag decides whether the Overhang row is shown, through the check in Visible.
        /// </summary>
        [DisplayName("Is Spandrel?"), Category("Concrete Slab"), BooleanText("Yes", "No")]
        [Description("If members in this group are spandrel beams (at the edge of the slab), check this box and\r\nenter the slab overhang below.")]
        public bool IsSpandrel
        {
            get { return CompositeParams.IsSpandrel; }
            set
            {
                mTemplate = null;
                if (IsSpandrel != value)
                {
                    UpdateTemplate();
                    mTemplate.CompositeBeamParameters = mOriginal.CompositeBeamParameters.WithIsSpandrel(value);
                }
            }
        }

        [DisplayName("  Overhang"), Category("Concrete Slab")]
        [Units(ETUnit.LENGTH_LARGE_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("Specifies the distance from the centerline of the beam to the edge of the slab for spandrel beams.\r\nThis value is used in determining the effective width of the slab.")]
        public double SpandrelOverhang
        {
            // The Overhang row is stored as EdgeDistance, so the grid name and the stored field
            // name differ. The row is shown only for composite spandrel members.
            get { return CompositeParams.EdgeDistance; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(SpandrelOverhang, value))
                {
                    UpdateTemplate();
                    mTemplate.CompositeBeamParameters = mOriginal.CompositeBeamParameters.WithEdgeDistance(value);
                }
            }
        }

        #endregion Slab

        #region Decking and Connectors

        /// <summary>
        /// The returned text is a fixed caption, not data. The row is tagged DialogControl, and its
        /// description asks the user to click it; the resulting stud values appear in StudText and
        /// StudSpacingText.
        /// </summary>
        [DisplayName("Anchors"), Category("Deck and Anchors")]
        [Description("Click to define the anchor parameters.")]
        [DialogControl]
        public string StudParameters => "Define...";

        [DisplayName("  Type"), Category("Deck and Anchors")]
        [Description("The stud Type, Length, and Number of transverse rows.")]
        public string StudText => mOriginal.CompositeBeamParameters?.Studs.PrintStuds;

        [DisplayName("  Spacing"), Category("Deck and Anchors")]
        [Description("The number of equal member divisions and the corresponding stud spacing values.")]
        public string StudSpacingText => mOriginal.CompositeBeamParameters?.Studs.PrintSpacing;

        [DisplayName("Deck Type"), Category("Deck and Anchors")]
        [Description("Selects whether or not there is a metal deck and the deck's orientation.  This choice\r\naffects shear stud capacities, size and spacing requirements.")]
        public MetalDeck DeckType
        {
            // A value of MetalDeck.None hides the database profile row and the four deck dimension
            // and weight rows in Visible.
            get { return CompositeParams.DeckType; }
            set
            {
                mTemplate = null;
                if (DeckType != value)
                {
                    UpdateTemplate();
                    mTemplate.CompositeBeamParameters = mOriginal.CompositeBeamParameters.WithDeckType(value);
                }
            }
        }

        /// <summary>
        /// A fixed caption like the Anchors row. In this class, SetDeckProperties is the method
        /// that takes a database deck's values.
        /// </summary>
        [DisplayName("  Database Profile"), Category("Deck and Anchors")]
        [Description("Select deck properties from the steel deck database.")]
        [DialogControl]
        public string DatabaseDeckProfile => "Select...";

        [DisplayName("  Rib Height"), Category("Deck and Anchors")]
        [Description("Total height, or depth, of the metal deck.  This height reduces the effective thickness of the slab.")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double DeckRibHeight
        {
            get { return CompositeParams.DeckRibHeight; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(DeckRibHeight, value))
                {
                    UpdateTemplate();
                    mTemplate.CompositeBeamParameters = mOriginal.CompositeBeamParameters.WithDeckRibHeight(value);
                }
            }
        }
        [DisplayName("  Rib Width"), Category("Deck and Anchors")]
        [Description("Specifies the average rib width of the metal deck.  You may enter the haunch width\r\nif the deck is split over the beam.")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double DeckRibWidth
        {
            get { return CompositeParams.DeckRibWidth; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(DeckRibWidth, value))
                {
                    UpdateTemplate();
                    mTemplate.CompositeBeamParameters = mOriginal.CompositeBeamParameters.WithDeckRibWidth(value);
                }
            }
        }

        [DisplayName("  Rib Spacing"), Category("Deck and Anchors")]
        [Description("Specifies the rib spacing of the metal deck.")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        public double DeckRibSpacing
        {
            get { return CompositeParams.DeckRibSpacing; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(DeckRibSpacing, value))
                {
                    UpdateTemplate();
                    mTemplate.CompositeBeamParameters = mOriginal.CompositeBeamParameters.WithDeckRibSpacing(value);
                }
            }
        }

        /// <summary>
        /// Unlike the positive-only rib dimensions, the Units range here also allows zero.
        /// </summary>
        [DisplayName("  Deck Weight"), Category("Deck and Anchors")]
        [Description("The weight of the metal decking.")]
        [Units(ETUnit.PRESSURE_UNIT, ETUnitRange.NOT_NEGATIVE_VALUE)]
        public double DeckWeight
        {
            get { return CompositeParams.DeckWeight; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(DeckWeight, value))
                {
                    UpdateTemplate();
                    mTemplate.CompositeBeamParameters = mOriginal.CompositeBeamParameters.WithDeckWeight(value);
                }
            }
        }

        #endregion Decking and Connectors

        #endregion Composite

        #region Overrides

        [DisplayName("Override Fy?"), Category("Overrides"), BooleanText("Yes", "No")]
        [Description("Specify a Fy value to use in all checks, and ignore material Fy defined in the model \r\nand the design material.  (If you have mill certification that a material yield is \r\ngreater than the minimum you may be able to use the extra capacity.)")]
        public bool OverrideFy
        {
            // The override flag is not stored separately. It is derived from whether Fy has a
            // value, so the flag and the Fy row always agree.
            get { return mOriginal.Fy != null; }
            set
            {
                mTemplate = null;
                if (OverrideFy != value)
                {
                    UpdateTemplate();
                    // Turning the override on seeds Fy with 36.0, and turning it off stores null,
                    // so the model and design material yield applies again. Example: off gives
                    // null and a hidden Fy row; switching it on gives 36.0 and a visible row
                    // showing 36.0.
                    mTemplate.Fy = value ? 36.0 : (double?)null;
                }
            }
        }

        [DisplayName(" Fy"), Category("Overrides")]
        [Units(ETUnit.STRESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("Enter a yield stress to use for material properties instead of the minimum yield stress\r\nspecified in the database material.  This is an optional override.")]
        public double Fy
        {
            // With no override set, the getter reports 50.0. Because the setter compares against
            // that fallback, setting Fy to 50.0 while no override exists counts as no change and
            // leaves the template null.
            get { return mOriginal.Fy ?? 50.0; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(Fy, value))
                {
                    UpdateTemplate();
                    mTemplate.Fy = value;
                }
            }
        }

        [DisplayName("Override Cb?"), Category("Overrides"), BooleanText("Yes", "No")]
        [Description("Disables the automatic determination of Cb.  In situations where beams are split into \r\nmultiple elements, Cb may be conservatively determined in the software.  Checking this\r\nallows you to perform your own calculation.")]
        public bool OverrideCb
        {
            get { return mOriginal.Cb != null; }
            set
            {
                mTemplate = null;
                if (OverrideCb != value)
                {
                    UpdateTemplate();
                    // Seeds 1.0, the same value the Cb getter falls back to. Even when the
                    // override is set, the Cb row stays hidden for composite members.
                    mTemplate.Cb = value ? 1.0 : (double?)null;
                }
            }
        }

        [DisplayName(" Cb"), Category("Overrides")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("The Bending Coefficient (Cb), which depends on the moment gradient along the member.")]
        public double Cb
        {
            get { return mOriginal.Cb ?? 1.0; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(Cb, value))
                {
                    UpdateTemplate();
                    mTemplate.Cb = value;
                }
            }
        }

        [DisplayName("Override HSS t_des?"), Category("Overrides"), BooleanText("Yes", "No")]
        [Description("Allows for the HSS design wall thickness, t_des, to be overridden.\r\nThis setting is ignored for shapes that do not have a rectangular tube or pipe profile.")]
        public bool OverrideHSStdes
        {
            get { return mOriginal.HSStdes != null; }
            set
            {
                mTemplate = null;
                if (OverrideHSStdes != value)
                {
                    UpdateTemplate();
                    // Seeds 0.01, matching the getter's fallback, so enabling the override shows
                    // the same number the hidden row already reported.
                    mTemplate.HSStdes = value ? 0.01 : (double?)null;
                }
            }
        }

        [DisplayName(" HSS t_des"), Category("Overrides")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.POSITIVE_VALUE)]
        [Description("The HSS design wall thickness, t_des, to be used in calculations involving wall thickness.\r\nNote, this does not affect overall section properties of the shape.")]
        public double HSStdes
        {
            get { return mOriginal.HSStdes ?? 0.01; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(HSStdes, value))
                {
                    UpdateTemplate();
                    mTemplate.HSStdes = value;
                }
            }
        }

        [DisplayName("Advanced Torsion"), Category("Overrides"), BooleanText("Yes", "No")]
        [Description("Calculate warping stresses for torsion.")]
        public bool AdvancedTorsionCheck
        {
            // Reads TorsionParameters directly, with no null fallback as composite values have.
            // Visible shows this row only for non-composite members, and this flag also gates the
            // two boundary rows below.
            get => mOriginal.TorsionParameters.PerformAdvancedTorsion;
            set
            {
                mTemplate = null;
                if (AdvancedTorsionCheck != value)
                {
                    UpdateTemplate();
                    mTemplate.TorsionParameters = mOriginal.TorsionParameters.WithAdvancedTorsionCheck(value);
                }
            }
        }

        [DisplayName(" Start Boundary"), Category("Overrides")]
        [Description("Specify the type of warping restraint at the start of the member.")]
        public TorsionBC StartTorsionBC
        {
            // Shown only when advanced torsion is on and the member is not composite. Its names
            // come from the boundary-condition map, which it shares with EndTorsionBC.
            get { return this.mOriginal.TorsionParameters.StartBC; }
            set
            {
                this.mTemplate = null;

                if (this.StartTorsionBC != value)
                {
                    this.UpdateTemplate();
                    this.mTemplate.TorsionParameters = this.mOriginal.TorsionParameters.WithStartBC(value);
                }
            }
        }

        [DisplayName(" End Boundary"), Category("Overrides")]
        [Description("Specify the type of warping restraint at the end of the member.")]
        public TorsionBC EndTorsionBC
        {
            get { return this.mOriginal.TorsionParameters.EndBC; }
            set
            {
                this.mTemplate = null;

                if (this.EndTorsionBC != value)
                {
                    this.UpdateTemplate();
                    this.mTemplate.TorsionParameters = this.mOriginal.TorsionParameters.WithEndBC(value);
                }
            }
        }

        #endregion Overrides

        #region Torsional Bracing

        /// <summary>
        /// The BooleanText attribute renders true and false as restrained and unrestrained. The
        /// whole Torsional Bracing group is hidden for composite members by the first check in
        /// Visible.
        /// </summary>
        [DisplayName("Lateral Top (+y)"), BooleanText("Torsion Restrained", "Torsion Unrestrained")]
        [Description("Do the braces at the specified locations provide torsional restraint?\r\nThis is used to determine the Torsional Unbraced Length")]
        [Category("Torsional Bracing")]
        public bool TopBraceIsTorsion
        {
            get { return mOriginal.Bracing.IsTorsionalRestraint(BraceLocation.TopLateral); }
            set
            {
                mTemplate = null;
                if (TopBraceIsTorsion != value)
                {
                    UpdateTemplate();
                    // WithTorsionalRestraint returns new bracing with only the top lateral
                    // location changed. The bottom and strong locations keep their values from
                    // mOriginal.
                    mTemplate.Bracing = mOriginal.Bracing.WithTorsionalRestraint(BraceLocation.TopLateral, value);
                }
            }
        }

        [DisplayName("Lateral Bottom (-y)"), BooleanText("Torsion Restrained", "Torsion Unrestrained")]
        [Description("Do the braces at the specified locations provide torsional restraint?\r\nThis is used to determine the Torsional Unbraced Length")]
        [Category("Torsional Bracing")]
        public bool BottomBraceIsTorsion
        {
            get { return mOriginal.Bracing.IsTorsionalRestraint(BraceLocation.BottomLateral); }
            set
            {
                mTemplate = null;
                if (BottomBraceIsTorsion != value)
                {
                    UpdateTemplate();
                    mTemplate.Bracing = mOriginal.Bracing.WithTorsionalRestraint(BraceLocation.BottomLateral, value);
                }
            }
        }

        [DisplayName("Strong (z)"), BooleanText("Torsion Restrained", "Torsion Unrestrained")]
        [Description("Do the braces at the specified locations provide torsional restraint?\r\nThis is used to determine the Torsional Unbraced Length")]
        [Category("Torsional Bracing")]
        public bool StrongBraceIsTorsion
        {
            get { return mOriginal.Bracing.IsTorsionalRestraint(BraceLocation.Strong); }
            set
            {
                mTemplate = null;
                if (StrongBraceIsTorsion != value)
                {
                    UpdateTemplate();
                    mTemplate.Bracing = mOriginal.Bracing.WithTorsionalRestraint(BraceLocation.Strong, value);
                }
            }
        }

        #endregion Torsional Bracing

        #region Decorations

        /// <summary>
        /// Matches a property name to the display-name map for its enum, with both torsion boundary
        /// properties sharing one map. The nameof comparisons track the property names, and any
        /// name not listed here goes to the base class.
        /// </summary>
        public override IReadOnlyDictionary<string, System.Enum> EnumConverter(string propertyName)
        {
            if (propertyName == nameof(CodeType))
                return mCodeTypeMap.Value;

            if (propertyName == nameof(StartTorsionBC) || propertyName == nameof(EndTorsionBC))
                return mBoundaryConditionMap.Value;

            if (propertyName == nameof(ConstructionType))
                return mCompositeConstructionMap.Value;

            if (propertyName == nameof(ConcreteWeight))
                return mConcreteWeightMap.Value;

            if (propertyName == nameof(DeckType))
                return mDeckTypeMap.Value;

            if (propertyName == nameof(SeismicCompact))
                return mSeismicCompactMap.Value;
            if (propertyName == nameof(SeismicCompact2010))
                return mSeismicCompact2010Map.Value;

            return base.EnumConverter(propertyName);
        }

        /// <summary>
        /// Rewrites the base group name. Example: CodeType's base group is "Change This", which
        /// becomes "Composite Beam" for a composite member and "Steel" otherwise. "Bracing" becomes
        /// "Bracing (Pre-composite)" only when composite. Every resulting name has a slot in
        /// mCategoryOrder.
        /// </summary>
        public override string Category(string propertyName)
        {
            var c = base.Category(propertyName);
            if (c == "Change This")
            {
                return IsCompositeBeam ? "Composite Beam" : "Steel";
            }
            if (c == "Bracing" && this.IsCompositeBeam)
            {
                return c + " (Pre-composite)";
            }
            return c;
        }

        /// <summary>
        /// The first matching rule decides, so the order of checks matters. Torsional Bracing is
        /// tested before the general "Bracing" substring test, so its rows depend only on composite
        /// status and not on construction type. Example: for a shored composite member, a row in
        /// "Bracing (Pre-composite)" misses the first test and returns false at the second.
        /// </summary>
        public override bool Visible(string propertyName, string categoryName)
        {
            if (categoryName == "Torsional Bracing")
            {
                return !IsCompositeBeam;                
            }

            if (categoryName.Contains("Bracing") && IsCompositeBeam && this.ConstructionType == CompositeConstructionType.Shored)
            {
                return false;
            }

            if (propertyName == nameof(StrongBraceType))
            {
                return !IsCompositeBeam;
            }

            // For composite members these two groups fall through to the checks below. Rows
            // without a rule of their own, such as Fc, then reach base.Visible at the end.
            if (categoryName == "Concrete Slab" || categoryName == "Deck and Anchors")
            {
                if (!IsCompositeBeam)
                    return false;
            }
            // Weak-axis deflection rows are hidden for composite members; otherwise the base class
            // decides.
            if (propertyName == nameof(WeakDeflectionType) || propertyName == nameof(LiveDeflectionLimitWeak) || propertyName == nameof(WindOrSnowDeflectionLimitWeak) || propertyName == nameof(DeadPlusLiveDeflectionLimitWeak) || propertyName == nameof(OtherDeflectionLimitWeak))
            {
                return !IsCompositeBeam && base.Visible(propertyName, categoryName);
            }

            // Each override value row shows only while its field is non-null, which is exactly
            // when the matching override flag reads true.
            if (propertyName == nameof(Fy))
                return mOriginal.Fy != null;
            if (propertyName == nameof(Cb))
                return !IsCompositeBeam && mOriginal.Cb != null;
            if (propertyName == nameof(HSStdes))
                return mOriginal.HSStdes != null;
            if (propertyName == nameof(AdvancedTorsionCheck))
                return !this.IsCompositeBeam;
            if (propertyName == nameof(StartTorsionBC) || propertyName == nameof(EndTorsionBC))
                return !this.IsCompositeBeam && this.AdvancedTorsionCheck;
            // Edition checks read mOriginal's code type, so a specification change still pending
            // in mTemplate does not alter row visibility.
            if (propertyName == nameof(SeismicCompact))
                return SteelCodes.IsAISC2005(this.mOriginal.CodeType);
            if (propertyName == nameof(SeismicCompact2010))
                return SteelCodes.IsAISC2010(this.mOriginal.CodeType) || SteelCodes.IsAISC2016(this.mOriginal.CodeType)
                    || SteelCodes.IsAISC2022(this.mOriginal.CodeType);
            // Example: a 2022 code with ductility Not hides the row; a 2022 code with any other
            // ductility type shows it; a 2016 code shows it regardless of ductility.
            if (propertyName == nameof(MaterialRy))
                return SteelCodes.IsAISC2016(this.mOriginal.CodeType)
                    || (SteelCodes.IsAISC2022(this.mOriginal.CodeType) && mOriginal.SeismicDuctileType != SeismicDuctility2010.Not);
            if (propertyName == nameof(CheckConstrainedFTB))
                return SteelCodes.IsAISC2016(this.mOriginal.CodeType) || SteelCodes.IsAISC2022(this.mOriginal.CodeType);

            if (propertyName == nameof(SpandrelOverhang))
            {
                return IsCompositeBeam && CompositeParams.IsSpandrel;
            }

            if (propertyName == nameof(DatabaseDeckProfile) || propertyName == nameof(DeckRibHeight)
                || propertyName == nameof(DeckRibWidth) || propertyName == nameof(DeckRibSpacing)
                || propertyName == nameof(DeckWeight))
            {
                // Example: a composite member with DeckType None hides the profile caption and the
                // four deck values, while the Deck Type row itself stays visible through
                // base.Visible.
                return IsCompositeBeam && CompositeParams.DeckType != MetalDeck.None;
            }

            if (propertyName == nameof(StudParameters) || propertyName == nameof(StudText)
                || propertyName == nameof(StudSpacingText))
            {
                return IsCompositeBeam;
            }

            return base.Visible(propertyName, categoryName);
        }

        /// <summary>
        /// Bracing groups start expanded unless their name contains "Torsional", so "Bracing" and
        /// "Bracing (Pre-composite)" open while "Torsional Bracing" stays collapsed. Groups not
        /// listed, such as "Composite Beam", take the base class default.
        /// </summary>
        public override bool CategoryStartsExpanded(string categoryName)
        {
            if (categoryName == "Steel")
                return true;
            if (categoryName.Contains("Bracing"))
                return !categoryName.Contains("Torsional");
            if (categoryName == "Deflections - Strong (dy)")
                return true;
            if (categoryName == "Deflections - Weak (dz)")
                return true;
            if (categoryName == "Axial")
                return false;
            if (categoryName == "Size Constraints")
                return true;
            if (categoryName == "Overrides")
                return false;

            return base.CategoryStartsExpanded(categoryName);
        }

        /// <summary>
        /// A fixed display order, built once and shared by all instances. It lists both names that
        /// Category can produce for the "Change This" group and for the bracing group, so whichever
        /// appears has a place.
        /// </summary>
        static readonly ImmutableList<string> mCategoryOrder = ImmutableList<string>.Empty.Add("Steel")
            .Add("Composite Beam").Add("Bracing")
            .Add("Bracing (Pre-composite)")
            .Add("Torsional Bracing").Add("Deflections - Strong (dy)").Add("Deflections - Weak (dz)")
            .Add("Concrete Slab").Add("Deck and Anchors")
            .Add("Axial").Add("Size Constraints").Add("Overrides");

        /// <summary>
        /// Returns the same shared list on every call; because it is immutable, a caller cannot
        /// change the order seen by other instances.
        /// </summary>
        public override ImmutableList<string> GetOrderedCategories()
        {
            return mCategoryOrder;
        }

        #endregion
    }
}
