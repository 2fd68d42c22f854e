/*
 * Shows a point support's vertical reaction force and its moments about X and Y, grouped in one
 * reaction object, for a single result or as an envelope. The raw-list constructor wraps each
 * result singly, then reuses the wrapper-list constructor to envelope the three ranges. When the
 * list is empty it supplies zero ranges itself instead.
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
    using System.Linq;

    [DisplayName("Point Support Result")]
    public class UIPointSupportResult : UIBaseResult
    {
        private readonly string mName;
        private readonly UIPointSupportReaction mReaction;

        #region Constructors
        public UIPointSupportResult(PointSupportResult result)
        {
            AssertObject(result, "point support result passed to UIPointSupportResult");

            this.mName = result.PointSupportName;
            // Each range is labelled with the result's Name, while mName holds the support's name.
            this.mReaction = new UIPointSupportReaction(
              new ResultRange(result.ForceZ, ETUnit.FORCE_UNIT, result.Name),
              new ResultRange(result.MomentX, ETUnit.MOMENT_UNIT, result.Name),
              new ResultRange(result.MomentY, ETUnit.MOMENT_UNIT, result.Name));
        }

        public UIPointSupportResult(IReadOnlyList<UIPointSupportResult> results)
        {
            // Unlike the raw-list constructor, this one has no empty case of its own. Each range
            // comes straight from ResultRange.Envelope over the wrappers' reactions.
            mName = results.Count == 1 ? results[0].Name : "envelope";

            mReaction = new UIPointSupportReaction(
              ResultRange.Envelope(results.Select(r => r.Reaction.ForceZ)),
              ResultRange.Envelope(results.Select(r => r.Reaction.MomentX)),
              ResultRange.Envelope(results.Select(r => r.Reaction.MomentY)));
        }

        /// <summary>
        /// The envelope of a case's point support results, as the case summary shows it; with none,
        /// zero ranges named "empty".
        /// </summary>
        public UIPointSupportResult(IReadOnlyList<PointSupportResult> results)
        {
            // Materialised with ToList so the Count checks, the indexing and the nested
            // constructor all see the same wrappers.
            var all = results.Select(r => new UIPointSupportResult(r)).ToList();
            mName = all.Count == 1 ? all[0].Name : "envelope";
            // Builds a temporary envelope only to take its Reaction; the temporary's name is
            // discarded because mName is set above. With no results, all three ranges are zero and
            // labelled "empty", and the name is "envelope".
            mReaction = all.Count > 0 ? new UIPointSupportResult(all).Reaction : new UIPointSupportReaction(
              new ResultRange(0.0, ETUnit.FORCE_UNIT, "empty"),
              new ResultRange(0.0, ETUnit.MOMENT_UNIT, "empty"),
              new ResultRange(0.0, ETUnit.MOMENT_UNIT, "empty"));
        }
        #endregion

        #region Properties
        [DisplayName("Point Support")]
        [Description("The data object associated with this result.")]
        [Category("Selected")]
        public string Name
        {
            get { return this.mName; }
        }

        public UIPointSupportReaction Reaction
        {
            get { return this.mReaction; }
        }
        #endregion
    }
}
