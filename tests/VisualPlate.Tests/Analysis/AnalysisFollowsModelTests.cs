/*
 * Tests that drive the shared VP.Controller the way the main window does, checking that an edit to
 * an analysed model clears the results and meshes, that a refused edit keeps them, that the mesh
 * follows the element count in the criteria, and that every shipped example analyses. xUnit makes
 * a new instance for each test, so the constructor reattaches the recording UI and calls the
 * fixture's FixedSupports before every test. AnalysedSlab then builds and analyses a small project
 * through the controller. Each test edits that project and reads back both the project state and
 * the changes the controller reported to the UI. The class sits in the "Model" collection, so
 * xUnit never runs it alongside other tests in that collection while they share the one
 * controller.
 */
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Data;
using IXRARIX.Data.Load;
using IXRARIX.Data.UI;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Reporting.ModelTables;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Management;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;

namespace VisualPlate.Tests.Analysis
{
    /// <summary>
    /// The analysis follows the model as the main window edits it through the controller: an
    /// edit drops the results and meshes of the model before it, the mesh size follows the
    /// criteria, and the shipped examples analyse.
    /// </summary>
    [Collection("Model")]
    public class AnalysisFollowsModelTests
    {
        /// <summary>
        /// The UI the controller reports each change to; the tests read its Changes list to see
        /// which edits flagged DeleteAnalysisResults and which objects they removed.
        /// </summary>
        private readonly Shell.ShellTests.RecordingUI mUI = new Shell.ShellTests.RecordingUI { SaveAnswer = false };
        /// <summary>
        /// The one controller from VP, shared by every test, so each test starts from NewProject
        /// rather than from whatever an earlier test left.
        /// </summary>
        private readonly Controller mController = VP.Controller;

        public AnalysisFollowsModelTests()
        {
            // The UI must be set before any edit so that every change of the test is recorded in
            // mUI.
            mController.SetUI(mUI);
            FixedSupports();
        }

        /// <summary>
        /// A new 20 x 10 slab on a wall along x = 0 and a column at (20, 5), with a dead load on
        /// it in a combination, analysed.
        /// </summary>
        private Project AnalysedSlab()
        {
            // A fresh project each time; the project is read only after this call, because the
            // call replaces it.
            mController.NewProject();
            var project = mController.Project;
            // A 20 x 10 rectangle centred at (10, 5) spans (0, 0) to (20, 10), so the wall lies on
            // its left edge and the column sits at the middle of its right edge.
            Assert.True(mController.AddRectangleBoundary(new Point3D(10, 5), 20, 10));
            Assert.True(mController.AddLineSupport(P(0, 0), P(0, 10)));
            Assert.True(mController.AddPointSupport(P(20, 5)));
            Assert.True(mController.AddServiceCase("Dead", LoadSource.Dead_Loads));
            var dead = project.ServiceCases.Single();
            // The load is added on the selection, so the slab's area has to be selected first.
            mController.ChangeSelection(project.Areas[0]);
            Assert.True(mController.AddLoadsOnSelection(dead, -0.1));
            Assert.True(mController.AddFactoredCombination(new FactoredCombination("1.4D", CombinationType.Strength, new[] { new KeyValuePair<ServiceCase, double>(dead, 1.4) })));
            // RunAnalysis is asynchronous; Wait blocks until it is done, and the one strength
            // combination gives exactly one result.
            mController.RunAnalysis().Wait();
            Assert.Single(project.Results);
            return project;
        }

