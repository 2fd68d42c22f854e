using System;
using System.Linq;
using IXRARIX.Data.Shapes;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Inspectors;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Management.ViewModels.Model;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;
using RecordingUI = VisualPlate.Tests.Shell.ShellTests.RecordingUI;

namespace VisualPlate.Tests.Inspectors
{
    /// <summary>
    /// The view models of the model's objects: an edit reaches the model only through the
    /// controller.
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
    }
}
