/*
 * Drives BeamInspector and TemplateBeamInspector on the program's shared controller, which is
 * started with the load-test slab; Dispose gives it a new project for later tests. Set writes a
 * row by its ID, as the inspector panel does. The first test counts the recorded Data changes
 * after each edit, showing one change per edit across every selected beam. The second test edits
 * the line stiffener template and checks that the next placed beam takes its offset and section
 * source.
 */
using System;
using System.Linq;
using IXRARIX.Data.Shapes;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Inspectors.Model;
using IXRARIX.VisualPlate.Management;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;
using RecordingUI = VisualPlate.Tests.Shell.ShellTests.RecordingUI;

namespace VisualPlate.Tests.Inspectors
{
    /// <summary>
    /// The inspector of the selected line stiffeners: an edit of a row, or a new kind of section,
    /// goes to all of them as one change of the controller.
    /// </summary>
    public class BeamInspectorTests : IDisposable
    {
        private readonly RecordingUI mUI = new RecordingUI { SaveAnswer = false };
        private readonly Controller mController = VP.Controller;

        public BeamInspectorTests() => Loads.ControllerLoadTests.Start(mController, mUI);

        public void Dispose() => mController.NewProject();

        [Fact]
        public void TheBeamInspectorEditsAllTheSelectedBeamsAtOnce()
        {
            Project project = mController.Project;
            Assert.True(mController.AddLineStiffener(P(10, 0), P(10, 10)));
            mController.ChangeSelection(project.LineStiffeners);
            var inspector = BeamInspector.TryConstruct();
            Assert.Contains("TotalLength", inspector.Items().Select(r => r.ID));
            // Changes from setup and selection are cleared, so the counts below see only the
            // inspector's edits.
            mUI.Changes.Clear();

            Set(inspector, "Offset", 2.0);
            Assert.All(project.LineStiffeners, b => Assert.Equal(2.0, b.OffsetZ));
            Assert.Single(mUI.Changes, c => c.Type == ChangeType.Data);

            Set(inspector, "Source", MemberSection.ShapeSourceDisplay[ShapeSource.StandardParametric]);
            Assert.All(project.LineStiffeners, b => Assert.Equal(ShapeSource.StandardParametric, b.Section.Source));
            // There are two Data changes in all: one for the offset and one for the source.
            Assert.Equal(2, mUI.Changes.Count(c => c.Type == ChangeType.Data));
        }

        [Fact]
        public void TheTemplateBeamInspectorEditsTheTemplateThatPlacesNewBeams()
        {
            Project project = mController.Project;
            var ui = mController.LineStiffenerTemplate;
            var inspector = new TemplateBeamInspector(ui);
            Assert.DoesNotContain(inspector.Items(), r => r.ID == "X" || r.ID == "Y");

            Set(inspector, "Offset", 3.0);
            Set(inspector, "Source", MemberSection.ShapeSourceDisplay[ShapeSource.StandardParametric]);
            Assert.True(mController.AddLineStiffener(P(0, 0), P(5, 0)));
            Member placed = project.LineStiffeners.Last();
            // Both template edits reach the beam placed afterwards.
            Assert.Equal((3.0, ShapeSource.StandardParametric), (placed.OffsetZ, placed.Section.Source));
        }
    }
}
