/*
 * Six uint size modes numbered 0 to 5; XS_PDF_SIGSIZEMODE_MAX is 0 and therefore the default.
 */
namespace Dalbetec.XSign4Net.Pdf
{
    public enum SignImgSizeMode : uint
    {
        XS_PDF_SIGSIZEMODE_MAX,
        XS_PDF_SIGSIZEMODE_WIDTH,
        XS_PDF_SIGSIZEMODE_HEIGHT,
        XS_PDF_SIGSIZEMODE_MAX_PC,
        XS_PDF_SIGSIZEMODE_WIDTH_PC,
        XS_PDF_SIGSIZEMODE_HEIGHT_PC
    }
}
