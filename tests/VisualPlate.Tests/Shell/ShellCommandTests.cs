/*
 * Covers the shell services of the controller: opening a project given at start-up and handing its
 * state to the window's UI, refusing empty file names, editing preferences through a separate
 * UIPreferences object, switching unit systems, and compiling and running .csx scripts. Each test
 * gets its own Controller with a RecordingUI that answers no to saving, and a temporary folder set
 * as the preferences root and deleted on dispose. Shared static state that a test changes (the
 * program controller, ModelFilter, the preferences, the unit system and the graphics event) is put
 * back in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Units;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Load;
using IXRARIX.Data.Management;
using IXRARIX.Data.Preferences;
using IXRARIX.Data.Report;
using IXRARIX.UI.Graphics;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Reporting;
using IXRARIX.VisualPlate.Data.Reporting.ModelTables;
using IXRARIX.VisualPlate.Filters;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Management.ViewModels;
using Xunit;
using RecordingUI = VisualPlate.Tests.Shell.ShellTests.RecordingUI;

namespace VisualPlate.Tests.Shell
{
    /// <summary>
    /// The main window's shell as the controller serves it: the window joining after the start,
    /// empty file names, the preferences, the unit system and user scripts.
    /// </summary>
    [Collection("VP.Controller")]
    public class ShellCommandTests : IDisposable
    {
        private readonly string mFolder = Directory.CreateTempSubdirectory("vp-shell-commands-").FullName;
        private readonly RecordingUI mUI = new RecordingUI { SaveAnswer = false };
        private readonly Controller mController = new Controller();

        public ShellCommandTests()
        {
            // Preferences and recent files written by these tests go to the temporary folder.
            UserPreferences.RootDirectory = mFolder;
            mController.SetUI(mUI);
        }

        public void Dispose() => Directory.Delete(mFolder, true);

        /// <summary>
        /// A new 20 x 10 slab with a dead load case, in controller.
        /// </summary>
        private static void NewSlab(Controller controller)
        {
            controller.NewProject();
            Assert.True(controller.AddRectangleBoundary(new Point3D(10, 5, 0), 20, 10));
            Assert.True(controller.AddServiceCase("Dead", LoadSource.Dead_Loads));
        }

        [Fact]
        public void AProjectOpenedAtTheStartReachesTheFiltersWhenTheWindowJoins()
        {
            // The program-wide controller; the collection keeps other tests that use it from
            // running at the same time.
            Controller program = VP.Controller;
            program.SetUI(mUI);
            NewSlab(program);
            string path = Path.Combine(mFolder, "slab" + VP.FileExtension);
            Assert.True(program.SaveAs(path));
            program.NewProject();
            // Reset before the start, so the filter's visible case can only come from the change
            // sent when the window joins.
            ModelFilter.ResetInstance();
            try
            {
                var start = new RecordingUI();
                var window = new RecordingUI();
                program.SetUI(start);
                // The first argument opens as the project and the extra one does not stop it;
                // changes made during start-up go to start.
                Assert.Equal(LaunchAction.ShowProject, program.Startup(new[] { path, "ignored" }));
                // Joining sends the window exactly one change, of type Project, which brings the
                // filter up to date.
                program.JoinUI(window);
                Change change = Assert.Single(window.Changes);
                Assert.Equal(ChangeType.Project, change.Type);
                ModelFilter.Filter.OnChange(change);
                Assert.Same(program.Project.ServiceCases[0], ModelFilter.Filter.VisibleServiceCase);
            }
            finally
            {
                program.SetUI(mUI);
                program.NewProject();
                ModelFilter.ResetInstance();
            }
        }

        [Fact]
        public void AnEmptyFileNameIsReportedAsAFileThatCannotBeHad()
        {
            // An empty path at start-up ends in Exit with no project, and the error calls it a
            // file that does not exist.
            Assert.Equal(LaunchAction.Exit, mController.Startup(new[] { "" }));
            Assert.Contains("does not exist", Assert.Single(mUI.Errors));
            Assert.Null(mController.Project);

            NewSlab(mController);
            // A blank path to open and an empty path to save each add an error, three in all,
            // while the project keeps no path and its one area.
            Assert.False(mController.OpenProject(" "));
            Assert.False(mController.SaveAs(""));
            Assert.Equal(3, mUI.Errors.Count);
            Assert.Contains("could not be saved", mUI.Errors[2]);
            Assert.Null(mController.ProjectPath);
            Assert.Single(mController.Project.Areas);
        }

        [Fact]
        public void ThePreferencesEnteredAreKeptApartUntilAppliedThenSavedAndTheViewsTold()
        {
            // A second Preferences built with the same two arguments later loads what Apply saved.
            var preferences = new Preferences("VisualPlate", "7");
            var edit = new UIPreferences(preferences);
            var startup = edit.BrowsableProperties().Single(r => r.Category == "Project" && r.DisplayName == Preferences.ShowStartupScreen.Name);
            var zoom = edit.BrowsableProperties().Single(r => r.Category == "Graphics" && r.DisplayName == Preferences.GraphicZoomFactor.Name);
            int told = 0;
            EventHandler count = (s, e) => told++;
            BaseGraphics.PreferencesChangedEvent += count;
            try
            {
                // The value is held by the edit object only; the static preference stays true
                // until Apply.
                startup.SetValue("No");
                Assert.Equal("No", startup.GetValue());
                Assert.True(Preferences.ShowStartupScreen.BoolValue);
                // A value the preference does not take is refused.
                Assert.Throws<IXRARIXException>(() => zoom.SetValue("5"));

                // Apply writes the edited values, raises PreferencesChangedEvent once and saves
                // them.
                edit.Apply();
                Assert.Equal(1, told);
                Assert.False(Preferences.ShowStartupScreen.BoolValue);
                // Defaults are reset before the load, so the false read afterwards can only come
                // from the saved file.
                preferences.ResetDefaults();
                new Preferences("VisualPlate", "7").Load();
                Assert.False(Preferences.ShowStartupScreen.BoolValue);

                // Entered and saved in metric, a length is read back at the next start (in US units).
                mController.ChangeUnitSystem(ETUnitSystem.METRIC);
                // 38.1 is entered in millimetres; after the switch back to US units and a reload
                // it reads 1.5 inches, since 38.1 / 25.4 = 1.5.
                edit.BrowsableProperties().Single(r => r.Category == "Reports" && r.DisplayName == BaseTextReport.HeaderHeight.Name).SetValue("38.1");
                edit.Apply();
                Assert.Equal("38.1", BaseTextReport.HeaderHeight.ValueText);
                mController.ChangeUnitSystem(ETUnitSystem.US);
                preferences.ResetDefaults();
                new Preferences("VisualPlate", "7").Load();
                Assert.Equal(1.5, BaseTextReport.HeaderHeight.DoubleValue, 9);
            }
            finally
            {
                // Restores US units and detaches the handler even when an assertion fails.
                mController.ChangeUnitSystem(ETUnitSystem.US);
                BaseGraphics.PreferencesChangedEvent -= count;
                preferences.ResetDefaults();
            }
        }

        [Fact]
        public void TheUnitSystemChangesWhatATableShows()
        {
            NewSlab(mController);
            var report = new TextReport(mController.Project, ReportStatus.ProjectReport);
            var table = report.AddTable(TableFactory.Instance.Tables.OfType<VertexTable>().Single());
            // The X of a vertex off the origin.
            var vertices = mController.Project.Vertices.ToList();
            // A vertex with a positive X, whose value reads differently in the two unit systems
            // where a zero would not.
            int row = vertices.FindIndex(v => v.X > 0);
            report.Generate();
            // Column 1 of the vertex table holds X.
            string us = table.GeneratedCell(row, 1).Text;
            try
            {
                mController.ChangeUnitSystem(ETUnitSystem.METRIC);
                Assert.Equal(ChangeType.Units, mUI.Changes.Last().Type);
                // The report view generates the report again on the change.
                report.Generate();
                Assert.NotEqual(us, table.GeneratedCell(row, 1).Text);
                // The cell shows the X in the large length unit, in the nice format, with no unit
                // name.
                Assert.Equal(Unit.show(ETUnit.LENGTH_LARGE_UNIT, vertices[row].X, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.NO_UNIT), table.GeneratedCell(row, 1).Text);
            }
            finally
            {
                mController.ChangeUnitSystem(ETUnitSystem.US);
            }
        }

        [Fact]
        public async Task AScriptFileRunsAgainstTheController()
        {
            string script = Path.Combine(mFolder, "slab.csx");
            // The script names Controller and Point3D directly, so both are reachable from the
            // script.
            File.WriteAllText(script, "Controller.NewProject();\nController.AddRectangleBoundary(new Point3D(0, 0, 0), 20, 10);\n");
            // A script that compiles and runs returns true and reports no error; its new project
            // has the one area.
            Assert.True(await mController.RunScript(script, null));
            Assert.Empty(mUI.Errors);
            Assert.Single(mController.Project.Areas);
        }

        [Fact]
        public async Task AScriptThatDoesNotCompileIsReported()
        {
            string script = Path.Combine(mFolder, "broken.csx");
            File.WriteAllText(script, "Controller.NoSuchMember();\n");
            // A compile error returns false and sends a single error naming the script's path and
            // the unknown member.
            Assert.False(await mController.RunScript(script, null));
            string error = Assert.Single(mUI.Errors);
            Assert.Contains(script, error);
            Assert.Contains("NoSuchMember", error);
        }
    }
}
