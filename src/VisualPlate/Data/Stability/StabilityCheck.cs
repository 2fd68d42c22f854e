namespace IXRARIX.VisualPlate.Data.Stability
{
	using System.Collections.Immutable;
	
	using IXRARIX.Core.Utility;

	using IXRARIX.Data.Report;
	
	/// <summary>
	/// Holds the name of the factored case a stability check runs against; the name is stored as
	/// given and exposed unchanged.
	/// </summary>
	public class StabilityCheck
	{
		private readonly string factoredCaseName;

		/// <summary>
		/// Gets the name of the effective factored case name used by this check.
		/// </summary>
		public string EffectiveEquationName => factoredCaseName;

		/// <summary>
		/// Constructs a new StabilityCheck.
		/// </summary>
		public StabilityCheck(string factoredCaseName)
		{
			this.factoredCaseName = factoredCaseName;
		}
	}
}
