using System;
using System.Collections.Immutable;
using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.VisualPlate.Data;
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
        /// A case of the project's combination with two wall reactions, the model's weight and its
        /// center.
        /// </summary>
        private ResultCase Case()
        {
            Assert.True(mController.AddLineSupport(P(0, 0), P(20, 0)));
            Assert.True(mController.AddLineSupport(P(0, 10), P(20, 10)));
            var walls = Project.LineSupports;
            return new ResultCase(1, Project.FactoredCombinations[0],
                ImmutableArray.Create(new LineSupportResult("1.2D+1.6L", walls[0], 3.0, -1.5), new LineSupportResult("1.2D+1.6L", walls[1], 7.0, 0.5)),
                ImmutableArray<LineStiffenerResult>.Empty, ImmutableArray<PointSupportResult>.Empty, ImmutableArray<PlateResult>.Empty,
                null, new Vector3D(0, 0, -10), new Point3D(10, 5, 0));
        }

        [Fact]
        public void TheCaseSummaryShowsTheCasesOwnValues()
        {
            ResultCase rc = Case();
            var summary = new UIResultCase(rc);

            Assert.Equal((7.0, 3.0), (summary.LineSupportReaction.ForceZ.Max, summary.LineSupportReaction.ForceZ.Min));
            Assert.Equal((0.5, -1.5), (summary.LineSupportReaction.MomentX.Max, summary.LineSupportReaction.MomentX.Min));
            Assert.Equal((10.0, 10.0, 5.0), (summary.Weight, summary.CenterX, summary.CenterY));
            // Groups of objects the project does not have, and the statics direction without a
            // statics check, are not shown.
            var rows = summary.BrowsableProperties().Where(r => r.IsVisible).Select(r => r.ID).ToList();
            Assert.Contains("LineSupportReaction", rows);
            Assert.Contains("PlateResult", rows);
            Assert.DoesNotContain("PointSupportResult", rows);
            Assert.DoesNotContain("Direction", rows);
            // Without plates and beams the case has no displacement.
            Assert.Equal("none", summary.DisplayValue(nameof(UIResultCase.DisplacementZ), true));
        }

        [Fact]
        public void OneLineSupportResultShowsItsNameAndSeveralTheirEnvelope()
        {
            ResultCase rc = Case();
            var one = new UILineSupportResult(rc.LineSupportResults[1]);
            Assert.Equal(Project.LineSupports[1].Name, one.Name);
            Assert.Equal((7.0, 7.0), (one.ForceZ.Max, one.ForceZ.Min));

            var both = new UILineSupportResult(rc.LineSupportResults.Select(r => new UILineSupportResult(r)).ToList(), false);
            Assert.Equal("envelope", both.Name);
            Assert.Equal((7.0, 3.0), (both.ForceZ.Max, both.ForceZ.Min));
            Assert.Contains(" to ", both.DisplayValue(nameof(UILineSupportResult.ForceZ), false));
        }
    }
}
