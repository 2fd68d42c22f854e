/*
 * Inspects one template point support; when modified, it pushes the wrapper's pending template, if
 * one exists, back into the wrapper before the base handling runs.
 */
using IXRARIX.UI.Inspector;

namespace IXRARIX.VisualPlate.Inspectors.Model
{
    public class TemplatePointSupportInspector : SingleInspector
    {
        private UITemplatePointSupport mUIPointSupport;

        public TemplatePointSupportInspector(UITemplatePointSupport uiPointSupport)
            : base(uiPointSupport)
        {
            mUIPointSupport = uiPointSupport;
        }

        public override void OnObjectsModified()
        {
            if (mUIPointSupport.Template != null)
                mUIPointSupport.Update(mUIPointSupport.Template);
            base.OnObjectsModified();
        }
    }
}
