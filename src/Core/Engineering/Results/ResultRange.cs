using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Units;

namespace IXRARIX.Core.Engineering.Results
{
    /// <summary>
    /// The maximum and minimum of one result quantity, each with the name of the result it came
    /// from. An empty range (no values yet) gives way to any other range in Envelope.
    /// </summary>
    public sealed class ResultRange
    {
        private readonly bool mIsEmpty;

        public ResultRange(double value, ETUnit unit, string name) : this(value, value, unit, name)
        {
        }

        public ResultRange(double max, double min, ETUnit unit, string name) : this(max, name, min, name, unit, false)
        {
        }

        private ResultRange(double max, string maxName, double min, string minName, ETUnit unit, bool isEmpty)
        {
            Max = max;
            MaxName = maxName;
            Min = min;
            MinName = minName;
            Unit = unit;
            mIsEmpty = isEmpty;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// A range holding no value yet; its Max and Min read as zero.
        /// </summary>
        public static ResultRange Empty(ETUnit unit) => new ResultRange(0.0, null, 0.0, null, unit, true);

        public double Max { get; }
        public double Min { get; }
        public string MaxName { get; }
        public string MinName { get; }
        public ETUnit Unit { get; }

        /// <summary>
        /// Whichever of Max and Min is larger in size, with its sign.
        /// </summary>
        public double MostExtreme => Math.Abs(Max) >= Math.Abs(Min) ? Max : Min;

        //--------------------------------------------------------------------------
        /// <summary>
        /// The range covering both this one and other, each end keeping the name it came from.
        /// </summary>
        public ResultRange Envelope(ResultRange other)
        {
            if (other == null || other.mIsEmpty)
                return this;
            if (mIsEmpty)
                return other;
            return new ResultRange(
                Max >= other.Max ? Max : other.Max, Max >= other.Max ? MaxName : other.MaxName,
                Min <= other.Min ? Min : other.Min, Min <= other.Min ? MinName : other.MinName,
                Unit, false);
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The envelope of one or more ranges; throws on none.
        /// </summary>
        public static ResultRange Envelope(IEnumerable<ResultRange> ranges) => ranges.Aggregate((a, b) => a.Envelope(b));

        //--------------------------------------------------------------------------
        /// <summary>
        /// The range in display units: one value when both ends agree, else "min to max".
        /// </summary>
        public string Show(ETUnitFormat format, int decimals, ETShowUnit showUnit)
        {
            if (mIsEmpty)
                return "none";
            string max = Units.Unit.show(Unit, Max, format, decimals, showUnit);
            if (Max == Min)
                return max;
            return Units.Unit.show(Unit, Min, format, decimals, showUnit) + " to " + max;
        }
    }
}
