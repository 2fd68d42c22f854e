namespace IXRARIX.VisualPlate.Data.Results
{
	using IXRARIX.Core.Interfaces;
	using IXRARIX.Data;
	using IXRARIX.VisualPlate.Data.Structure;

	using IXRARIX.Core.Utility;

	/// <summary>
	/// Results class for all results.
	/// </summary>
	public abstract class Result<ModelType> : Result where ModelType : StructureObject
	{
		private ModelType mModelObject;

		/// <summary>
		/// Constructs a new Result.
		/// </summary>
		protected Result(string name, ModelType modelObject)
			: base(name)
		{
			Debugging.AssertObject(modelObject, "modelObject sent to Result of T");
			this.mModelObject = modelObject;
		}

		/// <summary>
		/// A copy in another project: the model object is the one with the same ID there.
		/// </summary>
		protected Result(IReadReference reference, Result<ModelType> toClone)
			: base(toClone)
		{
			this.mModelObject = reference.FindObjectByID<ModelType>(toClone.ModelObject.ID);
		}

		/// <summary>
		/// Select/Unselect this individual object.
		/// Not for base code.
		/// </summary>
		/// <param name="action">The select action.</param>
		public override void PrivateProjectSelect(BaseData.SelectAction action)
		{
			// Selecting a result selects its model object, so the result and object are always
			// selected together.
			this.mModelObject.PrivateProjectSelect(action);
		}

		/// <summary>
		/// true if this object is marked as selected in the broader data framework.
		/// </summary>
		public override bool IsSelected
		{
			get { return mModelObject.IsSelected; }
		}

		/// <summary>
		/// true if selections are deferred from the broader data framework
		/// </summary>
		public override bool DefersSelection => true;

		/// <summary>
		/// Gets or sets the model object.
		/// </summary>
		public ModelType ModelObject
		{
			get { return mModelObject; }
			// CheckID runs before the model object is replaced.
			set { CheckID(); mModelObject = value; }
		}

		/// <summary>
		/// Gets the model object typed as BaseData.
		/// </summary>
		public override BaseData DataObject
		{
			get { return ModelObject; }
		}
	}
}
