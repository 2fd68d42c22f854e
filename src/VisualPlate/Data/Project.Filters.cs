using IXRARIX.Data.UI;

namespace IXRARIX.VisualPlate.Data
{
    /// <summary>
    /// What the views show of the project besides its objects: the column lines.
    /// </summary>
    public partial class Project
    {
        public ColumnLines ColumnLines { get; } = new ColumnLines();
    }
}
