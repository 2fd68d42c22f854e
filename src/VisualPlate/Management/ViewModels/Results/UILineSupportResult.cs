/*
 * Shows a line support's reaction force in global Z and its moment about the support's own axis as
 * result ranges, either for one result or as an envelope over several. The list constructors
 * combine the ranges of single-result wrappers. A list of raw results is therefore wrapped one by
 * one first and then enveloped. The name can be hidden, and Visible applies that only to the Name
 * property.
 */
namespace IXRARIX.VisualPlate.Management.ViewModels.Results
{
    using Core.Engineering.Results;
    using Core.Units;
    using Core.Utility.Reflection;
    using Data.Results;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    [DisplayName("Line Support Result")]
    public class UILineSupportResult : UIBaseResult
    {
        #region Fields

        private readonly bool mHideName; // when set, hides the envelope name
        private readonly string mName;

        private readonly ResultRange mForceZ;
        private readonly ResultRange mMomentX;

        #endregion

        #region Constructors
        public UILineSupportResult(LineSupportResult result)
        {
            // The shown name comes from the model object, while both ranges below are labelled
            // with the result's own Name.
            this.mName = result.ModelObject.Name;

            this.mForceZ = new ResultRange(result.ForceZ, ETUnit.FORCE_UNIT, result.Name);
            this.mMomentX = new ResultRange(result.Moment, ETUnit.MOMENT_UNIT, result.Name);

            this.mHideName = false;
        }

        public UILineSupportResult(IReadOnlyList<UILineSupportResult> reactions, bool hideName)
        {
            // Force and moment are enveloped independently of each other, each through the
            // empty-safe helper below.
            this.mForceZ = Envelope(reactions.Select(r => r.ForceZ), ETUnit.FORCE_UNIT);
            this.mMomentX = Envelope(reactions.Select(r => r.MomentX), ETUnit.MOMENT_UNIT);

            // One reaction keeps its own name. An empty list or several reactions give "envelope",
            // so an empty list shows "envelope" with zero ranges.
            this.mName = reactions.Count == 1 ? reactions[0].Name : "envelope";
            this.mHideName = hideName;
        }

        /// <summary>
        /// The envelope of a case's line support results, as the case summary shows it.
        /// </summary>
        public UILineSupportResult(IReadOnlyList<LineSupportResult> results, bool hideName)
            : this(results.Select(r => new UILineSupportResult(r)).ToList(), hideName)
        {
        }

        /// <summary>
        /// Returns a zero range labelled "empty" in the given unit when there are no reactions,
        /// instead of passing an empty sequence to ResultRange.Envelope.
        /// </summary>
        private static ResultRange Envelope(IEnumerable<ResultRange> reactions, ETUnit unit)
        {
            if (!reactions.Any())
                return new ResultRange(0.0, unit, "empty");

            return ResultRange.Envelope(reactions);
        }

        #endregion

        #region Properties

        [Category("Selected")]
        [Description("The data object associated with this result.")]
        [DisplayName("Line Support")]
        public string Name
        {
            get { return this.mName; }
        }


        [Category("Line Support Reactions")]
        [DisplayName("Force")]
        [Description("The resultant reaction force in the global Z direction.")]
        [Units(ETUnit.FORCE_UNIT, ETUnitRange.ANY_VALUE)]
        public ResultRange ForceZ
        {
            get { return this.mForceZ; }
        }

        [Category("Line Support Reactions")]
        [DisplayName("Moment")]
        [Description("The resultant reaction moment about the axis (start -> end) of the line support")]
        [Units(ETUnit.MOMENT_UNIT, ETUnitRange.ANY_VALUE)]
        public ResultRange MomentX
        {
            get { return this.mMomentX; }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Matched by property name as a string. Single-result instances always set mHideName to
        /// false, so their name is always shown.
        /// </summary>
        public override bool Visible(string propertyName, string categoryName)
        {
            if (propertyName == "Name")
                return !this.mHideName;

            return base.Visible(propertyName, categoryName);
        }
        #endregion // Overrides

    }
}
