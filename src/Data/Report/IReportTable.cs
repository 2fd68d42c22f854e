using System;
using System.Collections.Generic;
using System.Data;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Engineering;
using IXRARIX.Data.Load;
using IXRARIX.Data.Shapes;
using IXRARIX.Data.Annotations;
using System.Collections;
using IXRARIX.Data.Report.ReportMapping;
using IXRARIX.Data.Materials;
using IXRARIX.Core.Units;
using System.ComponentModel;

namespace IXRARIX.Data.Report
{
    /// <summary>
    /// Interface is used to create a table in a report, which typically includes several TableRows, TableColumns, and TableCells.
    /// Generally a report table is either a list of 1 object (eg element thickness) or several related objects (eg properties of a member)
    /// Each row can contain one or multiple cells.
    /// </summary>
    public interface IReportTable
    {
        /// <summary>
        /// Title is shown at the top of each table.
        /// </summary>
        string Title { get; }
        /// <summary>
        /// Makes the title read only. Sometimes its useful to allow renaming of a report title, 
        /// other times the title is fixed.
        /// </summary>
        string DefaultTitle { get; }
        /// <summary>
        /// Printed under the table.
        /// </summary>
        string Footnote { get; }
        /// <summary>
        /// Returns a fresh table in its default configuration. Customized settings on this instance
        /// are not carried over.
        /// </summary>
        ReportTable CloneDefault();

        /// <summary>
        /// Describes the contents of the table. This is used when the table is displayed by class name or data type.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// The main object data type. Majority of rows will contain objects matching this datatype. 
        /// </summary>
        Type DataType { get; }


        /// <summary>
        /// This function is used for TableFilter purposes, to see if TableRowData *OR* its columns are related to a specific Data Type.
        /// This is more relaxed than RowsContain, which only checks for List<TableRowData>
        /// </summary>
        /// <param name="T"></param>
        /// <returns></returns>
        bool TableContains(Type T, bool allowIsDerivedFrom);

        /// <summary>
        /// Determines which sections of the report this table is associated with (eg report table describes elements,)
        /// This is more general than the DataType, which is more restrictive
        /// </summary>
        TableGroup Group { get; }
        /// <summary>
        /// When reports are generated matching many different data types, you need to know which table describes the main data type for the report
        /// </summary>
        bool IsPrimary { get; }
        /// <summary>
        /// This is used when asking where to use a report table, when beginning from a Project Object.
        /// eg member edit reports are not associated with a product level, but basic geometry tables are
        /// </summary>
        bool IsAvailableForProductLevel { get; }
        /// <summary>
        /// Marks tables that repeat input data rather than results.
        /// </summary>
        bool EchoInput { get; }
        /// <summary>
        /// Compared against the report's level of detail.
        /// </summary>
        Conciseness ConcisenessLevel { get; }
        /// <summary>
        /// Selects which plate plane results come from. It only matters when NeedsPlaneFilter is
        /// true.
        /// </summary>
        PlaneFilter PlatePlaneFilter { get; }
        /// <summary>
        /// When false, configuration need not ask for PlatePlaneFilter.
        /// </summary>
        bool NeedsPlaneFilter { get; }

        /// <summary>
        /// Forces the table onto a new page when printed.
        /// </summary>
        bool PageBreakBefore { get; }

        /// <summary>
        /// Discards generated rows. HaveGeneratedRows and GeneratedRowCount reflect the cleared
        /// state until Generate runs again.
        /// </summary>
        void ClearRows();
        /// <summary>
        /// Fills the rows in the table.
        /// </summary>
        /// <param name="report"></param>
        /// <returns>True is Managed to Generate Report, returns False if Failed.</returns>
        bool Generate(ITextReport report);

        /// <summary>
        /// After generation, forces the cells to display from the top of the cell (limits white space in rows with multi-lines)
        /// </summary>
        bool DataAlignTop { get; }

        /// <summary>
        /// Headers are usually displayed at the top of each table, but sometimes its desirable to have a table print without headers.
        /// </summary>
        bool ShowColumnHeaders { get; }

        /// <summary>
        /// Header styling option, used alongside ShowColumnHeaders.
        /// </summary>
        bool WhiteColumnHeaders { get; }

