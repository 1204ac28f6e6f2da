/*
 * Ordered child list whose backing List is created only on the first Add; Count is 0 until then.
 */
using System;
using System.Collections.Generic;

namespace Dalbetec.Common.Html.DOM
{
    public class HtmlElementCollection
    {
        private List<HtmlElement> mElements;

        internal HtmlElementCollection()
        {
            mElements = null;
        }

        internal void Add(HtmlElement element)
        {
            if (mElements == null)
            {
                mElements = new List<HtmlElement>();
            }
            mElements.Add(element);
        }

        public HtmlElement this[int index]
        {
            get
            {
                if (mElements == null)
                {
                    // With no children, any index throws IndexOutOfRangeException; after the first
                    // Add, a bad index throws the List's ArgumentOutOfRangeException.
                    throw new IndexOutOfRangeException();
                }
                return mElements[index];
            }
        }

        public int Count
        {
            get { return mElements != null ? mElements.Count : 0; }
        }
    }
}
