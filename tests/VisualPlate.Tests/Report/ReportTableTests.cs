using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using IXRARIX.Core.Units;
using IXRARIX.Data;
using IXRARIX.Data.Report;
using Xunit;

namespace VisualPlate.Tests.Report
{
    /// <summary>
    /// The report framework on a table built the way the program's tables build theirs: columns
    /// declared once, rows filled by available-column index. The saved styles use the database
    /// folders, shared with the library tests.
    /// </summary>
    [Collection("Library statics")]
    public class ReportTableTests : IDisposable
    {
        private sealed class Beam : BaseData
        {
            public Beam(string name) : base(name)
            {
            }
        }

        private sealed class LoadReport : BaseTextReport
        {
            public readonly List<(string Name, object Owner, double Load, double Span)> Items = new List<(string, object, double, double)>();

            public LoadReport(ReportStatus status = ReportStatus.Unsaved) : base(status)
            {
            }

            public LoadReport(ReportStatus status, ITextReport copyFrom) : base(status, copyFrom)
            {
            }

            public override IReadOnlyList<IReportTable> AvailableTables => new IReportTable[] { new LoadTable() };
        }

        private sealed class LoadTable : ReportTable
        {
            public LoadTable() : base("Loads", TableGroup.Loads, true)
            {
                AddTableColumn("Name", true);
                AddTableColumn("Load", ETUnit.FORCE_UNIT, true, true);
                AddTableColumn("Span", ETUnit.LENGTH_LARGE_UNIT, false, false);
                AddTableColumn("Note", false);
                ResetTableDefaults();
            }

            public override string Description => "Loads";

            public override Type DataType => typeof(Beam);

            public override ReportTable CloneDefault() => new LoadTable();

            protected override bool FillRows(ITextReport report, bool testOnly)
            {
                bool rows = false;
                foreach (var item in ((LoadReport)report).Items)
                {
                    if (testOnly)
                        return true;
                    var row = AddRow(item.Owner);
                    int c = 0;
                    row.AddCell(c++, item.Name);
                    row.AddCell(c++, item.Load);
                    row.AddCell(c++, item.Span);
                    row.AddCell(c++, "first line\nsecond line");
                    rows = true;
                }
                return rows;
            }
        }

        private sealed class StyleManager : BaseReportStyleManager
        {
            public StyleManager() : base("Test Reports")
            {
            }

            protected override void SetData(bool user, XElement parent, FileInfo fileInfo)
            {
                foreach (XElement e in parent.Elements(ElementName))
                {
                    var style = new LoadReport(user ? ReportStatus.CustomerStyle : ReportStatus.IXRARIXStyle);
                    style.ReadStyle(e);
                    (user ? mCustomerReports : mIXRARIXReports).Add(style);
                }
            }

            public override string AddOrUpdateStyle(ITextReport style)
            {
                var copy = new LoadReport(ReportStatus.CustomerStyle, style);
                var existing = FindStyleByName(style.Name);
                if (existing == null)
                    mCustomerReports.Add(copy);
                else
                    return ModifyStyle(existing, copy);
                mIsDirty = true;
                return null;
            }
        }

        private readonly string mFolder = Directory.CreateTempSubdirectory("vp-report-").FullName;
        private readonly string mOldUserDirectory = BaseDatabase.UserDirectory;
        private readonly Beam mB1 = new Beam("B1");
        private readonly Beam mB2 = new Beam("B2");
        private readonly LoadReport mReport = new LoadReport();
        private readonly LoadTable mTable;

        public ReportTableTests()
        {
            BaseDatabase.UserDirectory = mFolder;
            mReport.Items.Add(("B1 start", mB1, 5.0, 24.0));
            mReport.Items.Add(("B1 end", mB1, -3.0, 24.0));
            mReport.Items.Add(("B2 start", mB2, 2.0, double.NaN));
            mReport.Items.Add(("B2 end", mB2, 1.0, 36.0));
            mTable = (LoadTable)mReport.AddTable(new LoadTable());
        }

        public void Dispose()
        {
            BaseDatabase.UserDirectory = mOldUserDirectory;
            Directory.Delete(mFolder, true);
        }

        private string[] Lines() => mReport.AsDelimitedText('\t').Split(Environment.NewLine);

        private List<string> Names() => mTable.GeneratedRows.Select(r => r.Cell(0).Text).ToList();

        [Fact]
        public void TheReportAsDelimitedText()
        {
            Assert.Equal(new[] { "Loads", "Name\tLoad", "\tK", "B1 end\t-3", "B1 start\t5", "B2 end\t1", "B2 start\t2", "" }, Lines());
        }

        [Fact]
        public void IncludedColumnsAndTheirOrderChangeTheOutput()
        {
            var columns = mTable.AvailableColumns;
            mTable.IncludedColumns = new[] { columns[2], columns[0], columns[3] };

            // Physical values print in display units (24 in = 2 ft), NaN as not applicable; a cell
            // of several lines is quoted among several columns.
            Assert.StartsWith(string.Join(Environment.NewLine, "Loads", "Span\tName\tNote", "ft\t\t", "2\tB1 end\t\"first line\nsecond line\""),
                mReport.AsDelimitedText('\t'));
            Assert.Equal("N.A.", mTable.GeneratedCell(3, 0).Text);

            mTable.IncludedColumns = new[] { columns[3] };
            Assert.Equal("first line", Lines()[2]);
        }

