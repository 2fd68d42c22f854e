using System.IO;
using IXRARIX.Data.UI;
using IXRARIX.UI.Graphics.Grids;
using IXRARIX.VisualPlate.Filters;

namespace IXRARIX.VisualPlate.Data
{
    /// <summary>
    /// What the views show of the project: the column lines, the snap grid and the view filters,
    /// which are kept with the project.
    /// </summary>
    public partial class Project
    {
        public ColumnLines ColumnLines { get; } = new ColumnLines();

        partial void WriteFilters(BinaryWriter writer)
        {
            ModelFilter.Filter.Write(writer);
            ResultFilter.Filter.Write(writer);
        }

        partial void ReadFilters(BinaryReader reader, ReadReference references)
        {
            ModelFilter.Filter.Read(reader);
            ResultFilter.Filter.Read(reader);
        }

        partial void WriteGrid(BinaryWriter writer)
        {
            ColumnLines.Write(writer);
            SnapGrid.Grid.Write(writer);
        }

        partial void ReadGrid(BinaryReader reader, ReadReference references)
        {
            ColumnLines.Read(reader, references);
            SnapGrid.Grid.Read(reader);
        }
    }
}
