/*
 * Checks the result tables of the fixture's loaded model against the values of its analysis
 * results. The constructor adds the loads and runs an analysis at about 100 elements before each
 * test, giving a single result case, 1.2D+1.6L. Cells are compared with the case's own values
 * formatted by Show in the matching unit. Where only the rows a table makes matter, only the
 * leading cells or the row counts are compared. The page-limit test changes a static default and
 * restores it in its finally block.
 */
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Engineering.Plate;
using IXRARIX.Data.Load;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Pipeline.DoublePipeline;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Reporting.ResultTables;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Structure;
using Xunit;
using static IXRARIX.Core.Units.ETUnit;

namespace VisualPlate.Tests.Reports
{
    /// <summary>
    /// The result tables of the project's analysis: the rows they make and the results' own values.
    /// </summary>
    [Collection("Model")]
    public class ResultTableTests : ReportFixture
    {
        public ResultTableTests()
        {
            AddLoads();
            // Set before RunAnalysis so that the run uses this element count.
            Project.Criteria.ApproximateElementCount = 100;
            Project.RunAnalysis(new DoublePipelineProgress(), default);
        }

        /// <summary>
        /// Single fails unless the analysis produced exactly one result case.
        /// </summary>
        private ResultCase Case => Project.Results.Single();

        [Fact]
        public void ResultCasesAndTheirStaticsCheck()
        {
            // The cells are the case name, its tag, the strength combination type's name, Static,
            // and N.A.
            Assert.Equal(new[] { "1.2D+1.6L", Case.Tag.ToString(), LoadUtilities.CombinationTypeName(CombinationType.Strength), "Static", "N.A." }, Rows<ResultCaseTable>().Single());
            // The force applied: 1.2 times the dead circular load, 1.6 times the live loads of -0.5
            // on the 200 slab, the 10 long beam and the load point, and the factored weight. The
            // stand-in's reactions balance the loads, so the status, balance and error cells hold
            // nothing of the program's; the loads and reactions, distinct in each axis, do.
            var s = Case.StaticsCheck;
            var circle = Project.Loads.OfType<AreaLoad>().Single(l => l.Parent.Name == "Dead");
            // The live part works out as 1.6 × -0.5 × 211 = -168.8, added to the factored dead
            // circle resultant and the self weight in Z.
            double applied = 1.2 * circle.CalculateResultant() + 1.6 * -0.5 * (200 + 10 + 1) + Case.SelfWeight.Z;
            string[] row = Rows<StaticsCheckTable>().Single();
            // Cells 0, 2, 3, 5, 6, 8 and 9 are compared: the name, the applied and reaction force
            // in Z, then the applied and reaction moments about X and about Y; cells 1, 4 and 7
            // are left out.
            Assert.Equal(new[] { "1.2D+1.6L", Show(applied, FORCE_UNIT), Show(s.Reaction(GlobalDOF.DZ), FORCE_UNIT) }
                .Concat(new[] { GlobalDOF.RX, GlobalDOF.RY }.SelectMany(d => new[] { Show(s.Applied(d), MOMENT_UNIT), Show(s.Reaction(d), MOMENT_UNIT) })),
                new[] { 0, 2, 3, 5, 6, 8, 9 }.Select(i => row[i]));
        }

        [Fact]
        public void TheResultCaseListNarrowsTheResultCases()
        {
            var report = NewReport();
            // A case name not among the results empties the table; the real name brings back its
            // one row.
            report.ResultCaseNameFilter = new[] { "1.4D" };
            Assert.Empty(Rows<ResultCaseTable>(report));
            report.ResultCaseNameFilter = new[] { "1.2D+1.6L" };
            Assert.Single(Rows<ResultCaseTable>(report));
        }

