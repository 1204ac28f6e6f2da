/*
 * A DOM node for a tag or a text run. Text holds the tag name or the trimmed text, and each node
 * owns its own child collection and attribute map.
 */
namespace Dalbetec.Common.Html.DOM
{
    public class HtmlElement
    {
        private string mText;
        private HtmlElementCollection mChildren;
        private HtmlAttributesMap mAttributes;
        private HtmlElementType mElementType;

        internal HtmlElement(string text, HtmlElementType elementType)
        {
            mText = text;
            mElementType = elementType;
            mChildren = new HtmlElementCollection();
            mAttributes = new HtmlAttributesMap();
        }

        /// <summary>
        /// Keeps the given map by reference without a null check, so Attributes returns whatever
        /// was passed, null included.
        /// </summary>
        internal HtmlElement(string text, HtmlElementType elementType, HtmlAttributesMap attributes)
        {
            mText = text;
            mElementType = elementType;
            mChildren = new HtmlElementCollection();
            mAttributes = attributes;
        }

        public string Text
        {
            get { return mText; }
        }

        public HtmlElementType ElementType
        {
            get { return mElementType; }
        }

        public HtmlElementCollection Children
        {
            get { return mChildren; }
        }

        public HtmlAttributesMap Attributes
        {
            get { return mAttributes; }
        }
    }
}
