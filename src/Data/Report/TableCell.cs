using System;

namespace IXRARIX.Data.Report
{
    /// <summary>
    /// One value of a table row: a number (printed through its column's units) or a text, which
    /// may run over several lines.
    /// </summary>
    public class TableCell
    {
        public TableCell(ITableColumn column, object value, string toolTip)
        {
            Column = column;
            Value = value;
            ToolTip = toolTip;
        }

        public ITableColumn Column { get; }

        /// <summary>
        /// A double, or the text as given.
        /// </summary>
        public object Value { get; }

        public string ToolTip { get; }

        /// <summary>
        /// The value of a numeric cell; NaN for text. Sorting and extremes use it.
        /// </summary>
        public double Number => Value is double d ? d : double.NaN;

        /// <summary>
        /// The printed text. Line breaks are kept as "\n", without a trailing one.
        /// </summary>
        public string Text => Value is double d
            ? Column.PhysicalText(d)
            : (Value?.ToString() ?? string.Empty).Replace("\r\n", "\n").TrimEnd('\n');

        /// <summary>
        /// The number of printed lines.
        /// </summary>
        public int LineCount => Text.Split('\n').Length;
    }
}
