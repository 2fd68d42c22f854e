using IXRARIX.Core.Units;

namespace IXRARIX.Data.Load.Building_Codes.ASCE7
{
    /// <summary>
    /// A value found by a code provision, shown with the provision that gave it: "0.85 (26.11.1)".
    /// </summary>
    public sealed class CodeValue
    {
        public CodeValue(double value, string reference)
        {
            Value = value;
            Reference = reference;
        }

        public double Value { get; }

        public string Reference { get; }

        public string Display => string.IsNullOrEmpty(Reference)
            ? Unit.show(ETUnit.UNITLESS_UNIT, Value)
            : $"{Unit.show(ETUnit.UNITLESS_UNIT, Value)} ({Reference})";
    }

    /// <summary>
    /// ASCE 7 input data that is edited in a property grid through its builder.
    /// </summary>
    public interface IASCE7Data
    {
        UIObject ToBuilder();
    }
}
