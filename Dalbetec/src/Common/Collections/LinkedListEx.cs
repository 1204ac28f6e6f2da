/*
 * Searches a linked list from its head for the first node whose value matches, returning that node
 * or null if none does.
 */
using System;
using System.Collections.Generic;

namespace Dalbetec.Common.Collections
{
	public static class LinkedListEx
	{
		public static LinkedListNode<TElement> Find<TElement>(this LinkedList<TElement> linkedList, TElement value, IEqualityComparer<TElement> comparer)
		{
			for (LinkedListNode<TElement> node = linkedList.First; node != null; node = node.Next)
			{
                // A null value matches only null node values, without calling the comparer.
                if (value != null)
                {
                    if (comparer.Equals(node.Value, value))
                    {
                        return node;
                    }
                }
                else
                {
                    if (node.Value == null)
                    {
                        return node;
                    }
                }
			}

			return null;
		}
	}
}
