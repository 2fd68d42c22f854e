using System.Collections.Generic;
using System.Linq;

namespace IXRARIX.Core.Pipeline
{
    /// <summary>
    /// Why a task of the analysis failed: a heading, and details (one line each).
    /// </summary>
    public class PipelineError
    {
        public PipelineError(string heading, IEnumerable<string> details)
            : this(heading, details == null ? null : string.Join("\n", details))
        {
        }

        public PipelineError(string heading, string details)
        {
            Heading = heading;
            Details = details ?? string.Empty;
        }

        public string Heading { get; }

        /// <summary>
        /// Empty when there are none.
        /// </summary>
        public string Details { get; }

        /// <summary>
        /// The heading, and the details below it.
        /// </summary>
        public string Print() => Details.Length == 0 ? Heading : Heading + "\n" + Details;

        public static implicit operator PipelineError(string heading) => new PipelineError(heading, (string)null);
    }

    /// <summary>
    /// How a task of the analysis ended: without error, or with the error that stopped it; and the
    /// log lines the task wrote, each of them a warning for the user.
    /// </summary>
    public class TaskInfo
    {
        public static readonly TaskInfo Default = new TaskInfo(null);

        public TaskInfo(PipelineError error)
            : this(error, PipelineLog.Empty)
        {
        }

        private TaskInfo(PipelineError error, PipelineLog log)
        {
            Error = error;
            Log = log;
        }

        public PipelineError Error { get; }

        public PipelineLog Log { get; }

        public bool HasError => Error != null;

        public bool HasWarning => Log.Lines.Any();

        public TaskInfo WithLog(PipelineLog log) => new TaskInfo(Error, new PipelineLog(Log.Lines.Concat(log.Lines)));

        public TaskInfo WithError(PipelineError error) => new TaskInfo(error, Log);

        /// <summary>
        /// The warnings, one a line.
        /// </summary>
        public string CombinedWarning() => string.Join("\n", Log.Lines);
    }
}
