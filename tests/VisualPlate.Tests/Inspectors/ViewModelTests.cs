using System;
using System.Linq;
using IXRARIX.Data;
using IXRARIX.Data.Shapes;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Inspectors;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Management.ViewModels;
using IXRARIX.VisualPlate.Management.ViewModels.Model;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;
using RecordingUI = VisualPlate.Tests.Shell.ShellTests.RecordingUI;

namespace VisualPlate.Tests.Inspectors
{
    /// <summary>
    /// The view models of the model's objects and of the project settings: they show the model's
    /// own values, and an edit reaches the model only through the controller.
    /// </summary>
    [Collection("VP.Controller")]
    public class ViewModelTests : IDisposable
    {
        private readonly RecordingUI mUI = new RecordingUI { SaveAnswer = false };
        private readonly Controller mController = VP.Controller;

        public ViewModelTests() => Loads.ControllerLoadTests.Start(mController, mUI);

        public void Dispose() => mController.NewProject();

        private Project Project => mController.Project;

        [Fact]
        public void ABeamViewShowsTheBeamAndItsEditsWaitForTheController()
        {
            Member beam = Project.LineStiffeners[0];
            var ui = new UIBeam(beam, null);
            Assert.Equal((beam.Name, 10.0, beam.Section.SectionName), (ui.Name, ui.BeamLength, ui.DatabaseShape));
            Assert.Equal((0.0, 5.0, 10.0), (ui.Location1.X, ui.Location1.Y, ui.Location2.X));

            ui.Offset = 2.0;
            Assert.Equal(0.0, beam.OffsetZ);
            Assert.True(mController.ModifyLineStiffeners(new ModificationSet<Member> { ModificationPair.Create(beam, ui.Template) }));
            Assert.Equal(2.0, beam.OffsetZ);

            // Another kind of section is a section of its own, for all the beams edited.
            ui.ClearTemplates();
            ui.Source = MemberSection.ShapeSourceDisplay[ShapeSource.StandardParametric];
            Assert.Null(ui.Template);
            Assert.True(mController.ModifyLineStiffeners(new[] { beam }, ui.SectionTemplate));
            Assert.Equal(ShapeSource.StandardParametric, beam.Section.Source);
            Assert.Contains("ParametricShape", ui.BrowsableProperties().Where(r => r.IsVisible).Select(r => r.ID));
        }

        [Fact]
        public void AnEndLocationEditMovesTheMemberEnd()
        {
            Assert.True(mController.AddLineSupport(P(0, 0), P(20, 0)));
            Member wall = Project.LineSupports[0];
            var ui = new UILineSupport(wall, null);
            ui.Location2.X = 15.0;
            Assert.Equal(20.0, wall.Node2.X);

            BaseInspector.MemberMove(new[] { ui });
            Assert.Equal(15.0, wall.Node2.X);
            Assert.Equal(15.0, wall.Length, 9);
            Assert.Contains(wall.Node2, mUI.Changes.Last().Modified);
        }

        [Fact]
        public void TheProjectSettingsShowAndChangeTheProjectsCriteria()
        {
            var ui = new UIProjectSettings(Project.Criteria);
            Assert.Equal(Project.Criteria.SDS, ui.SDS);

            ui.SDS = 0.3;
            ui.Title = "Deck";
            Assert.Equal((0.3, "Deck"), (Project.Criteria.SDS, Project.Criteria.ProjectTitle));
            Assert.Equal("Deck", mController.SmartProjectTitle);

            ui.SDS = 0;
            Assert.Equal(0.3, Project.Criteria.SDS);
            Assert.Equal("SDS must be positive", mUI.Errors.Single());
        }
    }
}
