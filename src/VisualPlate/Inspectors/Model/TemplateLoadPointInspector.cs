/*
 * Inspects one template load point; on modification it applies the wrapper's pending template, if
 * any, to the wrapper and then runs the base handling.
 */
using IXRARIX.UI.Inspector;

namespace IXRARIX.VisualPlate.Inspectors.Model
{
    public class TemplateLoadPointInspector : SingleInspector
    {
        private UITemplateLoadPoint mUILoadPoint;

        public TemplateLoadPointInspector(UITemplateLoadPoint uiPlate)
            : base(uiPlate)
        {
            mUILoadPoint = uiPlate;
        }

        public override void OnObjectsModified()
        {
            if (mUILoadPoint.Template != null)
                mUILoadPoint.Update(mUILoadPoint.Template);

            base.OnObjectsModified();
        }
    }
}
