/*
 * Drives the project's text report through the controller's ActiveReport calls and checks the rows
 * a table produces afterwards, usually by their first cells. Use<T> adds one of the factory's
 * tables and selects it, so later calls that act on the selected table reach the table added last.
 * Generated regenerates the whole report before reading a table's rows, so every filter or setting
 * changed since is in effect. The extremes test instead works on the program-wide VP.Controller
 * and resets it with NewProject in its finally block. The last test writes the project to memory
 * and reads it back to check that the report's settings survive.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Data.Report;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Controls;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Reporting.LoadTables;
using IXRARIX.VisualPlate.Data.Reporting.ModelTables;
using IXRARIX.VisualPlate.Data.Reporting.ProjectTables;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Management;
using Xunit;
using static IXRARIX.Core.Units.ETUnit;

namespace VisualPlate.Tests.Reports
{
    /// <summary>
    /// The project's report as the report controls edit it through the controller: its filters,
    /// case lists and the selected table's settings, its text, and its settings kept in the project
    /// file.
    /// </summary>
    [Collection("Model")]
    public class ReportSettingsTests : ReportFixture
    {
        /// <summary>
        /// Read from Project on each access rather than kept in a field.
        /// </summary>
        private TextReport Report => Project.Report;

        /// <summary>
        /// Adds the factory's table of type T to the project's report and selects it.
        /// </summary>
        private IReportTable Use<T>() where T : IReportTable
        {
            // Single fails the test unless the factory holds exactly one table of type T; the
            // added table is then taken as the last of the report's included tables.
            mController.ActiveReportAddTable(TableFactory.Instance.Tables.OfType<T>().Single());
            var table = Report.IncludedTables.Last();
            // Selecting it makes it the table that later rename, sort, width and column calls act
            // on.
            mController.ActiveReportSelectTable(table);
            return table;
        }

        /// <summary>
        /// Regenerates the entire report, not only this table, then reads this table's generated
        /// rows.
        /// </summary>
        private List<string[]> Generated(IReportTable table)
        {
            Report.Generate();
            return Rows(table);
        }

        /// <summary>
        /// First cell of each row, which holds the object or case name in the tables these tests
        /// read.
        /// </summary>
        private static IEnumerable<string> Names(List<string[]> rows) => rows.Select(r => r[0]);

        [Fact]
        public void TheFiltersShowAllSelectedOrNamedObjects()
        {
            var vertices = Use<VertexTable>();
            var stiffeners = Use<LineStiffenerTable>();
            var supports = Use<LineSupportTable>();
            // Selects the second vertex, which the ShowSelected filter below shows as V2.
            mController.ChangeSelection(Project.Vertices[1]);

            mController.ActiveReportChangeFilter<Vertex>(ModelObjectFilter.ShowSelected);
            Assert.Equal(new[] { "V2" }, Names(Generated(vertices)));
            mController.ActiveReportChangeFilter<Vertex>(ModelObjectFilter.ShowNameMatch);
            // The name list is split on semicolons, so with ShowNameMatch only V1 and V3 pass.
            mController.ActiveReportChangePrefix<Vertex>("V1; V3");
            Assert.Equal(new[] { "V1", "V3" }, Names(Generated(vertices)));
            mController.ActiveReportChangeFilter<Vertex>(ModelObjectFilter.ShowAll);
            // ShowAll gives every vertex, in the project's own order.
            Assert.Equal(Project.Vertices.Select(v => v.Name), Names(Generated(vertices)));

            // Line stiffeners and line supports are both members, each kind with its own filter.
            mController.ActiveReportChangeFilter<Beam>(ModelObjectFilter.ShowSelected);
            // With V2 as the only selection, the Beam filter leaves the stiffener table empty,
            // while the support table, under its own unchanged filter, keeps its one row.
            Assert.Empty(Generated(stiffeners));
            Assert.Single(Generated(supports));
            // Changing a filter is reported to the UI as a ReportSourceChanged change.
            Assert.Equal(ChangeType.ReportSourceChanged, LastChange.Type);
        }

        [Fact]
        public void TheServiceCaseListNarrowsTheCasesAndTheirLoads()
        {
            AddLoads();
            var cases = Use<ServiceCaseTable>();
            var areaLoads = Use<UniformAreaLoadTable>();
            // Naming only Dead keeps that case, and the uniform area load table comes out empty as
            // well, so none of its loads belongs to Dead.
            mController.ActiveReportServiceCaseFilter(new List<string> { "Dead" });
            Assert.Equal(new[] { "Dead" }, Names(Generated(cases)));
            Assert.Empty(Generated(areaLoads));
            // An empty list lifts the narrowing: both cases come back rather than none.
            mController.ActiveReportServiceCaseFilter(new List<string>());
            Assert.Equal(new[] { "Dead", "Live" }, Names(Generated(cases)));
        }

        [Fact]
        public void SortingAndColumnsChangeTheSelectedTable()
        {
            AddLoads();
            var cases = Use<ServiceCaseTable>();
            // Descending by load count puts Live first, since the counts generated below are 3 for
            // Live and 1 for Dead.
            mController.ActiveReportSortColumn("Load Count");
            mController.ActiveReportSortOrder(ColumnSortOrder.Descending);
            Assert.Equal(new[] { "Live", "Dead" }, Names(Generated(cases)));

            var columns = cases.AvailableColumns;
            // The included columns follow the order given: column 3 (the counts 3 and 1), then
            // column 0 (the name), then column 4, empty for both cases, with the descending sort
            // still in effect.
            mController.ActiveReportColumnsChanged(new List<ITableColumn> { columns[3], columns[0], columns[4] });
            Assert.Equal(new[] { new[] { "3", "Live", "" }, new[] { "1", "Dead", "" } }, Generated(cases));
        }

        /// <summary>
        /// The Selected Table tab on the program's controller: its grid shows the extremes as rows
        /// of their own, and the tab applies them after an edit (SelectedTableInspector.Modified).
        /// </summary>
        [Fact]
        public void TheExtremesSetInTheGridChangeTheSelectedTable()
        {
            // The program-wide controller is started with a UI that answers no to saving, and the
            // finally block resets it with NewProject for the tests that follow.
            Controller controller = VP.Controller;
            Loads.ControllerLoadTests.Start(controller, new Shell.ShellTests.RecordingUI { SaveAnswer = false });
            try
            {
                controller.ChangeSelection(controller.Project.LoadPoints[0]);
                // A load of -0.5 in the second service case on the selected load point gives that
                // case a load to rank by.
                Assert.True(controller.AddLoadsOnSelection(controller.Project.ServiceCases[1], -0.5));
                controller.ActiveReportAddTable(TableFactory.Instance.Tables.OfType<ServiceCaseTable>().Single());
                var table = controller.Project.Report.IncludedTables.Last();
                controller.ActiveReportSelectTable(table);
                var ui = new UISelectedTable(table);
                // The lambda pushes the extremes edited in ui to the controller; it is what
                // OnObjectsModified below is expected to run.
                var inspector = new NotifyInspector(ui, () => controller.ActiveReportShowExtremes(ui.Extremes.ToImmutable()));
                var rows = inspector.Items();
                // Both grid rows are set before the modification is signalled once.
                rows.Single(r => r.DisplayName == "Show Extremes").SetValue("High");
                rows.Single(r => r.DisplayName == "Extremes Included").SetValue("Max");
                inspector.OnObjectsModified();

                controller.Project.Report.Generate();
                // After the extremes are applied, the regenerated table keeps a single row, Live.
                Assert.Equal(new[] { "Live" }, Names(Rows(table)));
            }
            finally
            {
                controller.NewProject();
            }
        }

        [Fact]
        public void TablesComeAndGoAndANewReportReplacesTheProjects()
        {
            var vertices = Use<VertexTable>();
            var slab = Use<AreaTable>();
            mController.ActiveReportRenameSelectedTable("Slab");
            // Removes the vertex table, which is not the selected one.
            mController.ActiveReportRemoveTable(vertices);
            // The table taken out goes alone: the others stay as they were, the selected one too.
            Assert.Same(slab, Report.IncludedTables.Single());
            Assert.Same(slab, Report.SelectedTable);
            Assert.Equal("Slab", slab.Title);
            // Renaming and removing tables mark the project modified.
            Assert.True(mController.IsModified);

            // The new system report replaces the active one; the change sent is ReportCreated and
            // the new report starts with no tables.
            mController.CreateReport(new TextReport(Project, ReportStatus.SystemReport));
            Assert.Equal((ChangeType.ReportCreated, 0), (LastChange.Type, mController.ActiveTextReport.IncludedTables.Count));
        }

        [Fact]
        public void TheReportAsDelimitedText()
        {
            Use<VertexTable>();
            mController.ActiveReportRenameSelectedTable("Corners");
            // The model summary's single column keeps the lines of its one cell, unquoted.
            mController.ActiveReportAddTable(TableFactory.Instance.Tables.Single(t => t.Title == "Model Summary"));
            // Name of the large length unit, shown under the X and Y headers.
            string unit = IXRARIX.Core.Units.Unit.unitName(LENGTH_LARGE_UNIT);
            // Carriage returns are dropped so that splitting on \n gives one entry per line for
            // either line ending.
            string[] lines = Report.AsDelimitedText(',').Replace("\r", "").Split('\n');
            // Expected lines: the title, the headers, a units row with an empty cell under Name,
            // one row per vertex, a blank line between the tables, then the summary's title and
            // its first line; 3 + vertex count + 3 gives the count taken.
            Assert.Equal(new[] { "Corners", "Name,X,Y", "," + unit + "," + unit }
                .Concat(Project.Vertices.Select(v => v.Name + "," + Show(v.X, LENGTH_LARGE_UNIT) + "," + Show(v.Y, LENGTH_LARGE_UNIT))).Concat(new[] { "", "Model Summary", "Model Summary:" }),
                lines.Take(6 + Project.Vertices.Count));
        }

        [Fact]
        public void TheReportSettingsAreReadBackWithTheProject()
        {
            var table = Use<LineStiffenerTable>();
            mController.ActiveReportRenameSelectedTable("Beams");
            mController.ActiveReportWidthType(TableWidthType.Half);
            mController.ActiveReportSortOrder(ColumnSortOrder.Descending);
            // Column 6 before column 0; their headers read back as Length and Name, in that order.
            mController.ActiveReportColumnsChanged(new List<ITableColumn> { table.AvailableColumns[6], table.AvailableColumns[0] });
            mController.ActiveReportChangeFilter<Beam>(ModelObjectFilter.ShowNameMatch);
            mController.ActiveReportChangePrefix<Beam>("Vis");
            mController.ActiveReportServiceCaseFilter(new List<string> { "Live" });
            mController.ActiveReportResultCaseFilter(new List<string> { "1.2D+1.6L" });

            // Project.Write and Project.Read are run against a memory stream instead of a file.
            var stream = new MemoryStream();
            Project.Write(new BinaryWriter(stream));
            // Rewound so the reader starts from the first byte written.
            stream.Position = 0;
            var report = IXRARIX.VisualPlate.Data.Project.Read(new BinaryReader(stream)).Report;

            // The whole serialized style must match as text before single settings are checked one
            // by one.
            Assert.Equal(Report.WriteStyle("Report").ToString(), report.WriteStyle("Report").ToString());
            var read = report.IncludedTables.Single();
            Assert.Equal(("Beams", TableWidthType.Half, ColumnSortOrder.Descending), (read.Title, read.WidthType, read.SortOrder));
            Assert.Equal(new[] { "Length", "Name" }, read.IncludedColumns.Select(c => c.Header));
            Assert.Equal((ModelObjectFilter.ShowNameMatch, "Vis"), (report.Filter<Beam>(), report.NameFilterString<Beam>()));
            Assert.Equal(new[] { "Live" }, report.ServiceCaseNameFilter);
            Assert.Equal(new[] { "1.2D+1.6L" }, report.ResultCaseNameFilter);
        }
    }
}
