using System.Collections.Generic;

namespace IXRARIX.Data.Report
{
    /// <summary>
    /// A row of a report table. It holds a cell slot for every available column, filled by the
    /// column's index, so cells of hidden columns are kept too.
    /// </summary>
    public class TableRow
    {
        private readonly IReadOnlyList<ITableColumn> mColumns;
        private readonly TableCell[] mCells;

        internal TableRow(IReadOnlyList<ITableColumn> columns, object dataObject)
        {
            mColumns = columns;
            mCells = new TableCell[columns.Count];
            DataObject = dataObject;
        }

        /// <summary>
        /// The object the row describes (may be null). Extremes by object group rows by it.
        /// </summary>
        public object DataObject { get; }

        public void AddCell(int column, string text)
        {
            mCells[column] = new TableCell(mColumns[column], text, null);
        }

        public void AddCell(int column, double value)
        {
            mCells[column] = new TableCell(mColumns[column], value, null);
        }

        /// <summary>
        /// The cell of an available column; null when the table gave none.
        /// </summary>
        public TableCell Cell(int availableIndex) => mCells[availableIndex];
    }
}
