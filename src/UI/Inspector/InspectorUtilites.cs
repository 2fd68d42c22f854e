using System;
using System.Collections.Generic;
using IXRARIX.Data;

namespace IXRARIX.UI.Inspector
{
    public static class InspectorUtilites
    {
        /// <summary>
        /// The edits of the inspected objects, as one set for the controller: getPair gives an
        /// object's original and its edited copy, or null when it was not edited.
        /// </summary>
        public static ModificationSet<TData> CollectModifiedObjects<TData, TUI>(IEnumerable<TUI> uiObjects, Func<TUI, ModificationPair<TData>> getPair) where TData : BaseData
        {
            var set = new ModificationSet<TData>();
            foreach (TUI uiObject in uiObjects)
            {
                ModificationPair<TData> pair = getPair(uiObject);
                if (pair != null)
                    set.Add(pair);
            }
            return set;
        }
    }
}
