using System.Collections.Generic;
using System.Collections.Immutable;

namespace IXRARIX.Core.Pipeline
{
    /// <summary>
    /// The lines a task of the analysis wrote to its progress log (EventTaskProgress.LogMessage).
    /// </summary>
    public class PipelineLog
    {
        public static readonly PipelineLog Empty = new PipelineLog(ImmutableList<string>.Empty);

        public PipelineLog(IEnumerable<string> lines)
        {
            Lines = lines.ToImmutableList();
        }

        public IReadOnlyList<string> Lines { get; }
    }

    /// <summary>
    /// The result of one task of the analysis: how it ended, and a copy of it with the task's log.
    /// </summary>
    public interface IPipelineResult
    {
        TaskInfo TaskInfo { get; }

        IPipelineResult WithLog(PipelineLog log);
    }
}
