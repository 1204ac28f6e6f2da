/*
 * Four uint corner positions, with LEFT_BOTTOM = 0 as the default value.
 */
namespace Dalbetec.XSign4Net.Pdf
{
    public enum SignImgAlign : uint
    {
        XS_PDF_SIGPOS_LEFT_BOTTOM,
        XS_PDF_SIGPOS_RIGHT_BOTTOM,
        XS_PDF_SIGPOS_LEFT_TOP,
        XS_PDF_SIGPOS_RIGHT_TOP
    }
}
