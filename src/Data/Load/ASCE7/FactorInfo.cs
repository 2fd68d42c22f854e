using System;
using System.Collections.Generic;
using IXRARIX.Core.Utility;

namespace IXRARIX.Data.Load.ASCE7
{
    /// <summary>
    /// How a code factor is found: ignored (taken as 1.0), calculated, or given by the user.
    /// </summary>
    public enum UseOption
    {
        Ignore,
        Calculate,
        Override
    }

    /// <summary>
    /// A code factor's option, with its value when it is overridden.
    /// </summary>
    public sealed class FactorInfo
    {
        private FactorInfo(UseOption option, double? value)
        {
            UseOption = option;
            Value = value;
        }

        public static FactorInfo Ignore { get; } = new FactorInfo(UseOption.Ignore, null);

        public static FactorInfo Calculate { get; } = new FactorInfo(UseOption.Calculate, null);

        public static FactorInfo Override(double value) => new FactorInfo(UseOption.Override, value);

        public UseOption UseOption { get; }

        /// <summary>
        /// The overriding value; null unless UseOption is Override.
        /// </summary>
        public double? Value { get; }

        /// <summary>
        /// Null when valid; an overriding value must be greater than zero.
        /// </summary>
        public string IsValid(string name)
        {
            return UseOption == UseOption.Override && !(Value > 0.0) ? $"{name} must be greater than zero." : null;
        }

        public override bool Equals(object obj)
        {
            return obj is FactorInfo other && other.UseOption == UseOption && DoubleUtility.Equals(other.Value, Value);
        }

        public override int GetHashCode() => UseOption.GetHashCode();

        public static bool operator ==(FactorInfo a, FactorInfo b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(FactorInfo a, FactorInfo b) => !(a == b);
    }

    /// <summary>
    /// Shared helpers of the ASCE 7 data.
    /// </summary>
    public static partial class Utilities
    {
        public static IReadOnlyList<UseOption> UseOptions { get; } = Array.AsReadOnly((UseOption[])Enum.GetValues(typeof(UseOption)));

        public static string Name(UseOption option)
        {
            switch (option)
            {
                case UseOption.Ignore: return "Ignore";
                case UseOption.Calculate: return "Calculate";
                case UseOption.Override: return "Override";
                default: throw new ArgumentOutOfRangeException(nameof(option), option, Core.Properties.Resources.AddedANewEnumValue);
            }
        }
    }
}
