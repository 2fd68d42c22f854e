/*
 * Shows the project's selected column gridline in the inspector and writes edits back through the
 * controller. Get wraps the selection in a UIGridline, or yields nothing when no project is open
 * or no gridline is selected. TryConstruct and GetUIObjects both rely on Get, so the inspector
 * holds at most one object.
 */
using IXRARIX.Data;
using IXRARIX.UI.Inspector;
using IXRARIX.UI.Utility;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Management.ViewModels.Model;
using System.Collections.Generic;
using System.Linq;


namespace IXRARIX.VisualPlate.Inspectors.Model
{
    public class ColumnLineInspector : BaseInspector<UIGridline>
    {
        public static ColumnLineInspector TryConstruct()
        {
            // A null result means nothing is selected, so no inspector is created.
            var columnLine = Get().FirstOrDefault();
            if(columnLine is null)
            {
                return null;
            }
            return new ColumnLineInspector(columnLine);
        }
        public ColumnLineInspector(UIGridline settings) : base(settings)
        {
        }

        protected override IEnumerable<UIGridline> GetUIObjects()
        {
            return Get();
        }

        private static IEnumerable<UIGridline> Get()
        {
            var columnLine = VP.Controller.IsProjectOpen && VP.Controller.Project.ColumnLines.GridLineSelected ? new UIGridline(VP.Controller.Project.ColumnLines.SelectedGridLine) : null;

            if (columnLine is null)
            {
                return Enumerable.Empty<UIGridline>();
            }
            return new[] { columnLine };
        }

        public override void OnObjectsModified()
        {
            if (Objects.Any())
            {
                // Only the first object is used because Get never yields more than one; its
                // original and modified gridlines go to the controller together.
                var modifiedObj = (UIGridline)Objects.ElementAt(0);
                VP.Controller.ModifyColumnLine(modifiedObj.WrappedGridline, modifiedObj.ModifiedGridline);
            }

            base.OnObjectsModified();
        }

    }
}
