/*
 * Runs an action on each element in enumeration order; an exception from the action stops the
 * loop.
 */
using System;
using System.Collections.Generic;

namespace Dalbetec.Common.Collections
{
    public static class IEnumerableEx
    {
        public static void Each<T>(this IEnumerable<T> collection, Action<T> expression)
        {
            foreach (T item in collection)
            {
                expression(item);
            }
        }
    }
}
