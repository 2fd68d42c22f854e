/*
 * Presents a concrete slab's design settings as an editable property-grid object. Every displayed
 * value is read from a committed ConcreteSlabParameterBuilder, and edits are staged in a copy of
 * it. Each setter first discards the staged copy. Only when the new value differs does it clone
 * the original through UpdateTemplate and write that single change, so the staged builder differs
 * from the original in one edit at most. The Template getter also folds in edits made through the
 * nested environmental and bar objects when no direct edit is staged. ClearTemplate rebinds a new
 * original, drops the staged copy and reloads the nested objects from it.
 */
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Immutable;
using System.Linq;
using IXRARIXCore = IXRARIX.Core;
using IXRARIX.Design.Members.Concrete;

namespace IXRARIX.Design.Plates.Concrete
{
    [DisplayName("Slab Design")]
    public class UISlabParameters : IXRARIX.Data.UIObject
    {
        #region //constants and fields

        /// <summary>
        /// Committed settings that every getter reads; it is replaced only by ClearTemplate, so a
        /// setter's change does not show in the getters until a new builder is passed back there.
        /// </summary>
        private ConcreteSlabParameterBuilder mOriginal;
        /// <summary>
        /// Staged copy of mOriginal carrying one pending edit, or null when nothing direct is
        /// staged; setters null it before deciding whether to rebuild it.
        /// </summary>
        private ConcreteSlabParameterBuilder mTemplate;

        /// <summary>
        /// Fixed at construction and passed to the reinforcement cover getters, which need the slab
        /// depth to report top and bottom cover.
        /// </summary>
        private readonly double mThickness;

        public enum ETRebarXDirection { GLOBAL_X, GLOBAL_Y, GLOBAL_Z, CUSTOM };
        /// <summary>
        /// Cached classification of mOriginal.RebarXVector. It is kept separately so that choosing
        /// CUSTOM can be remembered even though no vector changes.
        /// </summary>
        private ETRebarXDirection mXDirectionType;
        /// <summary>
        /// Holds the bar sizes and spacings the grid edits. GetReinf turns its Bars back into a
        /// reinforcement object when Template is read.
        /// </summary>
        private readonly UISlabBars mBars;
        private UIEnviroParameters mEnviroParameters;

        /// <summary>
        /// Category names in display order for BrowsableProperties; a category is sorted by its
        /// index in this list.
        /// </summary>
        private static readonly System.Collections.Immutable.ImmutableList<string> mCategoryOrder =
            System.Collections.Immutable.ImmutableList<string>.Empty.Add("Concrete").Add("Minimum Steel").Add("Reinforcement (General)").
            Add("Reinforcement (Top Mat)").Add("Reinforcement (Bottom Mat)").Add("Reinforcement (Single Mat)").
            Add("Environmental Structures");

        #endregion

        #region //properties

        /// <summary>
        /// Exposes the committed builder; it is hidden from the grid by Browsable(false).
        /// </summary>
        [Browsable(false)]
        public ConcreteSlabParameterBuilder Original { get { return mOriginal; } }
        [Browsable(false)]
        public ConcreteSlabParameterBuilder Template
        {
            // Returns a directly staged edit unchanged; only when none exists does it look for
            // edits in the nested objects, and it returns null when nothing differs from
            // mOriginal.
            get
            {
                if (mTemplate == null)
                {
                    // Environmental edits win over bar edits. If both the environmental template
                    // and the bars changed, only the environmental change is staged on this read.
                    if (EnviroParameters.Template != null && EnviroParameters.Template != mOriginal.EnviroParameters)
                    {
                        UpdateTemplate();
                        mTemplate.EnviroParameters = EnviroParameters.Template;
                    }
                    else
                    {
                        // Rebuilds a reinforcement object from the current bar grid and compares
                        // it with the committed one. Equal bars leave mTemplate null, so no
                        // template is produced.
                        var reinf = GetReinf();
                        if (reinf != null && !reinf.Equals(mOriginal.Reinforcement))
                        {
                            UpdateTemplate();
                            mTemplate.Reinforcement = reinf;
                        }
                    }
                }
                return mTemplate;
            }
        }

        #region //Concrete

        [Description("Concrete slab thickness."), IXRARIXCore.Utility.Reflection.Units(IXRARIXCore.Units.ETUnit.LENGTH_SMALL_UNIT, IXRARIXCore.Units.ETUnitRange.POSITIVE_VALUE), Category("Concrete"), DisplayName("Thickness")]
        public double Thickness { get { return mThickness; } }

