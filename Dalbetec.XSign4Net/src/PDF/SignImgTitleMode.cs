/*
 * A title switch where 0 is enabled, so an unset value means enabled.
 */
namespace Dalbetec.XSign4Net.Pdf
{
    public enum SignImgTitleMode : uint
    {
        XS_PDF_IMGTITLEMODE_ENA,
        XS_PDF_IMGTITLEMODE_DIS
    }
}
