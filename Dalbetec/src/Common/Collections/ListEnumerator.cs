/*
 * Base for slice enumerators over an IList. It stores the list, start and count, then calls the
 * subclass Reset to place the index before the first MoveNext.
 */
using System;
using System.Collections.Generic;

namespace Dalbetec.Common.Collections
{
	public abstract class ListEnumerator<TElement> : IEnumerator<TElement>
	{
		protected IList<TElement> mList;
		protected int mCurrentIndex;
		protected int mStartIndex;
		protected int mCount;

		internal ListEnumerator(IList<TElement> list, int startIndex, int count)
		{
			mList = list;
			mStartIndex = startIndex;
			mCount = count;
			Reset();
		}

		#region IEnumerator<TElement> Members

		/// <summary>
		/// Meaningful only after MoveNext has returned true; the list is read live at the current
		/// index.
		/// </summary>
		public TElement Current
		{
			get { return mList[mCurrentIndex]; }
		}

		#endregion

		#region IDisposable Members

		public abstract void Dispose();

		#endregion

		#region IEnumerator Members

		object System.Collections.IEnumerator.Current
		{
			get { return mList[mCurrentIndex]; }
		}

		public abstract bool MoveNext();

		public abstract void Reset();

		#endregion
	}
}
