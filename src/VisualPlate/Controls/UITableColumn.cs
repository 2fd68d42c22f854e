using IXRARIX.Data.Report;

namespace IXRARIX.VisualPlate.Controls
{
    /// <summary>
    /// A column of the selected table in the column list: its header and whether it is shown.
    /// </summary>
    public class UITableColumn
    {
        public UITableColumn(ITableColumn column, bool isIncluded)
        {
            Column = column;
            IsIncluded = isIncluded;
        }

        public ITableColumn Column { get; }

        public string Header => Column.Header;

        public bool IsIncluded { get; set; }
    }
}