        #endregion

        #endregion

        /// <summary>
        /// Rebinds to a new committed builder and reloads every piece of derived state from it:
        /// direction type, environmental template and bar grid.
        /// </summary>
        public bool ClearTemplate(ConcreteSlabParameterBuilder original)
        {
            mOriginal = original;
            mTemplate = null;
            mXDirectionType = SetRebarXDirection(mOriginal.RebarXVector);
            // Resets the environmental object so that its Template no longer differs from the new
            // original; otherwise the next Template read would restage an old environmental edit.
            EnviroParameters.ResetTemplate(mOriginal.EnviroParameters, mOriginal.CodeType);
            // The previous bar set is captured before replacement so that the return value can
            // report whether the reload changed it.
            var prevBars = Bars.Bars;
            Bars.Bars = GetSlabBars();
            Bars.UseOneLayer = mOriginal.UseOneLayer;
            Bars.UseMetric = mOriginal.UseMetricBars;
            // True when the rebuilt bar set compares equal (==) to the one shown before this call.
            return Bars.Bars == prevBars;
        }
        /// <summary>
        /// Starts a fresh staged copy from mOriginal. Any earlier staged edit is lost, which is why
        /// each setter writes exactly one change after calling this.
        /// </summary>
        public void UpdateTemplate()
        {
            mTemplate = new ConcreteSlabParameterBuilder(mOriginal);
        }

        /// <summary>
        /// Stages an arbitrary x-bar direction, bypassing the DeltaX/DeltaY/DeltaZ setters. It does
        /// not update mXDirectionType.
        /// </summary>
        public void SetCustomRebarXVector(ImmutableVector barX)
        {
            UpdateTemplate();
            mTemplate.RebarXVector = barX;
        }

        /// <summary>
        /// Bar grid variant whose size and spacing labels carry the local bar direction. For
        /// example, an x location yields "Size (x-dir)" and "Spacing (x-dir)".
        /// </summary>
        private class UIBars : UISlabBars
        {
            public UIBars(bool oneLayer, SlabBars bars, bool? useMetric)
                : base(oneLayer, bars, useMetric)
            { }

            protected override string SizeName(Location location) { return "Size (" + Dir(location) + "-dir)"; }
            protected override string SizeDescription(Location location) { return Description(location); }
            protected override string SpacingName(Location location) { return "Spacing (" + Dir(location) + "-dir)"; }
            protected override string SpacingDescription(Location location) { return Description(location); }

            /// <summary>
            /// Combines the mat name from the base class with the direction letter to build a
            /// one-sentence description shared by the size and spacing entries.
            /// </summary>
            private static string Description(Location location) { return MatName(location) + " reinforcement details in the local " + Dir(location) + "-direction for the wall/slab."; }
            /// <summary>
            /// Any location for which IsX is false is labelled "y".
            /// </summary>
            private static string Dir(Location location) { return IsX(location) ? "x" : "y"; }
        }

        #region //constructors

        /// <summary>
        /// mOriginal must be assigned before the nested objects are built, because GetSlabBars and
        /// the environmental object both read from it.
        /// </summary>
        public UISlabParameters(ConcreteSlabParameterBuilder parameters, double thickness)
        {
            IXRARIX.Core.Utility.Debugging.AssertObject(parameters, "parameters sent to UISlabParameters");

            mOriginal = parameters;
            EnviroParameters = new UIEnviroParameters(mOriginal.EnviroParameters, mOriginal.CodeType);
            // Built from the builder's current reinforcement split into per-mat bar sets;
            // thickness is not needed here.
            mBars = new UISlabBars(parameters.UseOneLayer, GetSlabBars(), parameters.UseMetricBars);
            mTemplate = null;

            mThickness = thickness;

            mXDirectionType = SetRebarXDirection(mOriginal.RebarXVector);
        }

        /// <summary>
        /// Classifies a vector by testing alignment with global X, then Y, then Z; the first match
        /// wins and anything else is CUSTOM.
        /// </summary>
        private ETRebarXDirection SetRebarXDirection(ImmutableVector rebarXVector)
        {
            if (rebarXVector.IsAligned(IXRARIXCore.Interfaces.Cartesian.X, true))
                return ETRebarXDirection.GLOBAL_X;
            else if (rebarXVector.IsAligned(IXRARIXCore.Interfaces.Cartesian.Y, true))
                return ETRebarXDirection.GLOBAL_Y;
            else if (rebarXVector.IsAligned(IXRARIXCore.Interfaces.Cartesian.Z, true))
                return ETRebarXDirection.GLOBAL_Z;
            else
                return ETRebarXDirection.CUSTOM;
        }
        #endregion

