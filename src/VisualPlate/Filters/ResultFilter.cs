/*
 * Holds the display settings for analysis results in one shared ResultFilter: the result case that
 * is shown, which structural parts are drawn deformed, which plate and line stiffener result types
 * are colored and how, and which labels and legends appear. The case list is rebuilt from the open
 * project's results by InitializeResultCases, both directly and from OnChange, while the selected
 * case is kept in its own field so it can outlast a rebuild. Setters store a changed value and
 * raise OnFilterPropertyChanged. The two Visible overloads decide which settings are offered and
 * which Result objects are drawn, and EnumConverter supplies the label tables for the two
 * result-type choices. Write and Read persist the settings in one fixed field order framed by a
 * version int, and Read skips fields that older records still carry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Extensions;
using IXRARIX.Core.Engineering.Results;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;
using IXRARIX.Data.Management;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Meshing;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Management;
using System.IO;

namespace IXRARIX.VisualPlate.Filters
{
    /// <summary>
    /// The constructor is private, so instances come only from the lazy Filter property.
    /// ResetInstance drops the shared one, and the next access builds a fresh filter with the
    /// constructor defaults.
    /// </summary>
    public class ResultFilter : BaseFilter
    {
        /// <summary>
        /// The selected case, compared by reference against the entries of mResultCases. Emptying
        /// the list does not clear it, so readers go through VisibleDisplayRC, which returns null
        /// once the stored case is no longer listed.
        /// </summary>
        private ResultCase mVisibleResultCase;
        /// <summary>
        /// Holds one entry per project result, pairing the case with its FullName. The field is
        /// readonly and refilled in place, so anyone holding VisibleResultCaseOptions keeps seeing
        /// the same collection object.
        /// </summary>
        private readonly ObservableCollection<DisplayRC<ResultCase>> mResultCases;

        private bool mShowUnDisplaced;
        private bool mShowDisplaced;
        /// <summary>
        /// Amplification applied to drawn displacements. It starts at 0.1 in the constructor and is
        /// saved by Write.
        /// </summary>
        private double mDisplacementFactor;
        private bool mShowLoads;
        private bool mShowLineStiffeners;
        private bool mShowLineSupports;
        private bool mShowSlab;
        private bool mShowSlabShrink;
        private bool mShowPointSupports;
        private bool mShowPointSupportLabels;

        /// <summary>
        /// The stored choice, kept even while the LineStiffenerResult getter reports None because
        /// its category is hidden. Write saves this field, not the getter's value.
        /// </summary>
        private LineStiffenerResultType mLineStiffenerResult;
        private bool mLineStiffenerExtremeLabels;
        private bool mLineStiffenerResultLegend;
        private bool mUseLineStiffenerColorBands;
        private int mLineStiffenerResultColorBands;
        private bool mUseSlabColorBands;
        private int mSlabResultColorBands;
        private bool mUseAreaSideColorBands;
        private int mAreaSideResultColorBands;
        private bool mLineStiffenerShrink;
        private bool mShowLineSupportFzReaction;
        private bool mShowLineSupportMomentReaction;
        private PlateResultType mSlabResult;
        private bool mSlabResultLegend;

        /// <summary>
        /// Backing store of the shared filter. It is null until Filter is first read, and again
        /// after ResetInstance.
        /// </summary>
        private static ResultFilter mInstance;

        /// <summary>
        /// Write saves these values as ints and Read casts them back, so members must keep their
        /// positions. NoResults shares 0 with None, which makes dz 1, MX 2 and so on, with MXY at
        /// 10 and Reactions at 20.
        /// </summary>
        public enum PlateResultType
        {
            None,
            /// <summary>
            /// An alias, not a new value: both names compare equal, and the label tables list it
            /// only as None.
            /// </summary>
            NoResults = None,
            dz,
            MX,
            MY,
            VX,
            VY,
            SigmaX,
            SigmaY,
            VonMises,
            BearingPressure,
            MXY,
            // Types of the result code that this filter does not offer
            BearingMesh,
            MaxDefNormal,
            MinDefNormal,
            MDir,
            VDir,
            SigNormal,
            SigDir,
            SigmaShear,
            Tresca,
            Reactions
        }

        /// <summary>
        /// Label-to-value table that EnumConverter hands out for SlabResult when no project area
        /// carries a support. Result types without a label here are not offered as choices.
        /// </summary>
        public static readonly Dictionary<string, Enum> mSlabResultConverter = new Dictionary<string, Enum>()
        {
            { "None", PlateResultType.None },
            { "dz (local)", PlateResultType.dz },
            { "MX (global)", PlateResultType.MX },
            { "MY (global)", PlateResultType.MY },
            { "MXY (global)", PlateResultType.MXY },
            { "VX (global)", PlateResultType.VX },
            { "VY (global)", PlateResultType.VY },
            { "Sigma X (Global)", PlateResultType.SigmaX },
            { "Sigma Y (Global)", PlateResultType.SigmaY },
            { "Von Mises", PlateResultType.VonMises }
        };

        /// <summary>
        /// The same table plus Bearing Pressure. EnumConverter picks it once any project area has a
        /// support other than None.
        /// </summary>
        public static readonly Dictionary<string, Enum> mSlabResultConverterWithBearing = new Dictionary<string, Enum>()
        {
            { "None", PlateResultType.None },
            { "dz (local)", PlateResultType.dz },
            { "MX (global)", PlateResultType.MX },
            { "MY (global)", PlateResultType.MY },
            { "MXY (global)", PlateResultType.MXY },
            { "VX (global)", PlateResultType.VX },
            { "VY (global)", PlateResultType.VY },
            { "Sigma X (Global)", PlateResultType.SigmaX },
            { "Sigma Y (Global)", PlateResultType.SigmaY },
            { "Von Mises", PlateResultType.VonMises },
            { "Bearing Pressure", PlateResultType.BearingPressure}
        };

        /// <summary>
        /// Saved as an int like PlateResultType, so None and NoResults are 0, Displacement is 1 and
        /// Fbpy is 8. The constructor default M is saved as 3.
        /// </summary>
        public enum LineStiffenerResultType
        {
            None,
            NoResults = None,
            Displacement,
            V,
            M,
            Torsion,
            Fbmz,
            Fbpz,
            Fbmy,
            Fbpy
        }

        /// <summary>
        /// Labels for the line stiffener result choice, returned by EnumConverter. Every enum
        /// value, None included, has exactly one label.
        /// </summary>
        public static readonly Dictionary<string, Enum> mLineStiffenerResultConverter = new Dictionary<string, Enum>()
        {
            { "None", LineStiffenerResultType.None },
            { "Stiffener Displacement", LineStiffenerResultType.Displacement },
            { "Stiffener Shear", LineStiffenerResultType.V },
            { "Stiffener Moment", LineStiffenerResultType.M },
            { "Stiffener Torsion", LineStiffenerResultType.Torsion },
            { "Stiffener Pos. Fby., stress", LineStiffenerResultType.Fbpy },
            { "Stiffener Neg. Fby, stress", LineStiffenerResultType.Fbmy },
            { "Stiffener Pos. Fbz, stress", LineStiffenerResultType.Fbpz },
            { "Stiffener Neg. Fbz, stress", LineStiffenerResultType.Fbmz }
        };

        #region Private Constructor

        /// <summary>
        /// Sets the starting values of a fresh filter. Flags not set here start false, such as
        /// ShowDisplaced, ShowUnDisplaced, the color band switches, the shrink options and the line
        /// support labels. The case list stays empty until InitializeResultCases runs.
        /// </summary>
        private ResultFilter()
        {
            mResultCases = new ObservableCollection<DisplayRC<ResultCase>>();

            mDisplacementFactor = 0.1;
            mShowLoads = true;
            mShowLineStiffeners = true;
            mShowLineSupports = true;
            mShowSlab = true;
            mShowPointSupports = true;
            mShowPointSupportLabels = true;

            mLineStiffenerResult = LineStiffenerResultType.M;
            mLineStiffenerExtremeLabels = true;
            mLineStiffenerResultLegend = true;
            // Band counts start at 3 each. Visible offers a count only once its color band switch
            // is on.
            mLineStiffenerResultColorBands = 3;
            mSlabResultColorBands = 3;
            mAreaSideResultColorBands = 3;

            // Plate results start as MX, which is saved as 2.
            mSlabResult = PlateResultType.MX;
            mSlabResultLegend = true;
        }

        #endregion

        [Browsable(false)]
        public static ResultFilter Filter
        {
            get
            {
                // The first read builds the instance with the constructor defaults, and later
                // reads return that same object.
                if (mInstance == null)
                {
                    mInstance = new ResultFilter();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Empties the current instance's case list before dropping it, so DisplayRC entries still
        /// held elsewhere lose their Case reference. A later Filter read starts again from
        /// defaults, not from saved settings.
        /// </summary>
        public static void ResetInstance()
        {
            mInstance?.ClearResults();
            mInstance = null;
        }

        public void InitializeResultCases()
        {
            // Clearing first nulls the Case of every old entry, so no stale entry keeps pointing
            // at results of a closed or reread project.
            ClearResults();

            // With no project open the list stays empty, and the previous mVisibleResultCase is
            // left untouched.
            if (!VP.Controller.IsProjectOpen) return;

            // Entries follow the order in which the project lists its results; OnChange relies on
            // that order when it restores the shown case by position.
            mResultCases.AddRange(VP.Controller.Project.Results.Select(r => new DisplayRC<ResultCase>(r, r.FullName)));

            // The old selection survives only if the same case object is listed again. Otherwise
            // the first case is taken, or null for a project with no results. The field is set
            // directly, so this raises no change notification.
            if (!mResultCases.Any(c => c.Case == mVisibleResultCase))
            {
                mVisibleResultCase = mResultCases.FirstOrDefault()?.Case;
            }
        }

        /// <summary>
        /// Runs before every rebuild, when the project is closed, and from ResetInstance.
        /// </summary>
        private void ClearResults()
        {
            foreach (var c in mResultCases)
            {
                c.Case = null;
            }
            mResultCases.Clear();
        }

        /// <summary>
        /// Reacts to project changes. Analysis, data, result deletion, the project read anew
        /// (Everything), a None change or a window change that is not a filter change rebuilds the
        /// case list; the project read anew holds copies of the same results in the same order, so
        /// the case shown stays. A name-filter change from
        /// another filter re-raises the matching Show property so views redraw with the new names.
        /// </summary>
        public void OnChange(Change change)
        {
            if (VP.Controller.IsProjectOpen)
            {
                // Window changes that are FilterChange instances are kept out of this rebuild so
                // that they reach the name-filter handling below.
                if (change.Type == ChangeType.AnalysisDone || change.DeleteAnalysisResults || change.Type == ChangeType.Everything
                    || change.Type == ChangeType.None || change.Type == ChangeType.Data
                    || (change.Type == ChangeType.Window && change as FilterChange == null))
                {
                    // Records the position of the shown case before the rebuild. IndexOf gives -1
                    // when nothing is shown, which skips the restore below.
                    int shown = mResultCases.IndexOf(VisibleDisplayRC);
                    InitializeResultCases();
                    // After Everything the cases are new objects, so InitializeResultCases has
                    // fallen back to the first one, and this line puts back the case at the old
                    // position. Example: the third of five cases was shown (index 2) and the
                    // reread project again lists five, so index 2 is selected. An old index at or
                    // past the new count keeps the fallback.
                    if (change.Type == ChangeType.Everything && shown >= 0 && shown < mResultCases.Count)
                        mVisibleResultCase = mResultCases[shown].Case;
                    return;
                }

                // Only FilterChange messages not handled above get here. ChangedProperty names the
                // property that changed on another filter.
                if (change as FilterChange != null)
                {
                    if (((FilterChange)change).ChangedProperty == "LineStiffenerNameFilter")
                    {
                        OnFilterPropertyChanged(nameof(ShowLineStiffeners), typeof(ResultFilter));
                        return;
                    }
                    if (((FilterChange)change).ChangedProperty == "LineSupportNameFilter")
                    {
                        OnFilterPropertyChanged(nameof(ShowLineSupports), typeof(ResultFilter));
                        return;
                    }
                    if (((FilterChange)change).ChangedProperty == "PointSupportNameFilter")
                    {
                        OnFilterPropertyChanged(nameof(ShowPointSupports), typeof(ResultFilter));
                        return;
                    }
                    if (((FilterChange)change).ChangedProperty == "AreaNameFilter")
                    {
                        // Raised by the plain string ShowAreas rather than nameof, so listeners
                        // match it by that exact text.
                        OnFilterPropertyChanged("ShowAreas", typeof(ResultFilter));
                        return;
                    }
                }
            }
            else
            {
                // With no project open the list is emptied, whatever the change type.
                ClearResults();
            }
        }

        public override bool PassesNameFilter(IBaseData data)
        {
            // Result visibility is not yet determined by child class.  Always list children.
            if (!(data is Result r)) return true;

            // A Result passes when the model object it belongs to passes ModelFilter's name
            // filter, so name filtering of results follows the model filter's settings.
            return ModelFilter.Filter.PassesNameFilter(r.DataObject);
        }

        #region Public Properties

        #region Base Filter properties

        /// <summary>
        /// Exposes the live collection itself, not a copy; InitializeResultCases refills it in
        /// place.
        /// </summary>
        [Browsable(false)]
        public ObservableCollection<DisplayRC<ResultCase>> VisibleResultCaseOptions => mResultCases;

        [Browsable(false)]
        public DisplayRC<ResultCase> VisibleDisplayRC
        {
            get
            {
                // Matches by reference, and c?.Case tolerates null entries. Returns null when
                // nothing is selected or when the stored case is no longer listed, for example
                // after the project closed.
                return mResultCases.FirstOrDefault(c => c?.Case == mVisibleResultCase);
            }
            set
            {
                // The VisibleResultCase setter ignores null, so this setter cannot clear the
                // selection.
                VisibleResultCase = value?.Case;
            }
        }

        [Browsable(false)]
        public ResultCase VisibleResultCase
        {
            // Read through VisibleDisplayRC, so a stored case that is no longer listed reads as
            // null.
            get => VisibleDisplayRC?.Case;
            set
            {
                // Three guards apply: null is ignored, a case missing from the current list is
                // ignored, and choosing the case already shown raises nothing. Only a change to a
                // different listed case updates the field and notifies.
                if (value != null && mResultCases.Select(c => c.Case).Contains(value) && mVisibleResultCase != value)
                {
                    mVisibleResultCase = value;

                    OnFilterPropertyChanged(nameof(VisibleResultCase), typeof(ResultFilter));
                }
            }
        }

        #endregion For Base Filter properties

        /// <summary>
        /// Also gates the ShowLoads option, which Visible offers only while this flag is on.
        /// </summary>
        [Category("Results")]
        [DisplayName("Overlay Undisplaced")]
        [Description("Show or hide undisplaced shape")]
        public bool ShowUnDisplaced
        {
            get { return mShowUnDisplaced; }
            set
            {
                if (mShowUnDisplaced != value)
                {
                    mShowUnDisplaced = value;
                    OnFilterPropertyChanged(nameof(ShowUnDisplaced), typeof(ResultFilter));
                }
            }
        }
        /// <summary>
        /// Offered only while a case is shown. DisplacementFactor is in turn offered only while
        /// this flag is on.
        /// </summary>
        [Category("Results")]
        [DisplayName("Displaced")]
        [Description("Show or hide displaced shape")]
        public bool ShowDisplaced
        {
            get { return mShowDisplaced; }
            set
            {
                if (mShowDisplaced != value)
                {
                    mShowDisplaced = value;
                    OnFilterPropertyChanged(nameof(ShowDisplaced), typeof(ResultFilter));
                }
            }
        }

        /// <summary>
        /// The setter stores any value the unit attribute allows (ANY_VALUE), zero and negatives
        /// included, and notifies only when the value differs.
        /// </summary>
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.ANY_VALUE)]
        [DisplayName("Factor")]
        [Description("Displacements will be amplified in the display such that the maximum displacement used will be this factor times the structure width/depth/height.")]
        [Category("Results")]
        public double DisplacementFactor
        {
            get { return mDisplacementFactor; }
            set
            {
                if (mDisplacementFactor != value)
                {
                    mDisplacementFactor = value;
                    OnFilterPropertyChanged(nameof(DisplacementFactor), typeof(ResultFilter));
                }
            }
        }
        /// <summary>
        /// Offered only while ShowUnDisplaced is on. The stored value is kept while the option is
        /// hidden.
        /// </summary>
        [Category("Results")]
        [DisplayName("Show Loads")]
        [Description("Show or hide contributing loads.")]
        public bool ShowLoads
        {
            get { return mShowLoads; }
            set
            {
                if (mShowLoads != value)
                {
                    mShowLoads = value;
                    OnFilterPropertyChanged(nameof(ShowLoads), typeof(ResultFilter));
                }
            }
        }
        /// <summary>
        /// OnChange also re-raises this name when another filter's LineStiffenerNameFilter changes.
        /// Turning it off hides the whole Line Stiffener Results category, which makes
        /// LineStiffenerResult read as None.
        /// </summary>
        [Category("Show or Hide Deformed")]
        [DisplayName("Line Stiffeners")]
        [Description("Show or hide line stiffeners in the graphic view.  Shift+Click to \r\nonly show line stiffeners.")]
        [BooleanText("Shown","Hidden")]
        public bool ShowLineStiffeners
        {
            get { return mShowLineStiffeners; }
            set
            {
                if (mShowLineStiffeners != value)
                {
                    mShowLineStiffeners = value;
                    OnFilterPropertyChanged(nameof(ShowLineStiffeners), typeof(ResultFilter));
                }
            }
        }
        /// <summary>
        /// OnChange re-raises this name after a LineSupportNameFilter change. Turning it off hides
        /// the Line Support Results category and both label options.
        /// </summary>
        [Category("Show or Hide Deformed")]
        [DisplayName("Line Supports")]
        [Description("Show or hide line supports in the graphic view.  Shift+Click to \r\nonly show line supports.")]
        [BooleanText("Shown","Hidden")]
        public bool ShowLineSupports
        {
            get { return mShowLineSupports; }
            set
            {
                if (mShowLineSupports != value)
                {
                    mShowLineSupports = value;
                    OnFilterPropertyChanged(nameof(ShowLineSupports), typeof(ResultFilter));
                }
            }
        }
        /// <summary>
        /// Turning this off hides the Plate Results category in Visible. The option itself is
        /// offered only when some case has a plate result on a MeshedPlate.
        /// </summary>
        [Category("Show or Hide Deformed")]
        [DisplayName("Plate")]
        [Description("Show or hide plate results in the graphic view.  Shift+Click to \r\nonly show slabs.")]
        [BooleanText("Shown","Hidden")]
        public bool ShowSlab
        {
            get { return mShowSlab; }
            set
            {
                if (mShowSlab != value)
                {
                    mShowSlab = value;
                    OnFilterPropertyChanged(nameof(ShowSlab), typeof(ResultFilter));
                }
            }
        }
        /// <summary>
        /// OnChange re-raises this name after a PointSupportNameFilter change. Turning it off hides
        /// the Point Supports category, ShowPointSupportLabels included.
        /// </summary>
        [Category("Show or Hide Deformed")]
        [DisplayName("Point Supports")]
        [Description("Show or hide point supports in the graphic view.  Shift+Click to \r\nonly show point supports.")]
        [BooleanText("Shown","Hidden")]
        public bool ShowPointSupports
        {
            get { return mShowPointSupports; }
            set
            {
                if (mShowPointSupports != value)
                {
                    mShowPointSupports = value;
                    OnFilterPropertyChanged(nameof(ShowPointSupports), typeof(ResultFilter));
                }
            }
        }
        /// <summary>
        /// Listed under the Point Supports category, so it is hidden while ShowPointSupports is off
        /// or when no case has point support results.
        /// </summary>
        [Category("Point Supports")]
        [DisplayName("Show Values")]
        [Description("Show or hide point support result value labels.")]
        [BooleanText("Shown","Hidden")]
        public bool ShowPointSupportLabels
        {
            get { return mShowPointSupportLabels; }
            set
            {
                if (mShowPointSupportLabels != value)
                {
                    mShowPointSupportLabels = value;
                    OnFilterPropertyChanged(nameof(ShowPointSupportLabels), typeof(ResultFilter));
                }
            }
        }
        #region Plate Results Properties

        /// <summary>
        /// Choices come from EnumConverter, so Bearing Pressure is offered only when an area has a
        /// support. Choosing None hides the legend and both color band options in Visible.
        /// </summary>
        [Category("Plate Results")]
        [DisplayName("Result Type")]
        [Description("Show plate results as colors on the model:\r\n" +
                     "        dz - displacement of plate in the Z direction\r\n" +
                     "        VX, VY - global axis flexural shear force resultant\r\n" +
                     "        MX, MY - global axis flexural bending moment resultant\r\n" +
                     "        MXY - global axis twisting moment resultant\r\n" +
                     "        Sigma X, Sigma Y - global axis bending stress on the bottom of the plate\r\n" +
                     "        Von Mises - Mises stress resultant on the bottom of the plate")]
        public PlateResultType SlabResult
        {
            get
            {
                return mSlabResult;
            }
            set
            {
                if (mSlabResult != value)
                {
                    mSlabResult = value;
                    OnFilterPropertyChanged(nameof(SlabResult));
                }
            }
        }

        /// <summary>
        /// Offered only when a plate result type is chosen and the project has at least one area.
        /// </summary>
        [Category("Plate Results")]
        [DisplayName("Legend")]
        public bool SlabResultLegend
        {
            get
            {
                return mSlabResultLegend;
            }
            set
            {
                if (mSlabResultLegend != value)
                {
                    mSlabResultLegend = value;
                    OnFilterPropertyChanged(nameof(SlabResultLegend));
                }
            }
        }

        [Category("Plate Results")]
        [DisplayName("Element Boundaries")]
        [Description("Draws plate elements slightly smaller so that you can see \r\nall sides of the element.  This may help you to see holes in the mesh more easily.")]
        [BooleanText("Yes", "No")]
        public bool ShowSlabShrink
        {
            get
            {
                return mShowSlabShrink;
            }
            set
            {
                if (mShowSlabShrink != value)
                {
                    mShowSlabShrink = value;
                    OnFilterPropertyChanged(nameof(ShowSlabShrink), typeof(ResultFilter));
                }
            }
        }

        /// <summary>
        /// Offered only when SlabResult is not None. Turning it on also makes SlabResultColorBands
        /// available.
        /// </summary>
        [Category("Plate Results")]
        [DisplayName("Color Bands")]
        [Description("Use distinct color bands for color display of plate results.")]
        public bool UseSlabResultColorBands
        {
            get { return mUseSlabColorBands; }
            set
            {
                if (mUseSlabColorBands != value)
                {
                    mUseSlabColorBands = value;
                    OnFilterPropertyChanged(nameof(UseSlabResultColorBands));
                }
            }
        }
        /// <summary>
        /// The setter itself does no range check: any differing int is stored, notified and saved.
        /// </summary>
        [Category("Plate Results")]
        [DisplayName("# Color Bands")]
        [IntValueRange(10, 3)]
        [Description("The number of color bands to use.")]
        public int SlabResultColorBands
        {
            get { return mSlabResultColorBands; }
            set
            {
                if (mSlabResultColorBands != value)
                {
                    mSlabResultColorBands = value;
                    OnFilterPropertyChanged(nameof(SlabResultColorBands));
                }
            }
        }

        /// <summary>
        /// Carries no setting. When ShowDialog is asked for this property's name, it answers with a
        /// message box of drag instructions.
        /// </summary>
        [Category("Plate Results")]
        [DisplayName("Slab M/V Diagrams")]
        [Description("Drag your mouse with left button down to get a moment/shear diagram for slab results.")]
        [DialogControl]
        public string MomentShearDiagramButton => "Instructions";

        /// <summary>
        /// Takes the first plate result of the shown case whose element corner points, as a 3D
        /// polygon, contain pt within 1e-6, and asks it for the value at pt; returns null when no
        /// element contains the point. VisibleResultCase is dereferenced without a check, so a case
        /// must be shown. Where elements share an edge, the earlier one in PlateResults wins.
        /// </summary>
        public IPlateResultLocation VisiblePlateResultAtPoint(IPoint3D pt)
        {
            var pr = VisibleResultCase.PlateResults.FirstOrDefault(nr => new Polygon3D(nr.ModelObject.CornerPoints).Contains(pt, true, 1e-6, out _));
            return pr?.ResultAtPoint(pt.X, pt.Y, pt.Z);
        }

        #endregion For plate results

        #region Line Stiffener properties

        [Category("Line Stiffener Results")]
        [DisplayName("Result Type")]
        public LineStiffenerResultType LineStiffenerResult
        {
            // Reports None whenever Visible hides the Line Stiffener Results category, for example
            // with stiffeners switched off or no stiffener results in any case, while the chosen
            // type stays stored. Every reader of this property, the legend check in Visible
            // included, sees None in those cases.
            get { return Visible("", "Line Stiffener Results") ? mLineStiffenerResult : LineStiffenerResultType.None; }
            set
            {
                if (mLineStiffenerResult != value)
                {
                    mLineStiffenerResult = value;
                    OnFilterPropertyChanged(nameof(LineStiffenerResult));
                }
            }
        }

        /// <summary>
        /// Visible offers this only while the stored stiffener result type is not None.
        /// </summary>
        [Category("Line Stiffener Results")]
        [DisplayName("Color Bands")]
        [Description("Use distinct color bands for color display of line stiffener results.")]
        public bool UseLineStiffenerResultColorBands
        {
            get { return mUseLineStiffenerColorBands; }
            set
            {
                if (mUseLineStiffenerColorBands != value)
                {
                    mUseLineStiffenerColorBands = value;
                    OnFilterPropertyChanged(nameof(UseLineStiffenerResultColorBands));
                }
            }
        }
        /// <summary>
        /// Shown only when a stiffener type is chosen and the band switch is on. As with the slab
        /// count, the setter does no range check.
        /// </summary>
        [Category("Line Stiffener Results")]
        [DisplayName("# Color Bands")]
        [Description("The number of color bands to use.")]
        [IntValueRange(10,3)]
        public int LineStiffenerResultColorBands
        {
            get { return mLineStiffenerResultColorBands; }
            set
            {
                if (mLineStiffenerResultColorBands != value)
                {
                    mLineStiffenerResultColorBands = value;
                    OnFilterPropertyChanged(nameof(LineStiffenerResultColorBands));
                }
            }
        }

        /// <summary>
        /// Visible hides this option while the stored type is None.
        /// </summary>
        [Category("Line Stiffener Results")]
        [DisplayName("Extreme Labels")]
        public bool LineStiffenerResultExtremeLabels
        {
            get
            {
                return mLineStiffenerExtremeLabels;
            }
            set
            {
                if (mLineStiffenerExtremeLabels != value)
                {
                    mLineStiffenerExtremeLabels = value;
                    OnFilterPropertyChanged(nameof(LineStiffenerResultExtremeLabels));
                }
            }
        }

        /// <summary>
        /// Offered only when the stiffener result, as read through its getter, is not None and the
        /// project has at least one line stiffener.
        /// </summary>
        [Category("Line Stiffener Results")]
        [DisplayName("Legend")]
        public bool LineStiffenerResultLegend
        {
            get
            {
                return mLineStiffenerResultLegend;
            }
            set
            {
                if (mLineStiffenerResultLegend != value)
                {
                    mLineStiffenerResultLegend = value;
                    OnFilterPropertyChanged(nameof(LineStiffenerResultLegend));
                }
            }
        }

        /// <summary>
        /// Hidden from browsing. Its change is raised under the name ShowLineStiffenerShrink, which
        /// is the name Visible checks, not this property's own name.
        /// </summary>
        [Category("Line Stiffener Results")]
        [DisplayName("Shrink")]
        [Description("Pulls line stiffeners back to show ends")]
        [BooleanText("Yes","No")]
        [Browsable(false)]
        public bool ShowLineStiffenermShrink
        {
            get
            {
                return mLineStiffenerShrink;
            }
            set
            {
                if (mLineStiffenerShrink != value)
                {
                    mLineStiffenerShrink = value;
                    OnFilterPropertyChanged("ShowLineStiffenerShrink", typeof(ResultFilter));
                }
            }
        }

        #endregion For Line Stiffener properties

        #region Line Support properties

        /// <summary>
        /// Visible offers this option and the moment label option only while ShowLineSupports is
        /// on.
        /// </summary>
        [Category("Line Support Results")]
        [DisplayName("Label Forces")]
        public bool ShowLineSupportFZReaction
        {
            get
            {
                return mShowLineSupportFzReaction;
            }
            set
            {
                if (mShowLineSupportFzReaction != value)
                {
                    mShowLineSupportFzReaction = value;
                    OnFilterPropertyChanged(nameof(ShowLineSupportFZReaction));
                }
            }
        }

        [Category("Line Support Results")]
        [DisplayName("Label Moments")]
        public bool ShowLineSupportMomentReaction
        {
            get
            {
                return mShowLineSupportMomentReaction;
            }
            set
            {
                if (mShowLineSupportMomentReaction != value)
                {
                    mShowLineSupportMomentReaction = value;
                    OnFilterPropertyChanged(nameof(ShowLineSupportMomentReaction));
                }
            }
        }

        #endregion For Line Support properties

        #endregion For Public Properties

        /// <summary>
        /// Works in two passes while a project is open. The category switch can only hide (return
        /// false) or fall through, and the property switch then decides for the names it knows.
        /// Names matched by neither pass, and every name while no project is open, go to the base
        /// filter. Example: SlabResultColorBands, with slabs shown and plate results present,
        /// passes the first switch and is visible only if SlabResult is not None and
        /// UseSlabResultColorBands is on.
        /// </summary>
        public override bool Visible(string propertyName, string categoryName)
        {
            if (VP.Controller.IsProjectOpen)
            {
                switch (categoryName)
                {
                    // Always hidden in this filter, whatever else is set.
                    case "Nodal Reactions":
                        return false;
                    case "Plate Results":
                        // Hidden when plate display is off or when no result case has any plate
                        // result.
                        if (!mShowSlab || VP.Controller.Project.Results.Any(r => r.PlateResults.Any()) == false) return false;
                        break;
                    case "Line Stiffener Results":
                        if (!mShowLineStiffeners || !VP.Controller.Project.Results.Any(r => r.LineStiffenerResults.Any()))
                            return false;
                        break;
                    case "Line Support Results":
                        if (!mShowLineSupports || !VP.Controller.Project.Results.Any(r => r.LineSupportResults.Any()))
                            return false;
                        break;
                    case "Point Supports":
                        if (!mShowPointSupports || !VP.Controller.Project.Results.Any(r => r.PointSupportResults.Any()))
                            return false;
                        break;
                }

                // Property names are matched here as text, so renaming a property means updating
                // its case label too.
                switch (propertyName)
                {
                    case "ResultCase":
                        return true;
                    case "ShowDisplaced":
                        if (VisibleResultCase == null) return false;
                        return true;
                    case "DisplacementFactor":
                        if (VisibleResultCase == null || !mShowDisplaced) return false;
                        return true;
                    case "ShowLoads":
                        return ShowUnDisplaced;
                    case "ShowSlab":
                        // Counts only plate results whose model object is a MeshedPlate.
                        return VP.Controller.Project.Results.Any(r => r.PlateResults.Any(nr => nr.ModelObject is MeshedPlate));
                    case "ShowLineStiffeners":
                        // Counts only stiffener results whose data object is a Member created from
                        // a line stiffener.
                        return VP.Controller.Project.Results.Any(r => r.LineStiffenerResults.Any(mr => mr.DataObject is Member mem && mem.Source == MemberSource.LineStiffener));
                    case "ShowLineSupports":
                        return VP.Controller.Project.Results.Any(r => r.LineSupportResults.Any());
                    case "ShowPointSupports":
                        return VP.Controller.Project.Results.Any(r => r.PointSupportResults.Any());

                    case "UseSlabResultColorBands":
                        return mSlabResult != PlateResultType.None;
                    case "SlabResultColorBands":
                        if (mSlabResult == PlateResultType.None) { return false; }
                        return mUseSlabColorBands;
                    case "ShowLineStiffenerShrink":
                        return mShowLineStiffeners;
                    case "LineStiffenerResultExtremeLabels":
                    case "LineStiffenerResultDisplay":
                        if (mLineStiffenerResult == LineStiffenerResultType.None) return false;
                        return true;
                    case "UseLineStiffenerResultColorBands":
                        return mLineStiffenerResult != LineStiffenerResultType.None;
                    case "LineStiffenerResultColorBands":
                        if (mLineStiffenerResult == LineStiffenerResultType.None) return false;
                        return mUseLineStiffenerColorBands;
                    case "ShowLineSupportFZReaction":
                    case "ShowLineSupportMomentReaction":
                        return mShowLineSupports;
                    case "SlabResultLegend":
                        // Needs a chosen plate result type and at least one area in the project.
                        if (Filter.SlabResult == PlateResultType.None || VP.Controller.Project.Areas.Count() < 1)
                            return false;
                        return true;
                    case "LineStiffenerResultLegend":
                        // Reads the LineStiffenerResult getter, which calls Visible again with an
                        // empty property name. That inner call never reaches this case and ends in
                        // the base filter, so the calls do not loop.
                        if (Filter.LineStiffenerResult == LineStiffenerResultType.None || VP.Controller.Project.LineStiffeners.Count() < 1)
                            return false;
                        return true;
                }
            }
            return base.Visible(propertyName, categoryName);
        }

        /// <summary>
        /// Returns a label table per enum property: SlabResult gets the bearing table when any area
        /// has a support other than None, LineStiffenerResult gets its fixed table, and any other
        /// property gets the base answer. It reads VP.Controller.Project without checking
        /// IsProjectOpen, so it expects an open project.
        /// </summary>
        public override IReadOnlyDictionary<string, Enum> EnumConverter(string propertyName)
        {
            if (propertyName == nameof(SlabResult))
            {
                if (VP.Controller.Project.Areas.Any(a => a.Support != Area.AreaSupport.None))
                {
                    return mSlabResultConverterWithBearing;
                }
                return mSlabResultConverter;
            }
            if (propertyName == nameof(LineStiffenerResult))
            {
                return mLineStiffenerResultConverter;
            }
            return base.EnumConverter(propertyName);
        }

        public override bool Visible(IBaseData dataObj)
        {
            // A data object is drawn only if it is a Result, a case is selected, that case
            // contains it and the base filter agrees. The check reads the field
            // mVisibleResultCase, not the VisibleResultCase getter.
            return dataObj as Result != null && mVisibleResultCase != null && mVisibleResultCase.Contains((Result)dataObj) && base.Visible(dataObj);
        }


        public override void ShowDialog(string propertyName)
        {
            if (propertyName == nameof(MomentShearDiagramButton))
            {
                // The caption is the product name, or an empty string when that is null.
                MessageBox.Show("To draw moment and shear diagrams, drag the mouse across the results view with left button down.  The line may be drawn either vertically or horizontally.", Controller<Project,Change>.ProductName ?? "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            // Runs for every property name, the diagram button included, after any message box has
            // closed.
            base.ShowDialog(propertyName);
        }

        #region Disk IO

        /// <summary>
        /// Writes a version int, then the base filter's data, then every setting in a fixed order,
        /// and the version again. Read consumes exactly this sequence, so the two methods must
        /// change together.
        /// </summary>
        public override void Write(BinaryWriter stream)
        {
            stream.Write(20170925);

            base.Write(stream);
            stream.Write(mShowDisplaced);
            stream.Write(mDisplacementFactor);
            stream.Write(mShowLineSupports);
            stream.Write(mShowLineStiffeners);
            stream.Write(mShowPointSupports);
            stream.Write(mShowUnDisplaced);
            stream.Write(mShowLoads);
            // Enums are written as their int values, which ties saved files to the member
            // positions of both enums.
            stream.Write((int)mSlabResult);
            stream.Write(mSlabResultLegend);
            stream.Write((int)mLineStiffenerResult);
            stream.Write(mLineStiffenerExtremeLabels);
            stream.Write(mLineStiffenerResultLegend);
            stream.Write(mShowLineSupportFzReaction);
            stream.Write(mShowLineSupportMomentReaction);
            stream.Write(mShowPointSupportLabels);
            stream.Write(mShowSlab);
            stream.Write(mLineStiffenerShrink);
            stream.Write(mShowSlabShrink);
            stream.Write(mUseLineStiffenerColorBands);
            stream.Write(mLineStiffenerResultColorBands);
            stream.Write(mUseSlabColorBands);
            stream.Write(mSlabResultColorBands);
            stream.Write(mUseAreaSideColorBands);
            stream.Write(mAreaSideResultColorBands);

            // Closing copy of the version, which Read's DoubleCheckVersion receives the version
            // for.
            stream.Write(20170925);
        }

        public override void Read(BinaryReader stream)
        {
            // Reads the leading version under the tag VAResultFilter, with the current version
            // given for comparison. The fields then follow in Write's order.
            var version = stream.CheckVersion("VAResultFilter", 20170925);

            base.Read(stream);
            mShowDisplaced = stream.ReadBoolean();
            mDisplacementFactor = stream.ReadDouble();
            mShowLineSupports = stream.ReadBoolean();
            mShowLineStiffeners = stream.ReadBoolean();
            mShowPointSupports = stream.ReadBoolean();
            mShowUnDisplaced = stream.ReadBoolean();
            mShowLoads = stream.ReadBoolean();
            // Cast back from the saved int, so its meaning depends on the enum member positions
            // when the file was saved.
            mSlabResult = (PlateResultType) stream.ReadInt32();
            mSlabResultLegend = stream.ReadBoolean();
            mLineStiffenerResult = (LineStiffenerResultType) stream.ReadInt32();
            mLineStiffenerExtremeLabels = stream.ReadBoolean();
            mLineStiffenerResultLegend = stream.ReadBoolean();
            mShowLineSupportFzReaction = stream.ReadBoolean();
            mShowLineSupportMomentReaction = stream.ReadBoolean();

            //mShowConnections
            if (version < 20170925)
            {
                // Records older than the current version hold an int and a bool here; both are
                // read and discarded so the following fields line up.
                stream.ReadInt32();
                stream.ReadBoolean();
            }

            mShowPointSupportLabels = stream.ReadBoolean();

            //mShowTree
            if (version < 20170925) stream.ReadBoolean();

            // Older records also carry one extra bool just before this field, which the preceding
            // line skips.
            mShowSlab = stream.ReadBoolean();
            mLineStiffenerShrink = stream.ReadBoolean();
            mShowSlabShrink = stream.ReadBoolean();

            mUseLineStiffenerColorBands = stream.ReadBoolean();
            mLineStiffenerResultColorBands = stream.ReadInt32();

            mUseSlabColorBands = stream.ReadBoolean();
            mSlabResultColorBands = stream.ReadInt32();

            //Negative and positive moment bands
            if (version < 20170925)
            {
                // Older records hold one more bool and int pair here, likewise read and dropped.
                stream.ReadBoolean();
                stream.ReadInt32();
            }

            mUseAreaSideColorBands = stream.ReadBoolean();
            mAreaSideResultColorBands = stream.ReadInt32();

            // Receives the version read at the start, to pair with the closing copy that Write
            // appends.
            stream.DoubleCheckVersion(version);

            // By the common INotifyPropertyChanged convention an empty name means every property
            // changed. The fields above were set directly and raised nothing themselves, so this
            // one call refreshes all restored settings.
            OnPropertyChanged("");
        }

        #endregion
    }
}
