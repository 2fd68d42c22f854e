/*
 * Tests how the controller adds and edits service cases, loads and factored combinations, and that
 * a project written to a binary stream reads back the same. Both test classes build the same
 * starting project through Start, which is internal so other test classes can start from it too.
 * ControllerLoadTests uses a controller of its own; ViewModelLoadTests uses VP.Controller, so it
 * joins the "VP.Controller" collection defined here. Describe flattens a project's cases, loads
 * and combinations into one string, so a round trip is compared as a whole. Errors and changes are
 * read back from the RecordingUI that the controller reports to.
 */
using System.IO;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Data;
using IXRARIX.Data.Load;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Management.ViewModels.Loads;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;
using RecordingUI = VisualPlate.Tests.Shell.ShellTests.RecordingUI;

namespace VisualPlate.Tests.Loads
{
    /// <summary>
    /// The loads of a project as the controller and the load view models edit them, and as the
    /// project file keeps them.
    /// </summary>
    [Collection("Model")]
    public class ControllerLoadTests
    {
        private readonly RecordingUI mUI = new RecordingUI();
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a fresh controller and
        /// recording UI.
        /// </summary>
        private readonly Controller mController = new Controller();

        public ControllerLoadTests() => Start(mController, mUI);

        /// <summary>
        /// A new project in controller: a 20 x 10 slab with a beam and a load point, dead and live
        /// cases and a combination.
        /// </summary>
        internal static void Start(Controller controller, RecordingUI ui)
        {
            // The UI is set first, so that any error or change from the setup steps goes to this
            // test's recording UI.
            controller.SetUI(ui);
            controller.NewProject();
            // Centred at (10, 5), 20 wide and 10 deep: the slab runs from (0, 0) to (20, 10).
            Assert.True(controller.AddRectangleBoundary(new Point3D(10, 5), 20, 10));
            Assert.True(controller.AddLineStiffener(P(0, 5), P(10, 5)));
            Assert.True(controller.AddLoadPoint(P(15, 5)));
            Assert.True(controller.AddServiceCase("Dead", LoadSource.Dead_Loads));
            Assert.True(controller.AddServiceCase("Live", LoadSource.Live_Loads));
            // The cases are indexed in the order they were added: 0 is dead, 1 is live.
            var (dead, live) = (controller.Project.ServiceCases[0], controller.Project.ServiceCases[1]);
            // Each setup step is asserted, so a refused step fails the test at that step.
            Assert.True(controller.AddFactoredCombination(new FactoredCombination("1.2D+1.6L", CombinationType.Strength, new[] { Pair(dead, 1.2), Pair(live, 1.6) })));
        }

        private Project Project => mController.Project;

        internal static System.Collections.Generic.KeyValuePair<ServiceCase, double> Pair(ServiceCase sc, double factor) =>
            new System.Collections.Generic.KeyValuePair<ServiceCase, double>(sc, factor);

        /// <summary>
        /// One line per case, load and combination, IDs included, so the read project must keep
        /// every listed field; the area load resultant is rounded to six decimals. A load that is
        /// neither an area nor a point load is cast to MemberLoad.
        /// </summary>
        private static string Describe(Project project) => string.Join("\n",
            project.ServiceCases.Select(sc => $"{sc.ID} {sc.Name} {sc.LoadSource} {sc.SelfWeightType} {sc.IncludeInAnalysis} {sc.LoadCount}")
            .Concat(project.Loads.Select(l => $"{l.ID} {l.Parent.Name} {l.Name} " + (l is AreaLoad a
                ? $"{a.Type} {a.Area?.Name} {a.PressureLoadType} {a.StartPressure} {a.EndPressure} {a.Mx} {a.My} {a.Center.X} {a.Center.Y} {a.Radius} {a.Width} {a.Height} {a.Thickness} {a.CalculateResultant():0.######}"
                : l is PointLoad p ? $"{p.Element.Name} {p.Fz} {p.Mx} {p.My}" : $"{((MemberLoad)l).Member.Name} {((MemberLoad)l).Fz}")))
            .Concat(project.FactoredCombinations.Select(fc => $"{fc.ID} {fc.Name} {fc.CombinationType} {fc.IncludeInAnalysis} {fc.IsSeismicOS} {fc.EffectiveEquation}")));

