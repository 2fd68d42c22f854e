/*
 * Holds a column's longitudinal and confinement bars as an immutable value. It is built only
 * through the Rectangular and Circular factories, which feed one private constructor and put zeros
 * in the fields the other pattern uses. The With methods and the unit conversions return altered
 * MemberwiseClone copies and leave the original untouched. Error and ShapePatternError return the
 * message of the first failed rule, or null. Write and Read handle the same fields in the same
 * order between two copies of VERSION, and Equals compares doubles with a tolerance while the hash
 * uses only exactly compared fields.
 */
using System;
using System.IO;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Shapes;

namespace IXRARIX.Design.Members.Concrete
{
    /// <summary>
    /// The bars of a concrete column: either a rectangular pattern, with a number of bars along
    /// the width faces and along the depth faces (corner bars counted on both), confined by ties;
    /// or a circular pattern of bars confined by ties or a spiral. Immutable.
    /// </summary>
    public sealed class ColumnReinforcement : IColumnReinforcement
    {
        /// <summary>
        /// Example: 4 bars along the width and 3 along the depth make 2*4 + 2*3 - 4 = 10 bars.
        /// </summary>
        public static ColumnReinforcement Rectangular(int barsAlongWidth, int barsAlongDepth, RebarSize barSize, double mainFy,
            RebarSize tieSize, double tieSpacing, double tieFy)
        {
            // A rectangular pattern is always tied, so isSpiral is fixed false. The circle count
            // is 0 because TotalBarCount takes the count from the two face counts instead.
            return new ColumnReinforcement(true, barsAlongWidth, barsAlongDepth, 0, barSize, mainFy, tieSize, tieSpacing, tieFy, false);
        }

        public static ColumnReinforcement Circular(int barCount, RebarSize barSize, double mainFy,
            RebarSize confinementSize, double confinementSpacing, double confinementFy, bool isSpiral)
        {
            // The face counts are 0 here, since TotalBarCount returns barCount directly for this
            // pattern.
            return new ColumnReinforcement(false, 0, 0, barCount, barSize, mainFy, confinementSize, confinementSpacing, confinementFy, isSpiral);
        }

        private ColumnReinforcement(bool isRectangle, int barsAlongWidth, int barsAlongDepth, int circleBarCount, RebarSize barSize, double mainFy,
            RebarSize confinementSize, double confinementSpacing, double confinementFy, bool isSpiral)
        {
            mIsRectangle = isRectangle;
            mBarsAlongWidth = barsAlongWidth;
            mBarsAlongDepth = barsAlongDepth;
            mCircleBarCount = circleBarCount;
            mBarSize = barSize;
            mMainFy = mainFy;
            mConfinementSize = confinementSize;
            mConfinementSpacing = confinementSpacing;
            mConfinementFy = confinementFy;
            mIsSpiral = isSpiral;
        }

        public bool IsRectangle => mIsRectangle;
        /// <summary>
        /// Bars on each face parallel to the width, corners included (rectangular pattern).
        /// </summary>
        public int BarsAlongWidth => mBarsAlongWidth;
        public int BarsAlongDepth => mBarsAlongDepth;

        public RebarSize BarSize => mBarSize;
        /// <summary>
        /// Corner bars sit on both a width face and a depth face, so 4 are subtracted. Example: 3 x
        /// 3 gives 2 * (3 + 3) - 4 = 8 bars.
        /// </summary>
        public int TotalBarCount => IsRectangle ? 2 * (BarsAlongWidth + BarsAlongDepth) - 4 : mCircleBarCount;
        public double MainFy => mMainFy;
        public RebarSize ConfinementSize => mConfinementSize;
        public double ConfinementSpacing => mConfinementSpacing;
        public double ConfinementFy => mConfinementFy;
        public bool IsConfinementSpiral => mIsSpiral;

        /// <summary>
        /// Each With method assigns only on a fresh copy, so an instance already handed out never
        /// changes.
        /// </summary>
        public IColumnReinforcement WithBarSize(RebarSize barSize) => With(c => c.mBarSize = barSize);
        public IColumnReinforcement WithMainFy(double Fy) => With(c => c.mMainFy = Fy);
        public IColumnReinforcement WithConfinementSize(RebarSize barSize) => With(c => c.mConfinementSize = barSize);
        public IColumnReinforcement WithConfinementSpacing(double spacing) => With(c => c.mConfinementSpacing = spacing);
        public IColumnReinforcement WithConfinementFy(double Fy) => With(c => c.mConfinementFy = Fy);

        /// <summary>
        /// Both sizes are converted together, and a size already metric is kept as it is by
        /// Rebar.ToMetric.
        /// </summary>
        public IColumnReinforcement ToMetric() => With(c => { c.mBarSize = Rebar.ToMetric(BarSize); c.mConfinementSize = Rebar.ToMetric(ConfinementSize); });
        public IColumnReinforcement ToImperial() => With(c => { c.mBarSize = Rebar.ToImperial(BarSize); c.mConfinementSize = Rebar.ToImperial(ConfinementSize); });