        #region Concrete
        [Category("Concrete")]
        [Description("The specification used for code checks and design.")]
        [DisplayName("Specification")]
        public Members.Concrete.ConcreteCodes.Specification CodeType
        {
            get { return mOriginal.CodeType; }
            set
            {
                // Clearing first means that re-entering the current value discards any pending
                // staged edit rather than keeping it.
                mTemplate = null;
                if (mOriginal.CodeType != value)
                {
                    UpdateTemplate();
                    mTemplate.CodeType = value;
                    // CodeType drives which properties Visible shows and the text from
                    // FlexuralAsMinReference, so categories are invalidated after a real change.
                    InvalidateCategories();
                }
            }
        }
        [BooleanText("Yes", "No")]
        [Description("When this box is checked, lower capacity reduction factors (phi) will be used. See ACI 21.2.4")]
        [DisplayName("High Seismic?")]
        [Category("Concrete")]
        public bool HighSeismic
        {
            get { return mOriginal.HighSeismic; }
            set
            {
                mTemplate = null;
                if (HighSeismic != value)
                {
                    UpdateTemplate();
                    mTemplate.HighSeismic = value;
                }
            }
        }
        [Category("Concrete"), Description("Should the elements use the seismic overstrength load combinations for design?")]
        [DisplayName("Overstrength?")]
        [BooleanText("Yes", "No")]
        public bool UseSeismicOverstrength
        {
            get { return mOriginal.UseSeismicOverstrength; }
            set
            {
                mTemplate = null;
                if (UseSeismicOverstrength != value)
                {
                    UpdateTemplate();
                    mTemplate.UseSeismicOverstrength = value;
                }
            }
        }
        [Category("Concrete")]
        [BooleanText("Yes", "No")]
        [Description("When turned on, plates in this mesh will not be checked.")]
        [DisplayName("Disable Checks?")]
        public bool DisableChecks
        {
            // The grid asks "disable?" while the builder stores "enabled", so both getter and
            // setter invert the flag.
            get { return !mOriginal.Enabled; }
            set
            {
                mTemplate = null;
                if (DisableChecks != value)
                {
                    UpdateTemplate();
                    mTemplate.Enabled = !value;
                }
            }
        }
        #endregion

        #region Minimum Steel