        [Fact]
        public void SortingByAColumn()
        {
            mReport.Generate();
            mTable.SortColumn = 1;
            Assert.Equal(new[] { "B1 end", "B2 end", "B2 start", "B1 start" }, Names());

            mTable.ToggleSortOrder();
            Assert.Equal(new[] { "B1 start", "B2 start", "B2 end", "B1 end" }, Names());

            // The sort follows its column when the columns are reordered.
            mTable.IncludedColumns = mTable.IncludedColumns.Reverse().ToList();
            Assert.Equal(0, mTable.SortColumn);
            Assert.Equal("Load", mTable.IncludedColumns[mTable.SortColumn].Header);
        }

        [Theory]
        [InlineData(ExtremeType.High, Included.MaxAndMin, Scope.TableWide, "B1 end,B1 start")]
        [InlineData(ExtremeType.High, Included.Max, Scope.ByObject, "B1 start,B2 start")]
        [InlineData(ExtremeType.High, Included.MaxAndMinIfSignChanges, Scope.ByObject, "B1 end,B1 start,B2 start")]
        [InlineData(ExtremeType.Low, Included.Extreme, Scope.TableWide, "B2 end")]
        [InlineData(ExtremeType.None, Included.Max, Scope.TableWide, "B1 end,B1 start,B2 end,B2 start")]
        public void ExtremesOnly(ExtremeType type, Included included, Scope scope, string names)
        {
            mReport.Generate();
            var builder = mTable.ExtremeFilter.ToBuilder();
            builder.Type = type;
            builder.Included = included;
            builder.Scope = scope;
            mTable.ExtremeFilter = builder.ToImmutable();
            Assert.Equal(names, string.Join(",", Names()));
        }

        [Fact]
        public void RowsBeyondThePageLimitAreCutOffWithAFootnote()
        {
            int pages = ReportTable.DefaultMaximumPageCount.IntValue;
            try
            {
                ReportTable.DefaultMaximumPageCount.IntValue = 1;
                for (int i = 0; i < 200; i++)
                    mReport.Items.Add(("X" + i, mB2, i, 0.0));
                mReport.Generate();
                Assert.InRange(mTable.GeneratedRowCount, 10, 199);
                Assert.StartsWith("Only the first", mTable.Footnote);
            }
            finally
            {
                ReportTable.DefaultMaximumPageCount.IntValue = pages;
            }
        }

        [Fact]
        public void AddTableCopiesTheTableWithItsSettings()
        {
            var shared = new LoadTable { Title = "Beam Loads", WidthType = TableWidthType.Half };
            var added = mReport.AddTable(shared);
            added.PageBreakBefore = true;
            Assert.NotSame(shared, added);
            Assert.Equal(("Beam Loads", TableWidthType.Half), (added.Title, added.WidthType));
            Assert.False(shared.PageBreakBefore);
        }

        [Fact]
        public void ObjectsAreFilteredBySelectionOrNamePrefix()
        {
            var all = new[] { mB1, mB2, new Beam("b1"), new Beam("") };
            mB2.PrivateProjectSelect(BaseData.SelectAction.Select);
            string Shown() => string.Join(",", all.Where(b => mReport.Show(b)).Select(b => b.Name));
            Assert.Equal("B1,B2,b1,", Shown());

            mReport.SetFilter<Beam>(ModelObjectFilter.ShowSelected);
            Assert.Equal("B2", Shown());

            // Prefixes are case sensitive; an unnamed object cannot match, so it stays shown.
            mReport.SetFilter<Beam>(ModelObjectFilter.ShowNameMatch);
            mReport.SetNameFilterString<Beam>("X; B1");
            Assert.Equal("B1,", Shown());
        }

        [Fact]
        public void ASavedStyleIsReadBack()
        {
            mTable.IncludedColumns = new[] { mTable.AvailableColumns[1], mTable.AvailableColumns[0] };
            mTable.SortOrder = ColumnSortOrder.Descending;
            mTable.ExtremeFilter = new ExtremeFilter(ExtremeType.High, Included.Max, Scope.ByObject);
            mReport.Name = "Beams";
            mReport.SetFilter<Beam>(ModelObjectFilter.ShowNameMatch);
            mReport.SetNameFilterString<Beam>("B1;B3");
            mReport.ServiceCaseNameFilter = new List<string> { "Dead" };
            var manager = new StyleManager();
            Assert.Null(manager.AddOrUpdateStyle(mReport));
            manager.SaveChanges();

            var again = new StyleManager();
            Assert.Empty(again.ReadDatabase());
            var read = again.FindStyleByName("beams");
            Assert.Equal(mReport.WriteStyle("Style").ToString(), read.WriteStyle("Style").ToString());
            Assert.Equal(("Beams", ModelObjectFilter.ShowNameMatch, "B1;B3"), (read.Name, read.Filter<Beam>(), read.NameFilterString<Beam>()));
            var table = read.IncludedTables.Single();
            Assert.Equal(new[] { "Load", "Name" }, table.IncludedColumns.Select(c => c.Header));
            Assert.Equal(mTable.ExtremeFilter, table.ExtremeFilter);
        }
    }
}
