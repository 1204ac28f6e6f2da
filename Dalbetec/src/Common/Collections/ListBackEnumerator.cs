/*
 * Steps backward through a list slice. Reset puts the index one past the slice end, so start 2 and
 * count 3 yield indices 4, 3 and 2, then MoveNext returns false at 1.
 */
using System.Collections.Generic;

namespace Dalbetec.Common.Collections
{
	public class ListBackEnumerator<TElement> : ListEnumerator<TElement>
	{
		internal ListBackEnumerator(IList<TElement> list, int startIndex, int count) : base(list, startIndex, count)
		{
			Reset();
		}

		public override void Dispose()
		{
		}

		public override bool MoveNext()
		{
			mCurrentIndex--;

			if (mCurrentIndex > (mStartIndex - 1))
			{
				return true;
			}

			return false;
		}

		public override void Reset()
		{
			mCurrentIndex = mStartIndex + mCount;
		}
	}
}