        [Description("Select the method used to calculate the minimum reinforcement ratio for design checks.")]
        [Category("Minimum Steel")]
        [DisplayName("Min. Steel Ratio")]
        public MinimumSteelOption MinimumSteelOption
        {
            // The chosen option also controls, through Visible, whether IsXVerticalDirection,
            // MinimumSteelPlacement and the two custom ratios are shown.
            get { return mOriginal.MinimumSteelOption; }
            set
            {
                mTemplate = null;
                if (MinimumSteelOption != value)
                {
                    UpdateTemplate();
                    mTemplate.MinimumSteelOption = value;
                }
            }
        }
        [Description("Should the flexural AsMin provisions be included in checking the minimum required area of flexural reinforcement?")]
        [Category("Minimum Steel")]
        [DisplayName("Check Flexural AsMin Provision?")]
        [BooleanText("Yes", "No")]
        public bool CheckFlexuralAsMin
        {
            get { return mOriginal.CheckFlexuralAsMin; }
            set
            {
                mTemplate = null;
                if (CheckFlexuralAsMin != value)
                {
                    UpdateTemplate();
                    mTemplate.CheckFlexuralAsMin = value;
                }
            }
        }
        [Description("Select the method used to check the maximum bar spacing limits.\r\nMinimum spacing limits are always checked.")]
        [Category("Minimum Steel")]
        [DisplayName("Max Spacing Limits")]
        public SpacingCheckOption SpacingCheckOption
        {
            get { return mOriginal.SpacingCheckOption; }
            set
            {
                mTemplate = null;
                if (SpacingCheckOption != value)
                {
                    UpdateTemplate();
                    mTemplate.SpacingCheckOption = value;
                }
            }
        }
        [Description("Select where the minimum steel should be placed in the cross section during desing checks.")]
        [Category("Minimum Steel")]
        [DisplayName("Min. Steel Placement")]
        public MinimumSteelPlacement MinimumSteelPlacement
        {
            get { return mOriginal.MinimumSteelPlacement; }
            set
            {
                mTemplate = null;
                if (MinimumSteelPlacement != value)
                {
                    UpdateTemplate();
                    mTemplate.MinimumSteelPlacement = value;
                }
            }
        }
        [BooleanText("Yes", "No")]
        [Description("Are the x-direction bars oriented vertically? Used for wall minimum steel calculations.")]
        [DisplayName("Are x-bars Vertical?")]
        [Category("Minimum Steel")]
        public bool IsXVerticalDirection
        {
            get { return mOriginal.IsXVerticalDirection; }
            set
            {
                mTemplate = null;
                if (IsXVerticalDirection != value)
                {
                    UpdateTemplate();
                    mTemplate.IsXVerticalDirection = value;
                }
            }
        }
        [Description("Minimum reinforcement ratio to be used for the x-direction bars during design checks.")]
        [DisplayName("As/Ag (x-dir)")]
        [Category("Minimum Steel")]
        [IXRARIXCore.Utility.Reflection.Units(IXRARIXCore.Units.ETUnit.UNITLESS_UNIT, IXRARIXCore.Units.ETUnitRange.SPECIFIED_RANGE, 0, 1)]
        public double CustomXRhoMin
        {
            // Shown only for the UserSpecifiedRatio option; the Units attribute limits the value
            // to the range 0 to 1.
            get { return mOriginal.XdirectionRhoMin; }
            set
            {
                mTemplate = null;
                // DoubleUtility.Equals decides whether the ratio changed; a value it treats as
                // equal stages nothing.
                if (!DoubleUtility.Equals(CustomXRhoMin, value))
                {
                    UpdateTemplate();
                    mTemplate.XdirectionRhoMin = value;
                }
            }
        }
        [Description("Minimum reinforcement ratio to be used for the y-direction bars during design checks.")]
        [DisplayName("As/Ag (y-dir)")]
        [Category("Minimum Steel")]
        [IXRARIXCore.Utility.Reflection.Units(IXRARIXCore.Units.ETUnit.UNITLESS_UNIT, IXRARIXCore.Units.ETUnitRange.SPECIFIED_RANGE, 0, 1)]
        public double CustomYRhoMin
        {
            get { return mOriginal.YdirectionRhoMin; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(CustomYRhoMin, value))
                {
                    UpdateTemplate();
                    mTemplate.YdirectionRhoMin = value;
                }
            }
        }

        #endregion

        #region Reinforcement (General)

        /// <summary>
        /// Shorthand for the committed reinforcement. Every reinforcement getter and setter reads
        /// it, never the staged copy.
        /// </summary>
        private ISlabReinforcement Reinf { get { return mOriginal.Reinforcement; } }

