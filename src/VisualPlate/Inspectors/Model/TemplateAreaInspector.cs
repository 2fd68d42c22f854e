/*
 * Inspects a single UIArea while hiding the material, location, information and boundary size and
 * shape entries. On modification it applies the area's pending template and then its mesh
 * template, each only when present, before the base handling runs.
 */
using System.Linq;
using IXRARIX.Data;
using IXRARIX.UI.Inspector;
using IXRARIX.VisualPlate.Management.ViewModels;
using IXRARIX.VisualPlate.Management.ViewModels.Model;

namespace IXRARIX.VisualPlate.Inspectors.Model
{
    public class TemplateAreaInspector : SingleInspector
    {
        private UIArea mUIArea;

        public TemplateAreaInspector(UIArea uiPlate) : base(uiPlate)
        {
            mUIArea = uiPlate;
        }
        protected override System.Collections.Generic.List<IXRARIXPropertyInfo> InspectorItems()
        {
            // Filters by property ID and by category name, so renaming either in the view model
            // changes what is shown.
            return base.InspectorItems().Where(i => i.ID != "MeshMaterial" && i.ID != "Location" && i.Category != "Information" && i.Category != "Boundary Size & Shape").ToList();
        }
        public override void OnObjectsModified()
        {
            if (mUIArea.Template != null)
                mUIArea.Update(mUIArea.Template);
            if (mUIArea.MeshSettings.Template != null)
            {
                mUIArea.UpdateMesh(mUIArea.MeshSettings.Template);
            }
            base.OnObjectsModified();
        }

    }
}
