/*
 * A head tag that also collects, in parse order, the meta elements the parser meets while it is
 * the document's current head. Meta returns the live list, so changes made by callers show up
 * here.
 */
using System.Collections.Generic;

namespace Dalbetec.Common.Html.DOM
{
    public class HtmlHead : HtmlElement
    {
        private List<HtmlElement> mMetaList = new List<HtmlElement>();

        public HtmlHead(string text)
            : base(text, HtmlElementType.Tag)
        {
        }

        public HtmlHead(string text, HtmlAttributesMap attributes)
            : base(text, HtmlElementType.Tag, attributes)
        {
        }

        internal void AddMetaTag(HtmlElement metaTag)
        {
            mMetaList.Add(metaTag);
        }

        public List<HtmlElement> Meta
        {
            get { return mMetaList; }
        }
    }
}