        [DisplayName("Use Metric Bars?")]
        [Description("Use metric rebar sizes during design checks?  \r\nAlso causes design results to be reported on a per meter basis.\r\nUnits for spacing and yield stress are set globally in the Project Units Dialog.")]
        [Category("Reinforcement (General)")]
        [BooleanText("Yes", "No")]
        public bool UseMetricBars
        {
            get { return mOriginal.UseMetricBars; }
            set
            {
                mTemplate = null;
                if (UseMetricBars != value)
                {
                    UpdateTemplate();
                    mTemplate.UseMetricBars = value;
                }
            }
        }
        [Category("Reinforcement (General)")]
        [Description("Yield stress of the main longitudinal steel reinforcement in the wall/slab.")]
        [DisplayName("Steel Fy")]
        [IXRARIXCore.Utility.Reflection.Units(IXRARIXCore.Units.ETUnit.STRESS_UNIT, IXRARIXCore.Units.ETUnitRange.POSITIVE_VALUE)]
        public double SteelFy
        {
            get { return Reinf.Fy; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(SteelFy, value))
                {
                    UpdateTemplate();
                    // The yield stress lives on the reinforcement object, so the staged builder
                    // receives a copy from WithFy rather than a field write.
                    mTemplate.Reinforcement = Reinf.WithFy(value);
                }
            }
        }
        [Description("Choose the global direction for the x-reinforcement.")]
        [Category("Reinforcement (General)")]
        [DisplayName("Direction of x-bars")]
        public ETRebarXDirection RebarXDirection
        {
            get { return mXDirectionType; }
            // Updates the cached direction type before staging, so the grid reflects the choice
            // even when no vector is staged.
            set
            {
                mTemplate = null;
                if (RebarXDirection != value)
                {
                    mXDirectionType = value;
                    // Only the three global choices stage a new vector. CUSTOM records the type
                    // and leaves mTemplate null, and the vector is then set through
                    // DeltaX/DeltaY/DeltaZ or SetCustomRebarXVector.
                    switch (value)
                    {
                        case ETRebarXDirection.GLOBAL_X:
                            UpdateTemplate();
                            mTemplate.RebarXVector = ImmutableVector.GlobalX;
                            break;
                        case ETRebarXDirection.GLOBAL_Y:
                            UpdateTemplate();
                            mTemplate.RebarXVector = ImmutableVector.GlobalY;
                            break;
                        case ETRebarXDirection.GLOBAL_Z:
                            UpdateTemplate();
                            mTemplate.RebarXVector = ImmutableVector.GlobalZ;
                            break;
                    }
                }
            }
        }
        [IXRARIX.Core.Utility.Reflection.DialogControl()]
        [DisplayName("  X-Bar Vector")]
        [Category("Reinforcement (General)")]
        public string CustomXVector
        {
            // A read-only text summary of the committed x-bar vector, visible only for CUSTOM. The
            // editable components are the hidden DeltaX/DeltaY/DeltaZ properties.
            get { return mOriginal.RebarXVector.PrintVector(IXRARIXCore.Units.ETUnitFormat.NICE_UNIT); }
        }
        [Browsable(false)]
        public double DeltaX
        {
            get { return mOriginal.RebarXVector.X; }
            // Each component setter passes the other two components from the committed vector.
            // Editing X then Y before a commit therefore keeps only the Y edit.
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(DeltaX, value))
                {
                    UpdateTemplate();
                    mTemplate.SetCustomRebarXVector(value, DeltaY, DeltaZ);
                }
            }
        }
        [Browsable(false)]
        public double DeltaY
        {
            get { return mOriginal.RebarXVector.Y; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(DeltaY, value))
                {
                    UpdateTemplate();
                    mTemplate.SetCustomRebarXVector(DeltaX, value, DeltaZ);
                }
            }
        }
        [Browsable(false)]
        public double DeltaZ
        {
            get { return mOriginal.RebarXVector.Z; }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(DeltaZ, value))
                {
                    UpdateTemplate();
                    mTemplate.SetCustomRebarXVector(DeltaX, DeltaY, value);
                }
            }
        }
        [DisplayName("Bar Configuration")]
        [Description("Configuration of the reinforcement in the wall/slab.")]
        [Category("Reinforcement (General)")]
        [IXRARIXCore.Utility.Reflection.StringComboBox()]
        public string BarConfiguration
        {
            // Stored as the boolean UseOneLayer; the grid works with the two strings offered by
            // StringDropDownOptions.
            get { return mOriginal.UseOneLayer ? "Single Mat" : "Double Mat"; }
            set
            {
                mTemplate = null;
                if (BarConfiguration != value)
                {
                    UpdateTemplate();
                    // Any string other than "Single Mat" maps to a double mat.
                    mTemplate.UseOneLayer = value == "Single Mat";
                }
            }
        }
        [Description("Clear distance between the outter reinforcing mat and the top of the wall/slab.")]
        [Category("Reinforcement (General)")]
        [IXRARIXCore.Utility.Reflection.Units(IXRARIXCore.Units.ETUnit.LENGTH_SMALL_UNIT, IXRARIXCore.Units.ETUnitRange.POSITIVE_VALUE)]
        [DisplayName("Top Cover")]
        public double TopCover
        {
            // The value comes from the reinforcement and the slab thickness, so the same
            // reinforcement can report different covers for different thicknesses.
            get { return Reinf.GetTopCover(mThickness); }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(TopCover, value))
                {
                    UpdateTemplate();
                    // Only a two-mat reinforcement accepts a new top cover. For a single mat the
                    // staged copy keeps the original reinforcement, and IsPropertyReadOnly locks
                    // this property.
                    var mat = Reinf as TwoMatReinforcement;
                    if (mat != null)
                        mTemplate.Reinforcement = mat.WithTopCover(value);
                }
            }
        }
        [DisplayName("Bottom Cover")]
        [Category("Reinforcement (General)")]
        [Description("Clear distance between the outter reinforcing mat and the bottom of the wall/slab.")]
        [IXRARIXCore.Utility.Reflection.Units(IXRARIXCore.Units.ETUnit.LENGTH_SMALL_UNIT, IXRARIXCore.Units.ETUnitRange.POSITIVE_VALUE)]
        public double BottomCover
        {
            get { return Reinf.GetBottomCover(mThickness); }
            set
            {
                mTemplate = null;
                if (!DoubleUtility.Equals(BottomCover, value))
                {
                    // Both reinforcement kinds support a bottom cover. The two type checks are
                    // independent and at most one matches.
                    UpdateTemplate();
                    {
                        var mat = Reinf as TwoMatReinforcement;
                        if (mat != null)
                            mTemplate.Reinforcement = mat.WithBottomCover(value);
                    }
                    {
                        var mat = Reinf as SingleMatReinforcement;
                        if (mat != null)
                            mTemplate.Reinforcement = mat.WithBottomCover(value);
                    }
                }
            }
        }
        /// <summary>
        /// Edited in place by the grid; its changes reach the builder only through GetReinf when
        /// Template is read.
        /// </summary>
        public UISlabBars Bars { get { return mBars; } }

        [BooleanText("Yes", "No")]
        [Description("Are the x-direction bars the top layer (local +z side) of the mat?")]
        [DisplayName("Are x-bars Top Layer?")]
        [Category("Reinforcement (Top Mat)")]
        public bool AreTopMatXBarsTopLayer
        {
            // Top-mat orientation reads false when the reinforcement is not two-mat; such a
            // reinforcement has its category hidden by Visible.
            get { return GetDoubleMatOrientation(true); }
            set
            {
                mTemplate = null;
                if (AreTopMatXBarsTopLayer != value)
                {
                    UpdateTemplate();
                    SetDoubleMatOrientation(value, true);
                }
            }
        }
        [Description("Are the x-direction bars the top layer (local +z side) of the mat?")]
        [DisplayName("Are x-bars Top Layer?")]
        [BooleanText("Yes", "No")]
        [Category("Reinforcement (Bottom Mat)")]
        public bool AreBottomMatXBarsTopLayer
        {
            get { return GetDoubleMatOrientation(false); }
            set
            {
                mTemplate = null;
                if (AreBottomMatXBarsTopLayer != value)
                {
                    UpdateTemplate();
                    SetDoubleMatOrientation(value, false);
                }
            }
        }
        [BooleanText("Yes", "No")]
        [Description("Are the x-direction bars the top layer (local +z side) of the mat?")]
        [DisplayName("Are x-bars Top Layer?")]
        [Category("Reinforcement (Single Mat)")]
        public bool AreSingleMatXBarsTopLayer
        {
            get { return GetSingleMatOrientation(); }
            set
            {
                mTemplate = null;
                if (AreSingleMatXBarsTopLayer != value)
                {
                    UpdateTemplate();
                    SetSingleMatOrientation(value);
                }
            }
        }
        #endregion
        #region Enviro

        /// <summary>
        /// The private setter is used only by the constructor; ClearTemplate resets the existing
        /// instance instead of replacing it.
        /// </summary>
        public UIEnviroParameters EnviroParameters
        {
            get { return mEnviroParameters; }
            private set { mEnviroParameters = value; }
        }

        #endregion

        #region IXRARIX.Data.UIObject overrides

        /// <summary>
        /// Property-specific rules are checked before category rules, so a hidden property stays
        /// hidden even inside a visible category. All rules read mOriginal, so a staged change
        /// alters visibility only after it is committed.
        /// </summary>
        public override bool Visible(string propertyName, string categoryName)
        {
            // For example, MinimumSteelPlacement is hidden when the option is None or when a
            // single mat is used, since there is then only one layer to place steel in.
            if (propertyName == "IsXVerticalDirection" && MinimumSteelOption != MinimumSteelOption.Wall) return false;
            else if (propertyName == "MinimumSteelPlacement" && (MinimumSteelOption == MinimumSteelOption.None || mOriginal.UseOneLayer)) return false;
            else if (propertyName == "CustomXRhoMin" && MinimumSteelOption != MinimumSteelOption.UserSpecifiedRatio) return false;
            else if (propertyName == "CustomYRhoMin" && MinimumSteelOption != MinimumSteelOption.UserSpecifiedRatio) return false;
            else if (propertyName == "CustomXVector" && RebarXDirection != ETRebarXDirection.CUSTOM) return false;
            else if (categoryName == "Reinforcement (Top Mat)" || categoryName == "Reinforcement (Bottom Mat)") return !mOriginal.UseOneLayer;
            else if (categoryName == "Reinforcement (Single Mat)") return mOriginal.UseOneLayer;
            else if (propertyName == "EnviroParameters") return ConcreteCodes.IsACI350Spec(mOriginal.CodeType);
            else if (propertyName == "HighSeismic") return ConcreteCodes.IsACI318Spec(mOriginal.CodeType) || ConcreteCodes.IsACI350Spec(mOriginal.CodeType);
            else
                return base.Visible(propertyName, categoryName);
        }

        public override bool IsPropertyReadOnly(string propertyName)
        {
            // A single mat has only a bottom cover, matching the TopCover setter, which changes
            // only two-mat reinforcement.
            if (propertyName == "TopCover") return mOriginal.UseOneLayer;
            else return base.IsPropertyReadOnly(propertyName);
        }

        public override IEnumerable<IXRARIX.Data.IXRARIXPropertyInfo> BrowsableProperties()
        {
            // Groups properties by category and sorts the groups by mCategoryOrder. A category
            // missing from the list gets index -1 and sorts first, and OrderBy keeps the base
            // order within each group.
            return from @group in
                       (from p in base.BrowsableProperties()
                        group p by p.Category).OrderBy(category => mCategoryOrder.IndexOf(category.Key))
                   from p in @group
                   select p;
        }

        public override IReadOnlyList<string> StringDropDownOptions(string propertyName)
        {
            // Only BarConfiguration has a real option list; its two strings match what the
            // BarConfiguration getter returns.
            if (propertyName == "BarConfiguration") return new List<string> { "Double Mat", "Single Mat" };
            else return new List<string> { "work needed" };
        }
        /// <summary>
        /// Built on first use from each code's or option's text, then cached for all instances.
        /// </summary>
        private static readonly Lazy<IReadOnlyDictionary<string, Enum>> mCodeTypeMap = MakeLazyMap(
            ConcreteCodes.SlabSpecifications, ConcreteCodes.Name);
        private static readonly Lazy<IReadOnlyDictionary<string, Enum>> mMinimumSteelPlacementDictionary = MakeLazyMap(
            ConcreteSlabUtility.MinSteelPlacementTypes, ConcreteSlabUtility.Description);
        private static readonly Lazy<IReadOnlyDictionary<string, Enum>> mMinimumSteelOptionDictionary = MakeLazyMap(
            ConcreteSlabUtility.MinSteelOptionTypes, ConcreteSlabUtility.Description);
        /// <summary>
        /// Fixed text-to-value maps for the grid's drop-downs; the keys are the labels shown to the
        /// user.
        /// </summary>
        private static readonly Dictionary<string, Enum> mSpacingCheckDictionary = new Dictionary<string, Enum>
        {
            { "One-Way Slab", SpacingCheckOption.ONEWAYSLAB },
            { "Two-Way Slab" , SpacingCheckOption.TWOWAYSLAB},
            { "Wall" , SpacingCheckOption.WALL},
            { "None" , SpacingCheckOption.NONE}
        };
        private static readonly Dictionary<string, Enum> mReinforcementLayoutDictionary = new Dictionary<string, Enum>
        {
            { "Global X" , ETRebarXDirection.GLOBAL_X},
            { "Global Y" , ETRebarXDirection.GLOBAL_Y},
            { "Global Z" , ETRebarXDirection.GLOBAL_Z},
            { "Custom Direction" , ETRebarXDirection.CUSTOM}
        };
        public override IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
        {
            if (propertyName == "MinimumSteelOption") return mMinimumSteelOptionDictionary.Value;
            else if (propertyName == "MinimumSteelPlacement") return mMinimumSteelPlacementDictionary.Value;
            else if (propertyName == "SpacingCheckOption") return mSpacingCheckDictionary;
            else if (propertyName == "RebarXDirection") return mReinforcementLayoutDictionary;
            else if (propertyName == "CodeType") return mCodeTypeMap.Value;
            else if (propertyName.ToLower().Contains("size")) return UseMetricBars ? Rebar.MetricSizeMap : Rebar.ImperialSizeMap;
            return base.EnumConverter(propertyName);
        }

        public override string DisplayName(string propertyName)
        {
            // The label is built from the committed code's flexural AsMin reference, so it changes
            // with CodeType.
            if (propertyName == "CheckFlexuralAsMin") return FlexuralAsMinReference() + " Min Steel";
            return base.DisplayName(propertyName);
        }

        public override string Description(string propertyName)
        {
            // Uses the same code-dependent reference as DisplayName, so label and description stay
            // in step.
            if (propertyName == "CheckFlexuralAsMin") return "Should the minimum steel requirements of " + FlexuralAsMinReference() + " be checked for flexural bars in tension?";
            return base.Description(propertyName);
        }

        #endregion

        private string FlexuralAsMinReference()
        { return ConcreteCodes.FlexuralAsMinReference(mOriginal.CodeType); }

        /// <summary>
        /// Returns false when the reinforcement is not two-mat, the same value as for a mat with y
        /// bars on top.
        /// </summary>
        private bool GetDoubleMatOrientation(bool isTop)
        {
            var reinf = Reinf as TwoMatReinforcement;
            if (reinf != null)
            {
                if (isTop)
                    return reinf.Top.IsXOnTop;
                return reinf.Bottom.IsXOnTop;
            }
            return false;
        }
        /// <summary>
        /// Must run after UpdateTemplate, since it writes mTemplate. It builds the new mat from the
        /// committed reinforcement and replaces only the chosen mat.
        /// </summary>
        private void SetDoubleMatOrientation(bool isXTopLayer, bool isTopMat)
        {
            var reinf = Reinf as TwoMatReinforcement;
            if (reinf != null)
            {
                // A true isXTopLayer puts x bars on top of the selected mat, and false puts y bars
                // on top.
                var newMat = isXTopLayer
                    ? (isTopMat ? reinf.Top.WithXOnTop() : reinf.Bottom.WithXOnTop())
                    : (isTopMat ? reinf.Top.WithYOnTop() : reinf.Bottom.WithYOnTop());
                mTemplate.Reinforcement = isTopMat ? reinf.WithTopMat(newMat) : reinf.WithBottomMat(newMat);
            }
        }
        /// <summary>
        /// Returns false when the reinforcement is not a single mat.
        /// </summary>
        private bool GetSingleMatOrientation()
        {
            var reinf = Reinf as SingleMatReinforcement;
            if (reinf != null)
                return reinf.Mat.IsXOnTop;
            return false;
        }
        /// <summary>
        /// Like SetDoubleMatOrientation, it needs a staged copy to exist and does nothing for
        /// two-mat reinforcement.
        /// </summary>
        private void SetSingleMatOrientation(bool isXTopLayer)
        {
            var reinf = Reinf as SingleMatReinforcement;
            if (reinf != null)
            {
                var newMat = isXTopLayer ? reinf.Mat.WithXOnTop() : reinf.Mat.WithYOnTop();
                mTemplate.Reinforcement = reinf.WithMat(newMat);
            }
        }

        /// <summary>
        /// Splits the committed reinforcement into the six bar slots the grid uses; slots for the
        /// mat type not in use are null.
        /// </summary>
        private SlabBars GetSlabBars()
        {
            {
                var reinf = mOriginal.Reinforcement as SingleMatReinforcement;
                if (reinf != null)
                    return new SlabBars(reinf.Mat.XBars, reinf.Mat.YBars, null, null, null, null);
            }
            {
                // Expects every reinforcement that is not single-mat to be two-mat; no other type
                // is handled.
                var reinf = mOriginal.Reinforcement as TwoMatReinforcement;
                return new SlabBars(null, null, reinf.Top.XBars, reinf.Top.YBars, reinf.Bottom.XBars, reinf.Bottom.YBars);
            }
        }
        /// <summary>
        /// The inverse of GetSlabBars: it copies the grid's bars back into a copy of the committed
        /// reinforcement of the same mat type, keeping every other mat setting.
        /// </summary>
        private ISlabReinforcement GetReinf()
        {
            var bars = Bars.Bars;
            {
                var reinfSing = mOriginal.Reinforcement as SingleMatReinforcement;
                if (reinfSing != null)
                {
                    // Only the single-mat slots are read, so any values in the top and bottom
                    // slots are ignored for a single mat.
                    var singleMat = reinfSing.Mat.WithXBars(bars.SingleX).WithYBars(bars.SingleY);
                    return reinfSing.WithMat(singleMat);
                }
            }
            {
                // As in GetSlabBars, any reinforcement that is not single-mat is taken to be
                // two-mat.
                var reinfDoub = mOriginal.Reinforcement as TwoMatReinforcement;
                var topMat = reinfDoub.Top.WithXBars(bars.TopX).WithYBars(bars.TopY);
                var bottomMat = reinfDoub.Bottom.WithXBars(bars.BottomX).WithYBars(bars.BottomY);
                return reinfDoub.WithTopMat(topMat).WithBottomMat(bottomMat);
            }
        }
    }
}
