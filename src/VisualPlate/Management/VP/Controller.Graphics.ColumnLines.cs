using System.Linq;
using IXRARIX.Core.Geometry;
using IXRARIX.Data.UI;
using IXRARIX.VisualPlate.Data;

namespace IXRARIX.VisualPlate.Management
{
    /// <summary>
    /// The model view's new column line.
    /// </summary>
    public partial class Controller
    {
        #region Column Lines

        /// <summary>
        /// A column line along the direction through the point, across the areas (or 120 long
        /// from the origin when there are none), named after the lines of its direction: X lines
        /// A, B ... Z, AA ..., Y lines 1, 2 .... False, with the reason shown, when another line of
        /// the direction is there.
        /// </summary>
        public bool AddColumnLine(ColumnLineXY.ETGridLineXYDir direction, Point3D at)
        {
            if (!IsProjectOpen)
                return false;
            ColumnLines lines = Project.ColumnLines;
            bool alongX = direction == ColumnLineXY.ETGridLineXYDir.X;
            var across = Project.Areas.SelectMany(a => a.OutsideBoundary.CornerPoints).Select(p => alongX ? p.X : p.Y).ToList();
            double from = across.Any() ? across.Min() : 0.0, to = across.Any() ? across.Max() : 120.0;
            double margin = 0.1 * (to - from);
            string label;
            if (alongX)
            {
                label = "";
                for (int n = lines.HorizontalLineCount + 1; n > 0; n = (n - 1) / 26)
                    label = (char)('A' + (n - 1) % 26) + label;
            }
            else
                label = (lines.VerticalLineCount + 1).ToString();
            var line = new ColumnLineXY(alongX ? new Point3D(from - margin, at.Y) : new Point3D(at.X, from - margin), to - from + 2 * margin, direction, label, lines);
            string error = line.IsValid(lines.GridLines);
            if (error != null)
            {
                UI.ShowError(error);
                return false;
            }
            lines.Add(line);
            IsModified = true;
            var change = new Change(ChangeType.Data);
            change.Modify(lines);
            UI.OnChange(change);
            return true;
        }

        #endregion
    }
}
