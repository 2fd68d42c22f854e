/*
 * Holds the model-view display settings as one shared filter object: show/hide switches, per-kind
 * detail labels, name filters, snap point counts, the draw mode and the chosen service case. Each
 * setter stores a value only when it differs from the current one. It then reports the property
 * name, plus the names of derived properties whose getters read that field. Visible decides which
 * rows the property grid shows from the open project's contents, the active view and the chosen
 * case. PassesNameFilter sends each data object to the name filter of its kind, OnChange keeps the
 * selectable service-case list in step with the project, and Write and Read share one fixed field
 * order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Utility.Reflection;
using IXRARIX.Data;
using IXRARIX.UI.Graphics;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Loads;
using static IXRARIX.VisualPlate.Data.Preferences;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Management;


namespace IXRARIX.VisualPlate.Filters
{
    /// <summary>
    /// Only one instance exists at a time, because the constructor is private and callers reach it
    /// through Filter. ResetInstance drops it, so the next access builds a fresh one with default
    /// settings and a case list refilled from the current project.
    /// </summary>
    public class ModelFilter : BaseFilter
    {
        //Show or Hide
        private bool mShowLineStiffeners;

        //Beam Details
        private bool mShowLineStiffenerName;
        /// <summary>
        /// The detail flags start false, because the constructor leaves them at their default, so
        /// names, shapes and the other labels stay hidden until turned on. Most show/hide switches
        /// start true.
        /// </summary>
        private bool mShowLineStiffenerShape;
        private bool mShowLineStiffenerMaterial;
        private bool mShowLineStiffenerOrientation;
        private bool mShowLineStiffenerLength;
        private bool mShowLineStiffenerDetails;
        private bool mShowLineStiffenerShrink;
        private bool mShowLineStiffenerLocalAxes;
        //Show or Hide
        private bool mShowPointSupports;

        //Point Support Details
        private bool mShowPointSupportName;

        //Show or Hide
        private bool mShowLoadPoints;

        //Load Point Details
        private bool mShowLoadPointName;

        //Show or Hide
        private bool mShowLineSupports;

        //Line Support Details
        private bool mShowLineSupportName;
        private bool mShowLineSupportShrink;

        //Show or Hide
        private bool mShowColumnLines;
        private bool mShowDimensionLines;

        //Show or Hide
        private bool mShowAreas;

        //Boundary Details
        private bool mShowAreaName;
        private bool mShowAreaThickness;
        private bool mShowAreaMaterial;
        private bool mShowAreaArea;
        private bool mShowAreaWeight;
        private bool mShowAreaShrink;

        /// <summary>
        /// Vertex drawing starts on and vertex names start off. The vertex-name row is offered in
        /// the grid only while vertices are drawn.
        /// </summary>
        private bool mShowAreaVertices;
        private bool mShowAreaVertexNames;

        /// <summary>
        /// Plate mesh starts hidden. Visible offers this row only when at least one area is not a
        /// hole.
        /// </summary>
        private bool mShowMeshedPlates;

        //Loads
        private bool mShowLoads;

        //Load Details
        private bool mShowLoadPointLoads;
        /// <summary>
        /// These are the raw per-kind load switches. The matching public getters combine each one
        /// with mShowLoads and with the visibility of the loaded object kind, so a property can
        /// read false while its field is true.
        /// </summary>
        private bool mShowLineStiffenerLoads;
        private bool mShowLineSupportLoads;
        private bool mShowAreaLoads;
        private bool mShowLoadValues;
        /// <summary>
        /// When true, loads stay shown even when the loaded objects are hidden, because it lifts
        /// the object-visibility term in the combined load getters.
        /// </summary>
        private bool mLoadsOnHiddenObjects;

        /// <summary>
        /// Snap point counts are kept as whole numbers. The double properties truncate on set, and
        /// Read clamps stored values into 0 to 10.
        /// </summary>
        private int mBeamSnaps;
        private int mLineSupportSnaps;
        private int mAreaSnaps;

        /// <summary>
        /// Lists the property names whose effective values depend on mShowLoads. The ShowLoads
        /// setter raises a change for each name, and since ShowLoads is in the list, that also
        /// covers its own change.
        /// </summary>
        public static string[] LoadFilters =
        { "ShowLoadPointLoads", "ShowLineSupportLoads", "ShowAreaLoads", "ShowLineStiffenerLoads", "ShowLoads" };

        #region Constructors

        /// <summary>
        /// Sets the defaults for a new filter. The service-case collection and the five name
        /// filters are created before OnChange runs at the end, because OnChange clears and refills
        /// mServiceCases and the name-filter properties dereference their filters.
        /// </summary>
        private ModelFilter()
        {
            mShowLineStiffeners = true;

            mShowPointSupports = true;

            mShowLoadPoints = true;

            mShowLineSupports = true;

            mShowColumnLines = true;
            mShowDimensionLines = true;

            mShowAreas = true;

            mShowAreaVertices = true;

            mShowLoads = true;
            mShowLoadPointLoads = true;
            mShowLineStiffenerLoads = true;
            mShowLineSupportLoads = true;
            mShowAreaLoads = true;

            mBeamSnaps = DefaultSnapPoints.IntValue;
            mLineSupportSnaps = DefaultSnapPoints.IntValue;
            mAreaSnaps = DefaultSnapPoints.IntValue;

            // -2 is the value held when no service case is chosen. VisibleServiceCase looks cases
            // up by ID, so it returns null unless a listed case carries this ID.
            mVisibleServiceCase = -2;

            mServiceCases = new ObservableCollection<LoadCase>();

            mLineStiffenerNameFilter = new NameFilter();
            mPointSupportNameFilter = new NameFilter();
            mLineSupportNameFilter = new NameFilter();
            mLoadPointNameFilter = new NameFilter();
            mAreaNameFilter = new NameFilter();

            // When a project is already open, this fills the case list at once, so a filter
            // created mid-session offers the project's cases and picks a visible one. With no
            // project open it only clears the new, empty list.
            OnChange(new Change(IXRARIX.VisualPlate.Data.ChangeType.Project));
        }

        #endregion

        #region Reset

        /// <summary>
        /// Holds the shared instance. It is null until Filter is first read, and null again after
        /// ResetInstance.
        /// </summary>
        private static ModelFilter mInstance;

        [Browsable(false)]
        public static ModelFilter Filter
        {
            get
            {
                // The instance is created on first access, and later reads return the same object
                // until ResetInstance sets the field back to null.
                if (mInstance == null)
                {
                    mInstance = new ModelFilter();
                }

                return mInstance;
            }
        }

        public static void ResetInstance()
        {
            // Clearing the old list first means any view still bound to the dropped instance's
            // VisibleLoadCaseOptions sees an empty list rather than old cases. The
            // null-conditional skips this step when no instance exists yet.
            mInstance?.mServiceCases.Clear();

            // After this, the next Filter read constructs a new instance, which runs OnChange and
            // refills its list from the open project.
            mInstance = null;
        }

        /// <summary>
        /// Forgets the chosen case without raising a change. Unless some case carries the ID -2,
        /// the next OnChange then falls back to the first listed case.
        /// </summary>
        public void ResetVisibleCase()
        {
            mVisibleServiceCase = -2;
        }

        #endregion

        #region Show/Hide bools

        #region Show or Hide
        [DisplayName("Column Lines"), Description("Show or hide column lines in the graphic view."), Category("Show or Hide")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowColumnLines
        {
            get { return mShowColumnLines; }
            set
            {
                if (mShowColumnLines != value)
                {
                    mShowColumnLines = value;

                    // Both line switches feed the combined ShowColumnLinesOrDimensionLines getter,
                    // so each setter reports that name too. Without it, anything bound to the
                    // combined value would not refresh.
                    OnFilterPropertyChanged("ShowColumnLines", typeof(bool));
                    OnFilterPropertyChanged("ShowColumnLinesOrDimensionLines", typeof(bool));
                }
            }
        }

        [DisplayName("Dimension Lines"), Description("Show or hide dimension lines in the graphic view."), Category("Show or Hide")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowDimensionLines
        {
            get { return mShowDimensionLines; }
            set
            {
                if (mShowDimensionLines != value)
                {
                    mShowDimensionLines = value;

                    OnFilterPropertyChanged("ShowDimensionLines", typeof(bool));
                    OnFilterPropertyChanged("ShowColumnLinesOrDimensionLines", typeof(bool));
                }
            }
        }

        /// <summary>
        /// This derived value is hidden from the grid and is true when either kind of line is
        /// shown. For example, column lines off and dimension lines on gives true.
        /// </summary>
        [Browsable(false)]
        public bool ShowColumnLinesOrDimensionLines
        {
            get { return ShowColumnLines || ShowDimensionLines; }
        }

        [DisplayName("Line Stiffeners"), Description("Show or hide line stiffeners in the graphic view.  Shift+Click to only \r\nshow beams."), Category("Show or Hide")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowLineStiffeners
        {
            get { return mShowLineStiffeners; }
            set
            {
                if (mShowLineStiffeners != value)
                {
                    mShowLineStiffeners = value;

                    // The ShowLineStiffenerLoads getter reads mShowLineStiffeners, so showing or
                    // hiding stiffeners also reports that load switch as changed.
                    OnFilterPropertyChanged("ShowLineStiffeners", typeof(bool));
                    OnFilterPropertyChanged("ShowLineStiffenerLoads", typeof(bool));
                }
            }
        }

        [DisplayName("Point Supports"), Description("Show or hide point supports in the graphic view.  Shift+Click to only \r\nshow point supports."), Category("Show or Hide")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowPointSupports
        {
            get { return mShowPointSupports; }
            set
            {
                if (mShowPointSupports != value)
                {
                    mShowPointSupports = value;

                    OnFilterPropertyChanged("ShowPointSupports", typeof(bool));
                }
            }
        }

        [DisplayName("Load Points"), Description("Show or hide load points in the graphic view.  Shift+Click to only \r\nshow load points."), Category("Show or Hide")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowLoadPoints
        {
            get { return mShowLoadPoints; }
            set
            {
                if (mShowLoadPoints != value)
                {
                    mShowLoadPoints = value;

                    OnFilterPropertyChanged("ShowLoadPoints", typeof(bool));
                }
            }
        }

        [DisplayName("Line Supports"), Description("Show or hide line supports in the graphic view.  Shift+Click to \r\nonly show line supports."), Category("Show or Hide")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowLineSupports
        {
            get { return mShowLineSupports; }
            set
            {
                if (mShowLineSupports != value)
                {
                    mShowLineSupports = value;

                    OnFilterPropertyChanged("ShowLineSupports", typeof(bool));
                }
            }
        }

        [DisplayName("Model Boundaries"), Description("Show or hide plate mmodel area boundaries in the graphic view.  Shift+Click to only \r\nshow areas."), Category("Show or Hide")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowAreas
        {
            get { return mShowAreas; }
            set
            {
                if (mShowAreas != value)
                {
                    mShowAreas = value;

                    OnFilterPropertyChanged("ShowAreas", typeof(bool));
                }
            }
        }

        [DisplayName("Loads"), Description("Show or hide loads in the graphic view and filter options for loads."), Category("Show or Hide")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowLoads
        {
            get { return mShowLoads; }
            set
            {
                if (mShowLoads != value)
                {
                    mShowLoads = value;
                    // Every getter named in LoadFilters folds in mShowLoads, so each one is
                    // reported. ShowLoads itself is in the array, so its own change is reported by
                    // this loop as well.
                    foreach (string prop in LoadFilters)
                    {
                        OnFilterPropertyChanged(prop, typeof(bool));
                    }
                }
            }
        }

        #endregion

        #region Line Stiffener Details

        [DisplayName("Name"), Description("Displays stiffener names.  Hint: Good names make it easier to keep \r\ntrack of results."), Category("Line Stiffener Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowLineStiffenerName
        {
            get { return mShowLineStiffenerName; }
            set
            {
                if (mShowLineStiffenerName != value)
                {
                    mShowLineStiffenerName = value;

                    OnFilterPropertyChanged("ShowLineStiffenerName", typeof(bool));
                }
            }
        }

        private NameFilter mLineStiffenerNameFilter;

        /// <summary>
        /// The text is handed to a NameFilter object, which keeps the string and does the matching
        /// that PassesNameFilter relies on. The getter returns that kept string.
        /// </summary>
        [DisplayName("  Name Filter"), Description("Enter a list of names or prefix values to show only those items \r\nmatching the prefix. Examples:\r\n     A, B = Show if name starts with A or B\r\n     !C, D = Hide if name starts with C or D\r\nFor full 'regular expression syntax' prefix with @"), Category("Line Stiffener Details")]
        public string LineStiffenerNameFilter
        {
            get { return mLineStiffenerNameFilter.FilterString; }
            set
            {
                // The setter compares with the stored string, so entering the same filter text
                // again raises no change.
                if (mLineStiffenerNameFilter.FilterString != value)
                {
                    mLineStiffenerNameFilter.SetFilter(value);

                    OnFilterPropertyChanged("LineStiffenerNameFilter", typeof(string));
                }
            }
        }

        [DisplayName("Shape"), Description("Displays the name of the beam shape.  For example, W12x14 or SS2x4."), Category("Line Stiffener Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowLineStiffenerShape
        {
            get { return mShowLineStiffenerShape; }
            set
            {
                if (mShowLineStiffenerShape != value)
                {
                    mShowLineStiffenerShape = value;

                    OnFilterPropertyChanged("ShowLineStiffenerShape", typeof(bool));
                }
            }
        }

        [DisplayName("Material"), Description("Displays the material name.  Steel, Wood, Concrete, \r\nAluminum, Masonry, or Other."), Category("Line Stiffener Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowLineStiffenerMaterial
        {
            get { return mShowLineStiffenerMaterial; }
            set
            {
                if (mShowLineStiffenerMaterial != value)
                {
                    mShowLineStiffenerMaterial = value;

                    OnFilterPropertyChanged("ShowLineStiffenerMaterial", typeof(bool));
                }
            }
        }


        [DisplayName("Local Axes"), Description("Displays the local axes drawn on each stiffener to show axis orientation.  \r\nDirection of local axes is important for determining orientation of stiffener shape,\r\nand for interpreting member local results."), Category("Line Stiffener Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowLineStiffenerLocalAxes
        {
            get { return mShowLineStiffenerLocalAxes; }
            set
            {
                if (mShowLineStiffenerLocalAxes != value)
                {
                    mShowLineStiffenerLocalAxes = value;

                    OnFilterPropertyChanged("ShowLineStiffenerLocalAxes", typeof(bool));
                }
            }
        }

        [DisplayName("Length"), Description("Displays the length of each beam as a numeric label."), Category("Line Stiffener Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowLineStiffenerLength
        {
            get { return mShowLineStiffenerLength; }
            set
            {
                if (mShowLineStiffenerLength != value)
                {
                    mShowLineStiffenerLength = value;

                    OnFilterPropertyChanged("ShowLineStiffenerLength", typeof(bool));
                }
            }
        }

        [DisplayName("Weight"), Description("Displays a weight value on each stiffener."), Category("Line Stiffener Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowLineStiffenerDetails
        {
            get { return mShowLineStiffenerDetails; }
            set
            {
                if (mShowLineStiffenerDetails != value)
                {
                    mShowLineStiffenerDetails = value;

                    OnFilterPropertyChanged("ShowLineStiffenerDetails", typeof(bool));
                }
            }
        }

        [DisplayName("Shrink"),Description("Pulls stiffener back"), Category("Line Stiffener Details")]
		[BooleanText("Yes", "No")]
        public bool ShowLineStiffenerShrink
        {
            get { return mShowLineStiffenerShrink; }
            set
            {
                if (mShowLineStiffenerShrink != value)
                {
                    mShowLineStiffenerShrink = value;

                    OnFilterPropertyChanged("ShowLineStiffenerShrink", typeof(bool));
                }
            }
        }

        /// <summary>
        /// The count is exposed as a double so the grid can apply the 0 to 10 Units range. It is
        /// stored truncated to int, so 3.7 stores 3.
        /// </summary>
        [DisplayName("Snap Points"), Description("The count of evenly spaced internal points that may be snapped to."), Category("Line Stiffener Details")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.SPECIFIED_RANGE, 0, 10)]
        public double LineStiffenerSnapPoints
        {
            get { return mBeamSnaps; }
            set
            {
                // The check uses the truncated value, so setting 3.4 while 3 is stored raises
                // nothing.
                if (mBeamSnaps != (int)value)
                {
                    mBeamSnaps = (int)value;

                    OnFilterPropertyChanged("LineStiffenerSnapPoints", typeof(bool));
                }
            }
        }

        #endregion

        #region Point Support Details

        [DisplayName("Name"), Description("Displays point support names.  Hint: Good names make it \r\neasier to keep track of results."), Category("Point Support Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowPointSupportName
        {
            get { return mShowPointSupportName; }
            set
            {
                if (mShowPointSupportName != value)
                {
                    mShowPointSupportName = value;

                    OnFilterPropertyChanged("ShowPointSupportName");
                }
            }
        }

        private NameFilter mPointSupportNameFilter;

        [DisplayName("  Name Filter"), Description("Enter a list of names or prefix values to show only those items \r\nmatching the prefix. Examples:\r\n     A, B = Show if name starts with A or B\r\n     !C, D = Hide if name starts with C or D\r\nFor full 'regular expression syntax' prefix with @"), Category("Point Support Details")]
        public string PointSupportNameFilter
        {
            get { return mPointSupportNameFilter.FilterString; }
            set
            {
                if (mPointSupportNameFilter.FilterString != value)
                {
                    mPointSupportNameFilter.SetFilter(value);

                    OnFilterPropertyChanged("PointSupportNameFilter");
                }
            }
        }

        #endregion

        #region Load Point Details
        [DisplayName("Name"), Description("Displays load point names.  Hint: Good names make it \r\neasier to keep track of results."), Category("Load Point Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowLoadPointName
        {
            get { return mShowLoadPointName; }
            set
            {
                if (mShowLoadPointName != value)
                {
                    mShowLoadPointName = value;

                    OnFilterPropertyChanged("ShowLoadPointName");
                }
            }
        }

        private NameFilter mLoadPointNameFilter;

        [DisplayName("  Name Filter"), Description("Enter a list of names or prefix values to show only those items \r\nmatching the prefix. Examples:\r\n     A, B = Show if name starts with A or B\r\n     !C, D = Hide if name starts with C or D\r\nFor full 'regular expression syntax' prefix with @"), Category("Load Point Details")]
        public string LoadPointNameFilter
        {
            get { return mLoadPointNameFilter.FilterString; }
            set
            {
                if (mLoadPointNameFilter.FilterString != value)
                {
                    mLoadPointNameFilter.SetFilter(value);

                    OnFilterPropertyChanged("LoadPointNameFilter");
                }
            }
        }

        #endregion

        #region Line Support Details

        [DisplayName("Name"), Description("Displays line support names on each and every support.  This can get \r\nugly very quickly if you have a lot of line supports.  Hint: With line supports it is very good to use the Model | Rename \r\nfunction to name line supports systematically.  Select line supports and name them in groups, such as W for wall, B for base, \r\netc.  This will help you filter the display and locate results."), Category("Line Support Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowLineSupportName
        {
            get { return mShowLineSupportName; }
            set
            {
                if (mShowLineSupportName != value)
                {
                    mShowLineSupportName = value;

                    OnFilterPropertyChanged("ShowLineSupportName", typeof(bool));
                }
            }
        }

        private NameFilter mLineSupportNameFilter;

        [DisplayName("  Name Filter"), Description("Enter a list of names or prefix values to show only those items \r\nmatching the prefix. Examples:\r\n     A, B = Show if name starts with A or B\r\n     !C, D = Hide if name starts with C or D\r\nFor full 'regular expression syntax' prefix with @"), Category("Line Support Details")]
        public string LineSupportNameFilter
        {
            get { return mLineSupportNameFilter.FilterString; }
            set
            {
                if (mLineSupportNameFilter.FilterString != value)
                {
                    mLineSupportNameFilter.SetFilter(value);

                    OnFilterPropertyChanged("LineSupportNameFilter", typeof(bool));
                }
            }
        }

        [DisplayName("Shrink"), Description("Draws line support elements slightly smaller so that you can see \r\nall sides of the line support.  This may help you to see holes in the mesh more easily."), Category("Line Support Details")]
        [BooleanText("Yes", "No")]
        public bool ShowLineSupportShrink
        {
            get { return mShowLineSupportShrink; }
            set
            {
                if (mShowLineSupportShrink != value)
                {
                    mShowLineSupportShrink = value;

                    OnFilterPropertyChanged("ShowLineSupportShrink", typeof(bool));
                }
            }
        }

        [DisplayName("Snap Points"), Description("The count of evenly spaced internal points that may be snapped to."), Category("Line Support Details")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.SPECIFIED_RANGE, 0, 10)]
        public double LineSupportSnapPoints
        {
            get { return mLineSupportSnaps; }
            set
            {
                if (mLineSupportSnaps != (int)value)
                {
                    mLineSupportSnaps = (int)value;

                    OnFilterPropertyChanged("LineSupportSnapPoints", typeof(bool));
                }
            }
        }

        #endregion

        #region Boundary Details

        [DisplayName("Name"), Description("Displays boundary names on each area."), Category("Boundary Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowAreaName
        {
            get { return mShowAreaName; }
            set
            {
                if (mShowAreaName != value)
                {
                    mShowAreaName = value;

                    OnFilterPropertyChanged("ShowAreaName", typeof(bool));
                }
            }
        }

        private NameFilter mAreaNameFilter;

        [DisplayName("  Name Filter"), Description("Enter a list of names or prefix values to show only those items \r\nmatching the prefix. Examples:\r\n     A, B = Show if name starts with A or B\r\n     !C, D = Hide if name starts with C or D\r\nFor full 'regular expression syntax' prefix with @"), Category("Boundary Details")]
        public string AreaNameFilter
        {
            get { return mAreaNameFilter.FilterString; }
            set
            {
                if (mAreaNameFilter.FilterString != value)
                {
                    mAreaNameFilter.SetFilter(value);

                    OnFilterPropertyChanged("AreaNameFilter", typeof(bool));
                }
            }
        }

        [DisplayName("Thickness"), Description("Displays area thickness values in the Model view."), Category("Boundary Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowAreaThickness
        {
            get { return mShowAreaThickness; }
            set
            {
                if (mShowAreaThickness != value)
                {
                    mShowAreaThickness = value;

                    OnFilterPropertyChanged("ShowAreaThickness", typeof(bool));
                }
            }
        }

        [DisplayName("Material"), Description("Displays material information of plate model boundary elements."), Category("Boundary Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowAreaMaterial
        {
            get { return mShowAreaMaterial; }
            set
            {
                if (mShowAreaMaterial != value)
                {
                    mShowAreaMaterial = value;

                    OnFilterPropertyChanged("ShowAreaMaterial", typeof(bool));
                }
            }
        }

        [DisplayName("Area"), Description("Displays labels showing the surface area of each area."), Category("Boundary Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowAreaArea
        {
            get { return mShowAreaArea; }
            set
            {
                if (mShowAreaArea != value)
                {
                    mShowAreaArea = value;

                    OnFilterPropertyChanged("ShowAreaArea", typeof(bool));
                }
            }
        }

        [DisplayName("Weight"), Description("Displays the weight of each area in the Model view."), Category("Boundary Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowAreaWeight
        {
            get { return mShowAreaWeight; }
            set
            {
                if (mShowAreaWeight != value)
                {
                    mShowAreaWeight = value;

                    OnFilterPropertyChanged("ShowAreaWeight", typeof(bool));
                }
            }
        }

        [DisplayName("Shrink"), Description("Draws boundaries slightly smaller so that you can see all sides of \r\nthe area.  This may help you to see holes in the mesh more easily, or to work with vertices without selecting areas."), Category("Boundary Details")]
        [BooleanText("Yes", "No")]
        public bool ShowAreaShrink
        {
            get { return mShowAreaShrink; }
            set
            {
                if (mShowAreaShrink != value)
                {
                    mShowAreaShrink = value;

                    OnFilterPropertyChanged("ShowAreaShrink", typeof(bool));
                }
            }
        }

        [DisplayName("Snap Points"), Description("The count of evenly spaced internal points along each side that may be snapped to."), Category("Boundary Details")]
        [Units(ETUnit.UNITLESS_UNIT, ETUnitRange.SPECIFIED_RANGE, 0, 10)]
        public double AreaSnapPoints
        {
            get { return mAreaSnaps; }
            set
            {
                if (mAreaSnaps != (int)value)
                {
                    mAreaSnaps = (int)value;

                    OnFilterPropertyChanged("AreaSnapPoints", typeof(bool));
                }
            }
        }

        [DisplayName("  Names"), Description("Shows area vertex names."), Category("Vertex Details")]
        [BooleanText("Yes", "No")]
        public bool ShowAreaVertexNames
        {
            get { return mShowAreaVertexNames; }
            set
            {
                if (mShowAreaVertexNames != value)
                {
                    mShowAreaVertexNames = value;

                    OnFilterPropertyChanged("ShowAreaVertexNames", typeof(bool));
                }
            }
        }

        [DisplayName("Vertices"), Description("Draws area vertices."), Category("Show or Hide")]
        [BooleanText("Yes", "No")]
        public bool ShowAreaVertices
        {
            get { return mShowAreaVertices; }
            set
            {
                if (mShowAreaVertices != value)
                {
                    mShowAreaVertices = value;

                    OnFilterPropertyChanged("ShowAreaVertices", typeof(bool));
                }
            }
        }


        [DisplayName("Meshed Plates"), Description("Displays plate mesh on each area."), Category("Show or Hide")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowMeshedPlates
        {
            get { return mShowMeshedPlates; }
            set
            {
                if (mShowMeshedPlates != value)
                {
                    mShowMeshedPlates = value;

                    OnFilterPropertyChanged("ShowMeshedPlates", typeof(bool));
                }
            }
        }
        #endregion

        #region Load Details

        [DisplayName("Load Point Loads"), Description("Displays load point forces and moments in the Model view."), Category("Load Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowLoadPointLoads
        {
            get
            {
                // Returns the effective value: the user's switch, the master Loads switch, and
                // either visible load points or the hidden-objects option. For example, with the
                // switch on, Loads on, load points hidden and hidden-objects off, the result is
                // false. Turning hidden-objects on makes it true.
                return mShowLoadPointLoads && mShowLoads &&
                       (mShowLoadPoints || mLoadsOnHiddenObjects);
            }
            set
            {
                // The setter compares against the raw field, not the combined getter, so it stores
                // the user's choice even while the getter reads false.
                if (mShowLoadPointLoads != value)
                {
                    mShowLoadPointLoads = value;

                    OnFilterPropertyChanged("ShowLoadPointLoads", typeof(bool));
                }
            }
        }

        [DisplayName("Line Loads"), Description("Displays line loads in the Model view."), Category("Load Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowLineStiffenerLoads
        {
            get
            {
                // Follows the same rule as ShowLoadPointLoads, with line stiffener visibility as
                // the object term.
                return mShowLineStiffenerLoads && mShowLoads &&
                       (mShowLineStiffeners || mLoadsOnHiddenObjects);
            }
            set
            {
                if (mShowLineStiffenerLoads != value)
                {
                    mShowLineStiffenerLoads = value;

                    OnFilterPropertyChanged("ShowLineStiffenerLoads", typeof(bool));
                }
            }
        }

        [DisplayName("Area Loads"), Description("Displays area loads in the Model view."), Category("Load Details")]
        [BooleanText("Shown", "Hidden")]
        public bool ShowAreaLoads
        {
            get
            {
                // Follows the same rule, with area visibility as the object term.
                return mShowAreaLoads && mShowLoads &&
                       (mShowAreas || mLoadsOnHiddenObjects);
            }
            set
            {
                if (mShowAreaLoads != value)
                {
                    mShowAreaLoads = value;

                    OnFilterPropertyChanged("ShowAreaLoads", typeof(bool));
                }
            }
        }

        [DisplayName("Show Values"), Description("Controls whether or not load magnitudes are shown along with \r\nthe load arrows in the Model view.  By turning this option off, you can unclutter a view with many loads in it, \r\nwhile still being able to select and edit the loads graphically."), Category("Load Details")]
        [BooleanText("Yes", "No")]
        public bool ShowLoadValues
        {
            get { return mShowLoadValues; }
            set
            {
                if (mShowLoadValues != value)
                {
                    mShowLoadValues = value;

                    OnFilterPropertyChanged("ShowLoadValues", typeof(bool));
                }
            }
        }

        [DisplayName("On Hidden Objects"), Description("Select this option if you want to see all the loads in a load \r\ncase, even if the loaded objects (beams, or line supports) are not visible.  The default option is to show only \r\nloads on visible objects."), Category("Load Details")]
        [BooleanText("Yes", "No")]
        public bool LoadsOnHiddenObjects
        {
            get { return mLoadsOnHiddenObjects; }
            set
            {
                if (mLoadsOnHiddenObjects != value)
                {
                    mLoadsOnHiddenObjects = value;

                    // Changing this option alters the results of the combined load getters, so
                    // their names are reported along with its own.
                    OnFilterPropertyChanged("LoadsOnHiddenObjects", typeof(bool));
                    OnFilterPropertyChanged("ShowLoadPointLoads", typeof(bool));
                    OnFilterPropertyChanged("ShowSettlements", typeof(bool));
                    OnFilterPropertyChanged("ShowLineStiffenerLoads", typeof(bool));
                    OnFilterPropertyChanged("ShowLineSupportLoads", typeof(bool));
                    OnFilterPropertyChanged("ShowAreaLoads", typeof(bool));
                }
            }
        }

        #endregion

        #endregion

        #region Drawmode

        private DrawMode mDrawMode;

        [Browsable(false)]
        public DrawMode DrawMode
        {
            get { return mDrawMode; }
            set
            {
                if (mDrawMode != value)
                {
                    mDrawMode = value;

                    OnFilterPropertyChanged("DrawMode");
                }
            }
        }

        #endregion

        #region Load Case Visibility

        #region Model View - Visible Service Case

        /// <summary>
        /// The field is readonly, so one collection object lives as long as the filter. OnChange
        /// clears and refills it in place, which keeps bindings to VisibleLoadCaseOptions attached
        /// to the same list.
        /// </summary>
        private readonly ObservableCollection<LoadCase> mServiceCases;
        /// <summary>
        /// Stores the ID of the chosen case rather than a reference, so the choice survives the
        /// list being rebuilt and Write can save it as an integer.
        /// </summary>
        private int mVisibleServiceCase;

        /// <summary>
        /// Rebuilds the list of selectable service cases on project or data changes, and when the
        /// project is read anew (Everything, after a refused edit): cases holding
        /// loads come first and empty cases after them, each group keeping the project's order. If
        /// the remembered visible case has gone, it falls back to the first entry, or to -2 when
        /// the list is empty. The main window's chooser binds to the list and the visible case.
        /// </summary>
        public void OnChange(Change change)
        {
            // Only data, project and whole-project changes rebuild the list. Other change types
            // leave the list and the chosen case untouched.
            if (VP.Controller.IsProjectOpen)
            {
                if (change.Type == ChangeType.Data || change.Type == ChangeType.Project || change.Type == ChangeType.Everything)
                {
                    // Two passes over the project's cases keep project order inside each group.
                    // For example, with cases A (empty), B and C (both holding loads), the list
                    // becomes B, C, A.
                    mServiceCases.Clear();

                    foreach (ServiceCase cs in VP.Controller.Project.ServiceCases)
                    {
                        if (!cs.IsEmpty)
                        {
                            mServiceCases.Add(cs);
                        }
                    }

                    // The second pass appends the empty cases after every case that holds loads.
                    foreach (ServiceCase cs in VP.Controller.Project.ServiceCases)
                    {
                        if (cs.IsEmpty)
                        {
                            mServiceCases.Add(cs);
                        }
                    }

                    // The chosen case is looked up again by ID in the rebuilt list, so a case that
                    // still exists stays chosen.
                    LoadCase current =
                        mServiceCases.FirstOrDefault(c => c != null && c.ID == mVisibleServiceCase);

                    // When the ID is missing, -2 is set first so that it remains if the list is
                    // empty. Otherwise the first entry becomes visible, and that entry is a case
                    // with loads whenever one exists.
                    if (current == null)
                    {
                        mVisibleServiceCase = -2;

                        current = mServiceCases.FirstOrDefault();

                        if (current != null)
                        {
                            mVisibleServiceCase = current.ID;
                        }
                    }

                    // The chooser bound to the refilled list shows the visible case again, and
                    // the load layers follow a case that gave way.
                    OnPropertyChanged("VisibleServiceCase");
                }
            }
            else
            {
                // With no project open, only the list is emptied. mVisibleServiceCase keeps its
                // value, so the same case can be found again by ID once the list is refilled.
                mServiceCases.Clear();
            }
        }

        [Browsable(false)]
        public ObservableCollection<LoadCase> VisibleLoadCaseOptions
        {
            get { return mServiceCases; }
        }

        /// <summary>
        /// The getter is hidden from the grid and searches the list by ID on every read. It returns
        /// null after the list empties, or when no listed case has the remembered ID.
        /// </summary>
        [Browsable(false)]
        public LoadCase VisibleServiceCase
        {
            get { return mServiceCases.FirstOrDefault(c => c != null && c.ID == mVisibleServiceCase); }

            set
            {
                // The setter ignores null and cases not in the current list, so a set can only
                // pick a listed case. A rejected value raises no change.
                if (value != null && mServiceCases.Contains(value))
                {
                    if (mVisibleServiceCase != value.ID)
                    {
                        mVisibleServiceCase = value.ID;

                        OnFilterPropertyChanged("VisibleServiceCase", typeof(bool));
                    }
                }
            }
        }
        #endregion

        #endregion

        #region Visibility

        /// <summary>
        /// Decides which rows the property grid shows. Category rules run first, then
        /// single-property rules, then the switch, and anything left goes to the base class. With
        /// no project open, every row is hidden.
        /// </summary>
        public override bool Visible(string propertyName, string categoryName)
        {
            if (VP.Controller.IsProjectOpen)
            {
                // A detail group is shown only while the project has objects of that kind and the
                // kind is shown. For example, having no line stiffeners, or ShowLineStiffeners
                // off, hides the whole Line Stiffener Details group.
                if (categoryName == "Line Stiffener Details")
                {
                    if (VP.Controller.Project.LineStiffeners.Count() <= 0 || !mShowLineStiffeners)
                    {
                        return false;
                    }

                    return true;
                }
                if (categoryName == "Point Support Details")
                {
                    return VP.Controller.Project.PointSupports.Count() > 0 && mShowPointSupports;
                }
                if (categoryName == "Load Point Details")
                {
                    return VP.Controller.Project.LoadPoints.Count() > 0 && mShowLoadPoints;
                }
                if (categoryName == "Line Support Details")
                {
                    return VP.Controller.Project.LineSupports.Count() > 0 && mShowLineSupports;
                }
                // Meshed plates need at least one area that is not a hole, so a project whose
                // areas are all holes hides this row.
                if (propertyName == "ShowMeshedPlates")
                {
                    return VP.Controller.Project.Areas.Any(a => !a.IsHole);
                }

                if (propertyName == "ShowAreaVertices")
                {
                    return VP.Controller.Project.Model.Vertices.Count() > 0;
                }

                // Follows the ShowAreaVertices value, so vertex names are offered only while
                // vertices are drawn.
                if (propertyName == "ShowAreaVertexNames")
                {
                    return ShowAreaVertices;
                }

                if (categoryName == "Boundary Details")
                {
                    // When every area is a hole, the thickness, material and weight rows are
                    // hidden, but the other boundary detail rows still follow the area count and
                    // ShowAreas.
                    if (!VP.Controller.Project.Areas.Any(a => !a.IsHole))
                    {
                        if (propertyName == "ShowAreaThickness" || propertyName == "ShowAreaMaterial" ||
                            propertyName == "ShowAreaWeight")
                        {
                            return false;
                        }
                    }
                    return VP.Controller.Project.Areas.Count() > 0 && mShowAreas;
                }

                // Load Details rows need a chosen case with loads, the Loads switch on and the
                // model view. When all of these hold, the property switch below decides each row.
                if (categoryName == "Load Details")
                {
                    if (VisibleServiceCase == null || VisibleServiceCase.LoadCount == 0 || !mShowLoads || BaseGraphics.ActiveViewType != GraphicMode.Model)
                    {
                        return false;
                    }
                }
                else if (categoryName == "Drawing")
                {
                    // Rows in the Drawing category appear only in the model view.
                    return BaseGraphics.ActiveViewType == GraphicMode.Model;
                }

                //don't display the show loads checkbox if we are not in model view
                if (propertyName == "ShowLoads" && BaseGraphics.ActiveViewType != GraphicMode.Model)
                {
                    return false;
                }

                // The show/hide switches are offered only when the project contains objects of
                // that kind.
                switch (propertyName)
                {
                    case "ShowLineStiffeners": return VP.Controller.Project.LineStiffeners.Count() > 0;
                    case "ShowPointSupports": return VP.Controller.Project.PointSupports.Count() > 0;
                    case "ShowLoadPoints": return VP.Controller.Project.LoadPoints.Count() > 0;
                    case "ShowLineSupports": return VP.Controller.Project.LineSupports.Count() > 0;
                    case "ShowAreas": return VP.Controller.Project.Areas.Count() > 0;
                    case "ShowLoads":
                    case "ShowLoadPointLoads":
                    case "ShowSettlements":
                    case "ShowLineStiffenerLoads":
                    case "ShowLineSupportLoads":
                    case "ShowAreaLoads":
                    case "ShowGeneratedLoads":
                    case "ShowLoadValues":
                    case "LoadsOnHiddenObjects":
                        {
                            // Every load row needs a chosen case that holds at least one load, and
                            // ShowLoads needs nothing more.
                            if (VisibleServiceCase == null)
                            {
                                return false;
                            }

                            if (VisibleServiceCase.LoadCount <= 0)
                            {
                                return false;
                            }
                            if (propertyName == "ShowLoads")
                            {
                                return true;
                            }

                            switch (propertyName)
                            {
                                case "ShowLoadPointLoads":
                                    {
                                        // Load point loads need load points to be shown and the
                                        // case to hold node loads.
                                        if (!mShowLoadPoints) return false;
                                        return VisibleServiceCase.NodeLoads.Any();
                                    }
                                case "ShowLineStiffenerLoads":
                                    {
                                        if (!mShowLineStiffeners)
                                        {
                                            return false;
                                        }

                                        // Member loads are split by the loaded member's source, so
                                        // this row counts only loads on members from line
                                        // stiffeners, and the next row only loads on members from
                                        // line supports.
                                        return
                                            VisibleServiceCase.MemberLoads.Any(
                                                ml => ml.Member.Source == MemberSource.LineStiffener);
                                    }
                                case "ShowLineSupportLoads":
                                    {
                                        if (!mShowLineSupports)
                                        {
                                            return false;
                                        }

                                        return
                                            VisibleServiceCase.MemberLoads.Any(
                                                ml => ml.Member.Source == MemberSource.LineSupport);
                                    }
                                case "ShowAreaLoads":
                                // ShowGeneratedLoads shares the area-load test, so both rows
                                // appear when the case has any area loads.
                                case "ShowGeneratedLoads":
                                    {
                                        return VisibleServiceCase.AreaLoads.Count() > 0;
                                    }
                                case "ShowLoadValues":
                                    return true;
                                case "LoadsOnHiddenObjects":
                                    return true;
                            }

                            // Reached for load-related names that the inner switch does not list,
                            // such as ShowSettlements.
                            return false;
                        }
                }

                // Any property not decided above goes to the base class.
                return base.Visible(propertyName, categoryName);
            }

            return false;
        }

        /// <summary>
        /// Decides whether an object's name passes the filter for its kind. Loads always pass, and
        /// point supports, areas and load points use their own filters. Members are matched by
        /// source, and objects of no listed kind reach the final true.
        /// </summary>
        public override bool PassesNameFilter(IBaseData data)
        {
            if (data is Load)
            {
                return true;
            }

            if (data is PointSupport)
            {
                return mPointSupportNameFilter.IsMatch(data.Name);
            }

            // Line stiffeners and line supports are both Member objects, told apart by Source so
            // that each uses its own name filter. A member with any other source falls through to
            // the later checks.
            if (data is Member)
            {
                if (((Member)data).Source == MemberSource.LineStiffener)
                {
                    return mLineStiffenerNameFilter.IsMatch(data.Name);
                }
                else if (((Member)data).Source == MemberSource.LineSupport)
                {
                    return mLineSupportNameFilter.IsMatch(data.Name);
                }
            }

            if (data is Area)
            {
                return mAreaNameFilter.IsMatch(data.Name);
            }

            if (data is LoadPoint)
            {
                return mLoadPointNameFilter.IsMatch(data.Name);
            }

            return true;
        }


        /// <summary>
        /// Tells whether a load belongs to what the active view shows. In the model view, the
        /// load's parent must be the chosen service case, compared by reference. In the results
        /// view, the result filter's visible case must depend on that parent. Non-loads, a missing
        /// result case and other views give false.
        /// </summary>
        private bool isCaseVisible(BaseData dataObj)
        {
            Load load = dataObj as Load;
            if (load == null)
            {
                return false;
            }

            if (BaseGraphics.ActiveViewType == GraphicMode.Model)
            {
                return load.Parent == VisibleServiceCase;
            }
            else if (BaseGraphics.ActiveViewType == GraphicMode.Results)
            {
                ResultCase result = ResultFilter.Filter.VisibleResultCase;
                return result != null && result.DependsOn(load.Parent);
            }

            return false;
        }

        /// <summary>
        /// The six detail groups start collapsed, and every other category takes the base class
        /// answer.
        /// </summary>
        public override bool CategoryStartsExpanded(string categoryName)
        {
            if (categoryName == "Line Stiffener Details")
            {
                return false;
            }
            if (categoryName == "Point Support Details")
            {
                return false;
            }
            if (categoryName == "Load Point Details")
            {
                return false;
            }
            if (categoryName == "Line Support Details")
            {
                return false;
            }
            if (categoryName == "Boundary Details")
            {
                return false;
            }
            if (categoryName == "Load Details")
            {
                return false;
            }

            return base.CategoryStartsExpanded(categoryName);
        }

        #endregion

        #region String Options

        /// <summary>
        /// Offers the names of every service case in project order, including empty ones, unlike
        /// the loads-first order of VisibleLoadCaseOptions. Other properties, or no open project,
        /// get an empty list.
        /// </summary>
        public override IReadOnlyList<string> StringDropDownOptions(string propertyName)
        {
            if (VP.Controller.IsProjectOpen && propertyName == "VisibleServiceCaseName")
            {
                return VP.Controller.Project.ServiceCases.Select(s => s.Name).ToList();
            }

            return new List<string>();
        }

        #endregion

        #region Serialize

        /// <summary>
        /// Writes a marker value, the base state, then the fields in a fixed order and the same
        /// marker again. Read must consume exactly this sequence, so any added field has to go into
        /// both methods at the same position.
        /// </summary>
        public override void Write(BinaryWriter stream)
        {
            // ReadFile.CheckVersion reads this leading marker back under the name VPModelFilter.
            stream.Write(20180521);

            base.Write(stream);

            // The nine stiffener flags come first, so Read's first nine booleans after the base
            // state map to these same fields.
            stream.Write(mShowLineStiffeners);
            stream.Write(mShowLineStiffenerName);
            stream.Write(mShowLineStiffenerShape);
            stream.Write(mShowLineStiffenerMaterial);
            stream.Write(mShowLineStiffenerOrientation);
            stream.Write(mShowLineStiffenerLength);
            stream.Write(mShowLineStiffenerDetails);
            stream.Write(mShowLineStiffenerShrink);
            stream.Write(mShowLineStiffenerLocalAxes);

            stream.Write(mShowPointSupports);
            stream.Write(mShowPointSupportName);

            // The column and dimension line flags sit between point supports and load points in
            // the stream, not in declaration order, and Read follows the stream order.
            stream.Write(mShowColumnLines);
            stream.Write(mShowDimensionLines);

            stream.Write(mShowLoadPoints);
            stream.Write(mShowLoadPointName);

            stream.Write(mShowLineSupports);
            stream.Write(mShowLineSupportName);
            stream.Write(mShowLineSupportShrink);

            stream.Write(mShowAreas);
            stream.Write(mShowAreaName);
            stream.Write(mShowAreaThickness);
            stream.Write(mShowAreaMaterial);
            stream.Write(mShowAreaArea);
            stream.Write(mShowAreaWeight);
            stream.Write(mShowAreaShrink);
            stream.Write(mShowAreaVertices);
            stream.Write(mShowAreaVertexNames);
            stream.Write(mShowMeshedPlates);

            stream.Write(mShowLoads);
            stream.Write(mShowLoadPointLoads);
            stream.Write(mShowLineStiffenerLoads);
            stream.Write(mShowLineSupportLoads);
            stream.Write(mShowAreaLoads);
            stream.Write(mShowLoadValues);
            stream.Write(mLoadsOnHiddenObjects);

            // The snap counts are written as Int32 values, followed by the chosen case as its bare
            // ID.
            stream.Write(mBeamSnaps);
            stream.Write(mLineSupportSnaps);
            stream.Write(mAreaSnaps);

            stream.Write(mVisibleServiceCase);

            // The draw mode is stored as its int value, and Read casts it back.
            stream.Write((int)mDrawMode);

            // Each name filter writes its own state after the fixed fields, in the same order Read
            // reads them back.
            mLineStiffenerNameFilter.Write(stream);
            mPointSupportNameFilter.Write(stream);
            mLineSupportNameFilter.Write(stream);
            mLoadPointNameFilter.Write(stream);
            mAreaNameFilter.Write(stream);

            // This trailing marker pairs with ReadFile.DoubleCheckVersion at the end of Read.
            stream.Write(20180521);

        }

        /// <summary>
        /// Restores the state written by Write. Fields are assigned directly, so no setter runs and
        /// no per-property change is raised until the single notice at the end. The service-case
        /// list is not rebuilt here, and the read ID is matched against whatever list OnChange last
        /// built.
        /// </summary>
        public override void Read(BinaryReader stream)
        {
            // The value returned here is passed to DoubleCheckVersion after the last field.
            int checkPoint = ReadFile.CheckVersion(stream, "VPModelFilter", 20180521);

            // The base state is read before this class's fields, as Write wrote it.
            base.Read(stream);

            mShowLineStiffeners = stream.ReadBoolean();
            mShowLineStiffenerName = stream.ReadBoolean();
            mShowLineStiffenerShape = stream.ReadBoolean();
            mShowLineStiffenerMaterial = stream.ReadBoolean();
            mShowLineStiffenerOrientation = stream.ReadBoolean();
            mShowLineStiffenerLength = stream.ReadBoolean();
            mShowLineStiffenerDetails = stream.ReadBoolean();
            mShowLineStiffenerShrink = stream.ReadBoolean();
            mShowLineStiffenerLocalAxes = stream.ReadBoolean();

            mShowPointSupports = stream.ReadBoolean();
            mShowPointSupportName = stream.ReadBoolean();

            mShowColumnLines = stream.ReadBoolean();
            mShowDimensionLines = stream.ReadBoolean();

            mShowLoadPoints = stream.ReadBoolean();
            mShowLoadPointName = stream.ReadBoolean();

            mShowLineSupports = stream.ReadBoolean();
            mShowLineSupportName = stream.ReadBoolean();
            mShowLineSupportShrink = stream.ReadBoolean();

            mShowAreas = stream.ReadBoolean();
            mShowAreaName = stream.ReadBoolean();
            mShowAreaThickness = stream.ReadBoolean();
            mShowAreaMaterial = stream.ReadBoolean();
            mShowAreaArea = stream.ReadBoolean();
            mShowAreaWeight = stream.ReadBoolean();
            mShowAreaShrink = stream.ReadBoolean();
            mShowAreaVertices = stream.ReadBoolean();
            mShowAreaVertexNames = stream.ReadBoolean();
            mShowMeshedPlates = stream.ReadBoolean();

            mShowLoads = stream.ReadBoolean();
            mShowLoadPointLoads = stream.ReadBoolean();
            mShowLineStiffenerLoads = stream.ReadBoolean();
            mShowLineSupportLoads = stream.ReadBoolean();
            mShowAreaLoads = stream.ReadBoolean();
            mShowLoadValues = stream.ReadBoolean();
            mLoadsOnHiddenObjects = stream.ReadBoolean();

            mBeamSnaps = stream.ReadInt32();
            // Each snap count is clamped to the 0 to 10 range the grid allows, so a stored 12
            // becomes 10 and a stored -1 becomes 0.
            mBeamSnaps = mBeamSnaps < 0 ? 0 : (mBeamSnaps > 10 ? 10 : mBeamSnaps);
            mLineSupportSnaps = stream.ReadInt32();
            mLineSupportSnaps = mLineSupportSnaps < 0 ? 0 : (mLineSupportSnaps > 10 ? 10 : mLineSupportSnaps);
            mAreaSnaps = stream.ReadInt32();
            mAreaSnaps = mAreaSnaps < 0 ? 0 : (mAreaSnaps > 10 ? 10 : mAreaSnaps);

            // The case is restored as a bare ID, and VisibleServiceCase gives null until the list
            // holds a case with this ID.
            mVisibleServiceCase = stream.ReadInt32();

            mDrawMode = (DrawMode)stream.ReadInt32();

            mLineStiffenerNameFilter.Read(stream);
            mPointSupportNameFilter.Read(stream);
            mLineSupportNameFilter.Read(stream);
            mLoadPointNameFilter.Read(stream);
            mAreaNameFilter.Read(stream);

            // Confirms the trailing marker written by Write, using the checkpoint taken at the
            // start of Read.
            ReadFile.DoubleCheckVersion(stream, checkPoint);

            // An empty property name signals that every property changed, which covers all the
            // direct field assignments above.
            OnPropertyChanged("");
        }

        #endregion
    }
}
