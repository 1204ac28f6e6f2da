/*
 * Enums naming PDF signature options; each is uint-backed and starts at zero.
 */
namespace PDFSigSettings
{
    public enum SigCapMode : uint
    {
        novisible = 0,
        /// <summary>
        /// Members without explicit values count up from zero, so defaultvisible is 1 and
        /// otherdefaultvisible is 2.
        /// </summary>
        defaultvisible,
        otherdefaultvisible,
    }

    public enum SigImgPageNum : uint
    {
        firstpage = 0,
        otherpages,
        lastpage,
        allpages
    }

    public enum SignImgSizeMode : uint
    {
        width = 0,
        height
    }

    public enum SigImgSource : uint
    {
        DEFAULT = 0,
        imagefile
    }

    public enum SignImgAlign : uint
    {
        RightOver = 0,
        RightUnder,
        LeftOver,
        LeftUnder
    }

}
