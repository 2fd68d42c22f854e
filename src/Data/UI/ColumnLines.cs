using System.Collections.Generic;
using System.Linq;

namespace IXRARIX.Data.UI
{
    /// <summary>
    /// The column lines of a project and the one the user selected. Lines in the X direction are
    /// named by letters, lines in the Y direction by numbers.
    /// </summary>
    public class ColumnLines : BaseData
    {
        private readonly List<ColumnLineXY> mGridLines = new List<ColumnLineXY>();

        //--------------------------------------------------------------------------
        public ColumnLines() : base("Column Lines")
        {
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// A copy of the list of the lines.
        /// </summary>
        public List<ColumnLineXY> GridLines => new List<ColumnLineXY>(mGridLines);

        /// <summary>
        /// The number of lines in the X direction.
        /// </summary>
        public int HorizontalLineCount => mGridLines.Count(l => l.Direction == ColumnLineXY.ETGridLineXYDir.X);

        /// <summary>
        /// The number of lines in the Y direction.
        /// </summary>
        public int VerticalLineCount => mGridLines.Count(l => l.Direction == ColumnLineXY.ETGridLineXYDir.Y);

        //--------------------------------------------------------------------------
        public ColumnLineXY SelectedGridLine { get; set; }

        public bool GridLineSelected => SelectedGridLine != null;
    }
}
