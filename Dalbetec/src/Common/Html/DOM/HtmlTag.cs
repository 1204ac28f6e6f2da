/*
 * Defines a tag element whose base element type is always Tag.
 */
namespace Dalbetec.Common.Html.DOM
{
    public class HtmlTag : HtmlElement
    {
        /// <summary>
        /// Internal, so only code in this assembly can create tags.
        /// </summary>
        internal HtmlTag(string name)
            :base(name, HtmlElementType.Tag)
        { }
    }
}
