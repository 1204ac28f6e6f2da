/*
 * Keeps elements in most-recently-used order, newest first, in a linked list, and enumerates them
 * in that order.
 */
using System.Collections.Generic;

namespace Dalbetec.Common.Collections
{
	public class MRUList<TElement> : IEnumerable<TElement>
	{
		private LinkedList<TElement> mList;
		private int mMaxSize;
		private IEqualityComparer<TElement> mComparer;

        /// <summary>
        /// A max size of -1 never equals Count, so nothing is ever dropped.
        /// </summary>
        public MRUList() : this(-1, EqualityComparer<TElement>.Default)
        {
        }
        
		public MRUList(int maxSize) : this(maxSize, EqualityComparer<TElement>.Default)
		{
		}

        public MRUList(int maxSize, IEqualityComparer<TElement> comparer)
        {
            mList = new LinkedList<TElement>();
            mMaxSize = maxSize;
            mComparer = comparer;
        }

        public MRUList(int maxSize, IEnumerable<TElement> initialElements, IEqualityComparer<TElement> comparer)
        {
            mList = new LinkedList<TElement>(initialElements);
            mMaxSize = maxSize;
            mComparer = comparer;
        }

		public void Peek(TElement element)
		{
			LinkedListNode<TElement> node = mList.Find(element, mComparer);

			if (node != null)
			{
				mList.Remove(node);
			}

			// With max 3 and [c, b, a], Peek(d) drops a to give [d, c, b]. Peek(b) on that list
			// first removes b, leaving a count of 2, and gives [b, d, c].
			if (mList.Count == mMaxSize)
			{
				mList.RemoveLast();
			}

			mList.AddFirst(element);
		}

		public void Remove(TElement element)
		{
			// Uses LinkedList's own value removal, which matches with the default equality
			// comparer rather than mComparer.
			mList.Remove(element);
		}

		public int Count
		{
			get { return mList.Count; }
		}

		public void Clear()
		{
			mList.Clear();
		}

		#region IEnumerable<TElement> Members

		public IEnumerator<TElement> GetEnumerator()
		{
			return mList.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return mList.GetEnumerator();
		}

		#endregion
	}
}
