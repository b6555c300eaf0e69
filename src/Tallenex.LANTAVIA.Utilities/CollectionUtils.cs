using System;
using System.Collections.Generic;

namespace Tallenex.LANTAVIA.Utilities
{
    /// <summary>
    /// Checks on lists that callers make both as a static call and as an extension.
    /// </summary>
    public static class CollectionUtils
    {
        /// <summary>
        /// True for a null list and for a list with no items.
        /// </summary>
        public static bool IsNullOrEmptyIList<T>(this IList<T> list)
        {
            return list == null || list.Count == 0;
        }
    }
}

namespace Tallenex.LANTAVIA.CollectionExtensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each item in order.
        /// </summary>
        public static void ForEachExt<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }
    }
}
