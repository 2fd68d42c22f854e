using IXRARIX.Core.Pipeline;
using IXRARIX.Core.Utility;
using IXRARIX.FEA.LoadGeneration;
using System.Collections.Immutable;

namespace IXRARIX.VisualPlate.Data.LoadGeneration
{
    /// <summary>
    /// A pipeline result for the load generation
    /// </summary>
    internal class LoadGenerationResult : IPipelineResult
    {
        /// <summary>
        /// Holds either an error or the generated plate loads, never both.
        /// </summary>
        private readonly TaskInfo mTaskInfo;
        /// <summary>
        /// Maps each area load ID to the plate loads it produced.
        /// </summary>
        private readonly ImmutableDictionary<int, ImmutableList<AreaPlateLoad>> mPlateLoads;

        /// <inheritdoc cref="IPipelineResult.TaskInfo"/>
        public TaskInfo TaskInfo => mTaskInfo;
        /// <summary>
        /// The generated area loads
        /// </summary>
        public ImmutableDictionary<int, ImmutableList<AreaPlateLoad>> PlateLoads => mPlateLoads;

        /// <summary>
        /// Constructs an instance from the given error
        /// </summary>
        /// <param name="error">The error</param>
        public LoadGenerationResult(PipelineError error)
        {
            Debugging.AssertObject(error, "error sent to LoadGenerationResult");

            mTaskInfo = new TaskInfo(error);
            // An error result carries an empty map, so callers can read PlateLoads without a null
            // check.
            mPlateLoads = ImmutableDictionary<int, ImmutableList<AreaPlateLoad>>.Empty;
        }

        /// <summary>
        /// Constructs an instance from the given area loads
        /// </summary>
        /// <param name="plateLoads">The area loads</param>
        public LoadGenerationResult(ImmutableDictionary<int, ImmutableList<AreaPlateLoad>> plateLoads)
        {
            Debugging.AssertObject(plateLoads, "plateLoads sent to LoadGenerationResult");

            // The default task info marks a result with no error.
            mTaskInfo = TaskInfo.Default;
            mPlateLoads = plateLoads;
        }

        /// <summary>
        /// Copy used by WithLog; the plate loads are shared with the source, which is safe because
        /// they are immutable.
        /// </summary>
        private LoadGenerationResult(LoadGenerationResult other, PipelineLog log)
        {
            mTaskInfo = other.TaskInfo.WithLog(log);
            mPlateLoads = other.PlateLoads;
        }

        /// <summary>
        /// Returns a new result instead of changing this one, so results stay immutable.
        /// </summary>
        IPipelineResult IPipelineResult.WithLog(PipelineLog log)
        {
            return new LoadGenerationResult(this, log);
        }
    }
}
