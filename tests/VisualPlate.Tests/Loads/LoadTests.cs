/*
 * Tests of the load manager. Each test builds the same 20 x 10 slab through the controller
 * (Sample), then adds, modifies and removes loads in changes made by Edit or Ok. Ok fails the test
 * at the first step that returns an error. Edit hands the change back so its ErrorMsg can be
 * compared with the refusal text. ControllerOf only knows models made by NewModel, which Slab
 * uses, so every model here must come from Slab.
 */
using System.Linq;
using IXRARIX.Core.Engineering;
using IXRARIX.Data;
using IXRARIX.Data.Load;
using IXRARIX.VisualPlate.Data.Loads;
using Xunit;
using static VisualPlate.Tests.Loads.ControllerLoadTests;
using static VisualPlate.Tests.Model.ModelFixture;
using ModelType = IXRARIX.VisualPlate.Data.Structure.Model.Model;

namespace VisualPlate.Tests.Loads
{
    /// <summary>
    /// Service cases, factored combinations and the loads on areas, beams and load points, made
    /// in the load manager of a model as the controller makes them.
    /// </summary>
    [Collection("Model")]
    public class LoadTests
    {
        /// <summary>
        /// The 20 x 10 slab with a beam along y = 5 and a load point at (15, 5), and its project's
        /// loads with a dead and a live case.
        /// </summary>
        private static (ModelType, LoadManager, ServiceCase, ServiceCase) Sample()
        {
            var model = Slab();
            // The beam runs 10 long along y = 5. The line load's resultant of -20 below depends on
            // that length.
            Assert.True(ControllerOf(model).AddLineStiffener(P(0, 5), P(10, 5)));
            Assert.True(ControllerOf(model).AddLoadPoint(P(15, 5)));
            var loads = ControllerOf(model).Project.LoadManager;
            ServiceCase dead = null, live = null;
            Ok(c => dead = loads.AddServiceCase("Dead", LoadSource.Dead_Loads, c));
            // The live case is the second case added. The combination further down reaches it as
            // ServiceCases[1].
            Ok(c => live = loads.AddServiceCase(null, LoadSource.Live_Loads, c));
            return (model, loads, dead, live);
        }

        [Fact]
        public void AddsModifiesAndDeletesLoadsOnAreasBeamsAndLoadPoints()
        {
            var (model, loads, dead, live) = Sample();
            var area = model.Areas[0];
            var beam = model.LineStiffeners[0];
            var point = model.LoadPoints[0];

            var uniform = new AreaLoad(area) { StartPressure = -0.1, EndPressure = -0.1 };
            var linear = new AreaLoad(area) { PressureLoadType = AreaLoad.PressureType.LinearX, StartPressure = 0, EndPressure = -0.2 };
            // The first number is Fz, the force per length along the beam: the template below
            // changes it through Fz.
            var line = new MemberLoad(beam, -2, 0, 0);
            // The arguments are Fz, Mx and My, as the FEA test below shows: Mx is zeroed here and
            // My comes out as RY there.
            var pointLoad = new PointLoad(point, -10, 5, 0);
            Ok(c => loads.AddLoad(dead, uniform, model, c));
            Ok(c => loads.AddLoad(live, linear, model, c));
            Ok(c => loads.AddLoad(live, line, model, c));
            var added = Ok(c => loads.AddLoad(live, pointLoad, model, c));
            // The change records the very instance added, and the load's Parent is set to the case
            // it went into.
            Assert.Same(pointLoad, added.Added.Single());
            Assert.Same(live, pointLoad.Parent);

            // The slab is 200 in area: the uniform load is 20 down, the linear one 20 too (an
            // average of 0.1); the line load is 2 a length over the beam's 10.
            Assert.Equal(-20.0, uniform.CalculateResultant(), 9);
            // The pressure goes from 0 to -0.2 over x, so it averages -0.1; over the 200 area that
            // gives -20.
            Assert.Equal(-20.0, linear.CalculateResultant(), 9);
            // Start and End are the x range the linear pressure spans, here the slab's full width.
            Assert.Equal((0.0, 20.0), (linear.Start, linear.End));
            Assert.Equal(-20.0, line.Resultant(GlobalDOF.DZ), 9);

            // Each template copies its load and changes one value, and ModifyLoads applies it to
            // the load itself. The linear load now averages -0.2: -0.2 * 200 = -40.
            var areaTemplate = new AreaLoad(linear) { EndPressure = -0.4 };
            // Fz = -3 over the beam's 10 gives -30.
            var lineTemplate = new MemberLoad(line) { Fz = -3 };
            var pointTemplate = new PointLoad(pointLoad) { Mx = 0 };
            Ok(c => loads.ModifyLoads(new ModificationSet<AreaLoad> { ModificationPair.Create(linear, areaTemplate) }, model, c));
            Ok(c => loads.ModifyLoads(new ModificationSet<MemberLoad> { ModificationPair.Create(line, lineTemplate) }, model, c));
            Ok(c => loads.ModifyLoads(new ModificationSet<PointLoad> { ModificationPair.Create(pointLoad, pointTemplate) }, model, c));
            Assert.Equal(-40.0, linear.CalculateResultant(), 9);
            Assert.Equal(-30.0, line.Resultant(GlobalDOF.DZ), 9);
            Assert.Equal(0.0, pointLoad.Mx);
            // Mx is already 0 and My was 0, so a zero Fz leaves nothing, and the modification is
            // refused.
            Assert.Equal("A load needs a force or a moment.",
                Edit(c => loads.ModifyLoads(new ModificationSet<PointLoad> { ModificationPair.Create(pointLoad, new PointLoad(pointLoad) { Fz = 0 }) }, model, c)).ErrorMsg);

            var removed = Ok(c => c.Remove(linear));
            Assert.Same(linear, removed.Removed.Single());
            // The live case keeps its other two loads, in the order asserted here. AllLoads lists
            // the dead case's load before them.
            Assert.Equal(new Load[] { pointLoad, line }, live.Loads);
            Assert.Equal(new Load[] { uniform, pointLoad, line }, loads.AllLoads);
        }

