using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using IXRARIX.Core.Units;
using IXRARIX.Data.Annotations;
using IXRARIX.Data.Preferences;

namespace IXRARIX.Data.Report
{
    /// <summary>
    /// A text report: its tables in print order and its filters. Objects are filtered per filter
    /// type (all, selected, or names starting with one of the ';'-separated prefixes, case
    /// sensitive); service and result cases by name lists, where an empty list means all. The
    /// settings can be saved as a report style (WriteStyle / ReadStyle). The page preferences are
    /// shared by every report.
    /// </summary>
    public abstract class BaseTextReport : ITextReport
    {
        public static readonly BoolPreference PrintLandscape = new BoolPreference("Print Landscape", false, BoolPreference.Display.YesNo);
        public static readonly PhysicalPreference LeftMargin = Margin("Left Margin");
        public static readonly PhysicalPreference RightMargin = Margin("Right Margin");
        public static readonly PhysicalPreference TopMargin = Margin("Top Margin");
        public static readonly PhysicalPreference BottomMargin = Margin("Bottom Margin");
        public static readonly FontPreference PageTitleFont = Font("Report Page Title", 14.0f, IXRARIXFontStyle.Bold);
        public static readonly FontPreference TableTitleFont = Font("Report Table Title", 11.0f, IXRARIXFontStyle.Bold);
        public static readonly FontPreference TableTextFont = Font("Report Table Text", 9.0f, IXRARIXFontStyle.Regular);
        public static readonly FontPreference ExtremesFont = Font("Report Extremes", 9.0f, IXRARIXFontStyle.Bold);
        public static readonly FontPreference HeaderFont = Font("Report Page Header", 9.0f, IXRARIXFontStyle.Regular);
        public static readonly FontPreference FooterFont = Font("Report Page Footer", 8.0f, IXRARIXFontStyle.Regular);
        public static readonly StringPreference CustomImageFilePath = new StringPreference("Custom Header Image", string.Empty, "Image Files|*.png;*.jpg;*.jpeg;*.bmp;*.gif");
        public static readonly OptionPreference CustomImageAlignment = new OptionPreference("Custom Header Image Alignment", (int)Justification.Left, Enum.GetNames(typeof(Justification)));
        public static readonly PhysicalPreference HeaderHeight = new PhysicalPreference("Page Header Height", 0.75, ETUnit.LENGTH_SMALL_UNIT, 0.0, 3.0, -1);
        public static readonly OptionPreference ColumnJustificationText = new OptionPreference("Text Column Justification", (int)Justification.Left, Enum.GetNames(typeof(Justification)));
        public static readonly OptionPreference ColumnJustificationPhysical = new OptionPreference("Number Column Justification", (int)Justification.Right, Enum.GetNames(typeof(Justification)));

        private static PhysicalPreference Margin(string name) => new PhysicalPreference(name, 0.5, ETUnit.LENGTH_SMALL_UNIT, 0.0, 3.0, -1);

        private static FontPreference Font(string name, float size, IXRARIXFontStyle style) => new FontPreference(name, new IXRARIXFont("Arial", size, style), false);

        /// <summary>
        /// Table text lines on a letter page (8.5 x 11 in) inside the margins and below the header.
        /// </summary>
        internal static int LinesPerPage()
        {
            double height = (PrintLandscape.BoolValue ? 8.5 : 11.0) - TopMargin.DoubleValue - BottomMargin.DoubleValue - HeaderHeight.DoubleValue;
            double line = TableTextFont.FontValue.Size * 1.2 / 72.0;
            return Math.Max(1, (int)(height / line));
        }

        //------------------------------------------------------------------------------------------

        private readonly Dictionary<string, ModelObjectFilter> mFilters = new Dictionary<string, ModelObjectFilter>();
        private readonly Dictionary<string, string> mNameFilters = new Dictionary<string, string>();
        private List<string> mServiceCases = new List<string>();
        private List<string> mResultCases = new List<string>();
        private readonly List<ReportTable> mTables = new List<ReportTable>();
        private IReportTable mSelectedTable;
        private bool mNeedsGeneration;

