using System.Linq;
using IXRARIX.Data;
using IXRARIX.Data.UI;
using IXRARIX.VisualPlate.Data;

namespace IXRARIX.VisualPlate.Management
{
    /// <summary>
    /// What the graphic views ask of the controller: a clicked object added to or taken from the
    /// selection, a column line selected or added.
    /// </summary>
    public partial class Controller
    {
        #region Graphics Selection

        public void ToggleSelection(BaseData item)
        {
            if (IsProjectOpen)
                UI.OnChange(mSelection.Select(new[] { item }, BaseData.SelectAction.Toggle));
        }

        /// <summary>
        /// The column line (none when null) becomes the selection, in place of the selected objects.
        /// </summary>
        public void SelectColumnLine(ColumnLineXY line)
        {
            if (!IsProjectOpen)
                return;
            Project.ColumnLines.SelectedGridLine = line;
            Change change = mSelection.Replace(SelectableObjects, Enumerable.Empty<BaseData>());
            change.Modify(Project.ColumnLines);
            UI.OnChange(change);
        }

        #endregion
    }
}
