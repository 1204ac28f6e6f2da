/*
 * Steps forward through a list slice. Reset puts the index one before the start, so start 2 and
 * count 3 yield indices 2, 3 and 4, then MoveNext returns false at 5.
 */
using System.Collections.Generic;

namespace Dalbetec.Common.Collections
{
	public class ListForwardEnumerator<TElement> : ListEnumerator<TElement>
	{
		internal ListForwardEnumerator(IList<TElement> list, int startIndex, int count) : base(list, startIndex, count)
		{
		}

		public override void Dispose()
		{
		}
        
		public override bool MoveNext()
		{
			mCurrentIndex++;

			if (mCurrentIndex < (mStartIndex + mCount))
			{
				return true;
			}

			return false;
		}

		public override void Reset()
		{
			mCurrentIndex = mStartIndex - 1;
		}
	}
}