        /// <summary>
        /// Available columns to select from when configuring a report. Not all columns need to be printed/printed currently.
        /// This list does not change per report, and should match the column numbers used with the are column methods in this report.
        /// </summary>
        IReadOnlyList<ITableColumn> AvailableColumns { get; }
        /// <summary>
        /// Boolean used when configuring a report to see which columns are desired to print currently.
        /// </summary>
        bool IsColumnIncluded(ITableColumn column);
        /// <summary>
        /// Boolean used when configuring a report to see which columns are desired to print currently.
        /// </summary>
        bool IsColumnIncluded(int availbleIndex);
        /// <summary>
        /// A list of all the current columns that will be printed. Does not necessarily match the list of Available Columns.
        /// </summary>
        IReadOnlyList<ITableColumn> IncludedColumns { get; }

        /// <summary>
        /// Rows are ordered/sorted to help organize in a logical order. Often report tables compare many objects, so this is helpful.
        /// Negative values sort descending order. Abs(value) is the column index to sort on.
        /// </summary>
        int SortColumn { get; }
        /// <summary>
        /// Rows are ordered/sorted to help organize in a logical order. Often report tables compare many objects, so this is helpful.
        /// </summary>
        ColumnSortOrder SortOrder { get; }
        /// <summary>
        /// A method to easiy toggle the sort order
        /// </summary>
        void ToggleSortOrder();

        /// <summary>
        /// This is used in report configuration to see if ExtremeType should be asked
        /// </summary>
        bool CouldShowExtremesOnly { get; }

        /// <summary>
        /// Used to filter the table Rows before select.
        /// </summary>
        ExtremeFilter ExtremeFilter { get; }

        /// <summary>
        /// Number of locations along a member at which results are reported.
        /// </summary>
        int MemberResultLocations { get; }

        /// <summary>
        /// Rows are generated after the Generate method. Predicts if any rows would be generated, without generating them.
        /// </summary>
        bool WouldGenerateRows(ITextReport report);

        /// <summary>
        /// Used to determine if the table is empty or contains rows.
        /// </summary>
        bool HaveGeneratedRows { get; }

        /// <summary>
        /// Nbr of rows.
        /// </summary>
        int GeneratedRowCount { get; }

        /// <summary>
        /// Table rows contain the data to be printed.
        /// </summary>
        IReadOnlyList<TableRow> GeneratedRows  { get; }
        /// <summary>
        /// Table cells are accessed through the rows. This is a shortcut to get a single cell.
        /// </summary>
        TableCell GeneratedCell(int row, int col); 

        /// <summary>
        /// Converts the table to a datatable, mostly useful for adding to tha report viewer, or making a WPF datatable
        /// </summary>
        DataTable AsDataTable(bool forReportViewer, int maximumRowCount);
        /// <summary>
        /// Converts the table to a string, useful to writing reports to a file.
        /// </summary>
        string AsDelimitedText(ITextReport report, char delim);

        /// <summary>
        /// Allows testing if a particular object is printed in the table.
        /// </summary>
        bool RowsContain(IBaseData obj);

        /// <summary>
        /// Most tables are a main table. Sub tables are for related objects, eg each section property table could reference a sub table for material properties
        /// </summary>
        bool IsSubTable { get; }
        /// <summary>
        /// Sometimes tables are squished together in one line to save space. This happens with member properties, eg a Start DisplayParameter and End DisplayParameter
        /// </summary>
        bool IsCompressedHorizontally { get; }
        /// <summary>
        /// Report tables can be sized to take up to different size margins. Typically each report tables is half width.
        /// </summary>
        TableWidthType WidthType { get; }

        /// <summary>
        /// When tables are printed side by side, this allows sorting them for printing order.
        /// </summary>
        int GroupingID { get; }

        /// <summary>
        /// Allows easy testing if this table relates to other tables.
        /// </summary>
        bool HasSubTables { get; }
        /// <summary>
        /// Gets the parent table if it exists.
        /// </summary>
        IReportTable ParentTable { get; }
        /// <summary>
        /// Return IEnumerable so cannot be modified. Gets a list of subtables, if they exist.
        /// </summary>
        IEnumerable<IReportTable> SubTables { get; }
    }
}
