/*
 * Result of HtmlParser.Parse: the first top-level tag as root and the most recently parsed head
 * element. Both stay null until the parser sets them.
 */
namespace Dalbetec.Common.Html.DOM
{
    public class HtmlDocument
    {
        private HtmlElement mRootElement;
        private HtmlHead mHead;

        internal HtmlDocument()
        {
            mRootElement = null;
            mHead = null;
        }

        public HtmlElement RootElement 
        { 
            get { return mRootElement; } 
            internal set { mRootElement = value; }
        }


        public HtmlHead Head
        {
            get { return mHead; }
            internal set { mHead = value; }
        }
    }
}
