/*
 * Tests the controller against the calls the main window makes: new projects, saving and opening,
 * the save prompt, error reports, one change per edit, project settings, column lines with the
 * snap grid, and deleting the selection. RecordingUI plays the window, logging each change and
 * error message and returning preset answers to the file and save prompts; the shell command,
 * style and report tests reuse it. Each test gets its own controller and a temporary folder set as
 * the preferences root. Describe turns a project into text so that saved, read and refused states
 * can be compared line by line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Mesher;
using IXRARIX.Data.Load;
using IXRARIX.Data.Management;
using IXRARIX.Data.Preferences;
using IXRARIX.Data.UI;
using IXRARIX.UI.Graphics.Grids;
using IXRARIX.UI.Utilities;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Management;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;

namespace VisualPlate.Tests.Shell
{
    /// <summary>
    /// The controller as the main window and its controls call it: new projects, saving and
    /// opening, edits and the project settings.
    /// </summary>
    [Collection("Model")]
    public class ShellTests : IDisposable
    {
        /// <summary>
        /// The main window's side of the controller: what it is told, and the user's answers.
        /// </summary>
        internal sealed class RecordingUI : IControllerUI<Change>, Controller.IFileUI
        {
            /// <summary>
            /// Every change the controller sends, in order; tests clear it to count the changes of
            /// a single call.
            /// </summary>
            public readonly List<Change> Changes = new List<Change>();
            public readonly List<string> Errors = new List<string>();
            /// <summary>
            /// Returned whenever the controller asks for a file to open or save; null until a test
            /// sets it.
            /// </summary>
            public string ChosenFile;
            /// <summary>
            /// Answer to the save prompt: true saves to ChosenFile, false goes on without saving,
            /// and null keeps the open project and stops the call.
            /// </summary>
            public bool? SaveAnswer;
            public void OnChange(Change change) => Changes.Add(change);
            public void ShowError(string message) => Errors.Add(message);
            public string ChooseProjectFile(bool save, string suggestedPath) => ChosenFile;
            public bool? AskToSave(string projectTitle) => SaveAnswer;
        }

        private readonly string mFolder = Directory.CreateTempSubdirectory("vp-shell-").FullName;
        private readonly RecordingUI mUI = new RecordingUI();
        private readonly Controller mController = new Controller();

        public ShellTests()
        {
            // Recent files and preferences written by these tests go to the temporary folder.
            UserPreferences.RootDirectory = mFolder;
            mController.SetUI(mUI);
        }

        public void Dispose() => Directory.Delete(mFolder, true);

        /// <summary>
        /// Full path in the temporary folder with the project file extension.
        /// </summary>
        private string File(string name) => Path.Combine(mFolder, name + VP.FileExtension);

        /// <summary>
        /// What a project is, as text.
        /// </summary>
        internal static string Describe(Project project) => string.Join("\n",
            project.Areas.Select(a => $"{a.Name} {a.Type} {a.IsHole} {a.Mesh.Thickness} {Corners(a.OutsideBoundary)}")
            .Concat(project.Vertices.Select(v => $"{v.Name} {Math.Round(v.X, 9)} {Math.Round(v.Y, 9)}"))
            .Concat(project.ServiceCases.Select(s => $"{s.Name} {s.LoadSource}"))
            .Concat(project.Loads.OfType<AreaLoad>().Select(l => $"{l.Parent.Name} {l.Area.Name} {l.StartPressure}"))
            .Append($"{project.Criteria.ProjectTitle} {project.Criteria.SDS} {project.Criteria.MeshType} {project.Model.Material.ShortName}"));

        [Fact]
        public void OpensARecentProjectAndReportsAMissingOne()
        {
            mController.NewProject();
            mController.AddCircleBoundary(new Point3D(0, 0, 0), 10);
            Assert.True(mController.SaveAs(File("first")));
            Assert.True(mController.SaveAs(File("second")));
            // Most recent first: second, then first.
            Assert.Equal(new[] { File("second"), File("first") }, mController.RecentFiles.Take(2));

            mController.NewProject();
            // Opening the older file moves it to the head of the list and takes its name, without
            // folder or extension, as the title.
            Assert.True(mController.OpenProject(mController.RecentFiles.ElementAt(1)));
            Assert.Single(mController.Project.Areas);
            Assert.Equal("first", mController.SmartProjectTitle);
            Assert.Equal(File("first"), mController.RecentFiles.First());

            Project open = mController.Project;
            // A failed open reports one error naming the file and keeps the open project and its
            // path.
            Assert.False(mController.OpenProject(File("missing")));
            Assert.Contains(File("missing"), Assert.Single(mUI.Errors));
            Assert.Same(open, mController.Project);
            Assert.Equal(File("first"), mController.ProjectPath);
        }

        [Fact]
        public void AnExampleOpensAsAProjectNotYetSaved()
        {
            // As the start screen lists them: the examples beside the program.
            var examples = RecentFileExtensions.SetupExampleFiles(VP.FileExtension);
            // The examples found, in this order.
            Assert.Equal(new[] { "Circular Slab on a Wall", "Slab on Columns" }, examples.Select(e => e.Name));

            foreach (var example in examples)
            {
                // Opened as an example, a file is given no path and is not added to the recent
                // files, as checked after the loop.
                Assert.True(mController.OpenProject(example.FilePath, exampleFile: true));
                Assert.Equal(example.Name, mController.SmartProjectTitle);
                Assert.Empty(mController.Project.Model.Problems());
                Assert.NotEmpty(mController.Project.PointSupports);
                Assert.Equal("Dead", Assert.Single(mController.Project.Loads).Parent.Name);
            }
            Assert.Null(mController.ProjectPath);
            Assert.DoesNotContain(examples.Last().FilePath, mController.RecentFiles);

            // Saving asks where, so the example stays as it ships.
            mUI.ChosenFile = File("mine");
            // With no path, SaveProject asks for one through ChooseProjectFile and saves there.
            Assert.True(mController.SaveProject());
            Assert.Equal(File("mine"), mController.ProjectPath);
            Assert.Empty(mUI.Errors);
        }

        [Fact]
        public void APartOfALaterVersionIsSkippedAndADamagedFileOrAFailedSaveIsReported()
        {
            mController.NewProject();
            mController.AddRectangleBoundary(new Point3D(0, 0, 0), 30, 30);
            Assert.True(mController.SaveAs(File("slab")));
            string expected = Describe(mController.Project);
            byte[] bytes = System.IO.File.ReadAllBytes(File("slab"));

            // After the stamp and the file version, a part that this version does not know.
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(bytes, 0, 24);
            // BinaryWriter writes the name with a length prefix, then a four-byte count of 3
            // matching the three bytes that follow.
            writer.Write("Later");
            writer.Write(3);
            writer.Write(new byte[] { 1, 2, 3 });
            writer.Write(bytes, 24, bytes.Length - 24);
            System.IO.File.WriteAllBytes(File("later"), stream.ToArray());
            Assert.True(mController.OpenProject(File("later")));
            // The unknown part is passed over and the project reads the same as the saved one.
            Assert.Equal(expected, Describe(mController.Project));

            // Dropping the last 40 bytes leaves a file that fails to read with one error, while
            // the open project keeps the path of later.
            System.IO.File.WriteAllBytes(File("cut"), bytes.Take(bytes.Length - 40).ToArray());
            Assert.False(mController.OpenProject(File("cut")));
            Assert.Contains("could not be read", Assert.Single(mUI.Errors));
            Assert.Equal(File("later"), mController.ProjectPath);

            mController.AddCircleBoundary(new Point3D(100, 0, 0), 10);
            // Saving into a folder that does not exist fails; the project stays modified and keeps
            // its earlier path.
            Assert.False(mController.SaveAs(Path.Combine(mFolder, "no such folder", "slab" + VP.FileExtension)));
            Assert.Contains("could not be saved", mUI.Errors.Last());
            Assert.True(mController.IsModified);
            Assert.Equal(File("later"), mController.ProjectPath);
        }

        [Fact]
        public void AModifiedProjectIsSavedOrKeptAsTheUserAnswers()
        {
            mController.NewProject();
            mController.AddRectangleBoundary(new Point3D(0, 0, 0), 20, 20);
            Project open = mController.Project;

            // A null answer cancels: NewProject leaves the modified project open.
            mUI.SaveAnswer = null;
            mController.NewProject();
            Assert.Same(open, mController.Project);

            // A true answer saves to the chosen file first, then an empty new project replaces the
            // old one.
            mUI.SaveAnswer = true;
            mUI.ChosenFile = File("kept");
            mController.NewProject();
            Assert.NotSame(open, mController.Project);
            Assert.True(System.IO.File.Exists(File("kept")));
            Assert.Empty(mController.Project.Areas);
        }

        [Fact]
        public void AnEditIsOneChangeSentToTheUI()
        {
            mController.NewProject();
            // Cleared after NewProject so that only the edit's changes are counted.
            mUI.Changes.Clear();
            Assert.False(mController.IsModified);

            Assert.True(mController.AddRectangleBoundary(new Point3D(0, 0, 0), 60, 60));

            // Exactly one Data change, listing the new area among its added items.
            Change change = Assert.Single(mUI.Changes);
            Assert.Equal(ChangeType.Data, change.Type);
            Assert.Same(mController.Project.Areas.Single(), change.Added.OfType<IXRARIX.VisualPlate.Data.Structure.Area>().Single());
            Assert.True(mController.IsModified);

            // Selecting changes the view, not the project.
            mUI.Changes.Clear();
            mController.ChangeSelection(mController.Project.Areas[0]);
            Assert.Equal(ChangeType.Selection, Assert.Single(mUI.Changes).Type);
            Assert.True(mController.Project.Areas[0].IsSelected);
        }

        [Fact]
        public void ARefusedEditLeavesTheProjectAsItWas()
        {
            mController.NewProject();
            mController.AddRectangleBoundary(new Point3D(0, 0, 0), 60, 60);
            string before = Describe(mController.Project);
            mUI.Changes.Clear();

            // The polygon's corners fall within the point tolerance of each other: the model
            // makes a vertex before it finds the area invalid.
            Assert.False(mController.AddEqualSidePolygon(new Point3D(100, 100, 0), 0.01, 5, 0));

            // The project reads as before, yet one Everything change is sent because the model was
            // touched, along with one error about the three corners.
            Assert.Equal(before, Describe(mController.Project));
            Assert.Contains("three corners", Assert.Single(mUI.Errors));
            Assert.Equal(ChangeType.Everything, Assert.Single(mUI.Changes).Type);

            // A refusal that touched nothing sends no change.
            mUI.Changes.Clear();
            // A zero radius is refused before the model is touched.
            Assert.False(mController.AddCircleBoundary(new Point3D(0, 0, 0), 0));
            Assert.Empty(mUI.Changes);
            Assert.Equal(before, Describe(mController.Project));
        }

        [Fact]
        public void TheProjectSettingsChangeTheCriteriaAndMarkTheProjectModified()
        {
            mController.NewProject();
            Criteria wrapped = mController.Project.Criteria;

            // As UIProjectSettings sets one field: a copy of its criteria, changed, then modified.
            var template = new Criteria(wrapped) { MeshType = MeshDensityType.Fine };
            // The template's values are applied to the wrapped object in place: the project keeps
            // the same Criteria instance, now with the fine mesh.
            Assert.True(mController.ModifyCriteria(wrapped, template));
            Assert.Same(wrapped, mController.Project.Criteria);
            Assert.Equal(MeshDensityType.Fine, mController.Project.Criteria.MeshType);
            Assert.True(mController.IsModified);
            // Skips the one change NewProject sent; the edit's change is a CriteriaChange with
            // MeshChanged set.
            var change = Assert.IsType<CriteriaChange>(Assert.Single(mUI.Changes.Skip(1)));
            Assert.True(change.MeshChanged);

            template = new Criteria(wrapped) { SDS = 0 };
            // An SDS of 0 is refused with one error and the earlier 0.15 stays.
            Assert.False(mController.ModifyCriteria(wrapped, template));
            Assert.Equal(0.15, mController.Project.Criteria.SDS);
            Assert.Equal("SDS must be positive", mUI.Errors.Single());
        }

        [Fact]
        public void TheColumnLinesAndTheSnapGridAreSavedWithTheProject()
        {
            mController.NewProject();
            mController.AddRectangleBoundary(new Point3D(0, 0, 0), 60, 60);
            // An X line through y = 10 and a Y line through x = 20.
            Assert.True(mController.AddColumnLine(ColumnLineXY.ETGridLineXYDir.X, new Point3D(0, 10)));
            Assert.True(mController.AddColumnLine(ColumnLineXY.ETGridLineXYDir.Y, new Point3D(20, 0)));
            // Another line of the direction at the same place is refused.
            Assert.False(mController.AddColumnLine(ColumnLineXY.ETGridLineXYDir.X, new Point3D(5, 10)));
            Assert.Contains("position of another", Assert.Single(mUI.Errors));
            // The snap grid is static state saved with the project; the finally block resets it
            // for other tests.
            SnapGrid.Grid.Show = true;
            SnapGrid.Grid.Spacing = 24;
            try
            {
                Assert.True(mController.SaveAs(File("lines")));
                // Changed after saving, so that the values seen after the open must come from the
                // file.
                SnapGrid.Grid.Show = false;
                SnapGrid.Grid.Spacing = 12;

                mController.NewProject();
                Assert.True(mController.OpenProject(File("lines")));
                var lines = mController.Project.ColumnLines.GridLines;
                Assert.Equal(new[] { "A X -36 10 36 10", "1 Y 20 -36 20 36" },
                             lines.Select(l => $"{l.Label} {l.Direction} {l.StartPos.X} {l.StartPos.Y} {l.EndPos.X} {l.EndPos.Y}"));
                // Which grid line was selected is not restored from the file.
                Assert.False(mController.Project.ColumnLines.GridLineSelected);
                Assert.True(SnapGrid.Grid.Show);
                Assert.Equal(24, SnapGrid.Grid.Spacing);
            }
            finally
            {
                SnapGrid.Grid.Show = false;
                SnapGrid.Grid.Spacing = 12;
            }
        }

        [Fact]
        public void DeletingTheSelectionTakesTheObjectsWithTheirLoadsAndTheSelectedLoads()
        {
            mController.NewProject();
            mController.AddRectangleBoundary(new Point3D(0, 0, 0), 60, 60);
            mController.AddCircleBoundary(new Point3D(100, 0, 0), 10);
            mController.AddServiceCase("Dead", LoadSource.Dead_Loads);
            ServiceCase dead = mController.Project.ServiceCases.Single();
            mController.ChangeSelection(mController.Project.Areas);
            // Puts a -0.5 Dead load on each of the two selected areas.
            mController.AddLoadsOnSelection(dead, -0.5);
            var kept = mController.Project.Areas[1];

            // The first area, with its load, in one change.
            mController.ChangeSelection(mController.Project.Areas[0]);
            mUI.Changes.Clear();
            // Deleting the first area takes its load too, both reported as removed in the one
            // change; the other area and its load stay.
            Assert.True(mController.DeleteSelection());
            Change change = Assert.Single(mUI.Changes);
            Assert.Equal(2, change.Removed.Count(d => d is IXRARIX.VisualPlate.Data.Structure.Area || d is AreaLoad));
            Assert.Same(kept, mController.Project.Areas.Single());
            Assert.Same(kept, Assert.IsType<AreaLoad>(mController.Project.Loads.Single()).Area);

            // A load picked in the view goes alone.
            mController.ChangeSelection(Enumerable.Empty<IXRARIX.Data.BaseData>());
            // After the selection is emptied, toggling adds only the load, so the delete below
            // removes it and not the area under it.
            mController.ToggleSelection(mController.Project.Loads.Single());
            Assert.True(mController.DeleteSelection());
            Assert.Empty(mController.Project.Loads);
            Assert.Same(kept, mController.Project.Areas.Single());

            // Nothing selected: nothing to delete or to load.
            Assert.False(mController.DeleteSelection());
            Assert.False(mController.AddLoadsOnSelection(dead, -0.5));
            // One error for each refused call, in the order the calls were made.
            Assert.Equal(new[] { "Select the objects or loads to delete.", "Select the areas, line stiffeners or load points to load." }, mUI.Errors);
        }
    }
}
