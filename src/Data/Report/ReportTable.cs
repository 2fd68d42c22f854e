using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using IXRARIX.Core.Units;
using IXRARIX.Data.Preferences;

namespace IXRARIX.Data.Report
{
    /// <summary>
    /// Base of every report table. A table declares its available columns once (AddTableColumn)
    /// and fills each row by available-column index; the included columns, in their order, are
    /// what is shown. Generate fills the rows afresh; the shown rows then follow from them through
    /// the extremes filter, the sort and the page limit, and follow again whenever one of those
    /// settings changes, without generating anew.
    /// </summary>
    public abstract class ReportTable : IReportTable
    {
        public static readonly IntPreference DefaultMemberOffsetsCount = new IntPreference("Member Result Offsets", 5, 2, 201);
        public static readonly IntPreference DefaultMaximumPageCount = new IntPreference("Maximum Pages per Table", 100, 1, 10000);

        private readonly List<ITableColumn> mAvailable = new List<ITableColumn>();
        private List<ITableColumn> mIncluded = new List<ITableColumn>();
        private readonly List<TableRow> mAllRows = new List<TableRow>();
        private List<TableRow> mRows = new List<TableRow>();
        private bool mGenerated;
        private int mArrangedCount;
        private int mSortColumn;
        private ColumnSortOrder mSortOrder;
        private ExtremeFilter mExtremeFilter = ExtremeFilter.None;
        protected TableWidthType mWidthType;

        protected ReportTable(string title, TableGroup group, bool isPrimary)
        {
            DefaultTitle = title;
            Title = title;
            Group = group;
            IsPrimary = isPrimary;
            ShowColumnHeaders = true;
        }

        //------------------------------------------------------------------------------------------
        // Description

        public string Title { get; set; }

        public string DefaultTitle { get; }

        /// <summary>
        /// Tells when the page limit cut rows off.
        /// </summary>
        public virtual string Footnote => mRows.Count < mArrangedCount
            ? string.Format(CultureInfo.CurrentCulture, "Only the first {0} of {1} rows are shown (limit of {2} pages per table).",
                mRows.Count, mArrangedCount, DefaultMaximumPageCount.IntValue)
            : null;

        public abstract ReportTable CloneDefault();

        public abstract string Description { get; }

        public abstract Type DataType { get; }

        public bool TableContains(Type T, bool allowIsDerivedFrom) => DataType == T || allowIsDerivedFrom && T.IsAssignableFrom(DataType);

        public TableGroup Group { get; }

        public bool IsPrimary { get; }

        public virtual bool IsAvailableForProductLevel => true;

        public bool EchoInput { get; set; }

        public virtual Conciseness ConcisenessLevel => Conciseness.Typical;

        public PlaneFilter PlatePlaneFilter { get; set; }

        public virtual bool NeedsPlaneFilter => false;

        public bool PageBreakBefore { get; set; }

        public virtual bool DataAlignTop => mRows.Any(r => IncludedIndices.Any(c => r.Cell(c)?.LineCount > 1));

        public bool ShowColumnHeaders { get; set; }

        public virtual bool WhiteColumnHeaders => false;

        public TableWidthType WidthType
        {
            get { return mWidthType; }
            set { mWidthType = value; }
        }

        public int MemberResultLocations { get; set; }

        public virtual bool IsSubTable => ParentTable != null;

        public virtual bool IsCompressedHorizontally => false;

        public virtual int GroupingID => 0;

        public bool HasSubTables => SubTables.Any();

        public virtual IReportTable ParentTable => null;

        public virtual IEnumerable<IReportTable> SubTables => Enumerable.Empty<IReportTable>();

        //------------------------------------------------------------------------------------------
        // Columns

        protected void AddTableColumn(string header) => AddTableColumn(header, true);

        protected void AddTableColumn(string header, bool isDefault, bool allowsExtremes = false)
        {
            mAvailable.Add(new TableColumn(header, (string)null, isDefault, allowsExtremes));
        }

