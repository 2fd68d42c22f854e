using System;
using IXRARIX.Core.Units;

namespace IXRARIX.Core.Utility.Reflection
{
    /// <summary>
    /// The physical kind of a property and the values it accepts; with SPECIFIED_RANGE (or any
    /// range given limits) Minimum and Maximum bound it, in internal units.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class UnitsAttribute : Attribute
    {
        public ETUnit Unit { get; }
        public ETUnitRange Range { get; }
        public double Minimum { get; } = double.NegativeInfinity;
        public double Maximum { get; } = double.PositiveInfinity;

        public UnitsAttribute(ETUnit unit) : this(unit, ETUnitRange.ANY_VALUE)
        {
        }

        public UnitsAttribute(ETUnit unit, ETUnitRange range)
        {
            Unit = unit;
            Range = range;
        }

        public UnitsAttribute(ETUnit unit, ETUnitRange range, double minimum, double maximum) : this(unit, range)
        {
            Minimum = minimum;
            Maximum = maximum;
        }
    }

    /// <summary>
    /// The texts a property grid shows for a bool property instead of True/False.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class BooleanTextAttribute : Attribute
    {
        public string TrueText { get; }
        public string FalseText { get; }

        public BooleanTextAttribute(string trueText, string falseText)
        {
            TrueText = trueText;
            FalseText = falseText;
        }

        public string Text(bool value) => value ? TrueText : FalseText;
    }

    /// <summary>
    /// The short symbol of a property (for example "tw").
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AbbreviationAttribute : Attribute
    {
        public string Abbreviation { get; }

        public AbbreviationAttribute(string abbreviation)
        {
            Abbreviation = abbreviation;
        }
    }

    /// <summary>
    /// The property is edited through a dialog (UIObject.ShowDialog), not typed in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DialogControlAttribute : Attribute
    {
    }

    /// <summary>
    /// The string property is picked from UIObject.StringDropDownOptions.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class StringComboBoxAttribute : Attribute
    {
    }

    /// <summary>
    /// The limits of an int property: (maximum, minimum), or one limit with a flag telling whether
    /// it is the maximum (true) or the minimum (false).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IntValueRangeAttribute : Attribute
    {
        public IntValueRange Range { get; }

        public IntValueRangeAttribute(int maximum, int minimum)
        {
            Range = new IntValueRange(minimum, maximum);
        }

        public IntValueRangeAttribute(int limit, bool isMaximum)
        {
            Range = isMaximum ? new IntValueRange(int.MinValue, limit) : new IntValueRange(limit, int.MaxValue);
        }
    }

    /// <summary>
    /// An inclusive range of ints.
    /// </summary>
    public sealed class IntValueRange
    {
        public int Minimum { get; }
        public int Maximum { get; }

        public IntValueRange(int minimum, int maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public bool Contains(int value) => value >= Minimum && value <= Maximum;
    }

    /// <summary>
    /// How the physical value of a property is printed; Decimals -1 means the unit's own precision.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class FormatAttribute : Attribute
    {
        public ETUnitFormat Format { get; }
        public int Decimals { get; }

        public FormatAttribute(ETUnitFormat format, int decimals)
        {
            Format = format;
            Decimals = decimals;
        }
    }

    /// <summary>
    /// Reads display metadata from types.
    /// </summary>
    public static class ReflectionUtility
    {
        /// <summary>
        /// The [DisplayName] of the type, else its name.
        /// </summary>
        public static string DisplayName(Type type)
        {
            var attribute = (System.ComponentModel.DisplayNameAttribute)Attribute.GetCustomAttribute(type, typeof(System.ComponentModel.DisplayNameAttribute));
            return attribute?.DisplayName ?? type.Name;
        }
    }
}
