using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;

namespace IXRARIX.Data.Management
{
    /// <summary>
    /// Renumbers the objects of a collection by place: rows of increasing Y, each from left to
    /// right.
    /// </summary>
    public static class Rename
    {
        /// <summary>
        /// The names of the collections that have objects to rename.
        /// </summary>
        public static IEnumerable<string> Options(params (IEnumerable<BaseData> Items, string Name)[] collections)
        {
            return collections.Where(c => c.Items.Any()).Select(c => c.Name).ToList();
        }

        /// <summary>
        /// Renames the objects of collection when renamer targets typeName; gives why it cannot, or
        /// null. A name that an object left alone already has refuses the whole renaming.
        /// </summary>
        public static string Run<T>(INameChange renamer, IEnumerable<T> collection, Func<T, IPoint3D> location, IChange change, string typeName = null) where T : BaseData, new()
        {
            if (renamer.TargetName != (typeName ?? typeof(T).Name))
                return null;
            var items = collection.ToList();
            var toRename = items.Where(x => !renamer.SelectedOnly || x.IsSelected)
                .OrderBy(x => location(x).Y, Comparer<double>.Create(CompareRows))
                .ThenBy(x => location(x).X)
                .ToList();
            var newNames = toRename.Select((x, i) => renamer.Prefix + (renamer.StartNumber + i).ToString(CultureInfo.InvariantCulture)).ToList();
            var kept = new HashSet<string>(items.Except(toRename).Select(x => x.Name), StringComparer.OrdinalIgnoreCase);
            string clash = newNames.FirstOrDefault(kept.Contains);
            if (clash != null)
                return "Renaming " + typeName + " would give a second object the name " + clash + ".";
            for (int i = 0; i < toRename.Count; i++)
            {
                T item = toRename[i];
                if (item.Name == newNames[i])
                    continue;
                item.PrivateProjectSuppressIDCheck(true);
                item.Name = newNames[i];
                item.PrivateProjectSuppressIDCheck(false);
                change.Modify(item);
            }
            return null;
        }

        private static int CompareRows(double a, double b) => DoubleUtility.Equals(a, b) ? 0 : a.CompareTo(b);
    }
}
