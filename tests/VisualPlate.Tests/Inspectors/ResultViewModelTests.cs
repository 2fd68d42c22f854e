using System;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Loads;
using IXRARIX.VisualPlate.Data.Pipeline.DoublePipeline;
using IXRARIX.VisualPlate.Data.Results;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Management.ViewModels.Results;
using Xunit;
using static VisualPlate.Tests.Model.ModelFixture;
using RecordingUI = VisualPlate.Tests.Shell.ShellTests.RecordingUI;

namespace VisualPlate.Tests.Inspectors
{
    /// <summary>
    /// The result view models of a result case, as the result panels show them.
    /// </summary>
    [Collection("VP.Controller")]
    public class ResultViewModelTests : IDisposable
    {
        private readonly RecordingUI mUI = new RecordingUI { SaveAnswer = false };
        private readonly Controller mController = VP.Controller;

        public ResultViewModelTests() => Loads.ControllerLoadTests.Start(mController, mUI);

        public void Dispose() => mController.NewProject();

        private Project Project => mController.Project;

        /// <summary>
        /// The case of the project's combination, analysed with two walls and a live load nearer
        /// the first.
        /// </summary>
        private ResultCase Case()
        {
            Assert.True(mController.AddLineSupport(P(0, 0), P(20, 0)));
            Assert.True(mController.AddLineSupport(P(0, 10), P(20, 10)));
            Assert.True(mController.AddLoad(Project.ServiceCases[1], new AreaLoad(AreaLoad.AreaLoadType.Circle) { Center = new Point3D(5, 3), Radius = 2, StartPressure = -1 }));
            Project.RunAnalysis(new DoublePipelineProgress(), default);
            return Project.Results.Single();
        }

        [Fact]
        public void TheCaseSummaryShowsTheEnvelopeOfTheCasesWallsAndOnlyTheGroupsTheProjectHas()
        {
            ResultCase rc = Case();
            var summary = new UIResultCase(rc);

            var forces = rc.LineSupportResults.Select(r => r.ForceZ).ToList();
            var moments = rc.LineSupportResults.Select(r => r.Moment).ToList();
            Assert.NotEqual(forces[0], forces[1]);
            Assert.Equal((forces.Max(), forces.Min()), (summary.LineSupportReaction.ForceZ.Max, summary.LineSupportReaction.ForceZ.Min));
            Assert.Equal((moments.Max(), moments.Min()), (summary.LineSupportReaction.MomentX.Max, summary.LineSupportReaction.MomentX.Min));
            // Groups of objects the project does not have are not shown.
            var rows = summary.BrowsableProperties().Where(r => r.IsVisible).Select(r => r.ID).ToList();
            Assert.Contains("LineSupportReaction", rows);
            Assert.Contains("Direction", rows);
            Assert.DoesNotContain("PointSupportResult", rows);
        }
    }
}
