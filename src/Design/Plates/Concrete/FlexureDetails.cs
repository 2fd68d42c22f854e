using System.Linq;

namespace IXRARIX.Design.Plates.Concrete
{
	/// <summary>
	/// Encapuslates the result of an flexural strength check
	/// </summary>
	public class FlexureDetails
	{
		/// <summary>
		/// Is positive moment
		/// </summary>
		public bool IsPositiveMoment { get { return mIsPositiveMoment; } }
		/// <summary>
		/// Is X direction
		/// </summary>
		public bool IsXDirection { get { return mIsX; } }
		/// <summary>
		/// Phi factor
		/// </summary>
		public double Phi { get { return mPhi; } }
		/// <summary>
		/// d
		/// </summary>
		public double d { get { return md; } }
		/// <summary>
		/// As Required
		/// </summary>
		public double? AsFlexRequired { get { return mAsFlexRequired; } }
		/// <summary>
		/// As Provided
		/// </summary>
		public double AsProvided { get { return mAsProvided; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexureDetails" /> class.
		/// </summary>
		/// <param name="isPositiveMoment">Is positive moment</param>
		/// <param name="isX">Is positive moment in X direction</param>
		/// <param name="phi">Phi factor</param>
		/// <param name="d">d for bars in particular direction</param>
		/// <param name="flexArea">The area of reinforcement required</param>
		/// <param name="asProvided">As provided from crossing bars</param>
		public FlexureDetails(bool isPositiveMoment, bool isX, double phi, double d, double? flexArea, double asProvided)
        {
            // The values are stored as given with no range checks; AsFlexRequired may be null,
            // while AsProvided always has a value.
            mIsPositiveMoment = isPositiveMoment;
            mIsX = isX;
            mPhi = phi;
            md = d;
            mAsFlexRequired = flexArea;
            mAsProvided = asProvided;
        }

		/// <summary>
		/// All fields are readonly, so a result cannot change after it is built and can be shared
		/// between callers.
		/// </summary>
		private readonly bool mIsPositiveMoment;
        private readonly bool mIsX;
        private readonly double mPhi;
        private readonly double md;
        private readonly double? mAsFlexRequired;
        private readonly double mAsProvided;
	}
}
