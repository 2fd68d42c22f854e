/*
 * Tests the analysis pipeline on projects built directly through a fixture controller and the
 * project's LoadManager, without a UI. Project.RunAnalysis runs meshing, the model stability
 * check, the area loads and the analysis in turn, and the tests read the outcome of each from
 * MeshingInfo, Stability, AreaLoadInfo, AnalysisInfo and Results. Slab builds the geometry.
 * AddCase, AddLoad and AddCombination add the loads through the LoadManager; a case has to exist
 * before loads or combinations can use it, and all of it has to be in place before Run. One test
 * builds its own Controller and RecordingUI so it can also check the change that the asynchronous
 * RunAnalysis reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Data.Load;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Pipeline.DoublePipeline;
using IXRARIX.VisualPlate.Data.Reporting.LoadTables;
using IXRARIX.VisualPlate.Data.Reporting.ProjectTables;
using IXRARIX.VisualPlate.Data.Stability;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Inspectors.Model;
using IXRARIX.VisualPlate.Management;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;

namespace VisualPlate.Tests.Analysis
{
    /// <summary>
    /// The analysis pipeline run on a project built through its model and loads: the mesh, the
    /// model check, the area loads and the analysis with its results.
    /// </summary>
    [Collection("Model")]
    public class AnalysisTests
    {
        /// <summary>
        /// The tolerance for matching nodes that lie along the beam with the beam's division
        /// points.
        /// </summary>
        private const double cTolerance = 1e-6;

        /// <summary>
        /// A project with a 20 x 10 slab (lower left corner at the origin), on a wall along x = 0
        /// and two columns on the far side; not supported, it stands on two pinned columns only.
        /// </summary>
        private static Project Slab(bool supported)
        {
            var model = NewModel();
            var project = ControllerOf(model).Project;
            // A 20 x 10 rectangle centred at (10, 5), so its corners run from (0, 0) to (20, 10).
            Assert.True(ControllerOf(model).AddRectangleBoundary(new Point3D(10, 5), 20, 10));
            if (supported)
            {
                // The wall along the left edge and a column at each right-hand corner.
                Assert.True(ControllerOf(model).AddLineSupport(P(0, 0), P(0, 10)));
                Assert.True(ControllerOf(model).AddPointSupport(P(20, 0)));
                Assert.True(ControllerOf(model).AddPointSupport(P(20, 10)));
            }
            else
            {
                // The point support template is changed through its inspector before the columns
                // are added, so both of them get free rotations about X and Y, which makes them
                // pins.
                var pinned = new TemplatePointSupportInspector(ControllerOf(model).PointSupportTemplate);
                Set(pinned, "SupportRx", PointSupportType.Free);
                Set(pinned, "SupportRy", PointSupportType.Free);
                // Pins at (2, 2) and (18, 8) lie on one line, and the slab can turn about it; the
                // stability test relies on this.
                Assert.True(ControllerOf(model).AddPointSupport(P(2, 2)));
                Assert.True(ControllerOf(model).AddPointSupport(P(18, 8)));
            }
            return project;
        }

        private static ServiceCase AddCase(Project project, string name, LoadSource source)
        {
            ServiceCase sc = null;
            // The case comes back from inside the lambda, which Ok calls with the c argument that
            // LoadManager needs.
            Ok(c => sc = project.LoadManager.AddServiceCase(name, source, c));
            return sc;
        }

        private static AreaLoad AddLoad(Project project, ServiceCase sc, AreaLoad load)
        {
            Ok(c => project.LoadManager.AddLoad(sc, load, project.Model, c));
            return load;
        }

        private static FactoredCombination AddCombination(Project project, string name, params (ServiceCase Case, double Factor)[] factors)
        {
            // The (case, factor) tuples become the key-value pairs that FactoredCombination takes;
            // every combination made here is a Strength one.
            var combo = new FactoredCombination(name, CombinationType.Strength, factors.Select(f => new KeyValuePair<ServiceCase, double>(f.Case, f.Factor)));
            Ok(c => project.LoadManager.AddFactoredCombination(combo, c));
            return combo;
        }

        /// <summary>
        /// Runs the whole pipeline on the calling thread; the default token never cancels.
        /// </summary>
        private static void Run(Project project, CancellationToken cancel = default) => project.RunAnalysis(new DoublePipelineProgress(), cancel);

        /// <summary>
        /// A point counts as a plate node when a corner of any plate lies within the criteria's
        /// nodal tolerance of it.
        /// </summary>
        private static bool IsPlateNode(Project project, IPoint3D point) =>
            project.Model.AllPlates.Any(p => p.CornerPoints.Any(c => c.IsClose(point, project.Criteria.NodalTolerance)));

        [Fact]
        public void TheStabilityCheckReportsAModelWithTooFewSupportsAndPassesASupportedOne()
        {
            // Two pins on one line: the mesh succeeds, but the last stability step fails with
            // Inadequate Supports, the analysis takes the "Model Errors" heading, and no results
            // are made.
            var project = Slab(false);
            var dead = AddCase(project, "Dead", LoadSource.Dead_Loads);
            AddCombination(project, "D", (dead, 1.0));
            Run(project);
            Assert.False(project.MeshingInfo.HasError);
            var failed = project.Stability.Last();
            Assert.Equal(("Model Errors", "Inadequate Supports", CurrentStatus.FAILED), (failed.Text, failed.FlyOverText, failed.Status));
            Assert.Contains(failed.Tables, t => t is WarningsTable);
            Assert.Equal("Model Errors", project.AnalysisInfo.Error.Heading);
            Assert.Empty(project.Results);

            // Pinned columns hold the plate once they do not stand on one line.
            Assert.True(ControllerOf(project.Model).AddPointSupport(P(2, 8)));
            // The load on the whole slab makes the load status step report one case.
            AddLoad(project, dead, new AreaLoad(AreaLoad.AreaLoadType.AllBoundariesLoad) { StartPressure = -1 });
            Run(project);
            // The three stability steps, in this order, each completed.
            Assert.Equal(new[] { "Boundary Exists", "Model OK", "Load Status (1 cases)" }, project.Stability.Select(s => s.Text));
            Assert.All(project.Stability, s => Assert.Equal(CurrentStatus.COMPLETED, s.Status));
            Assert.Contains(project.Stability.Last().Tables, t => t is UniformAreaLoadTable);
            Assert.False(project.AnalysisInfo.HasError);
            Assert.Single(project.Results);
        }

        [Fact]
        public void AnAreaLoadOnNoPlateLeavesItsWarningInTheAnalysisStatus()
        {
            var project = Slab(true);
            var dead = AddCase(project, "Dead", LoadSource.Dead_Loads);
            AddLoad(project, dead, new AreaLoad(AreaLoad.AreaLoadType.AllBoundariesLoad) { StartPressure = -1, EndPressure = -1 });
            // The circle at (50, 50) with radius 1 lies wholly outside the 20 x 10 slab; it is
            // logged as a warning and does not count as an analysis error.
            AddLoad(project, dead, new AreaLoad(AreaLoad.AreaLoadType.Circle) { Name = "Away", Center = new Point3D(50, 50), Radius = 1, StartPressure = -1, EndPressure = -1 });
            AddCombination(project, "D", (dead, 1.0));
            Run(project);
            Assert.False(project.AnalysisInfo.HasError);
            Assert.Equal(new[] { "Area load Away falls on no plate." }, project.AreaLoadInfo.Log.Lines);
        }

        [Fact]
        public void ARectangleWithAHoleABeamAndAColumnMeshesInsideTheOutlineWithNodesAtTheColumnAndAlongTheBeam()
        {
            var project = Slab(true);
            var model = project.Model;
            // IsHole is set on the area template, so the next area added is a hole; the plates
            // then sum to 200 less its 9.
            Set(new TemplateAreaInspector(ControllerOf(model).AreaTemplate), "IsHole", true);
            Assert.True(ControllerOf(model).AddArea(Square(4, 3, 3)));
            Assert.True(ControllerOf(model).AddLineStiffener(P(2, 8), P(18, 8)));
            Assert.True(ControllerOf(model).AddPointSupport(P(15, 4)));
            var beam = model.LineStiffeners.Single();

            Run(project);

            Assert.False(project.MeshingInfo.HasError);
            var plates = model.AllPlates.ToList();
            Assert.NotEmpty(plates);
            foreach (var plate in plates)
            {
                // Each plate's centroid lies inside the outline and outside the hole, and each
                // plate has been given an ID.
                Assert.True(model.HasBoundaryAt(plate.Centroid.X, plate.Centroid.Y));
                Assert.False(model.InAHole(plate.Centroid));
                Assert.NotEqual(0, plate.ID);
            }
            Assert.Equal(200 - 9, plates.Sum(p => p.Area), 6);
            Assert.True(IsPlateNode(project, P(15, 4)));

            // The beam is divided where plate nodes lie along it, and only there.
            var ratios = model.MemberMeshResults.Results(beam.ID);
            // More than the two ends, so the beam really is divided.
            Assert.True(ratios.Count > 2);
            Assert.All(ratios, r => Assert.True(IsPlateNode(project, beam.PointAtRatio(r))));
            // The reverse check: each mesh node strictly between the beam's ends on y = 8 matches
            // one of the beam's ratios.
            Assert.All(model.AllNodes.Where(n => Math.Abs(n.Y - 8) < cTolerance && n.X > 2 + cTolerance && n.X < 18 - cTolerance),
                n => Assert.Contains(ratios, r => beam.PointAtRatio(r).IsClose(n, cTolerance)));
        }

        [Fact]
        public void AModelWithNoAreaHasNoBoundary()
        {
            // A project whose model has no area at all.
            var project = ControllerOf(NewModel()).Project;
            Run(project);
            // The one error shows up in meshing, as the only stability step and in the analysis,
            // and no mesh is made.
            Assert.Equal("No Boundary", project.MeshingInfo.Error.Heading);
            Assert.Equal("No Boundary", project.Stability.Single().Text);
            Assert.Equal("No Boundary", project.AnalysisInfo.Error.Heading);
            Assert.Null(project.Model.Mesh);
        }

        [Fact]
        public void AreaLoadsBecomePlateLoadsWithTheLoadsForceAndMoments()
        {
            var project = Slab(true);
            var dead = AddCase(project, "Dead", LoadSource.Dead_Loads);
            // A patch across many plates, and a pressure rising along x over the whole slab.
            var patch = AddLoad(project, dead, new AreaLoad(AreaLoad.AreaLoadType.Rectangle) { Center = new IXRARIX.Core.Geometry.Point3D(12.3, 5.2), Width = 6.1, Height = 3.7, StartPressure = -2 });
            // Over the 20 x 10 slab, the pressure goes from -1 at x = 0 to -3 at x = 20, averaging
            // -2, so the total is -400.
            var rising = AddLoad(project, dead, new AreaLoad(AreaLoad.AreaLoadType.AllBoundariesLoad) { PressureLoadType = AreaLoad.PressureType.LinearX, StartPressure = -1, EndPressure = -3 });
            AddCombination(project, "D", (dead, 1.0));

            Run(project);

            Assert.False(project.AnalysisInfo.HasError);
            double patchForce = -2 * 6.1 * 3.7;
            Assert.Equal(patchForce, patch.CalculateResultant(), 6);
            Assert.Equal(patchForce, patch.GeneratePlateLoads.Sum(l => l.Resultant(GlobalDOF.DZ)), 6);
            // A force along Z at (x, y) turns about X by y·F and about Y by -x·F.
            Assert.Equal(5.2 * patchForce, patch.GeneratePlateLoads.Sum(l => l.Resultant(GlobalDOF.RX)), 6);
            Assert.Equal(-12.3 * patchForce, patch.GeneratePlateLoads.Sum(l => l.Resultant(GlobalDOF.RY)), 6);
            // Only the plates under the patch get a load from it.
            Assert.True(patch.GeneratePlateLoads.Count() < project.Model.AllPlates.Count());

            Assert.Equal(-2 * 200, rising.CalculateResultant(), 6);
            Assert.Equal(-2 * 200, rising.GeneratePlateLoads.Sum(l => l.Resultant(GlobalDOF.DZ)), 6);
            // The resultant of a pressure rising from 1 to 3 along x lies at x = 35 / 3.
            Assert.Equal(-(-400) * 35.0 / 3.0, rising.GeneratePlateLoads.Sum(l => l.Resultant(GlobalDOF.RY)), 6);
            // A load on the whole slab gives one plate load for each plate.
            Assert.Equal(project.Model.AllPlates.Count(), rising.GeneratePlateLoads.Count());
        }

        [Fact]
        public void ARingLoadLeavesItsHoleAndALoadOnTheWholeSlabLeavesTheSlabsHole()
        {
            var project = Slab(true);
            Set(new TemplateAreaInspector(ControllerOf(project.Model).AreaTemplate), "IsHole", true);
            // The hole is added through the template with IsHole set, as in the mesh test; the
            // ring (x 11 to 17) stays clear of it.
            Assert.True(ControllerOf(project.Model).AddArea(Square(4, 3, 3)));
            var dead = AddCase(project, "Dead", LoadSource.Dead_Loads);
            // Radius 3 and thickness 1 leave an inner radius of 2.
            var ring = AddLoad(project, dead, new AreaLoad(AreaLoad.AreaLoadType.Ring) { Center = new IXRARIX.Core.Geometry.Point3D(14, 5), Radius = 3, Thickness = 1, StartPressure = -1 });
            var all = AddLoad(project, dead, new AreaLoad(AreaLoad.AreaLoadType.AllBoundariesLoad) { StartPressure = -1 });
            AddCombination(project, "D", (dead, 1.0));

            Run(project);

            // The ring's 32 sides: the areas of two regular 32-gons.
            double ringArea = 16 * Math.Sin(2 * Math.PI / 32) * (9 - 4);
            Assert.Equal(-ringArea, ring.GeneratePlateLoads.Sum(l => l.Resultant(GlobalDOF.DZ)), 4);
            // The ring is centred at x = 14, so RY = -14 · F.
            Assert.Equal(-14 * -ringArea, ring.GeneratePlateLoads.Sum(l => l.Resultant(GlobalDOF.RY)), 4);
            // The load on the whole slab skips the 9 of the hole, leaving 191.
            Assert.Equal(-(200 - 9), all.GeneratePlateLoads.Sum(l => l.Resultant(GlobalDOF.DZ)), 6);
            // With the self weight taken off, the applied load equals the two loads together.
            Assert.Equal(-(200 - 9) - ringArea, project.Results.Single().StaticsCheck.Applied(GlobalDOF.DZ) - project.Results.Single().SelfWeight.Z, 4);
        }

        [Fact]
        public void TheAnalysisGivesACaseForEachCombinationInItWithTheLoadsAndMomentsItApplies()
        {
            // This test has its own controller and UI, so it can see the change that the run
            // reports.
            var ui = new Shell.ShellTests.RecordingUI();
            var controller = new Controller();
            controller.SetUI(ui);
            FixedSupports();
            controller.NewProject();
            var project = controller.Project;
            Assert.True(controller.AddRectangleBoundary(new Point3D(10, 5), 20, 10));
            Assert.True(controller.AddLineSupport(P(0, 0), P(0, 10)));
            // A second wall along the top edge from x = 10 to 20, and columns at (20, 5) and (20,
            // 0): two walls and two columns in all.
            Assert.True(controller.AddLineSupport(P(10, 10), P(20, 10)));
            Assert.True(controller.AddPointSupport(P(20, 5)));
            Assert.True(controller.AddPointSupport(P(20, 0)));
            // The beam runs along y = 5 from x = 2 to 18, 16 long.
            Assert.True(controller.AddLineStiffener(P(2, 5), P(18, 5)));
            var dead = AddCase(project, "Dead", LoadSource.Dead_Loads);
            var live = AddCase(project, "Live", LoadSource.Live_Loads);
            // -0.1 over 200 gives -20 of dead load; the live patch gives -0.5 · 16 = -8.
            AddLoad(project, dead, new AreaLoad(AreaLoad.AreaLoadType.AllBoundariesLoad) { StartPressure = -0.1 });
            AddLoad(project, live, new AreaLoad(AreaLoad.AreaLoadType.Rectangle) { Center = new IXRARIX.Core.Geometry.Point3D(15, 5), Width = 4, Height = 4, StartPressure = -0.5 });
            var strength = AddCombination(project, "1.2D + 1.6L", (dead, 1.2), (live, 1.6));
            var deadOnly = AddCombination(project, "1.4D", (dead, 1.4));
            // A copy of a third combination, with IncludeInAnalysis turned off and put back in its
            // place, so it gets no result case.
            var left = new FactoredCombination(AddCombination(project, "Left out", (live, 1.0)));
            left.IncludeInAnalysis = false;
            Ok(c => project.LoadManager.ModifyFactoredCombination(project.LoadManager.FactoredCombinations.Last(), left, c));

            controller.RunAnalysis().Wait();

            Assert.Equal(ChangeType.AnalysisDone, ui.Changes.Last().Type);
            // The finishing change adds every plate to the views.
            Assert.Equal(project.Model.AllPlates.Count(), ui.Changes.Last().Added.OfType<Plate>().Count());
            Assert.False(project.AnalysisInfo.HasError);
            Assert.Equal(new[] { strength, deadOnly }, project.Results.Select(r => r.Parent));
            // The weight is taken as positive; the self weight acts as minus the factor times it.
            double weight = project.Model.AllPlates.Sum(p => p.Area * p.Thickness * p.Material.Gamma);
            Assert.True(weight > 0);
            // Each result is paired with its dead factor and its total load: (1.2, -24 - 12.8 =
            // -36.8) and (1.4, -28).
            foreach (var (rc, factor, load) in project.Results.Zip(new[] { (1.2, 1.2 * -20 + 1.6 * -8), (1.4, 1.4 * -20) }, (r, f) => (r, f.Item1, f.Item2)))
            {
                Assert.Equal(-factor * weight, rc.SelfWeight.Z, 6);
                // liveLoad is the load less the factored dead part: -12.8 for the first case and 0
                // for 1.4D.
                double applied = rc.StaticsCheck.Applied(GlobalDOF.DZ), liveLoad = load - factor * -20;
                Assert.Equal(load - factor * weight, applied, 6);
                // The weight and the loads lie along y = 5, the weight and the dead load about x = 10,
                // the live load about x = 15; placed on the nodes, the moments shift a little.
                Assert.Equal(5 * applied, rc.StaticsCheck.Applied(GlobalDOF.RX), 0.01 * Math.Abs(5 * applied));
                // RY = -(10·(applied - liveLoad) + 15·liveLoad) = -10·applied - 5·liveLoad,
                // because the live load sits 5 further along x.
                Assert.Equal(-10 * applied - 5 * liveLoad, rc.StaticsCheck.Applied(GlobalDOF.RY), 0.01 * Math.Abs(10 * applied));
                Assert.Equal(project.Model.AllPlates.Count(), rc.PlateResults.Count);
                // The walls and the columns carry the load.
                var walls = rc.LineSupportResults.Select(r => r.ForceZ).ToList();
                var columns = rc.PointSupportResults.Select(r => r.ForceZ).ToList();
                Assert.Equal((2, 2), (walls.Count, columns.Count));
                // The reactions balance the applied vertical load.
                Assert.Equal(-rc.StaticsCheck.Applied(GlobalDOF.DZ), walls.Sum() + columns.Sum(), 3);
                // FindCase maps a plate result back to the case that holds it.
                Assert.Same(rc, project.FindCase(rc.PlateResults[0]));
                // The beam's segments between plate nodes make one result.
                Assert.Equal(project.Model.LineStiffeners[0].Name, rc.LineStiffenerResults.Single().StiffenerName);
                // The beam's length, 18 - 2.
                Assert.Equal(16, rc.LineStiffenerResults[0].Length, 6);
                // The extremes of two reactions that differ.
                Assert.True(walls.Max() > walls.Min() && columns.Max() > columns.Min());
                Assert.Equal((columns.Max(), columns.Min()), (rc.Extremes.PointSupportFZ.Max, rc.Extremes.PointSupportFZ.Min));
                Assert.Equal((walls.Max(), walls.Min()), (rc.Extremes.LineSupportFz.Max, rc.Extremes.LineSupportFz.Min));
            }
        }

        [Fact]
        public void ASlabOnTheGroundStandsOnBearingSpringsUnderEveryPlate()
        {
            var project = ControllerOf(NewModel()).Project;
            var soil = new TemplateAreaInspector(ControllerOf(project.Model).AreaTemplate);
            // Flexible support with a subgrade value is set on the area template before the area
            // is added, so the whole slab rests on the soil.
            Set(soil, "Support", Area.AreaSupport.Flexible);
            Set(soil, "SupportSubgrade", 0.2);
            Assert.True(ControllerOf(project.Model).AddArea(Square(0, 0, 10)));
            var dead = AddCase(project, "Dead", LoadSource.Dead_Loads);
            // A 2 x 2 patch at -1 gives -4 at (7, 6).
            AddLoad(project, dead, new AreaLoad(AreaLoad.AreaLoadType.Rectangle) { Center = new IXRARIX.Core.Geometry.Point3D(7, 6), Width = 2, Height = 2, StartPressure = -1 });
            AddCombination(project, "D", (dead, 1.0));

            Run(project);

            Assert.False(project.AnalysisInfo.HasError);
            Assert.True(project.Model.AllPlates.All(p => p.HasBearingPressure));
            var statics = project.Results.Single().StaticsCheck;
            double weight = project.Results.Single().SelfWeight.Z;
            Assert.Equal(-4, statics.Applied(GlobalDOF.DZ) - weight, 6);
            // The load at (7, 6), the weight at the slab's center; placed on the nodes, the moments
            // shift a little.
            Assert.Equal(6 * -4 + 5 * weight, statics.Applied(GlobalDOF.RX), 0.05);
            Assert.Equal(-(7 * -4 + 5 * weight), statics.Applied(GlobalDOF.RY), 0.05);
        }

        [Fact]
        public void PlatesWhereAreasOverlapTakeTheSumOfTheirThicknessesAndBothNames()
        {
            var project = ControllerOf(NewModel()).Project;
            Assert.True(ControllerOf(project.Model).AddArea(Square(0, 0, 10)));
            // Only the second area, added after this, gets the thickness of 20; the two areas
            // overlap between x = 5 and x = 10.
            Set(new TemplateAreaInspector(ControllerOf(project.Model).AreaTemplate), "MeshThickness", 20.0);
            Assert.True(ControllerOf(project.Model).AddArea(Square(5, 0, 10)));
            Assert.True(ControllerOf(project.Model).AddLineSupport(P(0, 0), P(0, 10)));

            Run(project);

            Assert.False(project.MeshingInfo.HasError);
            var (a, b) = (project.Model.Areas[0], project.Model.Areas[1]);
            Assert.NotEqual(a.Mesh.Thickness, b.Mesh.Thickness);
            foreach (var plate in project.Model.MeshedPlates)
            {
                double x = plate.Centroid.X;
                // Left of 5 only the first area covers a plate, right of 10 only the second, and
                // between them both, whose thicknesses add.
                var (thickness, prefix) = x < 5 ? (a.Mesh.Thickness, a.Name + "-P") : x > 10 ? (b.Mesh.Thickness, b.Name + "-P") : (a.Mesh.Thickness + b.Mesh.Thickness, null);
                Assert.Equal(thickness, plate.Thickness);
                if (prefix != null)
                    Assert.StartsWith(prefix, plate.Name);
                else
                    Assert.True(plate.BelongsTo(a) && plate.BelongsTo(b));
            }
        }

        [Fact]
        public void CancelStopsTheAnalysisWithItsOwnMessage()
        {
            var project = Slab(true);
            AddCombination(project, "D", (AddCase(project, "Dead", LoadSource.Dead_Loads), 1.0));
            var cancel = new CancellationTokenSource();
            var progress = new DoublePipelineProgress();
            // Cancels as soon as the analysis progress opens, that is after meshing has finished.
            progress.AnalysisProgress.Changed += () =>
            {
                if (progress.AnalysisProgress.IsOpen)
                    cancel.Cancel();
            };
            project.RunAnalysis(progress, cancel.Token);
            Assert.False(project.MeshingInfo.HasError);
            Assert.Equal(Project.AnalysisCancelled, project.AnalysisInfo.Error.Heading);
            Assert.Empty(project.Results);
            // The progress is closed again even though the run was cancelled.
            Assert.False(progress.AnalysisProgress.IsOpen);

            // Cancelled before it starts, the mesh stops with the same message.
            Run(project, cancel.Token);
            Assert.Equal(Project.AnalysisCancelled, project.MeshingInfo.Error.Heading);
            Assert.Equal(Project.AnalysisCancelled, project.AnalysisInfo.Error.Heading);
        }
    }
}
