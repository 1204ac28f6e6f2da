/*
 * Settings for a PDF signature: reason, location and a visible image given by path or buffer. The
 * image has page, alignment, size, padding and title options, and there is a PAdES switch.
 */
using System;
using Dalbetec.XSign4Net.PDF;

namespace Dalbetec.XSign4Net.Pdf
{
    public interface IPdfSigningData
    {
        /// <summary>
        /// Item is the only read-only member and holds ItemFlag bits whose names parallel the
        /// settable properties below.
        /// </summary>
        ItemFlag Item { get; }
        String SignReason { get; set; }
        String SignLocation { get; set; }
        Boolean SignImgVisible { get; set; }
        String SignImgPath { get; set; }
        Byte[] SignImgBuff { get; set; }
        Int32 SignImgPage { get; set; }
        SignImgAlign SignImgAlign { get; set; }
        UInt32 SignImgSize { get; set; }
        SignImgSizeMode SignImgSizeMode { get; set; }
        UInt32 SignImgPaddingX { get; set; }
        UInt32 SignImgPaddingY { get; set; }
        /// <summary>
        /// Each axis takes its own SignImgPaddingMode, independent of the other.
        /// </summary>
        SignImgPaddingMode SignImgPaddingXMode { get; set; }
        SignImgPaddingMode SignImgPaddingYMode { get; set; }
        String SignImgTitle { get; set; }
        Boolean SignImgTitleVisible { get; set; }
        UInt32 SignImgTitleFontSize { get; set; }
        UInt32 SignImgTitlePaddingX { get; set; }
        UInt32 SignImgTitlePaddingY { get; set; }
        Boolean SignImgTitleAlignLeftBottom { get; set; }
        Boolean SignImgAdjPosDisable { get; set; }
        Boolean PAdES { get; set; }
    }
}
