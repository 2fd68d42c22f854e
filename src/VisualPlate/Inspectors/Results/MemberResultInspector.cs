/*
 * Shows the line stiffener results selected in the visible result case in a property inspector,
 * folding one selection or several into a single summary object. The static collector backs both
 * TryConstruct and GetUIObjects, wrapping each selected result in a UILineStiffenerResult.
 * InspectorItems combines the displacement, force, stress and beam extreme data of every held
 * wrapper into a new wrapper and lists its browsable properties, while HandleChange refreshes the
 * objects through ResetObjects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Engineering.Results;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Management;
using IXRARIX.Data;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Management.ViewModels.Results;
using ActiproSoftware.Windows.Controls.PropertyGrid;

namespace IXRARIX.VisualPlate.Inspectors.Results
{
    public class MemberResultInspector : BaseInspector<UILineStiffenerResult>
    {
        /// <summary>
        /// Returns null when no project is open, no result case is visible or no line stiffener
        /// result is selected, so callers must check for null.
        /// </summary>
        new public static MemberResultInspector TryConstruct()
        {
            var uiMemberResults = GetUIMemberResults();
            return uiMemberResults.Any() ? new MemberResultInspector(uiMemberResults) : null;
        }

        private static IEnumerable<UILineStiffenerResult> GetUIMemberResults()
        {
            var resultCase = ResultFilter.Filter.VisibleResultCase;
            if (VP.Controller.IsProjectOpen && resultCase != null)
            {
                var lineStiffenerResults = resultCase.LineStiffenerResults.Where(d => d.IsSelected).Select(d => new UILineStiffenerResult(d));

                return lineStiffenerResults.ToList();
            }
            return Array.Empty<UILineStiffenerResult>();
        }

        public MemberResultInspector(UILineStiffenerResult uiMemberResult) : base(uiMemberResult)
        {
        }

        public MemberResultInspector(IEnumerable<UILineStiffenerResult> uiMemberResults) : base(uiMemberResults)
        {
        }

        protected override IEnumerable<UILineStiffenerResult> GetUIObjects()
        {
            return GetUIMemberResults();
        }

        public override bool HandleChange(Change changeInfo)
        {
            return ResetObjects();
        }

        protected override List<IXRARIXPropertyInfo> InspectorItems()
        {
            var result = new List<IXRARIXPropertyInfo>();
            // An empty selection yields no rows, which also keeps the read of the first object
            // below in range.
            if (!mObjects.Any()) return result;
            // A single selection keeps its stiffener name, while two or more are labelled
            // "envelope" because the summaries built below cover all of them.
            var name = mObjects.Count == 1 ? mObjects[0].LineStiffenerName : "envelope";

            var displacementResults = new MemberDisplacementSummary(mObjects.Select(o => o.Displacement.DisplacementResults));
            var forceResults = new MemberForceSummary(mObjects.Select(o => o.Force.Results));
            var stressResults = new MemberStressSummary(mObjects.Select(o => o.Stress.Results));
            foreach (var mObject in mObjects)
            {
                mObject.CategoriesInvalid = OnCategoriesInvalid;
            }
            var beamExtremes = new BeamExtremes(mObjects.Select(o => o.BeamExtremes));
            var newUIMemberResult = new UILineStiffenerResult(displacementResults, forceResults, stressResults, beamExtremes, name);

            // The name row appears only for a single selection; with several, the joined list
            // below takes its place as the first row, for example "M1, M2".
            result.AddRange(newUIMemberResult.BrowsableProperties().Where(prop => prop.ID != nameof(UILineStiffenerResult.LineStiffenerName) || mObjects.Count == 1));

            if (mObjects.Count > 1)
            {
                var names = string.Join(", ", mObjects.Select(l => l.LineStiffenerName));
                var uniqueProperty = new ReadOnlyPropertyInfo("Members", "Members", "The currently selected results.", "Selected", names);
                result.Insert(0, uniqueProperty);
            }
            return result;
        }
    }
}
