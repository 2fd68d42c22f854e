using System.Collections.Generic;
using System.Linq;

namespace IXRARIX.Core.Pipeline
{
    /// <summary>
    /// Why a task of the analysis failed: a heading, and details.
    /// </summary>
    public class PipelineError
    {
        public PipelineError(string heading, IEnumerable<string> details)
        {
            Heading = heading;
            Details = details?.ToList() ?? new List<string>();
        }

        public PipelineError(string heading, string details)
            : this(heading, details == null ? null : new[] { details })
        {
        }

        public string Heading { get; }

        public IReadOnlyList<string> Details { get; }

        public static implicit operator PipelineError(string heading) => new PipelineError(heading, (IEnumerable<string>)null);
    }

    /// <summary>
    /// How a task of the analysis ended: without error, or with the error that stopped it.
    /// </summary>
    public class TaskInfo
    {
        public static readonly TaskInfo Default = new TaskInfo(null);

        public TaskInfo(PipelineError error)
        {
            Error = error;
        }

        public PipelineError Error { get; }

        public bool HasError => Error != null;
    }
}