        [Fact]
        public void PlateTablesGiveARowForEachCornerAndOneAtTheCentroid()
        {
            // The stand-in solver reports plate forces as zero: the rows are what the tables make.
            Plate plate = Case.PlateResults[0].ModelObject;
            // Keeps this plate's rows, trimmed to three cells and sorted by the third with ordinal
            // comparison, so expected and generated lists line up whatever order the table writes
            // them in.
            List<string[]> Of(IEnumerable<string[]> rows) => rows.Where(r => r[0] == plate.Name).Select(r => r.Take(3).ToArray()).OrderBy(r => r[2], System.StringComparer.Ordinal).ToList();
            // The result locations other than the centroid, each standing for a corner node.
            var corners = plate.ResultLocations().Where(l => l != PlanarLocation.Centroid).ToList();

            // Global forces label each corner by its node's printed position and the centroid by
            // its printed point; global stresses label corners by node name and the centroid as
            // Centroid.
            Assert.Equal(Of(corners.Select(l => plate.ReferencedNode(l.NodeIndex()).Print()).Append(plate.Centroid.Print()).Select(p => new[] { plate.Name, "1.2D+1.6L", p })), Of(Rows<PlateGlobalForcesTable>()));
            Assert.Equal(Of(corners.Select(l => plate.ReferencedNode(l.NodeIndex()).Name).Append("Centroid").Select(n => new[] { plate.Name, "1.2D+1.6L", n })), Of(Rows<PlateGlobalStressTable>()));
            // Local displacements give one row for the plate, not one per location.
            Assert.Single(Rows<PlateLocalDisplacementsTable>(), r => r[0] == plate.Name);
        }

        [Fact]
        public void RowsBeyondThePageLimitAreCutOffWithAFootnote()
        {
            // The page limit is a shared static default, so its value is kept here and put back in
            // finally.
            int pages = ReportTable.DefaultMaximumPageCount.IntValue;
            try
            {
                ReportTable.DefaultMaximumPageCount.IntValue = 1;
                var report = NewReport();
                var table = Add<PlateGlobalStressTable>(report);
                report.Generate();
                // With one page allowed the table stops short: the upper bound, 5 × plate count −
                // 1, is one less than five rows for each plate, and at least 10 rows remain.
                Assert.InRange(table.GeneratedRowCount, 10, 5 * Case.PlateResults.Count - 1);
                // The footnote tells the reader that the rows were cut.
                Assert.StartsWith("Only the first", table.Footnote);
            }
            finally
            {
                ReportTable.DefaultMaximumPageCount.IntValue = pages;
            }
        }

        [Fact]
        public void PointSupportResults()
        {
            var r = Case.PointSupportResults.Single();
            Assert.Equal(new[] { r.PointSupportName, "1.2D+1.6L", Show(r.ForceZ, FORCE_UNIT), Show(r.MomentX, MOMENT_UNIT), Show(r.MomentY, MOMENT_UNIT), Show(r.Displacement(GlobalDOF.DZ), LENGTH_SMALL_UNIT) },
                Rows<PointSupportResultTable>().Single());
        }

        [Fact]
        public void LineStiffenerTablesGiveARowAtEachResultOffset()
        {
            var r = Case.LineStiffenerResults.Single();
            var ratios = new[] { 0.0, 0.5, 1.0 };
            var report = NewReport();
            foreach (var t in new[] { Add<LineStiffenerForcesTable>(report), Add<LineStiffenerDisplacementsTable>(report), Add<LineStiffenerStressTable>(report) })
                t.MemberResultLocations = ratios.Length;
            report.Generate();
            // For the 10 long beam the offsets come out as 0, 5 and 10, each shown in the large
            // length unit.
            var heads = ratios.Select(x => new[] { r.StiffenerName, "1.2D+1.6L", Show(r.ModelObject.Length * x, LENGTH_LARGE_UNIT) });
            // The forces, displacements and stress tables all start their rows with the same name,
            // case and offset.
            Assert.All(report.IncludedTables, t => Assert.Equal(heads, Rows(t).Select(row => row.Take(3).ToArray())));
        }
    }
}