        protected BaseTextReport(ReportStatus status)
        {
            Status = status;
            Name = string.Empty;
        }

        /// <summary>
        /// Copies the name, filters, case lists and tables (with their settings) of copyFrom.
        /// </summary>
        protected BaseTextReport(ReportStatus status, ITextReport copyFrom)
            : this(status)
        {
            Name = copyFrom.Name;
            if (copyFrom is BaseTextReport other)
            {
                foreach (var f in other.mFilters)
                    mFilters[f.Key] = f.Value;
                foreach (var f in other.mNameFilters)
                    mNameFilters[f.Key] = f.Value;
            }
            ServiceCaseNameFilter = copyFrom.ServiceCaseNameFilter;
            ResultCaseNameFilter = copyFrom.ResultCaseNameFilter;
            foreach (var t in copyFrom.IncludedTables)
                AddTable(t);
        }

        public string Name { get; set; }

        public ReportStatus Status { get; }

        public bool IsCustomerStyle => Status == ReportStatus.CustomerStyle;

        //------------------------------------------------------------------------------------------
        // Filters

        public ModelObjectFilter Filter<T>() => Filter(typeof(T));

        private ModelObjectFilter Filter(Type t) => mFilters.TryGetValue(t.FullName, out var f) ? f : ModelObjectFilter.ShowAll;

        public void SetFilter<T>(ModelObjectFilter filter)
        {
            mFilters[typeof(T).FullName] = filter;
            mNeedsGeneration = true;
        }

        public string NameFilterString<T>() => NameFilterString(typeof(T));

        private string NameFilterString(Type t) => mNameFilters.TryGetValue(t.FullName, out var s) ? s : string.Empty;

        public void SetNameFilterString<T>(string names)
        {
            mNameFilters[typeof(T).FullName] = names ?? string.Empty;
            mNeedsGeneration = true;
        }

        /// <summary>
        /// Unnamed objects cannot match a name, so they follow ShowSelected and are otherwise shown.
        /// </summary>
        public UnnamedObjectFilter UnnamedFilter<T>() => UnnamedFilter(typeof(T));

        private UnnamedObjectFilter UnnamedFilter(Type t) => Filter(t) == ModelObjectFilter.ShowSelected ? UnnamedObjectFilter.ShowSelected : UnnamedObjectFilter.ShowAll;

        public bool Show<T>(T obj) where T : BaseData => Show(typeof(T), obj);

        /// <summary>
        /// Whether obj passes the filter kept under filterType (which may be a tag type, such as
        /// the kind of a member, rather than the object's class).
        /// </summary>
        protected bool Show(Type filterType, BaseData obj)
        {
            switch (Filter(filterType))
            {
                case ModelObjectFilter.ShowSelected:
                    return obj.IsSelected;
                case ModelObjectFilter.ShowNameMatch:
                    // An unnamed object follows UnnamedFilter, which is ShowAll here.
                    if (string.IsNullOrEmpty(obj.Name))
                        return true;
                    var prefixes = NameFilterString(filterType).Split(';').Select(p => p.Trim()).Where(p => p.Length > 0).ToList();
                    return prefixes.Count == 0 || prefixes.Any(p => obj.Name.StartsWith(p, StringComparison.Ordinal));
                default:
                    return true;
            }
        }

        public IReadOnlyList<string> ServiceCaseNameFilter
        {
            get { return mServiceCases; }
            set
            {
                mServiceCases = value?.ToList() ?? new List<string>();
                mNeedsGeneration = true;
            }
        }

        public IReadOnlyList<string> ResultCaseNameFilter
        {
            get { return mResultCases; }
            set
            {
                mResultCases = value?.ToList() ?? new List<string>();
                mNeedsGeneration = true;
            }
        }

        /// <summary>
        /// Whether a case name passes a case list; an empty list passes every name.
        /// </summary>
        protected static bool Allows(IReadOnlyList<string> caseNames, string name) => caseNames.Count == 0 || caseNames.Contains(name);

