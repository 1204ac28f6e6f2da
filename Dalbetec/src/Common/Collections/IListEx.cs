/*
 * Extension helpers that build forward or backward enumerators over a slice of an IList, where a
 * slice is a start index plus a count.
 */
using System.Collections.Generic;

namespace Dalbetec.Common.Collections
{
    public static class IListEx
    {
        public static IEnumerator<TElement> GetEnumerator<TElement>(this IList<TElement> list, int startIndex)
        {
            // Runs to the end of the list: with 5 items and start 2, count is 3 and indices 2 to 4
            // are visited.
            return new ListForwardEnumerator<TElement>(list, startIndex, list.Count - startIndex);
        }

        public static IEnumerator<TElement> GetEnumerator<TElement>(this IList<TElement> list, int startIndex, int count)
        {
            return new ListForwardEnumerator<TElement>(list, startIndex, count);
        }

        public static IEnumerator<TElement> GetBackEnumerator<TElement>(this IList<TElement> list)
        {
            // Walks the whole list from its last element to its first.
            return new ListBackEnumerator<TElement>(list, 0, list.Count);
        }

        public static IEnumerator<TElement> GetBackEnumerator<TElement>(this IList<TElement> list, int startIndex)
        {
            return new ListBackEnumerator<TElement>(list, startIndex, list.Count - startIndex);
        }

        public static IEnumerator<TElement> GetBackEnumerator<TElement>(this IList<TElement> list, int startIndex, int count)
        {
            return new ListBackEnumerator<TElement>(list, startIndex, count);
        }
    }
}
