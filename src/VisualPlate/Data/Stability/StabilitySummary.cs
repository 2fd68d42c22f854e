namespace IXRARIX.VisualPlate.Data.Stability
{
	using System.Collections.Generic;
	using System.Collections.Immutable;
	using IXRARIX.Core.Pipeline;
	using IXRARIX.Core.Utility;

	/// <summary>
	/// Immutable result of a stability run; every With method returns a new instance and leaves
	/// this one unchanged.
	/// </summary>
	public class StabilitySummary : IPipelineResult
	{
		private readonly TaskInfo taskInfo;
		private readonly ImmutableList<IStabilityItem> items;

		/// <summary>
		/// Gets the <see cref="TaskInfo"/> of this <see cref="StabilitySummary"/>.
		/// </summary>
		public TaskInfo TaskInfo => this.taskInfo;

		public ImmutableList<IStabilityItem> Items => this.items;

		private static readonly StabilitySummary empty;

		/// <summary>
		/// An empty <see cref="StabilitySummary"/>.
		/// </summary>
		public static StabilitySummary Empty => StabilitySummary.empty;

		/// <summary>
		/// Constructs a new StabilitySummary with the <see cref="PipelineError"/>.
		/// </summary>
		public StabilitySummary(PipelineError error)
		{
			// An error summary carries no items, only the task info built from the error.
			this.taskInfo = new TaskInfo(error);
			this.items = ImmutableList<IStabilityItem>.Empty;
		}

		/// <summary>
		/// Returns a new StabilitySummary with the <see cref="IStabilityItem"/> appended.
		/// </summary>
		public StabilitySummary WithItem(IStabilityItem item) => new StabilitySummary(this.Items.Add(item), this.TaskInfo);

		/// <summary>
		/// Returns a new StabilitySummary with the error <see cref="PipelineError"/>.
		/// </summary>
		public StabilitySummary WithError(string errorMsg) => new StabilitySummary(this.Items, this.TaskInfo.WithError(errorMsg));

		/// <summary>
		/// Returns a new StabilitySummary with the log <see cref="PipelineLog"/> appended.
		/// </summary>
		public StabilitySummary WithLog(PipelineLog log) => new StabilitySummary(this.Items, this.TaskInfo.WithLog(log));

		/// <summary>
		/// Explicit interface form so pipeline code gets back a StabilitySummary through the same
		/// WithLog path.
		/// </summary>
		IPipelineResult IPipelineResult.WithLog(PipelineLog log) => this.WithLog(log);

		private StabilitySummary(IEnumerable<IStabilityItem> items, TaskInfo info)
		{
			// Copies the items into an immutable list so later changes to the source sequence
			// cannot reach this summary.
			this.items = items.ToImmutableList();
			this.taskInfo = info;
		}

		static StabilitySummary()
		{
			// Built once in the static constructor so Empty always returns the same shared
			// instance with default task info.
			empty = new StabilitySummary(ImmutableList<IStabilityItem>.Empty, TaskInfo.Default);
		}
	}
}
