/*
 * Shows a plate's Z displacement and its global moments and shears as result ranges for a property
 * grid, either for one plate or as an envelope over several. The raw-list constructor wraps each
 * result singly and passes the wrappers to the combining constructor. That constructor merges the
 * wrappers' force summaries and displacement ranges. A result-case summary hides the plate name
 * and displacement, and an optional category override places every property under one heading.
 */
namespace IXRARIX.VisualPlate.Management.ViewModels.Results
{
    using Core.Engineering.Results;
    using Core.Units;
    using Core.Utility.Reflection;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using Data.Results;

    [DisplayName("Plate Result")]
    public class UIPlateResult : UIBaseResult
    {
        #region Members

        /// <summary>
        /// Holds the moments and shears; all five force properties read straight from it.
        /// </summary>
        private readonly PlateGlobalForceSummary mForces;
        /// <summary>
        /// When true, Visible hides PlateName and Displacement. Only the list constructors can set
        /// it.
        /// </summary>
        private readonly bool mIsResultCaseSummary;
        private readonly string mCategoryOverride;

        private readonly string mName;
        private readonly ResultRange mDisplacement;
        #endregion // Members

        #region Constructors

        public UIPlateResult(PlateResult result)
        {
            this.mForces = new PlateGlobalForceSummary(result);
            // Only the global Z component of displacement is kept from the result.
            this.mDisplacement = result.GetRange(PlateDisplacement.GlobalZ);
            this.mName = result.ModelObject.Name;

            this.mCategoryOverride = null;
            this.mIsResultCaseSummary = false;
        }

        public UIPlateResult(IEnumerable<UIPlateResult> _results, bool rcSummary, string categoryOverride)
        {
            // Materialised once, so that the input is not enumerated again by the Select, Any and
            // Count calls below. The input may be the lazy Select from the third constructor,
            // which would otherwise build new wrappers on each pass.
            var results = _results.ToList();
            // Reads the private mForces of the other instances, which C# allows within the same
            // class.
            this.mForces = new PlateGlobalForceSummary(results.Select(o => o.mForces));
            // With no results, falls back to a zero length range labelled "empty" rather than
            // enveloping an empty sequence. The force summary above is still built from the empty
            // set.
            this.mDisplacement = results.Any() ?
                ResultRange.Envelope(results.Select(r => r.Displacement)) :
                new ResultRange(0.0, ETUnit.LENGTH_SMALL_UNIT, "empty");

            // For example, one plate named "P1" keeps "P1", while zero or several plates give
            // "envelope".
            this.mName = results.Count == 1 ? results[0].PlateName : "envelope";
            this.mIsResultCaseSummary = rcSummary;
            // May be null, in which case Category falls back to the base rule.
            this.mCategoryOverride = categoryOverride;
        }
        /// <summary>
        /// The envelope of a case's plate results, as the case summary shows it.
        /// </summary>
        public UIPlateResult(IReadOnlyList<PlateResult> results, bool rcSummary, string categoryOverride)
            : this(results.Select(r => new UIPlateResult(r)), rcSummary, categoryOverride)
        {
        }
        #endregion


        #region Properties
        [Category("Selected")]
        [Description("The data object associated with this result.")]
        [DisplayName("Plate")]
        public string PlateName
        {
            get { return this.mName; }
        }

        [Category("Flexural Results")]
        [Description("Displacements in the Z direction")]
        [Units(ETUnit.LENGTH_SMALL_UNIT)]
        [DisplayName("Displacement")]
        public ResultRange Displacement
        {
            get { return this.mDisplacement; }
        }

        [Description("Moments on the plate's global X face")]
        [Category("Flexural Results")]
        [DisplayName("Moment X")]
        [Units(ETUnit.LINEAR_MOMENT_UNIT, ETUnitRange.ANY_VALUE)]
        public ResultRange MomentX
        {
            get { return this.mForces.MomentX; }
        }

        [Units(ETUnit.LINEAR_MOMENT_UNIT, ETUnitRange.ANY_VALUE)]
        [DisplayName("Moment Y")]
        [Category("Flexural Results")]
        [Description("Moments on the plate's global Y face")]
        public ResultRange MomentY
        {
            get { return this.mForces.MomentY; }
        }

        [Description("Twisting moments")]
        [Units(ETUnit.LINEAR_MOMENT_UNIT, ETUnitRange.ANY_VALUE)]
        [DisplayName("Moment XY")]
        [Category("Flexural Results")]
        public ResultRange MomentXY
        {
            get { return this.mForces.MomentXY; }
        }

        [Units(ETUnit.LINEAR_FORCE_UNIT, ETUnitRange.ANY_VALUE)]
        [Category("Flexural Results")]
        [DisplayName("Shear X")]
        [Description("Global X shear forces")]
        public ResultRange ShearX
        {
            get { return this.mForces.ShearX; }
        }

        [Units(ETUnit.LINEAR_FORCE_UNIT, ETUnitRange.ANY_VALUE)]
        [Description("Global Y shear forces")]
        [Category("Flexural Results")]
        [DisplayName("Shear Y")]
        public ResultRange ShearY
        {
            get { return this.mForces.ShearY; }
        }
        #endregion // Properties

        #region Overrides
        public override string Category(string propertyName)
        {
            return this.mCategoryOverride ?? base.Category(propertyName);
        }

        /// <summary>
        /// Property names are compared as strings, so renaming PlateName or Displacement without
        /// updating these cases would leave those properties visible in case summaries.
        /// </summary>
        public override bool Visible(string propertyName, string categoryName)
        {
            switch (propertyName)
            {
                case "PlateName":
                case "Displacement":
                    return !this.mIsResultCaseSummary;

                default:
                    return base.Visible(propertyName, categoryName);
            }
        }
        #endregion // Overrrides
    }
}