        protected void AddTableColumn(string header, ETUnit unit, bool isDefault, bool allowsExtremes = false)
        {
            mAvailable.Add(new TableColumn(header, unit, isDefault, allowsExtremes));
        }

        /// <summary>
        /// The default columns, sorted ascending on the first, no extremes filter, the default
        /// member result offsets and full width.
        /// </summary>
        protected void ResetTableDefaults()
        {
            mIncluded = mAvailable.Where(c => c.IsDefaultColumn).ToList();
            mSortColumn = 0;
            mSortOrder = ColumnSortOrder.Ascending;
            mExtremeFilter = ExtremeFilter.None;
            MemberResultLocations = DefaultMemberOffsetsCount.IntValue;
            mWidthType = TableWidthType.Full;
            Arrange();
        }

        public IReadOnlyList<ITableColumn> AvailableColumns => mAvailable;

        public bool IsColumnIncluded(ITableColumn column) => mIncluded.Contains(column);

        public bool IsColumnIncluded(int availbleIndex) => mIncluded.Contains(mAvailable[availbleIndex]);

        /// <summary>
        /// Set in the order to show; columns that are not available are left out. The sort stays
        /// on its column while that is included, else it goes to the first.
        /// </summary>
        public IReadOnlyList<ITableColumn> IncludedColumns
        {
            get { return mIncluded; }
            set
            {
                ITableColumn sorted = mIncluded.ElementAtOrDefault(mSortColumn);
                mIncluded = value.Where(mAvailable.Contains).Distinct().ToList();
                SortColumn = mIncluded.IndexOf(sorted);
            }
        }

        private IEnumerable<int> IncludedIndices => mIncluded.Select(c => mAvailable.IndexOf(c));

        //------------------------------------------------------------------------------------------
        // Sorting and extremes

        /// <summary>
        /// Index among the included columns of the column rows are sorted on; ties are sorted
        /// ascending on the other included columns from left to right.
        /// </summary>
        public int SortColumn
        {
            get { return mSortColumn; }
            set
            {
                mSortColumn = Math.Clamp(value, 0, Math.Max(0, mIncluded.Count - 1));
                Arrange();
            }
        }

        public ColumnSortOrder SortOrder
        {
            get { return mSortOrder; }
            set
            {
                mSortOrder = value;
                Arrange();
            }
        }

        public void ToggleSortOrder()
        {
            SortOrder = mSortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
        }

        public bool CouldShowExtremesOnly => mIncluded.Any(c => c.AllowsExtremes);

        public ExtremeFilter ExtremeFilter
        {
            get { return mExtremeFilter; }
            set
            {
                mExtremeFilter = value;
                Arrange();
            }
        }

        //------------------------------------------------------------------------------------------
        // Rows

        /// <summary>
        /// Adds rows (and with testOnly only tells whether there would be any). The table's own part
        /// of Generate.
        /// </summary>
        protected abstract bool FillRows(ITextReport report, bool testOnly);

        protected TableRow AddRow() => AddRow(null);

        protected TableRow AddRow(object dataObject)
        {
            var row = new TableRow(mAvailable, dataObject);
            mAllRows.Add(row);
            return row;
        }

        public void ClearRows()
        {
            mAllRows.Clear();
            mRows.Clear();
            mGenerated = false;
        }

        public bool Generate(ITextReport report)
        {
            ClearRows();
            bool generated = FillRows(report, false);
            mGenerated = true;
            Arrange();
            return generated;
        }

        internal bool IsGenerated => mGenerated;

        public virtual bool WouldGenerateRows(ITextReport report) => FillRows(report, true);

        public bool HaveGeneratedRows => mRows.Count > 0;

        public int GeneratedRowCount => mRows.Count;

        public IReadOnlyList<TableRow> GeneratedRows => mRows;

