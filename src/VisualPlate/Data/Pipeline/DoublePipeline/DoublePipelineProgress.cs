using IXRARIX.Core.Utility;

namespace IXRARIX.VisualPlate.Data.Pipeline.DoublePipeline
{
    /// <summary>
    /// The progress of the analysis pipeline, which has two tracks: the model track (stability,
    /// plate mesh, member mesh, area loads) reports on the progress itself, the finite element
    /// analysis on AnalysisProgress.
    /// </summary>
    public interface IDoublePipelineProgress : IEventTaskProgress
    {
        TrackProgress AnalysisProgress { get; }

        /// <summary>
        /// What the analysis track is doing.
        /// </summary>
        string AnalysisStatus { get; }
    }

    /// <summary>
    /// The progress of one track: open while a step of the track runs.
    /// </summary>
    public class TrackProgress : EventTaskProgress
    {
        public bool IsOpen => IsRunning;
    }

    public class DoublePipelineProgress : EventTaskProgress, IDoublePipelineProgress
    {
        public DoublePipelineProgress()
        {
            // a change of the analysis track is a change of the whole
            AnalysisProgress.Changed += OnChanged;
        }

        public TrackProgress AnalysisProgress { get; } = new TrackProgress();

        public string AnalysisStatus => string.IsNullOrEmpty(AnalysisProgress.Message)
            ? AnalysisProgress.Caption
            : AnalysisProgress.Caption + ": " + AnalysisProgress.Message;
    }
}
