/*
 * Holds one member's results in one result case as a fixed table and answers every IMemberResult
 * indexer by turning the enum value into a column of the row for that location. The object is its
 * own IWhen, so each When call returns this instance whatever the type or location, and its
 * ResultCase names the one case.
 */
using IXRARIX.Core.Interfaces;

namespace IXRARIX.Core.Engineering.Results
{
    /// <summary>
    /// One member's results in one result case, fixed at construction. The values are given one
    /// row per location, each row holding the MemberForce values, then the MemberStress values,
    /// then the MemberDisplacement values (6 + 4 + 3 columns).
    /// </summary>
    public sealed class ImmutableMemberResult : IMemberResult, IWhen
    {
        public const int Columns = 13;
        /// <summary>
        /// Stress columns follow the six force columns, and displacement columns follow four more,
        /// so MemberStress.Fbpz (3) reads column 6 + 3 = 9 and MemberDisplacement.GlobalDZ (2)
        /// reads column 10 + 2 = 12.
        /// </summary>
        private const int StressColumn = 6;
        private const int DisplacementColumn = 10;

        private readonly double[] mOffsets;
        private readonly double[,] mValues;

        public ImmutableMemberResult(string memberName, string resultCase, ILine3D location, double[] offsets, double[,] values)
        {
            // Locations counts the offsets while the indexers read rows, so a row count that
            // differs from the offsets would make them disagree.
            Utility.Debugging.AssertCondition(values.GetLength(0) == offsets.Length && values.GetLength(1) == Columns, "one row of 13 values per location");
            MemberName = memberName;
            ResultCase = resultCase;
            UndisplacedLocation = location;
            mOffsets = offsets;
            mValues = values;
        }

        public string MemberName { get; }
        public string ResultCase { get; }
        public ILine3D UndisplacedLocation { get; }
        public double Length => UndisplacedLocation.Length;
        public int Locations => mOffsets.Length;

        public double Offset(int location) => mOffsets[location];

        public double this[MemberForce type, int location] => mValues[location, (int)type];
        public double this[MemberStress type, int location] => mValues[location, StressColumn + (int)type];
        public double this[MemberDisplacement type, int location] => mValues[location, DisplacementColumn + (int)type];

        public IWhen When(MemberForce type, int location) => this;
        public IWhen When(MemberStress type, int location) => this;
        public IWhen When(MemberDisplacement type, int location) => this;
    }
}
