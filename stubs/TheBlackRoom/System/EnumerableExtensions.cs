// Replacement for the author's helper library (TheBlackRoom.*): called members only.
using System.Collections.Generic;
using System.Linq;

namespace TheBlackRoom.System.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The sequence followed by the given items.
        /// </summary>
        public static IEnumerable<T> Concat<T>(this IEnumerable<T> source, params T[] items)
        {
            return Enumerable.Concat(source, items);
        }
    }
}
