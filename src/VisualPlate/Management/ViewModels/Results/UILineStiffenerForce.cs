/*
 * Presents a line stiffener's extreme shear, moment and torsion as ranges for a property grid.
 * Shear and moment come from the BeamExtremes object, but torsion comes from the force summary's
 * Mx, so both must describe the same results for the figures to agree. It is built either from a
 * summary and extremes supplied by the caller, or from one stiffener result from which both are
 * derived. Once a category override is set, it replaces every property's category.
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

    public class UILineStiffenerForce : UIBaseResult
    {
        #region Members

        public readonly MemberForceSummary Results;

        /// <summary>
        /// Public, unlike the displacement view's extremes. UILineStiffenerResult passes one
        /// instance both here and to the displacement view.
        /// </summary>
        public readonly BeamExtremes Extremes;

        private string mCategoryOverride;

        #endregion // Members
        #region Constructors

        public UILineStiffenerForce(MemberForceSummary result, BeamExtremes extremes)
        {
            // Only the summary is asserted; extremes may arrive as given, and only the Shear and
            // Moment getters read it.
            AssertObject(result, "result passed to UIMemberForce");

            this.Results = result;
            this.Extremes = extremes;
            this.mCategoryOverride = null;
        }

        /// <summary>
        /// Builds the summary and the extremes from one stiffener result.
        /// </summary>
        public UILineStiffenerForce(LineStiffenerResult result)
        {
            AssertObject(result, "result passed to UIMemberForce");

            this.Results = new MemberForceSummary(result);
            // A one-item list, because BeamExtremes takes a collection of results.
            this.Extremes = new BeamExtremes(new List<LineStiffenerResult>() { result });
            this.mCategoryOverride = null;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Passing null restores the base categories, since Category substitutes only a non-null
        /// override.
        /// </summary>
        public void OverrideAllCategories(string catName)
        {
            this.mCategoryOverride = catName;
        }
        #endregion // Methods

        #region Properties

        [Description("The extreme shear force for selected members in this load case.")]
        [Category("Forces")]
        [Units(ETUnit.FORCE_UNIT, ETUnitRange.ANY_VALUE)]
        [DisplayName("Shear")]
        public ResultRange ShearForce
        {
            get { return this.Extremes.Shear; }
        }

        [Units(ETUnit.MOMENT_UNIT, ETUnitRange.ANY_VALUE)]
        [DisplayName("Moment")]
        [Description("The extreme moment for selected members in this load case.")]
        [Category("Forces")]
        public ResultRange BendingMoment
        {
            get { return this.Extremes.Moment; }
        }

        [DisplayName("Torsion")]
        [Category("Forces")]
        [Units(ETUnit.MOMENT_UNIT, ETUnitRange.ANY_VALUE)]
        [Description("The extreme torsional moment for selected members in this load case.")]
        public ResultRange Torsion
        {
            // Read from the summary, not the extremes: this class takes only shear and moment from
            // BeamExtremes.
            get { return this.Results.Mx; }
        }
        #endregion // Properties

        #region Overrides

        public override string Category(string propertyName)
        {
            if (this.mCategoryOverride != null)
                return this.mCategoryOverride;

            return base.Category(propertyName);
        }
        #endregion // Overrides
    }
}
