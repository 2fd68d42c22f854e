/*
 * Saves the active report as a customer style named Mine, reads it back from the one XML file
 * written, and applies it to a fresh report by name. The constructor points the static
 * BaseDatabase.UserDirectory at a new temporary folder, and Dispose restores the earlier value and
 * deletes the folder with its contents. The xUnit collection keeps the other tests that use this
 * static from running at the same time.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Data;
using IXRARIX.Data.Report;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Reporting.ModelTables;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Management;
using Xunit;
using RecordingUI = VisualPlate.Tests.Shell.ShellTests.RecordingUI;

namespace VisualPlate.Tests.Reports
{
    /// <summary>
    /// A report saved as a style of the customer's (in the user's database folder, shared with the
    /// library tests) is read back, and taken by another report.
    /// </summary>
    [Collection("Library statics")]
    public class ReportStyleTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the earlier directory is captured
        /// before it is replaced.
        /// </summary>
        private readonly string mOldUserDirectory = BaseDatabase.UserDirectory;
        private readonly string mFolder = Directory.CreateTempSubdirectory("vp-styles-").FullName;

        public ReportStyleTests() => BaseDatabase.UserDirectory = mFolder;

        public void Dispose()
        {
            BaseDatabase.UserDirectory = mOldUserDirectory;
            Directory.Delete(mFolder, true);
        }

        [Fact]
        public void ASavedStyleIsReadBackAndUsed()
        {
            var controller = new Controller();
            controller.SetUI(new RecordingUI());
            controller.NewProject();
            Assert.True(controller.AddRectangleBoundary(new Point3D(10, 5), 20, 10));
            controller.ActiveReportAddTable(TableFactory.Instance.Tables.OfType<VertexTable>().Single());
            controller.ActiveReportSelectTable(controller.ActiveTextReport.IncludedTables[0]);
            controller.ActiveReportRenameSelectedTable("Corners");
            controller.ActiveReportChangeFilter<Vertex>(ModelObjectFilter.ShowSelected);
            var project = controller.Project;
            // Writes the style into the temporary folder, the only place an XML file can appear
            // during the test.
            Assert.True(controller.SaveReportStyle("Mine"));

            var read = new TextReport(project, ReportStatus.CustomerStyle);
            // The file's root holds exactly one element, the saved style, which is read into a
            // report bound to the project.
            read.ReadStyle(XElement.Load(Directory.GetFiles(mFolder, "*.xml").Single()).Elements().Single());
            // Built from the project's report, with no project, and given the style's name, as the
            // expected side of the comparison.
            var saved = new TextReport(null, ReportStatus.CustomerStyle, project.Report) { Name = "Mine" };
            Assert.Equal(saved.WriteStyle("Style").ToString(), read.WriteStyle("Style").ToString());

            controller.CreateReport(new TextReport(project, ReportStatus.SystemReport));
            // The lookup finds the style saved as Mine from the name mine, so it ignores case.
            controller.ActiveReportUseStyle(controller.ReportStyles.FindStyleByName("mine"));
            var report = controller.ActiveTextReport;
            // The new report takes both the renamed table and the vertex filter from the style.
            Assert.Equal(("Corners", ModelObjectFilter.ShowSelected), (report.IncludedTables.Single().Title, report.Filter<Vertex>()));
        }
    }
}
