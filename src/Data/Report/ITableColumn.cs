using IXRARIX.Core.Utility;
using IXRARIX.Core.Engineering;
using IXRARIX.Data.Load;
using IXRARIX.Data.Shapes;
using IXRARIX.Data.Annotations;
using IXRARIX.Data.Report.ReportMapping;
using IXRARIX.Data.Materials;
using IXRARIX.Core.Units;

namespace IXRARIX.Data.Report
{
    /// <summary>
    /// A table is composed of TableRows and TableColumns that share table cells. Available columns are those shown when 
    /// configuring a report. A list of included columns may also be used to determine which columns are currently being printed.
    /// </summary>
    public interface ITableColumn
    {
        /// <summary>
        /// Column header appears at the top of the table when printed.
        /// </summary>
        string Header { get; }
        /// <summary>
        /// Hover text for the column header.
        /// </summary>
        string TipText { get; }
        /// <summary>
        /// Column subheaders usually appear as a intermediary layer between headers and cell data, usually to share units with multiple columns of the same unit.
        /// </summary>
        string SubHeader { get; }
        /// <summary>
        /// Determine how the cell is printed, by selecting a unit type, text or integer with no units.
        /// </summary>
        ColumnType ColumnType { get; }
        /// <summary>
        /// Determines how units are assigned as well as how to print the data (eg N vs lbs)
        /// </summary>
        ETUnit UnitType { get; }
        /// <summary>
        /// Determines whether this column is one of many available to pick from.
        /// </summary>
        bool IsDefaultColumn { get; }
        /// <summary>
        /// Determines whether showing extremes is a valid option for a column. Not all columns have extremes. 
        /// </summary>
        bool AllowsExtremes { get; }
        /// <summary>
        /// Basically converts a double to a string of the known column type.
        /// </summary>
        string PhysicalText(double value);
        /// <summary>
        /// Determines the width of the column. Is typically 1, however sometimes it is nice to make special columns wider to fit useful information.
        /// </summary>
        double TableFractionWidth { get; }
        /// <summary>
        /// Determine where the cell data will be printed left/right/center aligned.
        /// </summary>
        Justification Justification { get; }
    }
}
