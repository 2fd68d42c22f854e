using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Units;

namespace IXRARIX.Core.Engineering.Results
{
    public static class MemberResultExtensions
    {
        //--------------------------------------------------------------------------
        /// <summary>
        /// A value at a ratio of the member length (0 start, 1 end), interpolated linearly between
        /// the two locations around it; outside the locations the nearest one is taken.
        /// </summary>
        public static double ValueAtRatio(this IMemberResult result, Func<int, double> value, double ratio)
        {
            double x = ratio * result.Length;
            int last = result.Locations - 1;
            if (x <= result.Offset(0))
                return value(0);
            for (int i = 1; i <= last; i++)
            {
                double a = result.Offset(i - 1);
                double b = result.Offset(i);
                if (x <= b)
                    return b > a ? value(i - 1) + (value(i) - value(i - 1)) * (x - a) / (b - a) : value(i);
            }
            return value(last);
        }

        public static double ValueAtRatio(this IMemberResult result, MemberForce type, double ratio) => result.ValueAtRatio(i => result[type, i], ratio);

        public static double ValueAtRatio(this IMemberResult result, MemberStress type, double ratio) => result.ValueAtRatio(i => result[type, i], ratio);

        public static double ValueAtRatio(this IMemberResult result, MemberDisplacement type, double ratio) => result.ValueAtRatio(i => result[type, i], ratio);

        //--------------------------------------------------------------------------
        /// <summary>
        /// The values at the result locations, or with points of 2 or more at that many equally
        /// spaced points from start to end.
        /// </summary>
        public static IReadOnlyList<double> Values(this IMemberResult result, Func<int, double> value, int points = 0)
        {
            if (points < 2)
                return Enumerable.Range(0, result.Locations).Select(value).ToList();
            return Enumerable.Range(0, points).Select(k => result.ValueAtRatio(value, k / (double)(points - 1))).ToList();
        }

        public static IReadOnlyList<double> Values(this IMemberResult result, MemberForce type, int points = 0) => result.Values(i => result[type, i], points);

        public static IReadOnlyList<double> Values(this IMemberResult result, MemberStress type, int points = 0) => result.Values(i => result[type, i], points);

        public static IReadOnlyList<double> Values(this IMemberResult result, MemberDisplacement type, int points = 0) => result.Values(i => result[type, i], points);

        //--------------------------------------------------------------------------
        /// <summary>
        /// The range of a quantity over the result locations, named after the member.
        /// </summary>
        public static ResultRange GetRange(this IMemberResult result, MemberForce type) =>
            Range(result.Values(type), type <= MemberForce.Vz ? ETUnit.FORCE_UNIT : ETUnit.MOMENT_UNIT, result.MemberName);

        public static ResultRange GetRange(this IMemberResult result, MemberStress type) => Range(result.Values(type), ETUnit.STRESS_UNIT, result.MemberName);

        public static ResultRange GetRange(this IMemberResult result, MemberDisplacement type) => Range(result.Values(type), ETUnit.LENGTH_SMALL_UNIT, result.MemberName);

        private static ResultRange Range(IReadOnlyList<double> values, ETUnit unit, string name) => new ResultRange(values.Max(), values.Min(), unit, name);
    }
}
