using IXRARIX.Core.Units;

namespace IXRARIX.Data.Report
{
    /// <summary>
    /// A column of a report table. Given a unit it is a Physical column: its cells hold internal
    /// values printed in the current display unit, whose name is the sub-header. Otherwise it is a
    /// Text column, whose numbers print as plain values.
    /// </summary>
    public class TableColumn : ITableColumn
    {
        /// <summary>
        /// Printed for a NaN value, which tables give where a value does not apply.
        /// </summary>
        public const string NotApplicable = "N.A.";

        private readonly string mSubHeader;

        public TableColumn(string header, string subHeader, bool isDefault, bool allowsExtremes)
            : this(header, ColumnType.Text, ETUnit.UNITLESS_UNIT, isDefault, allowsExtremes)
        {
            mSubHeader = subHeader;
        }

        public TableColumn(string header, ETUnit unit, bool isDefault, bool allowsExtremes)
            : this(header, ColumnType.Physical, unit, isDefault, allowsExtremes)
        {
        }

        private TableColumn(string header, ColumnType type, ETUnit unit, bool isDefault, bool allowsExtremes)
        {
            Header = header;
            ColumnType = type;
            UnitType = unit;
            IsDefaultColumn = isDefault;
            AllowsExtremes = allowsExtremes;
        }

        public string Header { get; }

        public string TipText => Header;

        /// <summary>
        /// The display unit follows the current unit system, so it is read each time.
        /// </summary>
        public string SubHeader => ColumnType == ColumnType.Physical ? Unit.unitName(UnitType) : mSubHeader;

        public ColumnType ColumnType { get; }

        public ETUnit UnitType { get; }

        public bool IsDefaultColumn { get; }

        public bool AllowsExtremes { get; }

        /// <summary>
        /// The value in display units without the unit name (the sub-header carries it).
        /// </summary>
        public string PhysicalText(double value)
        {
            if (double.IsNaN(value))
                return NotApplicable;
            return Unit.show(UnitType, value, ETUnitFormat.NICE_UNIT, -1, ETShowUnit.NO_UNIT);
        }

        public double TableFractionWidth => 1.0;

        /// <summary>
        /// Taken from the report preferences for text and for physical columns.
        /// </summary>
        public Justification Justification => (Justification)(ColumnType == ColumnType.Text
            ? BaseTextReport.ColumnJustificationText
            : BaseTextReport.ColumnJustificationPhysical).CurrentOption;
    }
}
