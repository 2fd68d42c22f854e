using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Utility;
using IXRARIX.Data;
using IXRARIX.Data.Management;
using IXRARIX.Data.Preferences;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Management;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;
using ModelType = IXRARIX.VisualPlate.Data.Structure.Model.Model;

namespace VisualPlate.Tests.Model
{
    /// <summary>
    /// DXF import of a drawing and an export that imports again to the same model outline, through
    /// the controller with the program's dialogs; the test gives only the user's answers.
    /// </summary>
    [Collection("Model")]
    public class DxfTests : IDisposable
    {
        /// <summary>
        /// The main window's side: the file the user chooses, the user's answer in the options
        /// dialog, and the errors shown.
        /// </summary>
        private sealed class DxfUI : IControllerUI<Change>, Controller.IDxfUI
        {
            public readonly List<string> Errors = new List<string>();
            public string ChosenFile;
            public Func<UIObject, bool> Answer;
            public void OnChange(Change change) { }
            public void ShowError(string message) => Errors.Add(message);
            public string ChooseDxfFile(bool save, string suggestedPath) => ChosenFile;
            public bool EditDxfOptions(string title, UIObject options) => Answer(options);
        }

        private readonly DxfUI mUI = new DxfUI();
        private readonly Controller mController = new Controller();

        public DxfTests()
        {
            UserPreferences.RootDirectory = mFolder;
            mController.SetUI(mUI);
            mController.NewProject();
        }

        /// <summary>
        /// The user's import: everything, from the layers the drawing uses for each kind.
        /// </summary>
        private static bool ImportEverything(DXFImportControl import, double unitFactor)
        {
            import.ImportBeamLines = import.ImportBeamArcs = import.ImportLineSupportLines = import.ImportLineSupportArcs = true;
            import.ImportPointSupportsPoints = import.ImportLoadPoints = import.ImportVertices = true;
            import.SlabLayer = "SLAB";
            import.BeamLayer = "BEAM";
            import.LineSupportLayer = "WALL";
            import.PointSupportLayer = "COL";
            import.LoadPointLayer = "LOAD";
            import.VertexLayer = "VTX";
            import.UnitFactor = unitFactor;
            return true;
        }

        private readonly string mFolder = Directory.CreateTempSubdirectory("vp-dxf-").FullName;

        public void Dispose() => Directory.Delete(mFolder, true);

        private string File(string name, params string[] pairs)
        {
            string path = Path.Combine(mFolder, name);
            System.IO.File.WriteAllText(path, string.Join("\n", pairs.SelectMany(p => p.Split(' '))) + "\n");
            return path;
        }

        private static string Outline(ModelType model) => string.Join(" | ", model.Areas.Select(a => Corners(a.OutsideBoundary)).OrderBy(s => s));

