/*
 * Tests the program's start: Controller.Startup with no arguments, null or a missing file, the
 * check for the validation switch, and a validation run over a folder plus a named missing file.
 * Each test gets a new temporary folder, a recording UI and a controller wired to that UI in the
 * constructor. Dispose deletes the folder and everything in it. ProjectFile writes an empty
 * Project in binary form to a path under the folder. The validation test instead wires the shared
 * VP.Controller to ValidationUI and registers the validation commands before calling Process.Run.
 */
using System;
using System.IO;
using IXRARIX.Data.Management;
using IXRARIX.UI.Validation.Validator;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Validation;
using Xunit;
using RecordingUI = VisualPlate.Tests.Shell.ShellTests.RecordingUI;

namespace VisualPlate.Tests.Start
{
    /// <summary>
    /// The program's start behind the licence check: the controller's Startup, as App calls it, and
    /// the validation run. One class, since VP.Controller and the run are shared by the program.
    /// </summary>
    public class StartTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test has its own folder.
        /// </summary>
        private readonly string mFolder = Directory.CreateTempSubdirectory("vp-start-").FullName;
        private readonly RecordingUI mUI = new RecordingUI();
        private readonly Controller mController = new Controller();

        public StartTests() => mController.SetUI(mUI);

        public void Dispose() => Directory.Delete(mFolder, true);

        private string ProjectFile(string name)
        {
            string path = Path.Combine(mFolder, name);
            // Needed for nested names such as suite/sub/b, because File.Create does not create
            // missing folders.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                new Project().Write(writer);
            }
            return path;
        }

        [Fact]
        public void WithoutArgumentsTheStartIsShown()
        {
            Assert.Equal(LaunchAction.ShowStart, mController.Startup(new string[0]));
            // Both null and an empty array count as having no file argument.
            Assert.Equal(LaunchAction.ShowStart, mController.Startup(null));
            Assert.Null(mController.Project);
            Assert.Empty(mUI.Errors);
        }

        [Fact]
        public void AMissingFileIsReportedAndTheProgramEnds()
        {
            string missing = Path.Combine(mFolder, "missing" + VP.FileExtension);
            Assert.Equal(LaunchAction.Exit, mController.Startup(new[] { missing }));
            // Exactly one error is reported, and it names the missing path.
            Assert.Contains(missing, Assert.Single(mUI.Errors));
            Assert.Null(mController.Project);
            Assert.Empty(mUI.Changes);
        }

        [Fact]
        public void ValidationModeNeedsItsSwitch()
        {
            Assert.False(Process.WantValidationMode(new[] { "a" + VP.FileExtension }));
            Assert.False(Process.WantValidationMode(new string[0]));
            // A file name alone is not enough; the switch must be present. The run below passes
            // "-validate", so the lower-case dash form is accepted too.
            Assert.True(Process.WantValidationMode(new[] { "a" + VP.FileExtension, "/VALIDATE" }));
        }

        [Fact]
        public void ValidationOpensTheNamedAndFolderProjectFilesAndReportsEach()
        {
            string first = ProjectFile(Path.Combine("suite", "a" + VP.FileExtension));
            string second = ProjectFile(Path.Combine("suite", "sub", "b" + VP.FileExtension));
            // The text file does not have the project extension, so the run skips it. The file c
            // has the extension but not project content, so reading it fails.
            File.WriteAllText(Path.Combine(mFolder, "suite", "notes.txt"), "not a project");
            string broken = Path.Combine(mFolder, "suite", "sub", "c" + VP.FileExtension);
            File.WriteAllText(broken, "not a project");
            string missing = Path.Combine(mFolder, "missing" + VP.FileExtension);

            VP.Controller.SetUI(ValidationUI.Instance);
            ValidationActions.AddCommands();
            Assert.True(Process.WantValidationMode(new[] { "-validate", Path.Combine(mFolder, "suite"), missing }));
            StringWriter report = new StringWriter();

            // Run returns the number of failed files: broken and missing, out of four files
            // checked.
            Assert.Equal(2, Process.Run("VisualPlate", ValidationActions.Open, new[] { VP.FileExtension }, report));
            string[] lines = report.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            // Index 0 is a leading line, then one line per file in order a, b, c, missing, then
            // the summary line.
            Assert.Equal(6, lines.Length);
            Assert.Equal("OK      " + first, lines[1]);
            Assert.Equal("OK      " + second, lines[2]);
            Assert.StartsWith("FAILED  " + broken + ": ", lines[3]);
            Assert.Contains("could not be read", lines[3]);
            Assert.StartsWith("FAILED  " + missing + ": ", lines[4]);
            Assert.Contains("does not exist", lines[4]);
            Assert.Equal("2 of 4 failed", lines[5]);
        }
    }
}
