/*
 * Holds the options of one visible PDF signature and records in the Item flags which of them a
 * caller has assigned. Each property setter stores the value in its backing field and then ORs in
 * the matching ItemFlag bit, so the flags only ever grow during an instance's life and nothing
 * here clears them. A property that was never set keeps its field default (null, false, 0 or the
 * enum's zero value), and its bit stays off. Assigning a default value still sets the bit, which
 * marks the item as given.
 */
using System;
using Dalbetec.XSign4Net.Pdf;

namespace Dalbetec.XSign4Net.PDF
{
    /// <summary>
    /// Settings of the visible PDF signature (XSI_PDF_SIGNING_DATA / XSO_PDF_SIGNING_DATA). Every
    /// property set marks its item in Item, so only the items set reach the engine.
    /// </summary>
    public class PdfSigningData : IPdfSigningData
    {
        private string mSignReason;
        private string mSignLocation;
        private bool mSignImgVisible;
        private string mSignImgPath;
        private byte[] mSignImgBuff;
        private int mSignImgPage;
        private SignImgAlign mSignImgAlign;
        private uint mSignImgSize;
        private SignImgSizeMode mSignImgSizeMode;
        private uint mSignImgPaddingX;
        private uint mSignImgPaddingY;
        private SignImgPaddingMode mSignImgPaddingXMode;
        private SignImgPaddingMode mSignImgPaddingYMode;
        private string mSignImgTitle;
        private bool mSignImgTitleVisible;
        private uint mSignImgTitleFontSize;
        private uint mSignImgTitlePaddingX;
        private uint mSignImgTitlePaddingY;
        private bool mSignImgTitleAlignLeftBottom;
        private bool mSignImgAdjPosDisable;
        private bool mPAdES;

        /// <summary>
        /// The setter is private, so only the property setters below change it; a fresh instance is
        /// the only way to start with no items marked.
        /// </summary>
        public ItemFlag Item { get; private set; }

        public string SignReason { get { return mSignReason; } set { mSignReason = value; Item |= ItemFlag.XS_PDFSDI_REASON; } }
        public string SignLocation { get { return mSignLocation; } set { mSignLocation = value; Item |= ItemFlag.XS_PDFSDI_LOCATION; } }
        public bool SignImgVisible { get { return mSignImgVisible; } set { mSignImgVisible = value; Item |= ItemFlag.XS_PDFSDI_IMG_MODE; } }
        public string SignImgPath { get { return mSignImgPath; } set { mSignImgPath = value; Item |= ItemFlag.XS_PDFSDI_IMG_PATH; } }
        /// <summary>
        /// The array reference is stored as given, so later changes the caller makes to that array
        /// are seen through this property.
        /// </summary>
        public byte[] SignImgBuff { get { return mSignImgBuff; } set { mSignImgBuff = value; Item |= ItemFlag.XS_PDFSDI_IMG_BUFF; } }
        public int SignImgPage { get { return mSignImgPage; } set { mSignImgPage = value; Item |= ItemFlag.XS_PDFSDI_PAGENO; } }
        public SignImgAlign SignImgAlign { get { return mSignImgAlign; } set { mSignImgAlign = value; Item |= ItemFlag.XS_PDFSDI_ALIGN; } }
        /// <summary>
        /// SignImgSize and SignImgSizeMode share one flag. Setting either marks the size item, and
        /// the other is then sent with whatever value its field holds: for example, setting only
        /// SignImgSizeMode = some mode also sends SignImgSize = 0.
        /// </summary>
        public uint SignImgSize { get { return mSignImgSize; } set { mSignImgSize = value; Item |= ItemFlag.XS_PDFSDI_SIZE; } }
        public SignImgSizeMode SignImgSizeMode { get { return mSignImgSizeMode; } set { mSignImgSizeMode = value; Item |= ItemFlag.XS_PDFSDI_SIZE; } }
        public uint SignImgPaddingX { get { return mSignImgPaddingX; } set { mSignImgPaddingX = value; Item |= ItemFlag.XS_PDFSDI_PADDING_X; } }
        public uint SignImgPaddingY { get { return mSignImgPaddingY; } set { mSignImgPaddingY = value; Item |= ItemFlag.XS_PDFSDI_PADDING_Y; } }
        /// <summary>
        /// The X and Y padding modes share the flags of SignImgPaddingX and SignImgPaddingY, so
        /// setting a mode alone also marks its padding value, which is still 0 unless assigned.
        /// </summary>
        public SignImgPaddingMode SignImgPaddingXMode { get { return mSignImgPaddingXMode; } set { mSignImgPaddingXMode = value; Item |= ItemFlag.XS_PDFSDI_PADDING_X; } }
        public SignImgPaddingMode SignImgPaddingYMode { get { return mSignImgPaddingYMode; } set { mSignImgPaddingYMode = value; Item |= ItemFlag.XS_PDFSDI_PADDING_Y; } }
        public string SignImgTitle { get { return mSignImgTitle; } set { mSignImgTitle = value; Item |= ItemFlag.XS_PDFSDI_TITLE; } }
        public bool SignImgTitleVisible { get { return mSignImgTitleVisible; } set { mSignImgTitleVisible = value; Item |= ItemFlag.XS_PDFSDI_TITLEMODE; } }
        public uint SignImgTitleFontSize { get { return mSignImgTitleFontSize; } set { mSignImgTitleFontSize = value; Item |= ItemFlag.XS_PDFSDI_TITLEFONTSIZE; } }
        public uint SignImgTitlePaddingX { get { return mSignImgTitlePaddingX; } set { mSignImgTitlePaddingX = value; Item |= ItemFlag.XS_PDFSDI_TITLEPADDINGX; } }
        public uint SignImgTitlePaddingY { get { return mSignImgTitlePaddingY; } set { mSignImgTitlePaddingY = value; Item |= ItemFlag.XS_PDFSDI_TITLEPADDINGY; } }
        public bool SignImgTitleAlignLeftBottom { get { return mSignImgTitleAlignLeftBottom; } set { mSignImgTitleAlignLeftBottom = value; Item |= ItemFlag.XS_PDFSDI_TITLEALIGN; } }
        public bool SignImgAdjPosDisable { get { return mSignImgAdjPosDisable; } set { mSignImgAdjPosDisable = value; Item |= ItemFlag.XS_PDFSDI_ADJPOSDISABLE; } }
        public bool PAdES { get { return mPAdES; } set { mPAdES = value; Item |= ItemFlag.XS_PDFSDI_PADES; } }
    }
}
