namespace IXRARIX.VisualPlate.Data.Results
{
	using System;
	
	using IXRARIX.Core.Interfaces;
	using IXRARIX.VisualPlate.Data.Structure;

	using IXRARIX.Core.Utility;

	/// <summary>
	/// Encapsulates the values of a <see cref="Result"/> for a <see cref="Member"/>.
	/// </summary>
	public class LineSupportResult : Result<Member>
	{
		/// <summary>
		/// Gets or sets the graphics factory.
		/// </summary>
		public static Action<LineSupportResult> GraphicsFactory;

		private readonly double forceZ; // Force z
		private readonly double moment;	// moment

		/// <summary>
		/// Constructs a new LineSupportResult.
		/// </summary>
		public LineSupportResult(string name, Member wall, double f, double m)
			: base(name, wall)
		{
			this.forceZ = f;
			this.moment = m;
		}

		/// <summary>
		/// Clone constructor used by DeepClone; it copies the force and moment values onto the new
		/// instance bound to the given project.
		/// </summary>
		private LineSupportResult(IReadReference project, LineSupportResult toClone)
			: base(project, toClone)
		{
			this.forceZ = toClone.ForceZ;
			this.moment = toClone.Moment;
		}

		/// <summary>
		/// Creates a deep copy of this object.
		/// </summary>
		public LineSupportResult DeepClone(IReadReference project)
		{
			return new LineSupportResult(project, this);
		}

		/// <summary>
		/// Creates the WPF visualization for this object.
		/// </summary>
		protected override void CreateVisual()
		{
			// Drawing is left to whatever factory is registered; with none set nothing is drawn.
			LineSupportResult.GraphicsFactory?.Invoke(this);
		}
		
		/// <summary>
		/// Gets the force-Z.
		/// </summary>
		public double ForceZ => forceZ;

		/// <summary>
		/// Gets the moment.
		/// </summary>
		public double Moment => moment;

		/// <summary>
		/// Returns <code>true</code> if and only if a member has a nan or infinity.
		/// </summary>
		public bool HasNanOrInfinity()
		{
			// True when either value is NaN or infinite, so a single bad component marks the whole
			// result.
			return (ForceZ.IsNanOrInfinity()
				|| Moment.IsNanOrInfinity());
		}
	}
}
