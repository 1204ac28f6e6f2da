/*
 * Tells whether a reader item or DOM node is text or a tag.
 */
namespace Dalbetec.Common.Html
{
    public enum HtmlElementType
    {
        Text,
        Tag,
    }
}
