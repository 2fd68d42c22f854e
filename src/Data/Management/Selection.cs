using System.Collections.Generic;
using System.Linq;

namespace IXRARIX.Data.Management
{
    /// <summary>
    /// The program's selection of project objects. Each request selects or unselects objects and
    /// returns the change, built by the program, that lists the objects whose selection changed.
    /// </summary>
    public abstract class Selection<TChange>
    {
        protected abstract TChange BuildSelectionChange();

        /// <summary>
        /// Whether the graphics show item, since only what is shown is selected by a sweep.
        /// </summary>
        protected abstract bool IsGraphicsVisible(BaseData item);

        /// <summary>
        /// Records in change that item's selection changed.
        /// </summary>
        protected abstract void Modify(TChange change, BaseData item);

        /// <summary>
        /// The name by which a name prefix selects item.
        /// </summary>
        protected abstract string PrefixName(BaseData item);

        //--------------------------------------------------------------------------
        /// <summary>
        /// Applies action to each of items.
        /// </summary>
        public TChange Select(IEnumerable<BaseData> items, BaseData.SelectAction action)
        {
            TChange change = BuildSelectionChange();
            foreach (BaseData item in items.Distinct())
                Apply(change, item, action);
            return change;
        }

        /// <summary>
        /// Makes items the whole selection among all.
        /// </summary>
        public TChange Replace(IEnumerable<BaseData> all, IEnumerable<BaseData> items)
        {
            TChange change = BuildSelectionChange();
            var chosen = new HashSet<BaseData>(items);
            foreach (BaseData item in all)
                Apply(change, item, chosen.Contains(item) ? BaseData.SelectAction.Select : BaseData.SelectAction.Unselect);
            return change;
        }

        private void Apply(TChange change, BaseData item, BaseData.SelectAction action)
        {
            bool before = item.IsSelected;
            item.PrivateProjectSelect(action);
            if (item.IsSelected != before)
                Modify(change, item);
        }
    }
}
