/*
 * Bit flags with one distinct bit per member, from 0x1 to 0x20000, so any set of items combines
 * with bitwise OR; for example, REASON | LOCATION | PAGENO is 0x23.
 */
using System;

namespace Dalbetec.XSign4Net.Pdf
{
    [Flags]
    public enum ItemFlag
    {
        XS_PDFSDI_REASON = 0x00000001,
        XS_PDFSDI_LOCATION = 0x00000002,
        XS_PDFSDI_IMG_MODE = 0x00000004,
        XS_PDFSDI_IMG_PATH = 0x00000008,
        XS_PDFSDI_IMG_BUFF = 0x00000010,
        XS_PDFSDI_PAGENO = 0x00000020,
        XS_PDFSDI_ALIGN = 0x00000040,
        XS_PDFSDI_SIZE = 0x00000080,
        XS_PDFSDI_PADDING_X = 0x00000100,
        XS_PDFSDI_PADDING_Y = 0x00000200,
        XS_PDFSDI_TITLE = 0x00000400,
        XS_PDFSDI_TITLEMODE = 0x00000800,
        XS_PDFSDI_TITLEFONTSIZE = 0x00001000,
        XS_PDFSDI_TITLEPADDINGX = 0x00002000,
        XS_PDFSDI_TITLEPADDINGY = 0x00004000,
        XS_PDFSDI_TITLEALIGN = 0x00008000,
        /// <summary>
        /// The last two bits, 0x10000 and 0x20000, lie above the first sixteen, so storage narrower
        /// than 32 bits would lose them.
        /// </summary>
        XS_PDFSDI_PADES = 0x00010000,
        XS_PDFSDI_ADJPOSDISABLE = 0x00020000
    }
}