        [Fact]
        public void ImportsADrawingAndExportsOneThatImportsToTheSameOutline()
        {
            string drawing = File("plan.dxf",
                "0 SECTION 2 ENTITIES",
                "0 LWPOLYLINE 8 SLAB 90 5 70 1 10 0 20 0 10 20 20 0 10 20 20 10 42 1 10 20 20 20 10 0 20 20",
                "0 LWPOLYLINE 8 SLAB 90 3 70 0 10 100 20 0 10 120 20 0 10 120 20 10",
                "0 CIRCLE 8 SLAB 10 40 20 5 30 0 40 3",
                "0 ELLIPSE 8 SLAB 10 40 20 40 30 0 11 10 21 0 31 0 40 0.5 41 0 42 6.283185307179586",
                "0 SOLID 8 SLAB 10 50 20 0 30 0 11 60 21 0 31 0 12 50 22 10 32 0 13 60 23 10 33 0",
                "0 LINE 8 BEAM 10 5 20 0 30 0 11 5 21 20 31 0",
                "0 ARC 8 WALL 10 0 20 10 30 0 40 10 50 270 51 90",
                "0 POINT 8 COL 10 18 20 18 30 0",
                "0 POINT 8 LOAD 10 10 20 10 30 0",
                "0 POINT 8 OTHER 10 100 20 100 30 0",
                "0 ENDSEC 0 EOF");
            DXFImportControl shown = null;
            mUI.ChosenFile = drawing;
            mUI.Answer = o => ImportEverything(shown = (DXFImportControl)o, 1.0);
            Assert.True(mController.ImportDxf(null));

            var rows = shown.BrowsableProperties().ToDictionary(r => r.ID, r => r.GetValue());
            Assert.Equal(("1 circles, 1 ellipses, 2 polylines, 1 solids and hatches", "1 points", "0, 0, 0", "120, 100, 0"),
                (rows["Layer SLAB"], rows["Layer OTHER"], rows["Minimum"], rows["Maximum"]));
            var model = mController.Project.Model;
            // The open polyline is no slab. Circles come first, then ellipses (this one of axes 10
            // and 5), solids and polylines; the bulge of 1 is a half circle of radius 5 beside the
            // right side.
            Assert.Equal(4, model.Areas.Count);
            Assert.Equal(Math.PI * 9, model.Areas[0].NetArea, 0.02 * Math.PI * 9);
            Assert.Equal(Math.PI * 50, model.Areas[1].NetArea, 0.02 * Math.PI * 50);
            Assert.Equal(100.0, model.Areas[2].NetArea, 9);
            Assert.Equal(400 + Math.PI * 25 / 2, model.Areas[3].NetArea, 0.02 * Math.PI * 25);
            Assert.Equal((5.0, 20.0), (model.LineStiffeners.Single().Node2.X, model.LineStiffeners.Single().Node2.Y));
            Assert.Equal((0.0, 0.0, 0.0, 20.0), (Math.Round(model.LineSupports.Single().Node1.X, 9), Math.Round(model.LineSupports.Single().Node1.Y, 9), Math.Round(model.LineSupports.Single().Node2.X, 9), Math.Round(model.LineSupports.Single().Node2.Y, 9)));
            Assert.Equal(18.0, model.PointSupports.Single().X);
            Assert.Equal(10.0, model.LoadPoints.Single().Y);
            Assert.False(ModelType.NameBeamsByOrientation.BoolValue);

            // Exported in other units on the layers the user names, and imported back the same way.
            Assert.True(mController.AddCircleBoundary(new Point3D(80, 5, 0), 4));
            string exported = Path.Combine(mFolder, "out.dxf");
            mUI.ChosenFile = exported;
            mUI.Answer = o =>
            {
                var export = (DXFExportControl)o;
                export.UnitFactor = 12;
                export.LineSupportLayer = "WALL";
                export.PointSupportLayer = "COL";
                export.LoadPointLayer = "LOAD";
                return true;
            };
            Assert.True(mController.ExportDxf(null));
            mController.NewProject();
            mUI.ChosenFile = exported;
            mUI.Answer = o => ImportEverything((DXFImportControl)o, 1.0 / 12);
            Assert.True(mController.ImportDxf(null));
            var again = mController.Project.Model;
            Assert.Equal(Outline(model), Outline(again));
            Assert.Equal(model.Boundary.NetArea, again.Boundary.NetArea, 6);
            Assert.Equal((model.LineStiffeners.Count, model.LineSupports.Count, model.PointSupports.Count, model.LoadPoints.Count),
                (again.LineStiffeners.Count, again.LineSupports.Count, again.PointSupports.Count, again.LoadPoints.Count));
            Assert.Empty(mUI.Errors);

            // Placed at an insertion point, the drawing moves by it. With layer names in the names
            // each kind takes its own layer's; what is drawn after the import is named as before.
            mController.NewProject();
            mUI.ChosenFile = exported;
            mUI.Answer = o =>
            {
                var import = (DXFImportControl)o;
                import.InsertionX = 100;
                import.InsertionY = 50;
                import.UserLayerNames = true;
                return ImportEverything(import, 1.0 / 12);
            };
            Assert.True(mController.ImportDxf(null));
            var moved = mController.Project.Model;
            Assert.Equal((118.0, 68.0), (Math.Round(moved.PointSupports.Single().X, 9), Math.Round(moved.PointSupports.Single().Y, 9)));
            Assert.True(mController.AddLineStiffener(P(200, 0), P(210, 0)));
            Assert.Equal("Vis-IWWALL1 Vis-BeamBEAM1 Vis-Beam1", string.Join(" ", moved.LineSupports.Concat(moved.LineStiffeners).Select(m => m.Name)));
        }

