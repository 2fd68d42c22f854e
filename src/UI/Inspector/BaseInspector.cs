using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Data;

namespace IXRARIX.UI.Inspector
{
    /// <summary>
    /// Inspects one or more view objects of one kind at once. With several objects a row shows the
    /// value they share (blank when they differ) and an edit goes to all of them; a subclass then
    /// commits the edits in OnObjectsModified. A property holding a UIObject shows that object's
    /// rows, and a dictionary property one row per entry.
    /// </summary>
    public abstract class BaseInspector<T> : IInspector where T : UIObject
    {
        protected List<T> mObjects;

        //--------------------------------------------------------------------------
        protected BaseInspector(IEnumerable<T> objects)
        {
            SetObjects(objects);
        }

        //--------------------------------------------------------------------------
        protected BaseInspector(T single) : this(new[] { single })
        {
        }

        //--------------------------------------------------------------------------
        public IEnumerable<T> Objects => mObjects;

        public event Action Invalidated;

        //--------------------------------------------------------------------------
        /// <summary>
        /// The view objects of what is to be inspected now, e.g. the current selection.
        /// </summary>
        protected abstract IEnumerable<T> GetUIObjects();

        //--------------------------------------------------------------------------
        /// <summary>
        /// Inspects the objects that GetUIObjects gives now; false when there are none.
        /// </summary>
        public bool ResetObjects()
        {
            SetObjects(GetUIObjects());
            Invalidated?.Invoke();
            return mObjects.Count > 0;
        }

        //--------------------------------------------------------------------------
        private void SetObjects(IEnumerable<T> objects)
        {
            mObjects = objects.Where(o => o != null).ToList();
            foreach (T o in mObjects)
                o.CategoriesInvalid = OnCategoriesInvalid;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Called when an inspected object's rows changed (InvalidateCategories).
        /// </summary>
        protected void OnCategoriesInvalid()
        {
            Invalidated?.Invoke();
        }

        //--------------------------------------------------------------------------
        public List<IXRARIXPropertyInfo> Items() => InspectorItems();

        //--------------------------------------------------------------------------
        /// <summary>
        /// The visible rows that all the objects have.
        /// </summary>
        protected virtual List<IXRARIXPropertyInfo> InspectorItems()
        {
            if (mObjects.Count == 0)
                return new List<IXRARIXPropertyInfo>();
            List<List<IXRARIXPropertyInfo>> rows = mObjects.Select(o => VisibleRows(o).ToList()).ToList();
            if (rows.Count == 1)
                return rows[0];
            return rows[0].Where(r => rows.All(list => list.Any(x => Key(x) == Key(r))))
                          .Select(r => (IXRARIXPropertyInfo)new MergedPropertyInfo(rows.Select(list => list.First(x => Key(x) == Key(r))).ToList()))
                          .ToList();
        }

        private static string Key(IXRARIXPropertyInfo row) => row.Category + "\n" + row.ID + "\n" + row.DisplayName;

        //--------------------------------------------------------------------------
        private IEnumerable<IXRARIXPropertyInfo> VisibleRows(UIObject o)
        {
            foreach (IXRARIXPropertyInfo row in o.BrowsableProperties())
            {
                if (!row.IsVisible)
                    continue;
                if (typeof(UIObject).IsAssignableFrom(row.PropertyType))
                {
                    if (row.GetRawValue() is UIObject child)
                    {
                        child.CategoriesInvalid = OnCategoriesInvalid;
                        foreach (IXRARIXPropertyInfo childRow in VisibleRows(child))
                            yield return childRow;
                    }
                }
                else if (typeof(IDictionary).IsAssignableFrom(row.PropertyType))
                {
                    if (row.GetRawValue() is IDictionary entries)
                        foreach (object key in entries.Keys)
                            yield return new DictionaryEntryPropertyInfo(o, row, key.ToString());
                }
                else
                    yield return row;
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Called after the user edited the objects; the base shows the new values.
        /// </summary>
        public virtual void OnObjectsModified()
        {
            Refresh();
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Brings rows that belong to the inspector rather than to an object (totals and the like)
        /// up to date.
        /// </summary>
        protected virtual void RefreshInspectorLevelItems()
        {
        }

        //--------------------------------------------------------------------------
        public void Refresh()
        {
            RefreshInspectorLevelItems();
            Invalidated?.Invoke();
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Opens each object's editor of a dialog row, then treats the objects as edited.
        /// </summary>
        public virtual void ShowDialog(string propertyName)
        {
            foreach (T o in mObjects)
                o.ShowDialog(propertyName);
            OnObjectsModified();
        }
    }
}
