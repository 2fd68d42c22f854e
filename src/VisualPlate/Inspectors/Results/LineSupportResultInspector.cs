/*
 * Shows the line support results that are selected in the visible result case in a property
 * inspector. TryConstruct and GetUIObjects both collect the selection through GetUINodeResults,
 * which wraps each selected result in a UILineSupportResult. InspectorItems merges the held
 * objects into one combined wrapper whose browsable properties become the inspector rows, and any
 * change notification refreshes the objects through ResetObjects without looking at what changed.
 */
using IXRARIX.Core.Engineering.Results;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Management.ViewModels.Results;
using IXRARIX.Data;
using IXRARIX.UI.Inspector;
using System;
using System.Collections.Generic;
using System.Linq;
using ActiproSoftware.Windows.Controls.PropertyGrid;

namespace IXRARIX.VisualPlate.Inspectors.Results
{
    public class LineSupportResultInspector : BaseInspector<UILineSupportResult>
    {
        /// <summary>
        /// Returns null instead of an inspector when no project is open, no result case is visible
        /// or no line support result is selected, so callers must check for null.
        /// </summary>
        new public static LineSupportResultInspector TryConstruct()
        {
            var uiNodeResults = GetUINodeResults();
            return uiNodeResults.Any() ? new LineSupportResultInspector(uiNodeResults) : null;
        }

        private static IEnumerable<UILineSupportResult> GetUINodeResults()
        {
            var resultCase = ResultFilter.Filter.VisibleResultCase;
            if (VP.Controller.IsProjectOpen && resultCase != null)
            {
                var lineSupportResults = resultCase.LineSupportResults.Where(d => d.IsSelected).Select(d => new UILineSupportResult(d));

                // ToList evaluates the selection once, so Any and the base constructor see the
                // same wrappers instead of each re-running the deferred query and building fresh
                // ones.
                return lineSupportResults.ToList();
            }
            return Array.Empty<UILineSupportResult>();
        }

        public LineSupportResultInspector(IEnumerable<UILineSupportResult> uiNodeResults) : base(uiNodeResults)
        {
        }

        protected override IEnumerable<UILineSupportResult> GetUIObjects()
        {
            return GetUINodeResults();
        }

        public override bool HandleChange(Change changeInfo)
        {
            return ResetObjects();
        }

        protected override List<IXRARIXPropertyInfo> InspectorItems()
        {
            var result = new List<IXRARIXPropertyInfo>();
            var resultCase = ResultFilter.Filter.VisibleResultCase;
            if (mObjects.Count > 0 && resultCase != null)
            {
                foreach (var uiLineSupportResult in mObjects)
                {
                    uiLineSupportResult.CategoriesInvalid = OnCategoriesInvalid;
                }
                var newUINodeResult = new UILineSupportResult(mObjects, false);
                var properties = newUINodeResult.BrowsableProperties();
                foreach (var prop in properties)
                {
                    // The Name row only applies to a single result, so with several selected it is
                    // dropped and the read-only list built below takes its place.
                    if (prop.ID != nameof(UILineSupportResult.Name) || mObjects.Count == 1)
                    {
                        result.Add(prop);
                    }
                }

                if (mObjects.Count > 1)
                {
                    var names = "";
                    // The separator is added between names but not after the last, so selecting A,
                    // B and C gives "A, B, C", which is then inserted at index 0 as the first row.
                    for (var i = 0; i < mObjects.Count; i++)
                    {
                        names += mObjects[i].Name;
                        if (i < mObjects.Count - 1)
                        {
                            names += ", ";
                        }
                    }
                    var uniqueProperty = new ReadOnlyPropertyInfo("LineSupports", "Line Supports", "The currently selected results", "Selected", names);
                    result.Insert(0, uniqueProperty);
                }
            }

            return result;
        }
    }
}
