using System;
using System.IO;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Plates.Concrete
{
	/// <summary>
	/// Specifices the two reinforcing mat reinforcment approach.
	/// </summary>
	public sealed class TwoMatReinforcement : ISlabReinforcement, IEquatable<ISlabReinforcement>
	{
		/// <summary>
		/// Default reinforcement for a TwoMatReinforcement
		/// </summary>
		public static TwoMatReinforcement Default { get { return sDefault; } }

		/// <summary>
		/// Reinforcement that is in the top of the plate
		/// </summary>
		public ReinforcingMat Top { get { return mTop; } }
		/// <summary>
		/// Reinforcement that is in the bottom of the plate
		/// </summary>
		public ReinforcingMat Bottom { get { return mBottom; } }
		/// <summary>
		/// Fy of all reinforcement
		/// </summary>
		public double Fy { get { return mFy; } }
		/// <summary>
		/// The distance from the top of the top reinforcing mat to the top of the plate
		/// </summary>
		public double TopCover { get { return mTopCover; } }
		/// <summary>
		///  The distance from the bottom of the bottom reinforcing mat to the bottom of the plate
		/// </summary>
		public double BottomCover { get { return mBottomCover; } }

		private TwoMatReinforcement(double fy, ReinforcingMat top, ReinforcingMat bottom, double topCover, double bottomCover)
		{
			// Both mats must be present, since every depth, fit and print method dereferences Top
			// and Bottom without checking for null.
			Debugging.AssertObject(top, "Top ReinforcingMat sent to TwoMatReinforcement is null");
			Debugging.AssertObject(bottom, "Bottom ReinforcingMat sent to TwoMatReinforcement is null");
			mFy = fy;
			mTop = top;
			mBottom = bottom;
			mTopCover = topCover;
			mBottomCover = bottomCover;
		}

		/// <summary>
		/// Error if cannot do stuff
		/// </summary>
		public string Error(double? thickness)
		{
			// Checks run in a fixed order and only the first failure is returned, so mat errors
			// mask cover and fit errors.
			if (Top.Error() != null)
				return Top.Error();
			if (Bottom.Error() != null)
				return Bottom.Error();
			if (Fy <= 0.0)
				return "Fy must be positive";
			if (TopCover <= 0.0)
				return "Top Cover must be greater than zero.";
			if (BottomCover <= 0.0)
				return "Bottom Cover must be greater than zero.";
			// A null thickness skips the fit check, so the remaining rules can be checked before a
			// slab thickness is known.
			if(thickness != null && !ValidateThickness(thickness.Value))
				return "Top and Bottom Cover values result in bar mats crossing one another. \nPlease adjust the cover values, slab thickness, or bar sizes.";

			return null;
		}

		private bool ValidateThickness(double thickness)
		{
			// Each mat fills the depth of its X bars plus its Y bars. For example, covers of 1.0
			// and 1.0 with all bars 0.5 in diameter need 1+1+1+1 = 4.0, so the mats fit in any
			// thickness of 4.0 or more.
			double diameterCovered = TopCover + BottomCover + Top.Map(t => t.XBars.Diameter + t.YBars.Diameter) +
				Bottom.Map(b => b.XBars.Diameter + b.YBars.Diameter);
			return thickness >= diameterCovered;
		}

		/// <summary>
		/// Gets this reinforcment with a new top mat.
		/// </summary>
		public TwoMatReinforcement WithTopMat(ReinforcingMat mat)
		{
			return new TwoMatReinforcement(Fy, mat, Bottom, TopCover, BottomCover);
		}
		/// <summary>
		/// Gets this reinforcment with a new bottom mat
		/// </summary>
		public TwoMatReinforcement WithBottomMat(ReinforcingMat mat)
		{
			return new TwoMatReinforcement(Fy, Top, mat, TopCover, BottomCover);
		}
		/// <summary>
		/// Gets this reinforcment with a new top cover.
		/// </summary>
		public TwoMatReinforcement WithTopCover(double cover)
		{
			return new TwoMatReinforcement(Fy, Top, Bottom, cover, BottomCover);
		}
		/// <summary>
		/// Gets this reinforcment with a new bottom cover.
		/// </summary>
		public TwoMatReinforcement WithBottomCover(double cover)
		{
			return new TwoMatReinforcement(Fy, Top, Bottom, TopCover, cover);
		}
		/// <summary>
		/// Gets this reinforcement with a new Fy.
		/// </summary>
		public ISlabReinforcement WithFy(double fy)
		{
			return new TwoMatReinforcement(fy, Top, Bottom, TopCover, BottomCover);
		}

		/// <summary>
		/// Gets the reinforcing barset from this reinforcing mat at the specified moment.
		/// </summary>
		/// <param name="mu"></param>
		/// <param name="isXDirection"></param>
		/// <returns></returns>
		public SlabRebarSet GetBars(double mu, bool isXDirection)
		{
			// At zero moment neither face governs, so the mat with more steel per inch in the
			// requested direction is used; a tie picks Bottom. A positive mu uses Top and a
			// negative mu uses Bottom.
			var selectedMat = DoubleUtility.IsZero(mu)
				? (isXDirection
						? Top.XBars.AreaPerInch > Bottom.XBars.AreaPerInch ? Top : Bottom
						: Top.YBars.AreaPerInch > Bottom.YBars.AreaPerInch ? Top : Bottom)
				: (mu > 0.0
					? Top
					: Bottom);
			return selectedMat.Map(mat => isXDirection ? mat.XBars : mat.YBars);
		}
		/// <summary>
		/// Gets the d at the specified moment.
		/// </summary>
		public double GetD(double mu, bool isXDirection, double thickness)
		{
			return isXDirection
								? DForXBending(mu, thickness)
								: DForYBending(mu, thickness);
		}

        /// <summary>
        /// The covers are fixed values, so the thickness argument required by the interface is not
        /// used here.
        /// </summary>
        double ISlabReinforcement.GetTopCover(double thickness)
        {
            return TopCover;
        }
        double ISlabReinforcement.GetBottomCover(double thickness)
        {
            return BottomCover;
        }

		/// <summary>
		/// Gets this reinfocring mat as metric
		/// </summary>
		/// <returns></returns>
		public ISlabReinforcement ToMetric()
		{
			// Only the bars are converted; Fy and the covers are carried over unchanged.
			return new TwoMatReinforcement(Fy, Top.ToMetric(), Bottom.ToMetric(), TopCover, BottomCover);
		}
		/// <summary>
		/// Gets this reinforcing mat as imperial.
		/// </summary>
		/// <returns></returns>
		public ISlabReinforcement ToImperial()
		{
			return new TwoMatReinforcement(Fy, Top.ToImperial(), Bottom.ToImperial(), TopCover, BottomCover);
		}
		/// <summary>
		/// Tries to fit top in thickness
		/// </summary>
		public ISlabReinforcement TryFitToThickness(double plateThickness)
		{
			// Attempts are cumulative and run in order: each step builds on the result of the one
			// before it. Once bars are reduced to the smallest size they stay that way while the
			// covers shrink from 1.0 to 0.5, 0.25 and 0.1.
			var functions = new[]
			{
				new Func<TwoMatReinforcement, TwoMatReinforcement>(f => f),
				new Func<TwoMatReinforcement, TwoMatReinforcement>(f => f.WithTopCover(1.0)
					.WithBottomCover(1.0)),
				new Func<TwoMatReinforcement, TwoMatReinforcement>(f => f.WithTopMat(f.Top.ToSmallestSize())
					.WithBottomMat(f.Bottom.ToSmallestSize())),
				new Func<TwoMatReinforcement, TwoMatReinforcement>(f => f.WithTopCover(0.5)
					.WithBottomCover(0.5)),
				new Func<TwoMatReinforcement, TwoMatReinforcement>(f => f.WithTopCover(0.25)
					.WithBottomCover(0.25)),
				new Func<TwoMatReinforcement, TwoMatReinforcement>(f => f.WithTopCover(0.1)
					.WithBottomCover(0.1)),
			};

			var copyOfThis = this;
			foreach (var function in functions)
			{
				copyOfThis = function(copyOfThis);
				if (copyOfThis.ValidateThickness(plateThickness)) // this one fits
					return copyOfThis;
			}

			// Null means that even the smallest bars with 0.1 cover do not fit; callers must
			// handle this case.
			return null;
		}
		private double DForXBending(double mu, double thickness)
		{
			double topXDiameter = Top.XBars.Diameter;
			double topYDiameter = Top.YBars.Diameter;

			double botXDiameter = Bottom.XBars.Diameter;
			double botYDiameter = Bottom.YBars.Diameter;

			// A zero moment is treated as positive, so it measures to the top mat's bars from the
			// top face.
			if (mu >= 0)
			{
				// X bars in the outer layer sit directly under the cover; in the inner layer, the
				// full Y-bar diameter is added before the half X diameter. For example, with a
				// thickness of 8, cover of 1 and 0.5 bars: 8-1-0.25 = 6.75 outer, and 8-1-0.5-0.25
				// = 6.25 inner.
				if (Top.IsXOnTop)
					return thickness - TopCover - 0.5 * topXDiameter;
				else
					return thickness - TopCover - topYDiameter - 0.5 * topXDiameter;
			}
			else
			{
				// For the bottom mat the outer layer is the lower one, so X on top puts the X bars
				// in the inner position.
				if (Bottom.IsXOnTop)
					return thickness - BottomCover - botYDiameter - 0.5 * botXDiameter;
				else
					return thickness - BottomCover - 0.5 * botXDiameter;
			}
		}
		private double DForYBending(double mu, double thickness)
		{
			double topXDiameter = Top.XBars.Diameter;
			double topYDiameter = Top.YBars.Diameter;

			double botXDiameter = Bottom.XBars.Diameter;
			double botYDiameter = Bottom.YBars.Diameter;

			// This mirrors DForXBending with the layer roles swapped: Y bars are outer when X is
			// not on top.
			if (mu >= 0)
			{
				if (Top.IsXOnTop)
					return thickness - TopCover - topXDiameter - 0.5 * topYDiameter;
				else
					return thickness - TopCover - 0.5 * topYDiameter;
			}
			else
			{
				if (Bottom.IsXOnTop)
					return thickness - BottomCover - 0.5 * botYDiameter;
				else
					return thickness - BottomCover - botXDiameter - 0.5 * botYDiameter;
			}
		}

		/// <summary>
		/// Writes to stream
		/// </summary>
		public void Write(BinaryWriter stream)
		{
			// The same marker opens and closes the record. Reading checks both, so changing the
			// field order or the marker value here requires the matching change in the stream
			// constructor.
			stream.Write(20160323);
			Top.Write(stream);
			Bottom.Write(stream);
			stream.Write(Fy);
			stream.Write(TopCover);
			stream.Write(BottomCover);
			stream.Write(20160323);
		}
		/// <summary>
		/// Restores from file
		/// </summary>
		public TwoMatReinforcement(BinaryReader stream)
		{
			// The fields are read in exactly the order Write emits them.
			var version = ReadFile.CheckVersion(stream, nameof(TwoMatReinforcement), 20160323);
			mTop = new ReinforcingMat(stream);
			mBottom = new ReinforcingMat(stream);
			mFy = stream.ReadDouble();
			mTopCover = stream.ReadDouble();
			mBottomCover = stream.ReadDouble();
			ReadFile.DoubleCheckVersion(stream, version);
		}

		/// <summary>
		/// Tests for equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			return Equals(obj as TwoMatReinforcement);
		}
		/// <summary>
		/// Tests for equality.
		/// </summary>
		public bool Equals(TwoMatReinforcement other)
		{
			// Mats are compared with ==, and Fy and the covers with the tolerance in
			// DoubleUtility.Equals.
			return other != null && Bottom == other.Bottom && Top == other.Top && DoubleUtility.Equals(Fy, other.Fy) && DoubleUtility.Equals(BottomCover, other.BottomCover) && DoubleUtility.Equals(TopCover, other.TopCover);
		}
		bool IEquatable<ISlabReinforcement>.Equals(ISlabReinforcement other)
		{
			return this.Equals(other as TwoMatReinforcement);
		}
		/// <summary>
		/// Gets the hash code.
		/// </summary>
		public override int GetHashCode()
		{
			// Only the mats feed the hash, so objects that differ only in Fy or cover still give
			// equal hashes, which keeps the hash consistent with the tolerant Equals.
			return Bottom.GetHashCode() + Top.GetHashCode();
		}
		/// <summary>
		/// Tests for equality.
		/// </summary>
		public static bool operator ==(TwoMatReinforcement a, TwoMatReinforcement b)
		{
			// Reference checks come first, so two nulls compare equal and a single null compares
			// unequal without calling Equals.
			if (ReferenceEquals(a, b))
				return true;
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
				return false;
			return a.Equals(b);
		}
		/// <summary>
		/// Tests for in-equality.
		/// </summary>
		public static bool operator !=(TwoMatReinforcement a, TwoMatReinforcement b)
		{
			return !(a == b);
		}

		private readonly ReinforcingMat mTop;
		private readonly ReinforcingMat mBottom;
		private readonly double mFy;
		private readonly double mTopCover;
		private readonly double mBottomCover;

		/// <summary>
		/// The default sets the bottom mat's Y bars on top, so the X bars in both mats sit at the
		/// outer faces.
		/// </summary>
		private static readonly TwoMatReinforcement sDefault = new TwoMatReinforcement(60.0, ReinforcingMat.FoursAtTwelve, ReinforcingMat.FoursAtTwelve.WithYOnTop(), 1.0, 1.0);
	}
}
