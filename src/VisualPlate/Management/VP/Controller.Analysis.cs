using System.Threading;
using System.Threading.Tasks;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Data.Pipeline.DoublePipeline;

namespace IXRARIX.VisualPlate.Management
{
    /// <summary>
    /// The analysis of the open project, run away from the UI.
    /// </summary>
    public partial class Controller
    {
        #region Members

        private Task mAnalysis = Task.CompletedTask;
        private CancellationTokenSource mAnalysisCancel = new CancellationTokenSource();

        /// <summary>
        /// The progress of the last analysis started; null before the first.
        /// </summary>
        public DoublePipelineProgress AnalysisProgress { get; private set; }

        #endregion

        #region Analysis

        //--------------------------------------------------------------------------
        /// <summary>
        /// Runs the analysis pipeline on the open project (Project.RunAnalysis) on a worker thread,
        /// once an analysis still running has stopped (it is cancelled). When it ends, the UI hears
        /// its change on the thread that started it.
        /// </summary>
        public Task RunAnalysis()
        {
            if (!IsProjectOpen)
                return Task.CompletedTask;
            CancelAnalysis();
            var cancel = mAnalysisCancel = new CancellationTokenSource();
            var progress = AnalysisProgress = new DoublePipelineProgress();
            var project = Project;
            var scheduler = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Default;
            mAnalysis = mAnalysis
                .ContinueWith(_ => project.RunAnalysis(progress, cancel.Token), TaskScheduler.Default)
                .ContinueWith(done =>
                {
                    if (!ReferenceEquals(project, Project))
                        return;
                    if (done.IsFaulted)
                        UI?.ShowError("The analysis failed: " + done.Exception.GetBaseException().Message);
                    else
                        UI?.OnChange(done.Result);
                }, scheduler);
            return mAnalysis;
        }

        public void CancelAnalysis() => mAnalysisCancel.Cancel();

        /// <summary>
        /// True while an analysis runs on the open project; edits wait for it to end.
        /// </summary>
        public bool IsAnalysisRunning => !mAnalysis.IsCompleted;

        #endregion
    }
}
