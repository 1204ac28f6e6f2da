/*
 * Defines the public enums that describe PDF signature options. They cover image and title on/off
 * switches, placement corners, sizing and padding modes, PAdES on/off, and a bit-flag set naming
 * which items of a signing request carry values. All but the flag enum use uint as the underlying
 * type.
 */
#region Using directives
using System;
using Dalbetec.XSign4Net.Internal;
#endregion
/// <summary>
/// 
/// PDF Signing Options
/// </summary>
namespace Dalbetec.XSign4Net.PDF
{
    public enum SignImgMode : uint
    {
        /// <summary>
        /// Enabled is 0, so a default-initialized value of this enum means enabled.
        /// </summary>
        XS_PDF_IMGMODE_ENA = 0,
        XS_PDF_IMGMODE_DIS = 1
    }

    public enum SignImgAlign : uint
    {
        XS_PDF_SIGPOS_LEFT_BOTTOM = 0,
        XS_PDF_SIGPOS_RIGHT_BOTTOM = 1,
        XS_PDF_SIGPOS_LEFT_TOP = 2,
        XS_PDF_SIGPOS_RIGHT_TOP = 3
    }

    public enum SignImgSizeMode : uint {
        XS_PDF_SIGSIZEMODE_MAX = 0,
        XS_PDF_SIGSIZEMODE_WIDTH = 1,
        XS_PDF_SIGSIZEMODE_HEIGHT = 2,
        /// <summary>
        /// Each of the first three modes has a _PC counterpart numbered three higher, as MAX 0
        /// pairs with MAX_PC 3.
        /// </summary>
        XS_PDF_SIGSIZEMODE_MAX_PC = 3,
        XS_PDF_SIGSIZEMODE_WIDTH_PC = 4,
        XS_PDF_SIGSIZEMODE_HEIGHT_PC = 5
    }

    public enum SignImgPaddingMode : uint {
        XS_PDF_PADDINGMODE_PX = 0,
        XS_PDF_PADDINGMODE_PC = 1
    }

    public enum SignImgTitleMode : uint {
        /// <summary>
        /// As with the image mode, enabled is 0 and is therefore the default.
        /// </summary>
        XS_PDF_IMGTITLEMODE_ENA = 0,
        XS_PDF_IMGTITLEMODE_DIS = 1
    }

    public enum SignImgTitleAlign : uint {
        XS_PDF_IMGTITLEALIGN_LEFT_BOTTOM = 0,
        XS_PDF_IMGTITLEALIGN_LEFT_TOP = 1
    }

    public enum Pades : uint
    {
        /// <summary>
        /// Here disabled is 0, the reverse of the image and title mode enums, so a default value
        /// means disabled.
        /// </summary>
        XS_PADES_DIS = 0,
        XS_PADES_ENA = 1
    }

    /// <summary>
    /// Members are single bits and combine with OR; for example, REASON | PAGENO gives 1 + 32 = 33.
    /// Bits 18 to 22 have no member. The underlying type is int, which stays positive because the
    /// highest bit used is 27.
    /// </summary>
    [Flags()]
    public enum ItemFlag
    {
        XS_PDFSDI_REASON = 1 << 0,
        XS_PDFSDI_LOCATION = 1 << 1,
        XS_PDFSDI_IMG_MODE = 1 << 2,
        XS_PDFSDI_IMG_PATH = 1 << 3,
        XS_PDFSDI_IMG_BUFF = 1 << 4,
        XS_PDFSDI_PAGENO = 1 << 5,
        XS_PDFSDI_ALIGN = 1 << 6,
        XS_PDFSDI_SIZE = 1 << 7,
        XS_PDFSDI_PADDING_X = 1 << 8,
        XS_PDFSDI_PADDING_Y = 1 << 9,
        XS_PDFSDI_TITLE = 1 << 10,
        XS_PDFSDI_TITLEMODE = 1 << 11,
        XS_PDFSDI_TITLEFONTSIZE = 1 << 12,
        XS_PDFSDI_TITLEPADDINGX = 1 << 13,
        XS_PDFSDI_TITLEPADDINGY = 1 << 14,
        XS_PDFSDI_TITLEALIGN = 1 << 15,
        XS_PDFSDI_PADES = 1 << 16,
        XS_PDFSDI_ADJPOSDISABLE = 1 << 17,
        XS_PDFSDI_ANNOTATIONINDEX= 1 << 23,
        XS_PDFSDI_FIELDNAME = 1 << 24,
        XS_PDFSDI_ALTERNATENAME = 1 << 25,
        XS_PDFSDI_TITLE_SIGN = 1 << 26,
        XS_PDFSDI_TITLE_SEAL = 1 << 27
    }
}