        /// <summary>
        /// Null when usable. The bar minimums are those of ACI 318 (10.7.3.1): four bars within
        /// ties, six within a spiral.
        /// </summary>
        public string Error()
        {
            // The checks run in order and return the first message, so a pattern with several
            // faults reports only the earliest. Example: 5 circular bars in a spiral fail the
            // second check with the spiral message, while the same 5 bars with ties pass it.
            if (IsRectangle && (BarsAlongWidth < 2 || BarsAlongDepth < 2))
                return "A rectangular pattern needs at least 2 bars along each face.";
            if (!IsRectangle && TotalBarCount < (IsConfinementSpiral ? 6 : 4))
                return IsConfinementSpiral ? "A spiral must enclose at least 6 bars." : "A circular pattern needs at least 4 bars.";
            if (MainFy <= 0.0 || ConfinementFy <= 0.0)
                return "Fy must be positive.";
            if (ConfinementSpacing <= 0.0)
                return "The confinement spacing must be greater than zero.";
            return null;
        }

        /// <summary>
        /// A rectangular pattern needs a rectangular section; a circular one fits either.
        /// </summary>
        public string ShapePatternError(ISection section)
        {
            // Only a rectangular pattern in a round section is rejected. Any other pairing,
            // including a circular pattern in a rectangular section, gives null.
            if (IsRectangle && section is ICircle)
                return "A rectangular bar pattern cannot be placed in a round column.";
            return null;
        }

        public void Write(BinaryWriter stream)
        {
            stream.Write(VERSION);
            stream.Write(IsRectangle);
            stream.Write(BarsAlongWidth);
            stream.Write(BarsAlongDepth);
            // The raw circle count is written, not TotalBarCount, because Read passes it straight
            // back to the constructor. For a rectangular pattern it is 0.
            stream.Write(mCircleBarCount);
            stream.Write((int)BarSize);
            stream.Write(MainFy);
            stream.Write((int)ConfinementSize);
            stream.Write(ConfinementSpacing);
            stream.Write(ConfinementFy);
            stream.Write(IsConfinementSpiral);
            stream.Write(VERSION);
        }

        public static ColumnReinforcement Read(BinaryReader stream)
        {
            int version = ReadFile.CheckVersion(stream, nameof(ColumnReinforcement), VERSION);
            // C# evaluates arguments left to right, so the reads happen in the order Write wrote
            // the fields. Reordering either side shifts every later field.
            var reinf = new ColumnReinforcement(stream.ReadBoolean(), stream.ReadInt32(), stream.ReadInt32(), stream.ReadInt32(),
                (RebarSize)stream.ReadInt32(), stream.ReadDouble(), (RebarSize)stream.ReadInt32(), stream.ReadDouble(), stream.ReadDouble(), stream.ReadBoolean());
            ReadFile.DoubleCheckVersion(stream, version);
            return reinf;
        }

        public override bool Equals(object obj) => Equals(obj as IColumnReinforcement);
        public bool Equals(IColumnReinforcement other)
        {
            // Only another ColumnReinforcement can be equal; any other IColumnReinforcement, or
            // null, gives false.
            return other is ColumnReinforcement c && IsRectangle == c.IsRectangle && BarsAlongWidth == c.BarsAlongWidth
                && BarsAlongDepth == c.BarsAlongDepth && TotalBarCount == c.TotalBarCount && BarSize == c.BarSize
                && ConfinementSize == c.ConfinementSize && IsConfinementSpiral == c.IsConfinementSpiral
                && DoubleUtility.Equals(MainFy, c.MainFy) && DoubleUtility.Equals(ConfinementSpacing, c.ConfinementSpacing)
                && DoubleUtility.Equals(ConfinementFy, c.ConfinementFy);
        }
        /// <summary>
        /// Only fields that Equals compares exactly are combined, so two instances that are equal
        /// within the double tolerance still hash alike.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(IsRectangle, TotalBarCount, BarSize, ConfinementSize);

        //------------------------------------------------------------------------------------------
        private ColumnReinforcement With(Action<ColumnReinforcement> change)
        {
            // MemberwiseClone copies every field, readonly ones included, so the pattern and the
            // counts carry over unchanged.
            var copy = (ColumnReinforcement)MemberwiseClone();
            change(copy);
            return copy;
        }

        private const int VERSION = 20180515;

        private readonly bool mIsRectangle;
        private readonly int mBarsAlongWidth;
        private readonly int mBarsAlongDepth;
        private readonly int mCircleBarCount;
        /// <summary>
        /// These five fields are not readonly because the With lambdas assign them on the fresh
        /// copy. Nothing else writes them after construction.
        /// </summary>
        private RebarSize mBarSize;
        private double mMainFy;
        private RebarSize mConfinementSize;
        private double mConfinementSpacing;
        private double mConfinementFy;
        private readonly bool mIsSpiral;
    }
}
