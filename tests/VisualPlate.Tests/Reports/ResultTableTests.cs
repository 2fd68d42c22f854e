using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Engineering.Plate;
using IXRARIX.Core.Engineering.Results;
using IXRARIX.Data.Load;
using IXRARIX.VisualPlate.Data.Pipeline.DoublePipeline;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Reporting.ResultTables;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Data.Structure;
using Xunit;
using static IXRARIX.Core.Units.ETUnit;

namespace VisualPlate.Tests.Reports
{
    /// <summary>
    /// The result tables of the project's analysis give the results' own values.
    /// </summary>
    [Collection("Model")]
    public class ResultTableTests : ReportFixture
    {
        public ResultTableTests()
        {
            AddLoads();
            Project.Criteria.ApproximateElementCount = 100;
            Project.RunAnalysis(new DoublePipelineProgress(), default);
        }

        private ResultCase Case => Project.Results.Single();

        [Fact]
        public void ResultCasesAndTheirStaticsCheck()
        {
            Assert.Equal(new[] { "1.2D+1.6L", Case.Tag.ToString(), LoadUtilities.CombinationTypeName(CombinationType.Strength), "Static", "N.A." }, Rows<ResultCaseTable>().Single());
            var s = Case.StaticsCheck;
            Assert.Equal(new[] { "1.2D+1.6L", "OK", Show(s.Applied(GlobalDOF.DZ), FORCE_UNIT), Show(s.Reaction(GlobalDOF.DZ), FORCE_UNIT), Show(s.PercentError(GlobalDOF.DZ), UNITLESS_UNIT) }
                .Concat(new[] { GlobalDOF.RX, GlobalDOF.RY }.SelectMany(d => new[] { s.Applied(d), s.Reaction(d), s.Balance(d) }.Select(v => Show(v, MOMENT_UNIT)))),
                Rows<StaticsCheckTable>().Single());
        }

        [Fact]
        public void TheResultCaseListNarrowsTheResultCases()
        {
            var report = NewReport();
            report.ResultCaseNameFilter = new[] { "1.4D" };
            Assert.Empty(Rows<ResultCaseTable>(report));
            report.ResultCaseNameFilter = new[] { "1.2D+1.6L" };
            Assert.Single(Rows<ResultCaseTable>(report));
        }

        [Fact]
        public void PlateForcesStressesAndDisplacements()
        {
            // The plate of the largest moment; the tables sort its rows on their texts.
            var result = Case.PlateResults.MaxBy(p => System.Math.Abs(p[PlanarLocation.Node1][PlateGlobalForce.MomentX]));
            Plate plate = result.ModelObject;
            List<string[]> Of(IEnumerable<string[]> rows) => rows.Where(r => r[0] == plate.Name).OrderBy(r => r[2], System.StringComparer.CurrentCulture).ToList();
            var corners = plate.ResultLocations().Where(l => l != PlanarLocation.Centroid).ToList();

            Assert.Equal(Of(corners.Select(l => new[] { plate.Name, "1.2D+1.6L", plate.ReferencedNode(l.NodeIndex()).Print() }
                .Concat(new[] { PlateGlobalForce.MomentX, PlateGlobalForce.MomentY }.Select(f => Show(result[l][f], LINEAR_MOMENT_UNIT)))
                .Concat(new[] { PlateGlobalForce.ShearX, PlateGlobalForce.ShearY }.Select(f => Show(result[l][f], LINEAR_FORCE_UNIT))).ToArray())), Of(Rows<PlateGlobalForcesTable>()));

            Assert.Equal(Of(plate.ResultLocations().Select(l => new[] { plate.Name, "1.2D+1.6L", l == PlanarLocation.Centroid ? "Centroid" : plate.ReferencedNode(l.NodeIndex()).Name,
                Show(result[l][PlateGlobalStress.SigmaX, PlatePlane.BottomPlane], STRESS_UNIT), Show(result[l][PlateGlobalStress.SigmaY, PlatePlane.BottomPlane], STRESS_UNIT),
                Show(result[l][PlatePrincipalStress.VonMises, PlatePlane.BottomPlane], STRESS_UNIT), Show(plate.HasBearingPressure ? result.BearingPressure(l) : 0.0, PRESSURE_UNIT) })),
                Of(Rows<PlateGlobalStressTable>()));

            var range = result.GetRange(PlateDisplacement.LocalZ);
            Assert.Equal(new[] { plate.Name, "1.2D+1.6L", Show(range.Min, LENGTH_SMALL_UNIT), Show(range.Max, LENGTH_SMALL_UNIT) }, Of(Rows<PlateLocalDisplacementsTable>()).Single());
        }

        [Fact]
        public void PointSupportResults()
        {
            var r = Case.PointSupportResults.Single();
            Assert.Equal(new[] { r.PointSupportName, "1.2D+1.6L", Show(r.ForceZ, FORCE_UNIT), Show(r.MomentX, MOMENT_UNIT), Show(r.MomentY, MOMENT_UNIT), Show(r.Displacement(GlobalDOF.DZ), LENGTH_SMALL_UNIT) },
                Rows<PointSupportResultTable>().Single());
        }

        [Fact]
        public void LineStiffenerResultsAtTheResultOffsets()
        {
            var r = Case.LineStiffenerResults.Single();
            var ratios = new[] { 0.0, 0.5, 1.0 };
            var report = NewReport();
            foreach (var t in new[] { Add<LineStiffenerForcesTable>(report), Add<LineStiffenerDisplacementsTable>(report), Add<LineStiffenerStressTable>(report) })
                t.MemberResultLocations = ratios.Length;
            report.Generate();
            string[] Head(double ratio) => new[] { r.StiffenerName, "1.2D+1.6L", Show(r.ModelObject.Length * ratio, LENGTH_LARGE_UNIT) };

            Assert.Equal(ratios.Select(x => Head(x).Concat(new[] { Show(r.ValueAtRatio(MemberForce.Fx, x), FORCE_UNIT), Show(r.GlobalShear(x), FORCE_UNIT), Show(r.GlobalMoment(x), MOMENT_UNIT) })),
                Rows(report.IncludedTables[0]));
            Assert.Equal(ratios.Select(x => Head(x).Append(Show(r.ValueAtRatio(MemberDisplacement.GlobalDZ, x), LENGTH_SMALL_UNIT))), Rows(report.IncludedTables[1]));
            Assert.Equal(ratios.Select(x => Head(x).Concat(new[] { MemberStress.Fbmy, MemberStress.Fbpy }.Select(s => Show(r.ValueAtRatio(s, x), STRESS_UNIT)))), Rows(report.IncludedTables[2]));
        }
    }
}