        [Fact]
        public void AMissingDrawingAFileThatIsNoDrawingAndARefusedImportAreReportedAndLeaveTheModel()
        {
            Assert.True(mController.AddCircleBoundary(new Point3D(0, 0, 0), 10));
            string before = Outline(mController.Project.Model);
            mUI.Answer = o => ImportEverything((DXFImportControl)o, 1.0);
            mUI.ChosenFile = Path.Combine(mFolder, "none.dxf");
            Assert.False(mController.ImportDxf(null));
            mUI.ChosenFile = File("notes.dxf", "Notes on the slab", "0 SECTION 2 ENTITIES 0 POINT 8 SLAB 10 0 20 0 30 0");
            Assert.False(mController.ImportDxf(null));
            mUI.ChosenFile = File("export.csv", "20241231235959 Slab,12.5");
            Assert.False(mController.ImportDxf(null));
            // The second support at the place of the first is refused (the user does not go on),
            // though a wall follows it, and the slab imported before it is taken back with it.
            string slab = "0 LWPOLYLINE 8 SLAB 90 3 70 1 10 50 20 0 10 60 20 0 10 60 20 10", column = "0 POINT 8 COL 10 55 20 2 30 0";
            mUI.ChosenFile = File("twice.dxf", "0 SECTION 2 ENTITIES", slab, column, column, "0 LINE 8 WALL 10 50 20 0 30 0 11 60 21 0 31 0", "0 ENDSEC 0 EOF");
            Assert.False(mController.ImportDxf(null));
            // An import stopped at its beams leaves the naming by orientation as the user set it.
            ModelType.NameBeamsByOrientation.BoolValue = true;
            mUI.ChosenFile = File("beams.dxf", "0 SECTION 2 ENTITIES", "0 LINE 8 BEAM 10 0 20 0 30 0 11 8 21 0 31 0", "0 LINE 8 BEAM 10 2 20 0 30 0 11 6 21 0 31 0", "0 ENDSEC 0 EOF");
            Assert.False(mController.ImportDxf(null));
            Assert.True(ModelType.NameBeamsByOrientation.BoolValue);
            ModelType.NameBeamsByOrientation.BoolValue = false;
            Assert.Equal(new[] { "The requested dxf file could not be found.", "The requested file is not an ASCII dxf file.", "The requested file is not an ASCII dxf file.", "Point support locations must be unique.", "Line stiffeners cannot overlap." }, mUI.Errors);
            Assert.Empty(mController.Project.PointSupports);
            Assert.Equal(before, Outline(mController.Project.Model));

            // Going on at the repeated column, the last item, the rest comes in; a missing file is
            // still reported after it.
            MessageBoxLink.AskYesOrNoLink = (question, caption) => true;
            mUI.ChosenFile = File("last.dxf", "0 SECTION 2 ENTITIES", slab, column, column, "0 ENDSEC 0 EOF");
            bool imported = mController.ImportDxf(null);
            mUI.ChosenFile = Path.Combine(mFolder, "none.dxf");
            bool missing = mController.ImportDxf(null);
            MessageBoxLink.AskYesOrNoLink = (question, caption) => false;
            Assert.True(imported);
            Assert.False(missing);
            Assert.Single(mController.Project.PointSupports);
            Assert.Equal(2, mController.Project.Areas.Count);
        }
    }
}
