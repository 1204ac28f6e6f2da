/*
 * An image switch where 0 is enabled, so an unset value means enabled.
 */
namespace Dalbetec.XSign4Net.Pdf
{
    public enum SignImgMode : uint
    {
        XS_PDF_IMGMODE_ENA,
        XS_PDF_IMGMODE_DIS
    }
}