        /// <summary>
        /// col is the index among the included columns.
        /// </summary>
        public TableCell GeneratedCell(int row, int col) => mRows[row].Cell(mAvailable.IndexOf(mIncluded[col]));

        public bool RowsContain(IBaseData obj) => mRows.Any(r => Equals(r.DataObject, obj));

        /// <summary>
        /// The shown rows: the generated ones through the extremes filter and the sort, cut off at
        /// the page limit.
        /// </summary>
        private void Arrange()
        {
            var rows = mExtremeFilter.Apply(mAllRows, IncludedIndices.Where(c => mAvailable[c].AllowsExtremes).ToList());
            var keys = IncludedIndices.ToList();
            if (mSortColumn > 0 && mSortColumn < keys.Count)
            {
                keys.Insert(0, keys[mSortColumn]);
                keys.RemoveAt(mSortColumn + 1);
            }
            var arranged = rows.Order(Comparer<TableRow>.Create((a, b) =>
            {
                for (int k = 0; k < keys.Count; k++)
                {
                    int order = Compare(a.Cell(keys[k]), b.Cell(keys[k]));
                    if (order != 0)
                        return k == 0 && mSortOrder == ColumnSortOrder.Descending ? -order : order;
                }
                return 0;
            })).ToList();
            mArrangedCount = arranged.Count;

            int lines = DefaultMaximumPageCount.IntValue * BaseTextReport.LinesPerPage();
            mRows = arranged.TakeWhile(r => (lines -= keys.Select(c => r.Cell(c)?.LineCount ?? 1).DefaultIfEmpty(1).Max()) >= 0).ToList();
        }

        /// <summary>
        /// Numbers before texts (and missing cells), numbers by value, texts in culture order.
        /// </summary>
        private static int Compare(TableCell a, TableCell b)
        {
            double x = a?.Number ?? double.NaN;
            double y = b?.Number ?? double.NaN;
            if (double.IsNaN(x) != double.IsNaN(y))
                return double.IsNaN(x) ? 1 : -1;
            if (!double.IsNaN(x))
                return x.CompareTo(y);
            return string.Compare(a?.Text, b?.Text, StringComparison.CurrentCulture);
        }

        //------------------------------------------------------------------------------------------
        // Output

        /// <summary>
        /// The included columns and shown rows. For the report viewer every column holds the
        /// printed texts; otherwise physical columns hold numbers in display units. A
        /// maximumRowCount of 0 or less takes every row.
        /// </summary>
        public DataTable AsDataTable(bool forReportViewer, int maximumRowCount)
        {
            var table = new DataTable(Title);
            var columns = mIncluded.Select(c => new OutputColumn { Column = c, Index = mAvailable.IndexOf(c), IsNumber = !forReportViewer && c.ColumnType == ColumnType.Physical }).ToList();
            foreach (var c in columns)
            {
                table.Columns.Add(c.Column.Header, c.IsNumber ? typeof(double) : typeof(string)).Caption =
                    string.IsNullOrEmpty(c.Column.SubHeader) ? c.Column.Header : c.Column.Header + " (" + c.Column.SubHeader + ")";
            }
            foreach (var row in maximumRowCount > 0 ? mRows.Take(maximumRowCount) : mRows)
            {
                table.Rows.Add(columns.Select(c =>
                {
                    TableCell cell = row.Cell(c.Index);
                    if (!c.IsNumber)
                        return cell?.Text ?? string.Empty;
                    double value = cell?.Number ?? double.NaN;
                    return double.IsNaN(value) ? DBNull.Value : (object)(value * Unit.unitFactor(c.Column.UnitType));
                }).ToArray());
            }
            return table;
        }

        /// <summary>
        /// An included column of AsDataTable: its index among the available columns, and whether
        /// it holds numbers.
        /// </summary>
        private class OutputColumn
        {
            public ITableColumn Column;
            public int Index;
            public bool IsNumber;
        }

