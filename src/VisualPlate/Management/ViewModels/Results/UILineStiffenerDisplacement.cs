/*
 * Presents a line stiffener's extreme displacement as one range for a property grid. The range is
 * read from a BeamExtremes object, not from the displacement summary, which is kept only as a
 * public field. One constructor takes a summary and extremes built elsewhere. The other derives
 * both from a single stiffener result. OverrideAllCategories can place every property under one
 * name, and Category checks that name before the base rule.
 */
namespace IXRARIX.VisualPlate.Management.ViewModels.Results
{
    using Core.Engineering.Results;
    using Core.Units;
    using static Core.Utility.Debugging;
    using Core.Utility.Reflection;
    using Data.Results;
    using System.Collections.Generic;
    using System.ComponentModel;

    public class UILineStiffenerDisplacement : UIBaseResult
    {
        #region Members

        public readonly MemberDisplacementSummary DisplacementResults;

        /// <summary>
        /// The source of the range that DisplacementY shows. No property here reads the summary
        /// field above.
        /// </summary>
        private readonly BeamExtremes Extremes;

        private string mCategoryOverride;

        #endregion // Members
        #region Constructors

        public UILineStiffenerDisplacement(MemberDisplacementSummary result, BeamExtremes extremes)
        {
            // Only result is asserted; extremes is stored as given.
            AssertObject(result, "result passed to UIMemberDisplacement");

            this.DisplacementResults = result;
            this.Extremes = extremes;
            this.mCategoryOverride = null;
        }
        /// <summary>
        /// This overload builds the summary and the extremes from a single stiffener result.
        /// </summary>
        public UILineStiffenerDisplacement(LineStiffenerResult result)
        {
            AssertObject(result, "result passed to UIMemberDisplacement");

            this.DisplacementResults = new MemberDisplacementSummary(result);
            // The single result is wrapped in a one-item list because BeamExtremes is built from a
            // collection of results.
            this.Extremes = new BeamExtremes(new List<LineStiffenerResult>() { result });
            this.mCategoryOverride = null;
        }
        #endregion

        /// <summary>
        /// A non-null name makes Category return it for every property. Passing null restores the
        /// base categories.
        /// </summary>
        public void OverrideAllCategories(string catName)
        {
            this.mCategoryOverride = catName;
        }
        #region Properties

        [Description("Shows the extreme displacement for selected members in this load case.")]
        [Units(ETUnit.LENGTH_SMALL_UNIT, ETUnitRange.ANY_VALUE)]
        [Category("Displacements")]
        [DisplayName("Displacement")]
        public ResultRange DisplacementY
        {
            get { return this.Extremes.Displacement; }
        }

        #endregion // Properties

        #region Overrides

        public override string Category(string propertyName)
        {
            if (this.mCategoryOverride != null)
                return this.mCategoryOverride;

            return base.Category(propertyName);
        }

        #endregion // Overrrides
    }
}