        //------------------------------------------------------------------------------------------
        // Tables

        /// <summary>
        /// One instance of every table this report may hold; ReadStyle makes its tables from them.
        /// </summary>
        public abstract IReadOnlyList<IReportTable> AvailableTables { get; }

        public IReadOnlyList<IReportTable> IncludedTables => mTables;

        /// <summary>
        /// Adds a copy of table (a fresh table with table's settings), so shared instances stay
        /// untouched. The copy is returned.
        /// </summary>
        public ReportTable AddTable(IReportTable table)
        {
            ReportTable copy = table.CloneDefault();
            copy.ReadSettings(ReportTable.WriteSettings(table));
            mTables.Add(copy);
            return copy;
        }

        /// <summary>
        /// Takes an included table out; the other tables stay as they are.
        /// </summary>
        public void RemoveTable(IReportTable table) => mTables.Remove(table as ReportTable);

        /// <summary>
        /// Null when it is not one of the included tables.
        /// </summary>
        public IReportTable SelectedTable
        {
            get { return mTables.Contains(mSelectedTable) ? mSelectedTable : null; }
            set { mSelectedTable = value; }
        }

        public bool NeedsGeneration => mNeedsGeneration || mTables.Any(t => !t.IsGenerated);

        /// <summary>
        /// Generates every included table for the current filters.
        /// </summary>
        public void Generate()
        {
            foreach (var t in mTables)
                t.Generate(this);
            mNeedsGeneration = false;
        }

        public bool ContainsFilterableType(Type t) => mTables.Any(table => table.TableContains(t, true));

        public bool HasSideBySideTables => mTables.Any(t => t.WidthType != TableWidthType.Full);

        /// <summary>
        /// The tables' delimited texts, a blank line apart, generated first when needed.
        /// </summary>
        public string AsDelimitedText(char delim)
        {
            if (NeedsGeneration)
                Generate();
            return string.Join(Environment.NewLine, mTables.Select(t => t.AsDelimitedText(this, delim)));
        }

        //------------------------------------------------------------------------------------------
        // Styles

        /// <summary>
        /// The report's settings as an element of the given name.
        /// </summary>
        public XElement WriteStyle(XName name)
        {
            return new XElement(name,
                new XAttribute("Name", Name),
                mFilters.Select(f => new XElement("Filter", new XAttribute("Type", f.Key), new XAttribute("Show", f.Value))),
                mNameFilters.Select(f => new XElement("NameFilter", new XAttribute("Type", f.Key), f.Value)),
                mServiceCases.Select(n => new XElement("ServiceCase", n)),
                mResultCases.Select(n => new XElement("ResultCase", n)),
                mTables.Select(ReportTable.WriteSettings));
        }

        /// <summary>
        /// Replaces the settings by those WriteStyle wrote. A table type not among AvailableTables
        /// is skipped.
        /// </summary>
        public void ReadStyle(XElement style)
        {
            Name = style.Attribute("Name")?.Value ?? string.Empty;
            mFilters.Clear();
            foreach (var f in style.Elements("Filter"))
                mFilters[f.Attribute("Type").Value] = Enum.Parse<ModelObjectFilter>(f.Attribute("Show").Value);
            mNameFilters.Clear();
            foreach (var f in style.Elements("NameFilter"))
                mNameFilters[f.Attribute("Type").Value] = f.Value;
            ServiceCaseNameFilter = style.Elements("ServiceCase").Select(e => e.Value).ToList();
            ResultCaseNameFilter = style.Elements("ResultCase").Select(e => e.Value).ToList();
            mTables.Clear();
            foreach (var t in style.Elements("Table"))
            {
                var prototype = AvailableTables.FirstOrDefault(a => a.GetType().FullName == t.Attribute("Type")?.Value);
                if (prototype != null)
                {
                    ReportTable table = prototype.CloneDefault();
                    table.ReadSettings(t);
                    mTables.Add(table);
                }
            }
        }
    }
}