        [Fact]
        public void ALoadOnAnObjectOutsideTheProjectIsRefused()
        {
            // The second slab has a controller and project of its own, so its objects belong to
            // another project.
            var (model, loads, dead, _) = Sample();
            var elsewhere = Slab();
            Assert.True(ControllerOf(elsewhere).AddLoadPoint(P(1, 1)));
            Assert.True(ControllerOf(elsewhere).AddLineStiffener(P(0, 1), P(5, 1)));

            Assert.Equal("Load point " + elsewhere.LoadPoints[0].Name + " is not in the project.", Edit(c => loads.AddLoad(dead, new PointLoad(elsewhere.LoadPoints[0], -1, 0, 0), model, c)).ErrorMsg);
            Assert.Contains("is not in the project.", Edit(c => loads.AddLoad(dead, new MemberLoad(elsewhere.LineStiffeners[0], -1, 0, 0), model, c)).ErrorMsg);
            Assert.Contains("is not in the project.", Edit(c => loads.AddLoad(dead, new AreaLoad(elsewhere.Areas[0]) { StartPressure = -1 }, model, c)).ErrorMsg);
            // A case made directly, never added to the manager, is refused by its name.
            Assert.Equal("Service case Other is not in the project.",
                Edit(c => loads.AddLoad(new ServiceCase("Other", LoadSource.Other_Loads), new PointLoad(model.LoadPoints[0], -1, 0, 0), model, c)).ErrorMsg);

            // A load goes with its object, and a case with its loads (and out of its combinations).
            var pointLoad = new PointLoad(model.LoadPoints[0], -1, 0, 0);
            var beamLoad = new MemberLoad(model.LineStiffeners[0], -1, 0, 0);
            Ok(c => loads.AddLoad(dead, pointLoad, model, c));
            Ok(c => loads.AddLoad(dead, beamLoad, model, c));
            // The combination holds dead at 1.4 and the second case at 1.0, so the removal of dead
            // can be seen in it.
            var combo = new FactoredCombination("D", CombinationType.Strength, new[] { Pair(dead, 1.4), Pair(loads.ServiceCases[1], 1.0) });
            Ok(c => loads.AddFactoredCombination(combo, c));
            // Removing the load point takes its load with it, listed after the point.
            Assert.Equal(new BaseData[] { model.LoadPoints[0], pointLoad }, Ok(c => c.Remove(model.LoadPoints[0])).Removed);
            // The point load is already gone, so removing dead takes only the beam load.
            Assert.Equal(new BaseData[] { dead, beamLoad }, Ok(c => c.Remove(dead)).Removed);
            Assert.Empty(loads.AllLoads);
            Assert.Equal(new[] { loads.ServiceCases[0] }, combo.CasesAndFactors.Keys);
        }

