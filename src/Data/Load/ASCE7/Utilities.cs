using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using IXRARIX.Core.Units;
using IXRARIX.Data.Report;

namespace IXRARIX.Data.Load.ASCE7
{
    public static partial class Utilities
    {
        //--------------------------------------------------------------------------
        /// <summary>
        /// A table of the ASCE 7 results for grids and exports: one column per given column, named
        /// by its header and captioned "header (sub-header)". A physical column holds numbers in
        /// the current display unit (DBNull where a cell is not a number); the others hold the
        /// printed text of their cells.
        /// </summary>
        public static DataTable GetDataTable(string title, IReadOnlyList<ITableColumn> columns, IEnumerable<TableCell[]> rows)
        {
            var table = new DataTable(title);
            foreach (ITableColumn column in columns)
            {
                bool isNumber = column.ColumnType == ColumnType.Physical;
                table.Columns.Add(column.Header, isNumber ? typeof(double) : typeof(string)).Caption =
                    string.IsNullOrEmpty(column.SubHeader) ? column.Header : $"{column.Header} ({column.SubHeader})";
            }
            foreach (TableCell[] cells in rows)
            {
                table.Rows.Add(cells.Select(cell =>
                {
                    if (cell.Column.ColumnType != ColumnType.Physical)
                        return cell.Text;
                    return double.IsNaN(cell.Number) ? DBNull.Value : (object)(cell.Number * Unit.unitFactor(cell.Column.UnitType));
                }).ToArray());
            }
            return table;
        }
    }
}
