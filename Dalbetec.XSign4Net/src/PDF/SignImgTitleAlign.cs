/*
 * Two uint title positions; left-bottom is 0 and therefore the default.
 */
namespace Dalbetec.XSign4Net.Pdf
{
    public enum SignImgTitleAlign : uint
    {
        XS_PDF_IMGTITLEALIGN_LEFT_BOTTOM,
        XS_PDF_IMGTITLEALIGN_LEFT_TOP
    }
}
