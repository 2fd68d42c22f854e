/*
 * Holds one stability item, made of its text, fly-over text, status and any attached report
 * tables. Every value is set once in the constructor, and the class exposes the values only
 * through getters.
 */
namespace IXRARIX.VisualPlate.Data.Stability
{
	using System.Collections.Generic;
	using System.Collections.Immutable;
	using IXRARIX.Data.Report;

	using IXRARIX.Core.Utility;

	public class StabilityMessage : IStabilityItem
	{
		private readonly string text;
		private readonly string flyOverText;
		private readonly CurrentStatus status;
		private readonly IReadOnlyList<IReportTable> tables;

		/// <summary>
		/// Constructs a new StabilityMessage.
		/// </summary>
		public StabilityMessage(string text, string flyOverText, CurrentStatus status, IEnumerable<IReportTable> tables = null)
		{
			this.text = text;
			this.flyOverText = flyOverText;
			this.status = status;
			// The tables argument defaults to null and is passed through
			// MoreLinq.ToImmutableOrEmpty rather than stored directly.
			this.tables = MoreLinq.ToImmutableOrEmpty(tables);
		}

		public string Text => this.text;

		public string FlyOverText => this.flyOverText;

		public CurrentStatus Status => this.status;

		public IReadOnlyList<IReportTable> Tables => this.tables;
	}
}
