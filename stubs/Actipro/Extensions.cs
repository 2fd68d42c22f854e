// Stand-in for the collection extensions of the Actipro WPF controls library
// (ActiproSoftware.Windows.Extensions), which is outside code.
using System.Collections.Generic;

namespace ActiproSoftware.Windows.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds the items to the collection in order.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
                collection.Add(item);
        }
    }
}
