/*
 * Compares sequences element by element in order. The hash XORs element hashes, so it ignores
 * order and an empty sequence hashes to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalbetec.Common.Comparison
{
    public class EnumerableEqualityComparer<T> : IEqualityComparer<IEnumerable<T>>
    {
        public bool Equals(IEnumerable<T> x, IEnumerable<T> y)
        {
            return x.SequenceEqual(y);
        }

        public int GetHashCode(IEnumerable<T> obj)
        {
            int hash = 0;

            foreach (T o in obj)
            {
                hash = hash ^ o.GetHashCode();
            }

            return hash;
        }
    }
}
