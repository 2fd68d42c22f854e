using System.Collections.Generic;
using IXRARIX.Data;

namespace IXRARIX.UI.Inspector
{
    /// <summary>
    /// Inspects one object that stays the same for the inspector's life, e.g. a filter or the
    /// input of a dialog.
    /// </summary>
    public class SingleInspector : BaseInspector<UIObject>
    {
        public SingleInspector(UIObject single) : base(single)
        {
        }

        public UIObject Single => mObjects[0];

        protected override IEnumerable<UIObject> GetUIObjects() => mObjects;
    }
}
