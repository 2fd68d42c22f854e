using IXRARIX.VisualPlate.Controls;
using IXRARIX.VisualPlate.Data.Pipeline.DoublePipeline;
using Xunit;

namespace VisualPlate.Tests.UI
{
    /// <summary>
    /// The analysis progress as the program's progress view model shows it: the analysis track's
    /// status while that track runs, else "Working", told again at each change of either track.
    /// </summary>
    public class ProgressVMTests
    {
        [Fact]
        public void TheTitleIsTheAnalysisStatusOnlyWhileTheAnalysisTrackRuns()
        {
            var progress = new DoublePipelineProgress();
            progress.StartNew("Meshing");
            var vm = new ProgressVM { Progress = progress };
            int told = 0;
            vm.PropertyChanged += (s, e) => told++;
            Assert.Equal("Working", vm.Title);

            progress.AnalysisProgress.StartNew("Finite element analysis");
            progress.AnalysisProgress.ProgressMessage = "Solving";
            Assert.Equal("Finite element analysis: Solving", vm.Title);
            Assert.Equal(2, told);

            progress.AnalysisProgress.Reset();
            Assert.Equal("Working", vm.Title);
        }
    }
}
