/*
 * Two uint padding modes; XS_PDF_PADDINGMODE_PX is 0 and therefore the default.
 */
namespace Dalbetec.XSign4Net.Pdf
{
    public enum SignImgPaddingMode : uint
    {
        XS_PDF_PADDINGMODE_PX,
        XS_PDF_PADDINGMODE_PC
    }
}
