/*
 * Flattens a sequence of sequences into one, in order, through SelectMany. No grouping or
 * deduplication happens.
 */
using System.Collections.Generic;
using System.Linq;

namespace LiveLinkForRevitUtils
{
    public static class EnumerableExtensions
    {
        /// <summary>Joins a sequence of sequences into one.</summary>
        public static IEnumerable<T> MergeEnumerables<T>(this IEnumerable<IEnumerable<T>> enumerables)
        {
            return enumerables.SelectMany(e => e);
        }
    }
}
