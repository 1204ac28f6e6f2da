/*
 * Progress event arguments from Finder that pair a percentage with the element just processed; the
 * base user state is always null.
 */
using System.ComponentModel;

namespace Dalbetec.Common.Collections
{
    public class FindProgressChanged<TElement> : ProgressChangedEventArgs
    {
        private TElement mCurrentElement;

        public FindProgressChanged(TElement currentElement, int progressPercentage) :
            base(progressPercentage, null)
        {
            mCurrentElement = currentElement;
        }

        public TElement CurrentElement
        {
            get { return mCurrentElement; }
        }
    }
}
