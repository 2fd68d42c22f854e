using System;
using System.Linq;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Inspectors.Loads;
using IXRARIX.VisualPlate.Inspectors.Model;
using IXRARIX.VisualPlate.Management;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;
using RecordingUI = VisualPlate.Tests.Shell.ShellTests.RecordingUI;

namespace VisualPlate.Tests.Inspectors
{
    /// <summary>
    /// The inspectors of point supports, load points and area loads, and the template of the next
    /// point support, as the inspector panel drives them.
    /// </summary>
    [Collection("VP.Controller")]
    public class PointAndLoadInspectorTests : IDisposable
    {
        private readonly RecordingUI mUI = new RecordingUI { SaveAnswer = false };
        private readonly Controller mController = VP.Controller;

        /// <summary>
        /// The 20 x 10 slab with a beam and a load point at (15, 5), nothing selected; new
        /// supports start fixed.
        /// </summary>
        public PointAndLoadInspectorTests()
        {
            Loads.ControllerLoadTests.Start(mController, mUI);
            FixedSupports();
        }

        public void Dispose() => mController.NewProject();

        private Project Project => mController.Project;

        [Fact]
        public void ThePointSupportInspectorEditsTheSupportAndItsRefinementAndRefusesANegativeArea()
        {
            Assert.True(mController.AddPointSupport(P(5, 5)));
            PointSupport support = Project.PointSupports[0];
            mController.ChangeSelection(support);
            var inspector = PointSupportInspector.TryConstruct();
            // No stiffness row is offered until the support is SpecifiedK.
            Assert.DoesNotContain(inspector.Items(), r => r.ID == "StiffnessFz");
            mUI.Changes.Clear();

            Set(inspector, "SupportFz", PointSupportType.SpecifiedK);
            Assert.Equal(PointSupportType.SpecifiedK, support.DZ.Type);
            // The edit makes a single Data change, and that change lists the support.
            Assert.Contains(support, Assert.Single(mUI.Changes, c => c.Type == ChangeType.Data).Modified);
            Set(inspector, "StiffnessFz", 500.0);
            Assert.Equal((PointSupportType.SpecifiedK, 500.0), (support.DZ.Type, support.DZ.K));

            Set(inspector, "MaximumElementArea", 4.0);
            Assert.Equal(4.0, support.Refinement.MaximumElementArea);
            Set(inspector, "MaximumElementArea", -1.0);
            // A negative area is refused: the refinement keeps 4.0 and the error goes to the UI.
            Assert.Equal(4.0, support.Refinement.MaximumElementArea);
            Assert.Equal("The refined element area must be greater than zero.", mUI.Errors.Single());
            // Zero takes the refinement away.
            Set(inspector, "MaximumElementArea", 0.0);
            Assert.Null(support.Refinement);
        }

        [Fact]
        public void TheLoadPointInspectorRenamesAndMovesTheLoadPointAndRefusesATakenName()
        {
            Assert.True(mController.AddLoadPoint(P(2, 2)));
            LoadPoint point = Project.LoadPoints[0];
            mController.ChangeSelection(point);
            var inspector = LoadPointInspector.TryConstruct();

            Set(inspector, "Name", "LP9");
            Set(inspector, "X", 12.0);
            Assert.Equal(("LP9", 12.0, 5.0), (point.Name, point.X, point.Y));
            // An edit through the inspector marks the project as modified.
            Assert.True(mController.IsModified);

            // Names are compared without regard to case.
            string taken = Project.LoadPoints[1].Name.ToLowerInvariant();
            Set(inspector, "Name", taken);
            Assert.Equal("LP9", point.Name);
            // The message repeats the name as it was typed, in lower case.
            Assert.Equal($"Load Point name {taken} is already used.", mUI.Errors.Single());
        }

        [Fact]
        public void TheTemplateInspectorEditsTheTemplateThatPlacesNewSupports()
        {
            var support = mController.PointSupportTemplate;
            var supportInspector = new TemplatePointSupportInspector(support);
            // The template inspector has no X or Y rows.
            Assert.DoesNotContain(supportInspector.Items(), r => r.ID == "X" || r.ID == "Y");
            Set(supportInspector, "SupportRx", PointSupportType.Free);
            Set(supportInspector, "MaximumElementArea", 9.0);
            Assert.True(mController.AddPointSupport(P(5, 5)));
            PointSupport placed = Project.PointSupports.Last();
            // The support placed next takes the free rotation and the refinement from the
            // template.
            Assert.Equal((PointSupportType.Free, 9.0), (placed.RX.Type, placed.Refinement.MaximumElementArea));
        }

        [Fact]
        public void AClickedAreaLoadGoesToItsInspectorWhichMakesItACircleOfItsArea()
        {
            Assert.True(mController.AddLoad(Project.ServiceCases[0], new AreaLoad(Project.Areas[0]) { StartPressure = -0.1, EndPressure = -0.1 }));
            AreaLoad load = Project.Loads.OfType<AreaLoad>().Single();
            mController.ChangeSelection(Project.Areas[0]);
            // A click on the load's visual (BaseView.OnViewClick) makes it the selection.
            mController.ChangeSelection(load);
            // The second ChangeSelection replaced the area, so no area inspector is built.
            Assert.Null(AreaInspector.TryConstruct());
            var inspector = AreaLoadInspector.TryConstruct();
            mUI.Changes.Clear();

            Set(inspector, "Type", "Circular Load");
            Assert.Same(load, Assert.Single(mUI.Changes).Modified.Single());
            Assert.Equal(AreaLoad.AreaLoadType.Circle, load.Type);
            // The circle keeps the area of the 20 x 10 slab and sits at its centre, (10, 5); 200 =
            // π r², so r is about 7.98. The checks round away floating error.
            Assert.Equal((10.0, 5.0), (Math.Round(load.Center.X, 9), Math.Round(load.Center.Y, 9)));
            Assert.Equal(200.0, Math.PI * load.Radius * load.Radius, 9);
        }

        [Fact]
        public void TheAreaLoadInspectorCommitsTheLoadsEditAndRefusesAnEmptyLoad()
        {
            Assert.True(mController.AddLoad(Project.ServiceCases[0], new AreaLoad(Project.Areas[0]) { StartPressure = -0.1, EndPressure = -0.1 }));
            AreaLoad load = Project.Loads.OfType<AreaLoad>().Single();
            // No load inspector until the load is selected; toggling with nothing selected selects
            // it alone.
            Assert.Null(AreaLoadInspector.TryConstruct());
            mController.ToggleSelection(load);
            var inspector = AreaLoadInspector.TryConstruct();
            mUI.Changes.Clear();

            // The pressure the load has already is no edit.
            Set(inspector, "InspectorW", -0.1);
            // Setting the pressure the load already has records no change.
            Assert.Empty(mUI.Changes);
            Set(inspector, "InspectorW", -0.3);
            // The single pressure sets both the start and the end pressure.
            Assert.Equal((-0.3, -0.3), (load.StartPressure, load.EndPressure));
            Assert.Same(load, Assert.Single(mUI.Changes).Modified.Single());

            Set(inspector, "InspectorW", 0.0);
            // Zero is refused: the pressure stays -0.3 and the error goes to the UI.
            Assert.Equal(-0.3, load.StartPressure);
            Assert.Equal("An area load needs a pressure or a moment.", mUI.Errors.Single());
        }
    }
}
