using System;
using IXRARIX.Data;

namespace IXRARIX.UI.Inspector
{
    /// <summary>
    /// A single-object inspector that tells its owner after each edit.
    /// </summary>
    public class NotifyInspector : SingleInspector
    {
        private readonly Action mModified;

        public NotifyInspector(UIObject single, Action modified) : base(single)
        {
            mModified = modified;
        }

        public override void OnObjectsModified()
        {
            mModified?.Invoke();
            base.OnObjectsModified();
        }
    }
}
