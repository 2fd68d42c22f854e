namespace IXRARIX.VisualPlate.Data.Stability
{
	using System.Collections.Generic;
	using IXRARIX.Data.Report;

	/// <summary>
	/// How a check of the model ended.
	/// </summary>
	public enum CurrentStatus
	{
		UNAVAILABLE,
		FAILED,
		COMPLETED,
		WARNING
	}

	/// <summary>
	/// One line of the stability output as the status panel shows it: its text, its hover text,
	/// its status and the report tables a click on it opens.
	/// </summary>
	public interface IStabilityItem
	{
		string Text { get; }

		string FlyOverText { get; }

		CurrentStatus Status { get; }

		IReadOnlyList<IReportTable> Tables { get; }
	}
}