        [Fact]
        public void AnEditAfterTheAnalysisLeavesNoResultsOrMeshesBehind()
        {
            var project = AnalysedSlab();
            // A second combination, analysed again, so there are two result cases and Results[1]
            // (1.2D) can be the one shown.
            Assert.True(mController.AddFactoredCombination(new FactoredCombination("1.2D", CombinationType.Strength, new[] { new KeyValuePair<ServiceCase, double>(project.ServiceCases[0], 1.2) })));
            mController.RunAnalysis().Wait();
            var plates = project.Model.AllPlates.ToList();
            Assert.NotEmpty(plates);
            var column = project.PointSupports.Single();

            // A refused wall over the other, whose new end node goes with it, leaves the results,
            // meshes and selection on the objects taken back, the service case, result case and
            // column line shown, and the report with its selected table.
            ModelFilter.ResetInstance();
            ResultFilter.ResetInstance();
            ResultFilter.Filter.InitializeResultCases();
            ResultFilter.Filter.VisibleResultCase = project.Results[1];
            Assert.True(mController.AddColumnLine(ColumnLineXY.ETGridLineXYDir.X, new Point3D(0, 5, 0)));
            mController.SelectColumnLine(project.ColumnLines.GridLines[0]);
            mController.ChangeSelection(column);
            var report = project.Report;
            // A vertex table added to the active report and then selected, so the test can check
            // that the refused edit leaves the report and its selection alone.
            mController.ActiveReportAddTable(TableFactory.Instance.Tables.OfType<VertexTable>().Single());
            mController.ActiveReportSelectTable(report.IncludedTables[0]);
            // Cleared so that only the changes from the refused wall are left to inspect.
            mUI.Changes.Clear();
            Assert.False(mController.AddLineSupport(P(0, 12), P(0, 2)));
            Assert.DoesNotContain(mUI.Changes, c => c.DeleteAnalysisResults);
            // The recorded changes are replayed into both filters as the window would, to show
            // that none of them resets the visible cases.
            mUI.Changes.ForEach(c => { ModelFilter.Filter.OnChange(c); ResultFilter.Filter.OnChange(c); });
            Assert.Same(project.ServiceCases[0], ModelFilter.Filter.VisibleServiceCase);
            Assert.Same(project.Results[1], ResultFilter.Filter.VisibleResultCase);
            Assert.Same(project.ColumnLines.GridLines[0], project.ColumnLines.SelectedGridLine);
            Assert.Same(report, project.Report);
            Assert.Same(report.IncludedTables[0], report.SelectedTable);
            // Looked up again and compared by reference with the result's ModelObject, so the
            // result still points at the support the project holds after the edit was taken back.
            column = project.PointSupports.Single();
            Assert.Same(column, project.Results[0].PointSupportResults.Single().ModelObject);
            // The same plate count means the mesh was kept.
            Assert.Equal(plates.Count, project.Model.AllPlates.Count());
            Assert.True(column.IsSelected);
            // The current plates, kept so the next edit can be checked to report every one of them
            // as removed.
            plates = project.Model.AllPlates.ToList();

            // The column moves where the old mesh has no node.
            var moved = new PointSupport(column) { X = 17.3, Y = 6.1 };
            // The pair maps the support in the model to its moved copy; because the new spot
            // (17.3, 6.1) is not a node of the old mesh, the results and meshes have to go.
            Assert.True(mController.ModifyPointSupports(new ModificationSet<PointSupport> { ModificationPair.Create(column, moved) }));

            Assert.Empty(project.Results);
            Assert.Null(project.AnalysisInfo);
            Assert.Empty(project.Model.AllPlates);
            Assert.Null(project.Model.MemberMeshResults);
            // With the mesh and results gone, the model shows no problems.
            Assert.Empty(project.Model.Problems());
            // The last recorded change is the one that carries the result deletion, with every old
            // plate in its Removed list so the views can drop them.
            var change = mUI.Changes.Last();
            Assert.True(change.DeleteAnalysisResults);
            Assert.All(plates, p => Assert.Contains(p, change.Removed));
        }

        [Fact]
        public void AChangedElementCountChangesTheMesh()
        {
            var project = AnalysedSlab();
            int before = project.Model.AllPlates.Count();

            // A copy of the current criteria that differs only in the element count;
            // ModifyCriteria takes the old object and the new one.
            var criteria = new Criteria(project.Criteria) { ApproximateElementCount = 500 };
            Assert.True(mController.ModifyCriteria(project.Criteria, criteria));
            // A criteria change alone drops the results, just as a model edit does.
            Assert.Empty(project.Results);
            Assert.True(mUI.Changes.Last().DeleteAnalysisResults);
            mController.RunAnalysis().Wait();

            // The first mesh, made with the project's starting criteria, has 2000 to 3000 plates;
            // after the change the count lands within 100 of the 500 asked for.
            Assert.InRange(before, 2000, 3000);
            Assert.InRange(project.Model.AllPlates.Count(), 400, 600);
            Assert.Single(project.Results);
        }

        [Fact]
        public void EachShippedExampleOpensMeshesAndAnalysesWithResults()
        {
            // As the start screen lists and opens them.
            var examples = RecentFileExtensions.SetupExampleFiles(VP.FileExtension);
            // With no examples found, the loop would pass without checking anything.
            Assert.NotEmpty(examples);
            foreach (var example in examples)
            {
                // Opened as an example file, as the start screen does.
                Assert.True(mController.OpenProject(example.FilePath, exampleFile: true));
                mController.RunAnalysis().Wait();

                var project = mController.Project;
                // The example's name is the assert message, so a failure tells which example
                // broke.
                Assert.False(project.MeshingInfo.HasError, example.Name);
                Assert.NotEmpty(project.Model.AllPlates);
                Assert.False(project.AnalysisInfo.HasError, example.Name);
                // One result case for each combination that is marked IncludeInAnalysis.
                Assert.Equal(project.FactoredCombinations.Count(c => c.IncludeInAnalysis), project.Results.Count);
                Assert.NotEmpty(project.Results);
            }
        }
    }
}