        /// <summary>
        /// The title, the headers (and a line of units when any column has one), the shown rows and
        /// the footnote, a line each. A cell holding the delimiter or a quote is quoted, as is a
        /// cell of several lines in a table of several columns; a single column keeps its lines.
        /// Generates the table first if it has not been.
        /// </summary>
        public string AsDelimitedText(ITextReport report, char delim)
        {
            if (!mGenerated)
                Generate(report);

            var text = new StringBuilder();
            text.AppendLine(Title);
            if (ShowColumnHeaders)
            {
                text.AppendLine(Line(mIncluded.Select(c => c.Header), delim));
                if (mIncluded.Any(c => !string.IsNullOrEmpty(c.SubHeader)))
                    text.AppendLine(Line(mIncluded.Select(c => c.SubHeader), delim));
            }
            foreach (var row in mRows)
                text.AppendLine(Line(IncludedIndices.Select(c => row.Cell(c)?.Text), delim));
            if (Footnote != null)
                text.AppendLine(Footnote);
            return text.ToString();
        }

        private string Line(IEnumerable<string> cells, char delim) => string.Join(delim.ToString(), cells.Select(s => Quote(s ?? string.Empty, delim, mIncluded.Count > 1)));

        private static string Quote(string s, char delim, bool quoteLines)
        {
            if (s.IndexOf(delim) < 0 && !s.Contains('"') && !(quoteLines && s.Contains('\n')))
                return s;
            return "\"" + s.Replace("\"", "\"\"") + "\"";
        }

        //------------------------------------------------------------------------------------------
        // Settings, kept in report styles and carried to copies

        internal static XElement WriteSettings(IReportTable table)
        {
            var filter = table.ExtremeFilter;
            return new XElement("Table",
                new XAttribute("Type", table.GetType().FullName),
                new XAttribute("Title", table.Title),
                new XAttribute("Width", table.WidthType),
                new XAttribute("PageBreak", table.PageBreakBefore),
                new XAttribute("Sort", table.SortColumn),
                new XAttribute("Order", table.SortOrder),
                new XAttribute("Extremes", filter.Type),
                new XAttribute("Included", filter.Included),
                new XAttribute("Scope", filter.Scope),
                new XAttribute("Locations", table.MemberResultLocations),
                new XAttribute("EchoInput", table.EchoInput),
                new XAttribute("Plane", table.PlatePlaneFilter),
                table.IncludedColumns.Select(c => new XElement("Column", c.Header)));
        }

        /// <summary>
        /// Takes the settings written by WriteSettings. Missing values keep theirs; columns are
        /// matched by header, and if none matches the included columns stay.
        /// </summary>
        internal void ReadSettings(XElement e)
        {
            Title = e.Attribute("Title")?.Value ?? Title;
            mWidthType = Read(e, "Width", mWidthType);
            PageBreakBefore = Read(e, "PageBreak", PageBreakBefore);
            MemberResultLocations = Read(e, "Locations", MemberResultLocations);
            EchoInput = Read(e, "EchoInput", EchoInput);
            PlatePlaneFilter = Read(e, "Plane", PlatePlaneFilter);
            mExtremeFilter = new ExtremeFilter(Read(e, "Extremes", mExtremeFilter.Type), Read(e, "Included", mExtremeFilter.Included), Read(e, "Scope", mExtremeFilter.Scope));
            mSortOrder = Read(e, "Order", mSortOrder);
            var columns = e.Elements("Column").Select(c => mAvailable.FirstOrDefault(a => a.Header == c.Value)).Where(c => c != null).ToList();
            if (columns.Count > 0)
                mIncluded = columns.Distinct().ToList();
            SortColumn = Read(e, "Sort", mSortColumn);
        }

        private static T Read<T>(XElement e, string name, T value) where T : struct => e.Attribute(name) is XAttribute a
            ? (T)(typeof(T).IsEnum ? Enum.Parse(typeof(T), a.Value) : Convert.ChangeType(a.Value, typeof(T), CultureInfo.InvariantCulture))
            : value;
    }
}
