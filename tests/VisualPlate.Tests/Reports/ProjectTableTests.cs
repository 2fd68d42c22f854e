/*
 * Checks the project tables: the settings text, the warnings table and when it is offered, the
 * service case and factored combination rows, and the table of contents. The warnings table is not
 * offered for the fixture project. It is therefore tested on a second project that has only a
 * boundary and no supports, and the expected text is built from the errors and warnings that
 * Project.IsModelFreeFromProblems returns for it.
 */
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Reporting.ModelTables;
using IXRARIX.VisualPlate.Data.Reporting.ProjectTables;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;

namespace VisualPlate.Tests.Reports
{
    /// <summary>
    /// The project tables: settings, problems, cases, combinations and contents.
    /// </summary>
    [Collection("Model")]
    public class ProjectTableTests : ReportFixture
    {
        [Fact]
        public void SettingsGiveTheCodesSeismicDataAndNotes()
        {
            Project.Criteria.ProjectNotes = "Slab on grade";
            // The settings table is a single cell, and the notes follow the seismic line under
            // their own heading.
            Assert.Equal("Building Code Load Combinations:\nNo seismic loading\nProject Notes:\nSlab on grade", Rows<ProjectSettingsTable>().Single().Single());
        }

        [Fact]
        public void WarningsListTheModelsProblemsAndAreOfferedOnlyThen()
        {
            var table = TableFactory.Instance.Tables.OfType<WarningsTable>().Single();
            // The fixture project's model gives no reason to offer the warnings table.
            Assert.False(table.IsAvailableForProject(Project));

            // A new model holding only a 20 x 10 boundary and no supports must produce errors.
            var unsupported = ControllerOf(NewModel()).Project;
            Assert.True(ControllerOf(unsupported.Model).AddRectangleBoundary(new IXRARIX.Core.Geometry.Point3D(10, 5), 20, 10));
            var (errors, warnings) = (new List<string>(), new List<string>());
            Project.IsModelFreeFromProblems(unsupported.Model, unsupported.LoadManager, unsupported.Criteria, errors, warnings);
            Assert.NotEmpty(errors);
            Assert.True(table.IsAvailableForProject(unsupported));
            // After a heading, errors come before warnings, each line with its own prefix, in a
            // system report of the unsupported project.
            Assert.Equal("Check Information:\n" + string.Join("\n", errors.Select(e => "Error: " + e).Concat(warnings.Select(w => "Warning: " + w))),
                Rows<WarningsTable>(new TextReport(unsupported, ReportStatus.SystemReport)).Single().Single());
        }

        [Fact]
        public void CasesAndCombinationsGiveTheirInput()
        {
            AddLoads();
            Assert.Equal(Project.ServiceCases.Select(sc => new[] { sc.Name, sc.LoadSource.ToString().SplitCamelCase(), sc.SelfWeightType == SelfWeightType.None ? "No" : "Yes",
                sc.LoadCount.ToString(), "Yes", "Yes" }), Rows<ServiceCaseTable>());
            var fc = Project.FactoredCombinations.Single();
            // The fixture's single combination shows as Custom and Strength, with its effective
            // equation.
            Assert.Equal(new[] { fc.Name, "Custom", fc.EffectiveEquation, "Strength" }, Rows<FactoredCombinationTable>().Single());
        }

        [Fact]
        public void TheContentsListTheOtherTables()
        {
            // The contents table lists the tables before and after it by their titles, so the
            // retitled vertex table shows as Corners and the area table as Boundaries.
            var report = NewReport();
            Add<AreaTable>(report);
            Add<TableOfContentsTable>(report);
            Add<VertexTable>(report).Title = "Corners";
            report.Generate();
            Assert.Equal("     Boundaries\n     Corners", report.IncludedTables[1].GeneratedCell(0, 0).Text);
        }
    }
}