        [Fact]
        public void AnAreaLoadsMomentsTiltItsPressureAndTheFEAGetsFactoredPieces()
        {
            var (model, loads, dead, _) = Sample();
            // A 4 x 2 patch at the slab's middle: Ixx = 4 * 2³ / 12, so Mx = 3 adds 1.125 a unit
            // of y from the center; Iyy = 2 * 4³ / 12, so My = 4 takes 0.375 a unit of x. The force
            // stays.
            var patch = new AreaLoad(AreaLoad.AreaLoadType.Rectangle) { Center = new IXRARIX.Core.Geometry.Point3D(10, 5), Width = 4, Height = 2, StartPressure = -1, EndPressure = -1, Mx = 3, My = 4 };
            Ok(c => loads.AddLoad(dead, patch, model, c));
            Assert.Equal(-8.0, patch.CalculateResultant(), 9);
            // (10, 6) is 1 above the center: -1 + 1.125 * 1 = 0.125.
            Assert.Equal(0.125, patch.Pressure(P(10, 6)), 9);
            // (12, 5) is 2 right of the center: -1 - 0.375 * 2 = -1.75.
            Assert.Equal(-1.75, patch.Pressure(P(12, 5)), 9);
            // Linear in y, from -1 at its lower edge to -3 at its upper one.
            var sloped = new AreaLoad(patch) { PressureLoadType = AreaLoad.PressureType.LinearY, EndPressure = -3, Mx = 0, My = 0 };
            // The patch spans y 4 to 6, so (8, 6) lies on its upper edge. The pressure averages -2
            // over an area of 8, giving -16.
            Ok(c => loads.AddLoad(dead, sloped, model, c));
            Assert.Equal(-3.0, sloped.Pressure(P(8, 6)), 9);
            Assert.Equal(-16.0, sloped.CalculateResultant(), 9);
            // Half a ring hangs off the slab's edge, and only the rest is loaded.
            var ring = new AreaLoad(AreaLoad.AreaLoadType.Ring) { Center = new IXRARIX.Core.Geometry.Point3D(20, 5), Radius = 2, Thickness = 1, StartPressure = -1 };
            // A tube given no width or height is refused.
            Assert.Equal("Area load width and height must be greater than zero.", Edit(c => loads.AddLoad(dead, new AreaLoad(AreaLoad.AreaLoadType.Tube) { StartPressure = -1 }, model, c)).ErrorMsg);
            Ok(c => loads.AddLoad(dead, ring, model, c));
            // With Radius as the outer radius and Thickness as the ring's width, the ring covers
            // π(2² − 1²) = 3π. Its center lies on the edge x = 20, so half of that, 1.5π, is
            // loaded.
            Assert.Equal(1.5 * System.Math.PI, ring.LoadArea, 1);

            var node = new IXRARIX.FEA.Model.Node("N", P(15, 5), false);
            // Each component is scaled by the factor 1.5: Fz -10 gives -15 on DZ, My 4 gives 6 on
            // RY. The zero Mx yields no load.
            var nodal = new PointLoad(model.LoadPoints[0], -10, 0, 4).ToFEA("P", node, 1.5).ToList();
            Assert.Equal(new[] { (GlobalDOF.DZ, -15.0), (GlobalDOF.RY, 6.0) }, nodal.Select(l => (l.Direction, l.Magnitude)));

            var beam = model.LineStiffeners[0];
            // The beam is split at 0.25 of its length: 2.5 and 7.5 of its 10.
            var segments = beam.ToFEA(p => new IXRARIX.FEA.Model.Node("n", p, false), new[] { 0.25 }, 1.0);
            // Each segment gets the line load times 1.2: -2 * 1.2 = -2.4 over its own length.
            var pieces = new MemberLoad(beam, -2, 0, 0).ToFEA("L", segments, 1.2).ToList();
            Assert.Equal(new[] { (-2.4, 2.5), (-2.4, 7.5) }, pieces.Select(l => (l.StartMagnitude, l.EndOffset - l.StartOffset)));
        }
    }
}
