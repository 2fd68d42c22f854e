using System;
using System.Globalization;

namespace IXRARIX.Core.Utility
{
    /// <summary>
    /// Comparisons of doubles with a tolerance. Values are in internal units (inches, kips), where
    /// 1e-8 is far below any meaningful difference.
    /// </summary>
    public static class DoubleUtility
    {
        public const double Tolerance = 1.0e-8;

        /// <summary>
        /// Equal within Tolerance, relative to the larger magnitude when that exceeds 1.
        /// </summary>
        public static bool Equals(double a, double b)
        {
            if (a == b)
                return true;
            if (double.IsNaN(a) || double.IsNaN(b) || double.IsInfinity(a) || double.IsInfinity(b))
                return false;
            double scale = Math.Max(1.0, Math.Max(Math.Abs(a), Math.Abs(b)));
            return Math.Abs(a - b) <= Tolerance * scale;
        }

        public static bool Equals(double? a, double? b)
        {
            if (a.HasValue && b.HasValue)
                return Equals(a.Value, b.Value);
            return a.HasValue == b.HasValue;
        }

        public static bool IsZero(double value) => Math.Abs(value) <= Tolerance;

        public static bool NotZero(double value) => !IsZero(value);

        public static bool IsZeroWithTolerance(double value, double tolerance) => Math.Abs(value) <= tolerance;

        /// <summary>
        /// The number in the text (current culture, else invariant), or null.
        /// </summary>
        public static double? TryParse(string text)
        {
            if (text == null)
                return null;
            if (double.TryParse(text.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out double value)
                || double.TryParse(text.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
                return value;
            return null;
        }
    }

    /// <summary>
    /// The DoubleUtility comparisons as extension methods.
    /// </summary>
    public static class DoubleExtensions
    {
        public static bool IsZero(this double value) => DoubleUtility.IsZero(value);

        public static bool NotZero(this double value) => DoubleUtility.NotZero(value);

        /// <summary>
        /// a &lt;= b, taking values within the tolerance as equal.
        /// </summary>
        public static bool IsLessEqualToWithZeros(this double a, double b) => a <= b || DoubleUtility.Equals(a, b);

        public static bool IsNanOrInfinity(this double value) => double.IsNaN(value) || double.IsInfinity(value);

        public static double ToRadians(this double degrees) => degrees * Math.PI / 180.0;
    }
}
