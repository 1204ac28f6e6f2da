/*
 * Opening, closing or slash-closed tag kinds; HtmlReader also gives text items ContentLess.
 */
namespace Dalbetec.Common.Html
{
    public enum TagType
    {
        Open,
        Close,
        ContentLess,
    }
}