        [Fact]
        public void AServiceCaseIsNamedAndACombinationNeedsAFactorOnTheProjectsCases()
        {
            var (dead, live) = (Project.ServiceCases[0], Project.ServiceCases[1]);
            // A null name is given a default: the first such case is "Case 1".
            Assert.True(mController.AddServiceCase(null, LoadSource.Other_Loads));
            Assert.Equal("Case 1", Project.ServiceCases.Last().Name);
            // The dead case carries the self weight, down the vertical axis.
            Assert.Equal(-1.0, dead.SelfWeightFactor(IXRARIX.Core.Interfaces.Cartesian.Z, IXRARIX.Core.Interfaces.Cartesian.Z));
            Assert.Equal(0.0, live.SelfWeightFactor(IXRARIX.Core.Interfaces.Cartesian.Z, IXRARIX.Core.Interfaces.Cartesian.Z));

            // A combination needs a factor, on cases of the project.
            Assert.False(mController.AddFactoredCombination(new FactoredCombination("W", CombinationType.Strength, new[] { Pair(new ServiceCase("Wind", LoadSource.Wind_Loads), 1.0) })));
            Assert.Equal("Service case Wind is not in the project.", mUI.Errors.Last());
            // A single factor of zero counts as no factor, so this combination is refused too.
            Assert.False(mController.AddFactoredCombination(new FactoredCombination("Empty", CombinationType.Strength, new[] { Pair(dead, 0.0) })));
            Assert.Equal("A combination needs a factor on a service case.", mUI.Errors.Last());
            Assert.Single(Project.FactoredCombinations);
        }

        [Fact]
        public void LoadsAndCombinationsSaveAndLoadWithTheProject()
        {
            var live = Project.ServiceCases[1];
            mController.ChangeSelection(new BaseData[] { Project.Areas[0], Project.LineStiffeners[0], Project.LoadPoints[0] });
            // One load per selected object, each -0.5: three loads on the live case.
            Assert.True(mController.AddLoadsOnSelection(live, -0.5));
            Assert.Equal(3, live.LoadCount);
            Assert.True(mController.AddLoad(Project.ServiceCases[0], new AreaLoad(AreaLoad.AreaLoadType.Circle)
                { Center = new Point3D(5, 5), Radius = 2, PressureLoadType = AreaLoad.PressureType.LinearY, StartPressure = -1, EndPressure = -2, Mx = 1, My = -2 }));
            string expected = Describe(Project);

            var stream = new MemoryStream();
            Project.Write(new BinaryWriter(stream));
            // The stream is rewound, else the reader would start at its end.
            stream.Position = 0;
            var read = Project.Read(new BinaryReader(stream));
            Assert.Equal(expected, Describe(read));
            // The loads read follow their objects, and place their area loads on the model read.
            Assert.Equal(new BaseData[] { read.LoadPoints[0], read.ServiceCases[1].NodeLoads.Single() }, Edit(c => c.Remove(read.LoadPoints[0])).Removed);
        }
    }

    /// <summary>
    /// Tests in one collection already run one at a time; this also keeps the collection from
    /// running alongside any other, as VP.Controller is one shared object.
    /// </summary>
    [CollectionDefinition("VP.Controller", DisableParallelization = true)]
    public class ProgramControllerCollection
    {
    }

    /// <summary>
    /// The view models edit through the program's controller (VP.Controller), which no other test
    /// may use at the same time.
    /// </summary>
    [Collection("VP.Controller")]
    public class ViewModelLoadTests
    {
        private readonly RecordingUI mUI = new RecordingUI();
        private readonly Controller mController = VP.Controller;

        public ViewModelLoadTests() => ControllerLoadTests.Start(mController, mUI);

        private Project Project => mController.Project;

        [Fact]
        public void TheCombinationDialogsCopyIsGivenToTheCombinationWhichIsThenDeleted()
        {
            var combo = Project.FactoredCombinations[0];
            var (dead, live) = (Project.ServiceCases[0], Project.ServiceCases[1]);
            // As the dialog does: its grid edits a copy, and OK gives the copy to the combination.
            // The name loses its leading spaces; a factor of zero takes the case out.
            var copy = new FactoredCombination(combo);
            // The inspector edits the copy only: the live factor on combo stays 1.6 until the copy
            // is given to it.
            var inspector = new SingleInspector(new UIFactoredCombination(copy));
            inspector.Items().Single(r => r.ID == "EquationName").SetValue(" 1.2D");
            inspector.Items().Single(r => r.ID == "Factors[Live]").SetValue("0");
            inspector.Items().Single(r => r.ID == "Include").SetValue("No");
            Assert.Equal(1.6, combo.Factor(live));
            mUI.Changes.Clear();
            // Giving the copy to combo is recorded as one change with combo as its only modified
            // object; the name loses its leading space and the zero factor takes the live case
            // out.
            Assert.True(mController.ModifyFactoredCombination(combo, copy));
            Assert.Equal(("1.2D", 1.2, false), (combo.Name, combo.Factor(dead), combo.IncludeInAnalysis));
            Assert.Equal("1.2D", combo.EffectiveEquation);
            Assert.False(combo.ContainsServiceCase(live));
            Assert.Same(combo, Assert.Single(mUI.Changes).Modified.Single());

            // Delete, as one change.
            mUI.Changes.Clear();
            // A combination is deleted through DeleteLoads, as one change with it as the only
            // removed object.
            Assert.True(mController.DeleteLoads(new BaseData[] { combo }));
            Assert.Empty(Project.FactoredCombinations);
            Assert.Same(combo, Assert.Single(mUI.Changes).Removed.Single());
        }
    }
}
