/*
 * Bundles the read-only model, the load manager and the criteria that a stability run needs. The
 * constructor checks each argument through Debugging.AssertObject before storing it, and the class
 * exposes the stored objects through getter-only properties.
 */
namespace IXRARIX.VisualPlate.Data.Stability
{
	using IXRARIX.Core.Utility;
	using IXRARIX.VisualPlate.Data.Loads;
	using IXRARIX.VisualPlate.Data.Structure.Model;

	public class StabilityInput
	{
		private readonly IReadonlyModel model;
		private readonly IReadonlyLoadManager loads;
		private readonly Criteria criteria;

		public IReadonlyModel Model => this.model;

		public IReadonlyLoadManager Loads => this.loads;

		public Criteria Criteria => this.criteria;
		
		/// <summary>
		/// Constructs a new StabilityInput.
		/// </summary>
		public StabilityInput(IReadonlyModel model, IReadonlyLoadManager loads, Criteria criteria)
		{
			// The arguments are checked before any field is assigned.
			Debugging.AssertObject(model, "model sent to StabilityInput");
			Debugging.AssertObject(loads, "loads sent to StabiltyInput");
			Debugging.AssertObject(criteria, "criteria sent to StabiltyInput");

			this.model = model;
			this.loads = loads;
			this.criteria = criteria;
		}
	}
}
