/*
 * Groups a line stiffener's displacement, force and stress views, together with a name, under one
 * object for the property grid. The displacement and force views share one BeamExtremes instance,
 * so their ranges come from the same extremes. One constructor takes a single result. Another
 * takes prebuilt summaries and a supplied name. The third envelopes a collection of results into
 * summaries and uses a caller-supplied extremes object.
 */
namespace IXRARIX.VisualPlate.Management.ViewModels.Results
{
    using Core.Engineering.Results;
    using static Core.Utility.Debugging;
    using Core.Utility.Reflection;
    using Data.Results;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;

    [DisplayName("Line Stiffener Result")]
    public class UILineStiffenerResult : UIBaseResult
    {
        private readonly string mName;

        private readonly UILineStiffenerDisplacement mDisplacement;
        private readonly UILineStiffenerForce mForce;
        private readonly UILineStiffenerStress mStress;

        /// <summary>
        /// Kept so callers can reach the extremes behind both views. Browsable(false) keeps it out
        /// of the grid.
        /// </summary>
        private readonly BeamExtremes mBeamExtremes;

        #region Constructors
        public UILineStiffenerResult(LineStiffenerResult result)
        {
            AssertObject(result, "result passed to UIMemberResult");

            // Built first because the displacement and force views below both take it, so they
            // share this one instance.
            this.mBeamExtremes = new BeamExtremes(new List<LineStiffenerResult>() { result });
            this.mDisplacement = new UILineStiffenerDisplacement(new MemberDisplacementSummary(result), this.mBeamExtremes);
            this.mForce = new UILineStiffenerForce(new MemberForceSummary(result), this.mBeamExtremes);
            this.mStress = new UILineStiffenerStress(result);

            this.mName = result.StiffenerName;
        }

        /// <summary>
        /// Nothing is asserted here. Each part is stored as supplied, and the stress view is built
        /// from its summary alone.
        /// </summary>
        public UILineStiffenerResult(MemberDisplacementSummary disp, MemberForceSummary force,
            MemberStressSummary stress, BeamExtremes extremes, string name)
        {
            this.mDisplacement = new UILineStiffenerDisplacement(disp, extremes);
            this.mForce = new UILineStiffenerForce(force, extremes);
            this.mStress = new UILineStiffenerStress(stress);
            this.mBeamExtremes = extremes;

            this.mName = name;
        }

        public UILineStiffenerResult(IEnumerable<LineStiffenerResult> results, BeamExtremes be)
        {
            var disp = new MemberDisplacementSummary(results);
            var force = new MemberForceSummary(results);
            var stress = new MemberStressSummary(results);

            // This must be set before the next two lines, which read it back through the
            // BeamExtremes property. Moving it after them would pass null to both views.
            this.mBeamExtremes = be;

            this.mDisplacement = new UILineStiffenerDisplacement(disp, this.BeamExtremes);
            this.mForce = new UILineStiffenerForce(force, this.BeamExtremes);
            this.mStress = new UILineStiffenerStress(stress);

            // Count() and First() each enumerate results again, as do the three summary
            // constructors above. A single result for stiffener "S1" gives "S1". Zero, two or more
            // results give "envelope", and First is never reached when the sequence is empty.
            this.mName = results.Count() == 1 ? results.First().StiffenerName : "envelope";
        }
        #endregion

        #region Properties

        [Description("The data object associated with this result.")]
        [Category("Selected")]
        [DisplayName("Line Stiffener")]
        public string LineStiffenerName
        {
            get { return this.mName; }
        }

        public UILineStiffenerDisplacement Displacement
        {
            get { return this.mDisplacement; }
        }

        public UILineStiffenerForce Force
        {
            get { return this.mForce; }
        }

        public UILineStiffenerStress Stress
        {
            get { return this.mStress; }
        }

        [Browsable(false)]
        public BeamExtremes BeamExtremes
        {
            get { return this.mBeamExtremes; }
        }
        #endregion
    }
}
