using System;
using System.IO;
using IXRARIX.Core.Utility;

namespace IXRARIX.Design.Plates.Concrete
{
    /// <summary>
    /// One reinforcing mat placed BottomCover above the bottom face; the top cover is whatever
    /// the slab thickness leaves above the mat. Immutable, like TwoMatReinforcement.
    /// </summary>
    public sealed class SingleMatReinforcement : ISlabReinforcement, IEquatable<ISlabReinforcement>
    {
        public static SingleMatReinforcement Default { get { return sDefault; } }

        public ReinforcingMat Mat { get { return mMat; } }
        public double Fy { get { return mFy; } }
        /// <summary>
        /// The distance from the bottom of the mat to the bottom of the plate.
        /// </summary>
        public double BottomCover { get { return mBottomCover; } }

        private SingleMatReinforcement(double fy, ReinforcingMat mat, double bottomCover)
        {
            Debugging.AssertObject(mat, "ReinforcingMat sent to SingleMatReinforcement is null");
            mFy = fy;
            mMat = mat;
            mBottomCover = bottomCover;
        }

        public SingleMatReinforcement WithMat(ReinforcingMat mat) { return new SingleMatReinforcement(Fy, mat, BottomCover); }
        public SingleMatReinforcement WithBottomCover(double cover) { return new SingleMatReinforcement(Fy, Mat, cover); }
        public ISlabReinforcement WithFy(double fy) { return new SingleMatReinforcement(fy, Mat, BottomCover); }

        /// <summary>
        /// What is left above the mat. Example: thickness 8, bottom cover 1, #4 bars both ways
        /// gives 8 - 1 - 0.5 - 0.5 = 6.
        /// </summary>
        public double GetTopCover(double thickness)
        {
            return thickness - BottomCover - MatDepth;
        }
        public double GetBottomCover(double thickness)
        {
            return BottomCover;
        }

        public string Error(double? thickness)
        {
            if (Mat.Error() != null)
                return Mat.Error();
            if (Fy <= 0.0)
                return "Fy must be positive";
            if (BottomCover <= 0.0)
                return "Bottom Cover must be greater than zero.";
            if (thickness != null && !Fits(thickness.Value))
                return "The bottom cover and bar sizes put the mat outside the slab. \nPlease adjust the cover value, slab thickness, or bar sizes.";
            return null;
        }

        /// <summary>
        /// The single mat resists moments of either sign.
        /// </summary>
        public SlabRebarSet GetBars(double mu, bool isXDirection)
        {
            return isXDirection ? Mat.XBars : Mat.YBars;
        }

        /// <summary>
        /// Same sign rule as TwoMatReinforcement: mu of zero or more measures to the bars from the
        /// bottom face, a negative mu from the top face. Example: thickness 8, cover 1, #4 bars with
        /// x on top: x-bending d is 1 + 0.5 + 0.25 = 1.75 for mu &gt;= 0 and 8 - 1 - 0.5 - 0.25 = 6.25
        /// otherwise.
        /// </summary>
        public double GetD(double mu, bool isXDirection, double thickness)
        {
            var bars = isXDirection ? Mat.XBars : Mat.YBars;
            var other = isXDirection ? Mat.YBars : Mat.XBars;
            // the bars are the upper layer when X is on top for x-bending, or Y on top for y-bending
            bool isUpper = Mat.IsXOnTop == isXDirection;
            double fromBottom = BottomCover + (isUpper ? other.Diameter : 0.0) + 0.5 * bars.Diameter;
            return mu >= 0 ? fromBottom : thickness - fromBottom;
        }

        public ISlabReinforcement ToMetric() { return WithMat(Mat.ToMetric()); }
        public ISlabReinforcement ToImperial() { return WithMat(Mat.ToImperial()); }

        /// <summary>
        /// The ladder of TwoMatReinforcement: as is, cover 1.0, smallest bars, then covers 0.5,
        /// 0.25 and 0.1, each step building on the one before. Null when nothing fits.
        /// </summary>
        public ISlabReinforcement TryFitToThickness(double plateThickness)
        {
            var functions = new Func<SingleMatReinforcement, SingleMatReinforcement>[]
            {
                f => f,
                f => f.WithBottomCover(1.0),
                f => f.WithMat(f.Mat.ToSmallestSize()),
                f => f.WithBottomCover(0.5),
                f => f.WithBottomCover(0.25),
                f => f.WithBottomCover(0.1),
            };
            var copyOfThis = this;
            foreach (var function in functions)
            {
                copyOfThis = function(copyOfThis);
                if (copyOfThis.Fits(plateThickness))
                    return copyOfThis;
            }
            return null;
        }

        public void Write(BinaryWriter stream)
        {
            stream.Write(VERSION);
            Mat.Write(stream);
            stream.Write(Fy);
            stream.Write(BottomCover);
            stream.Write(VERSION);
        }

        public override bool Equals(object obj) { return Equals(obj as SingleMatReinforcement); }
        public bool Equals(SingleMatReinforcement other)
        {
            return !ReferenceEquals(other, null) && Mat == other.Mat && DoubleUtility.Equals(Fy, other.Fy) && DoubleUtility.Equals(BottomCover, other.BottomCover);
        }
        bool IEquatable<ISlabReinforcement>.Equals(ISlabReinforcement other) { return Equals(other as SingleMatReinforcement); }
        public override int GetHashCode() { return Mat.GetHashCode(); }

        private double MatDepth { get { return Mat.XBars.Diameter + Mat.YBars.Diameter; } }
        private bool Fits(double thickness) { return thickness >= BottomCover + MatDepth; }

        private const int VERSION = 20160323;

        private readonly ReinforcingMat mMat;
        private readonly double mFy;
        private readonly double mBottomCover;

        private static readonly SingleMatReinforcement sDefault = new SingleMatReinforcement(60.0, ReinforcingMat.FoursAtTwelve, 1.0);
    }
}
