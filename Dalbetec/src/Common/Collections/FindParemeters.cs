/*
 * Bundles a list, a predicate, a find mode and an index range for Finder, and gives Finder an
 * enumerator over that range. FindLast walks the range backward, so its first match is the last
 * one in the range. The other modes walk forward.
 */
using System;
using System.Collections.Generic;

namespace Dalbetec.Common.Collections
{
    public class FindParemeters<TElement>
    {
        private FindOperation mOperation;
        private IList<TElement> mList;
        private Predicate<TElement> mPredicate;
        private int mStartIndex;
        private int mCount;

        public FindParemeters(IList<TElement> list, Predicate<TElement> predicate) :
            this(FindOperation.FindFirst, list, predicate)
        {
        }

        /// <summary>
        /// Covers the whole list, with count taken from list.Count at construction time, so
        /// elements added to the list later are outside the range.
        /// </summary>
        public FindParemeters(FindOperation operation, IList<TElement> list, Predicate<TElement> predicate) :
            this(operation, list, predicate, 0, list.Count)
        {
        }

        public FindParemeters(FindOperation operation, IList<TElement> list, Predicate<TElement> predicate,
            int startIndex, int count)
        {
            mOperation = operation;
            mList = list;
            mPredicate = predicate;
            mStartIndex = startIndex;
            mCount = count;
        }

        public FindOperation Operation
        {
            get { return mOperation; }
        }

        /// <summary>
        /// Reads the list's count live, unlike Count, which is the range length fixed at
        /// construction.
        /// </summary>
        public int CollectionCount
        {
            get { return mList.Count; }
        }

        public Predicate<TElement> Predicate
        {
            get { return mPredicate; }
        }

        public int StartIndex
        {
            get { return mStartIndex; }
        }

        public int Count
        {
            get { return mCount; }
        }

        internal IEnumerator<TElement> GetEnumerator()
        {
            switch (mOperation)
            {
                // Unknown operation values fall through to the forward walk.
                default:
                case FindOperation.FindFirst:
                case FindOperation.FindAll:
                    return IListEx.GetEnumerator<TElement>(mList, mStartIndex, mCount);
                case FindOperation.FindLast:
                    return IListEx.GetBackEnumerator<TElement>(mList, mStartIndex, mCount);
            }
        }
    }
}
