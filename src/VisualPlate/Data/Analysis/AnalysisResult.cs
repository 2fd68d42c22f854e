using IXRARIX.Core.Pipeline;
using IXRARIX.Core.Utility;
using IXRARIX.VisualPlate.Data.Results;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace IXRARIX.VisualPlate.Data.Analysis
{
    /// <summary>
    /// A pipeline result containing analysis results
    /// </summary>
    public class AnalysisResult : IPipelineResult
    {
        /// <summary>
        /// Holds either an error or the result cases.
        /// </summary>
        private readonly TaskInfo mTaskInfo;
        private readonly IReadOnlyList<ResultCase> mResults;
        
        /// <inheritdoc cref="IPipelineResult.TaskInfo"/>
        public TaskInfo TaskInfo => mTaskInfo;
        /// <summary>
        /// The analysis result cases
        /// </summary>
        public IReadOnlyList<ResultCase> Results => mResults;

        /// <summary>
        /// Creates an instance that has the given error
        /// </summary>
        /// <param name="error">A pipeline error</param>
        public AnalysisResult(PipelineError error)
        {
            Debugging.AssertObject(error, "error sent to AnalysisResult");

            mTaskInfo = new TaskInfo(error);
            // An error result carries an empty list rather than null.
            mResults = ImmutableList<ResultCase>.Empty;
        }

        /// <summary>
        /// Creates an instance that holds the given results
        /// </summary>
        /// <param name="results">The result cases</param>
        public AnalysisResult(IEnumerable<ResultCase> results)
        {
            Debugging.AssertObject(results, "results sent to AnalysisResult");

            mTaskInfo = TaskInfo.Default;
            // Copies the results to an immutable list, so later changes to the source do not reach
            // this result.
            mResults = results.ToImmutableList();
        }

        /// <summary>
        /// Copy used by WithLog; the result list is shared because it cannot change.
        /// </summary>
        private AnalysisResult(AnalysisResult toCopy, PipelineLog log)
        {
            mTaskInfo = toCopy.TaskInfo.WithLog(log);
            mResults = toCopy.Results;
        }

        /// <summary>
        /// Adding a log yields a new result and leaves this one unchanged.
        /// </summary>
        IPipelineResult IPipelineResult.WithLog(PipelineLog log)
        {
            return new AnalysisResult(this, log);
        }
    }
}
