/*
 * Exposes the active text report's filter settings as properties for a settings grid. Getters read
 * straight from the report that the controller currently marks active, and setters send changes
 * back through controller methods, but only when the new value differs from the current one.
 * Service and result case selections are cached in two lists that OnChange loads. ShowDialog hands
 * these lists to a multiple-selection dialog and, on confirmation, passes the same lists to the
 * controller. EnumConverter supplies display labels for the filter values, and Visible decides
 * which rows appear based on the open project's contents and the current filter modes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Reporting.ProjectTables;
using IXRARIX.VisualPlate.Data.Reporting.ResultTables;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Dialogs;
using IXRARIX.VisualPlate.Management;
using IXRARIX.Core.Utility.Reflection;

namespace IXRARIX.VisualPlate.Controls
{
    /// <summary> Provides a user interface for controlling report filter settings. </summary>
    public class UIReportFilter : IXRARIX.Data.UIObject
    {
        /// <summary>
        /// Cached service case names taken from the active report; an empty list is shown as "All"
        /// and matches the property's "select none" guidance.
        /// </summary>
        private System.Collections.Generic.List<string> mServiceCaseList;
        private System.Collections.Generic.List<string> mResultCaseList;

        /// <summary> Initializes a new instance of the UIReportFilter class. </summary>
        public UIReportFilter()
        {
            // The constructor reads the active report at once, so an active text report must exist
            // when an instance is created; otherwise reading its filters fails.
            OnChange();
        }
        /// <summary>Reloads the service and result case selections from the active report.</summary>
        public void OnChange()
        {
            // ToList builds new lists, so the cached selections are separate from the report's own
            // collections and reach the report only through the controller calls in ShowDialog.
            mServiceCaseList = this.Report.ServiceCaseNameFilter.ToList<string>();
            mResultCaseList = this.Report.ResultCaseNameFilter.ToList<string>();
        }

        /// <summary>
        /// The report is looked up on every access, so the filter properties follow whichever
        /// report is active now, while the two cached case lists change only when OnChange runs
        /// again.
        /// </summary>
        private IProgramTextReport Report { get { return VP.Controller.ActiveTextReport; } }

        #region Print Settings

        [System.ComponentModel.DisplayName("Service Cases")]
        [System.ComponentModel.Category("Report Settings")]
        [System.ComponentModel.Description("Which non-empty service cases should be included? Affects load tables. Select none to insure 'All' are reported.")]
        [DialogControl]
        public string ServiceCaseList
        {
            get
            {
                // Builds a one-line summary for the grid: no names gives "All", one name shows
                // that name itself, and for example three names give "3 Service Cases".
                if (mServiceCaseList.Count == 0)
                    return "All";
                else if (mServiceCaseList.Count == 1)
                    return mServiceCaseList[0];
                else
                    return string.Format("{0} Service Cases",mServiceCaseList.Count);

            }
        }

        [System.ComponentModel.DisplayName("Result Cases")]
        [System.ComponentModel.Description("Which result cases should be included? Sort to help with selection in dialog. Select none to insure that 'All' are reported.")]
        [DialogControl]
        [System.ComponentModel.Category("Report Settings")]
        public string ResultCaseList
        {
            get
            {
                // Uses the same summary rule as ServiceCaseList, so for example five selected
                // names give "5 Result Cases".
                if (mResultCaseList.Count == 0)
                    return "All";
                else if (mResultCaseList.Count == 1)
                    return mResultCaseList[0];
                else
                    return string.Format("{0} Result Cases", mResultCaseList.Count);

            }
        }

        [System.ComponentModel.Category("Model Filters")]
        [System.ComponentModel.Description("Choose whether to show all, selected, or name-matched Boundaries in the report.")]
        [System.ComponentModel.DisplayName("Boundary Filter")]
        public ModelObjectFilter AreaFilter
        {
            // Reads the report's filter mode for Area objects, which the UI labels "Boundary".
            get { return Report.Filter<Area>(); }
            // Comparing against the current value first means assigning the same mode again makes
            // no controller call.
            set { if (AreaFilter != value) VP.Controller.ActiveReportChangeFilter<Area>(value); }
        }
        [System.ComponentModel.Category("Model Filters")]
        [System.ComponentModel.Description("Name filter is case-sensitive.")]
        [System.ComponentModel.DisplayName("Boundary Prefix")]
        public string AreaPrefix
        {
            // Returns the name text used when the Area filter is set to name matching; per its
            // description, matching is case-sensitive.
            get { return Report.NameFilterString<Area>(); }
            // Like the filter setter, an unchanged prefix is not sent to the controller.
            set { if (AreaPrefix != value) VP.Controller.ActiveReportChangePrefix<Area>(value); }
        }

        /// <summary> Gets or sets the Plate metadata filter. </summary>
        [System.ComponentModel.Category("Model Filters")]
        [System.ComponentModel.Description("Choose whether to show all, selected, or name-matched Plates in the report.")]
        [System.ComponentModel.DisplayName("Plate Filter")]
        public ModelObjectFilter PlateFilter
        {
            get { return Report.Filter<Plate>(); }
            set { if (PlateFilter != value) VP.Controller.ActiveReportChangeFilter<Plate>(value); }
        }

        /// <summary> Gets or sets the Plate metadata prefix filter. </summary>
        [System.ComponentModel.Category("Model Filters")]
        [System.ComponentModel.Description("Name filter is case-sensitive.")]
        [System.ComponentModel.DisplayName("Plate Prefix")]
        public string PlatePrefix
        {
            get { return Report.NameFilterString<Plate>(); }
            set { if (PlatePrefix != value) VP.Controller.ActiveReportChangePrefix<Plate>(value); }
        }

        [System.ComponentModel.Category("Model Filters")]
        [System.ComponentModel.Description("Choose whether to show all, selected, or name-matched Point Supports in the report.")]
        [System.ComponentModel.DisplayName("Point Support Filter")]
        public ModelObjectFilter PointSupportFilter
        {
            get { return Report.Filter<PointSupport>(); }
            set { if (PointSupportFilter != value) VP.Controller.ActiveReportChangeFilter<PointSupport>(value); }
        }

        [System.ComponentModel.Category("Model Filters")]
        [System.ComponentModel.Description("Name filter is case-sensitive.")]
        [System.ComponentModel.DisplayName("Point Support Prefix")]
        public string PointSupportPrefix
        {
            get { return Report.NameFilterString<PointSupport>(); }
            set { if (PointSupportPrefix != value) VP.Controller.ActiveReportChangePrefix<PointSupport>(value); }
        }

        [System.ComponentModel.Category("Model Filters")]
        [System.ComponentModel.Description("Choose whether to show all, selected, or name-matched Load Points in the report.")]
        [System.ComponentModel.DisplayName("Load Point Filter")]
        public ModelObjectFilter LoadPointFilter
        {
            get { return Report.Filter<LoadPoint>(); }
            set { if (LoadPointFilter != value) VP.Controller.ActiveReportChangeFilter<LoadPoint>(value); }
        }

        [System.ComponentModel.Category("Model Filters")]
        [System.ComponentModel.Description("Name filter is case-sensitive.")]
        [System.ComponentModel.DisplayName("Load Point Prefix")]
        public string LoadPointPrefix
        {
            get { return Report.NameFilterString<LoadPoint>(); }
            set { if (LoadPointPrefix != value) VP.Controller.ActiveReportChangePrefix<LoadPoint>(value); }
        }

        [System.ComponentModel.Description("Choose whether to show all, selected, or name-matched Line Supports in the report.")]
        [System.ComponentModel.DisplayName("Line Support Filter")]
        [System.ComponentModel.Category("Model Filters")]
        public ModelObjectFilter LineSupportFilter
        {
            get { return Report.Filter<LineSupport>(); }
            set { if (LineSupportFilter != value) VP.Controller.ActiveReportChangeFilter<LineSupport>(value); }
        }

        [System.ComponentModel.Description("Name filter is case-sensitive.")]
        [System.ComponentModel.Category("Model Filters")]
        [System.ComponentModel.DisplayName("Line Support Prefix")]
        public string LineSupportPrefix
        {
            get { return Report.NameFilterString<LineSupport>(); }
            set { if (LineSupportPrefix != value) VP.Controller.ActiveReportChangePrefix<LineSupport>(value); }
        }

        [System.ComponentModel.Category("Model Filters")]
        [System.ComponentModel.Description("Choose whether to show all, selected, or name-matched Line Stiffener in the report.")]
        [System.ComponentModel.DisplayName("Line Stiffener Filter")]
        public ModelObjectFilter LineStiffenerFilter
        {
            // The Line Stiffener filter reads and writes the report's filter for the Beam type,
            // while Visible checks the project's LineStiffeners collection for this row.
            get { return Report.Filter<Beam>(); }
            set { if (LineStiffenerFilter != value) VP.Controller.ActiveReportChangeFilter<Beam>(value); }
        }

        [System.ComponentModel.Category("Model Filters")]
        [System.ComponentModel.Description("Name filter is case-sensitive.")]
        [System.ComponentModel.DisplayName("Line Stiffener Prefix")]
        public string LineStiffenerPrefix
        {
            // The stiffener prefix is also keyed by Beam, so it stays paired with the filter
            // above.
            get { return Report.NameFilterString<Beam>(); }
            set { if (LineStiffenerPrefix != value) VP.Controller.ActiveReportChangePrefix<Beam>(value); }
        }

        /// <summary> Gets or sets the Vertex metadata filter. </summary>
        [System.ComponentModel.Category("Model Filters")]
        [System.ComponentModel.Description("Choose whether to show all, selected, or name-matched Vertices in the report.")]
        [System.ComponentModel.DisplayName("Vertex Filter")]
        public ModelObjectFilter VertexFilter
        {
            get { return Report.Filter<Vertex>(); }
            set { if (VertexFilter != value) VP.Controller.ActiveReportChangeFilter<Vertex>(value); }
        }

        /// <summary> Gets or sets the Vertex metadata prefix filter. </summary>
        [System.ComponentModel.Description("Name filter is case-sensitive.")]
        [System.ComponentModel.DisplayName("Vertex Prefix")]
        [System.ComponentModel.Category("Model Filters")]
        public string VertexPrefix
        {
            get { return Report.NameFilterString<Vertex>(); }
            set { if (VertexPrefix != value) VP.Controller.ActiveReportChangePrefix<Vertex>(value); }
        }

        #endregion

        /// <summary>
        /// Maps the labels shown in the grid to the three filter modes. The dictionary is static
        /// and shared by every instance, and EnumConverter returns it to all seven filter
        /// properties.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, Enum> mDataFilterMap = new System.Collections.Generic.Dictionary<string, Enum>()
        {
            {"All", ModelObjectFilter.ShowAll}, { "Selected", ModelObjectFilter.ShowSelected}, {"Named", ModelObjectFilter.ShowNameMatch}
        };

        /// <inheritdoc/>
        public override IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
        {
            // The seven ModelObjectFilter properties use the three labels above; every other
            // property name falls through to the base class converter.
            switch (propertyName)
            {
                case "AreaFilter":
                case "PlateFilter":
                case "PointSupportFilter":
                case "LoadPointFilter":
                case "LineSupportFilter":
                case "LineStiffenerFilter":
                case "VertexFilter":
                    return mDataFilterMap;
            }
            return base.EnumConverter(propertyName);
        }
        /// <inheritdoc/>
        public override bool Visible(string propertyName, string categoryName)
        {
            // With no project open, every property is hidden, including the case lists.
            if (VP.Controller.IsProjectOpen)
            {
                switch (propertyName)
                {
                    case "PointSupportFilter":
                        // Each filter row is shown only when the project holds at least one object
                        // of that kind, so an empty model shows no pointless filter.
                        return VP.Controller.Project.PointSupports.Any();
                    case "LoadPointFilter":
                        return VP.Controller.Project.LoadPoints.Any();
                    case "LineSupportFilter":
                        return VP.Controller.Project.LineSupports.Any();
                    case "LineStiffenerFilter":
                        return VP.Controller.Project.LineStiffeners.Any();
                    case "VertexFilter":
                        return VP.Controller.Project.Vertices.Any();
                    case "AreaFilter":
                        return VP.Controller.Project.Areas.Any();
                    case "PlateFilter":
                        // Plates are counted through the model's AllPlates rather than a
                        // project-level collection.
                        return VP.Controller.Project.Model.AllPlates.Any();

                    case "AreaPrefix":
                        // A prefix row needs two conditions: objects of that kind exist, and that
                        // kind's filter is set to ShowNameMatch. For example, if Boundary Filter
                        // is "Selected", Boundary Prefix stays hidden even when areas exist.
                        return VP.Controller.Project.Areas.Any() && ModelObjectFilter.ShowNameMatch == Report.Filter<Area>();
                    case "PlatePrefix":
                        return VP.Controller.Project.Model.AllPlates.Any() && ModelObjectFilter.ShowNameMatch == Report.Filter<Plate>();
                    case "PointSupportPrefix":
                        return VP.Controller.Project.PointSupports.Any() && ModelObjectFilter.ShowNameMatch == Report.Filter<PointSupport>();
                    case "VertexPrefix":
                        return VP.Controller.Project.Vertices.Any() && ModelObjectFilter.ShowNameMatch == Report.Filter<Vertex>();
                    case "LoadPointPrefix":
                        return VP.Controller.Project.LoadPoints.Any() && ModelObjectFilter.ShowNameMatch == Report.Filter<LoadPoint>();
                    case "LineSupportPrefix":
                        return VP.Controller.Project.LineSupports.Any() && ModelObjectFilter.ShowNameMatch == Report.Filter<LineSupport>();
                    case "LineStiffenerPrefix":
                        // The stiffener prefix checks the Beam filter, matching the type used by
                        // the LineStiffenerFilter property.
                        return VP.Controller.Project.LineStiffeners.Any() && ModelObjectFilter.ShowNameMatch == Report.Filter<Beam>();
                }
                // Properties not listed, such as the two case list summaries, are visible whenever
                // a project is open.
                return true;
            }
            return false;
        }

        /// <inheritdoc/>
        public override void ShowDialog(string propertyName)
        {
            // Only the two case list properties open a dialog; any other property name does
            // nothing here.
            if (propertyName == "ServiceCaseList")
            {
                // If there is no active report, no dialog is opened and the cached list is left as
                // it is.
                if (Report == null) return;
                // The dialog gets the ServiceCaseTable and the cached list object itself, and that
                // same list is what the controller receives below.
                var Dialog = new MultipleSelectionTableDialog("Select Load Cases", "Select load cases to report:", new ServiceCaseTable(), mServiceCaseList);
                // ShowDialog returns a nullable bool, so only an explicit true applies the
                // selection; false or null makes no controller call.
                bool? res = Dialog.ShowDialog();
                if (res.HasValue && res.Value)
                    VP.Controller.ActiveReportServiceCaseFilter(mServiceCaseList);
            }
            else if (propertyName == "ResultCaseList")
            {
                // Uses the same guard as the service case branch.
                if (Report == null) return;
                // Mirrors the service case branch, using the ResultCaseTable and the cached result
                // case list.
                var Dialog = new MultipleSelectionTableDialog("Select Result Cases", "Select result cases to report:", new ResultCaseTable(), mResultCaseList);
                bool? res = Dialog.ShowDialog();
                // The controller is called only on an explicit true, the same as for service
                // cases.
                if (res.HasValue && res.Value)
                    VP.Controller.ActiveReportResultCaseFilter(mResultCaseList);
            }
        }
    }
}
