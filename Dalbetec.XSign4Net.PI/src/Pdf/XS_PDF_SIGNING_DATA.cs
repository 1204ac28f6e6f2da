using System;
using System.Runtime.InteropServices;
using System.Text;
using Dalbetec.XSign4Net.Pdf;
using Dalbetec.XSign4Net.PDF;

namespace Dalbetec.XSign4Net.Internal
{
   /// <summary>
   /// Structure to hold Pdf signing data
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 1)]
      internal struct XS_PDF_SIGNING_DATA
   {
      #region Private fields

      /// <summary>
      /// Field order, types and Pack = 1 make up the layout the native engine reads, so fields must
      /// not be reordered, retyped or removed.
      /// </summary>
      uint mStructSize;
      uint mItem;
      IntPtr pSignReason;
      IntPtr pSignLocation;
      uint mSignImgMode;
      IntPtr pSignImgPath;
      IntPtr pSignImgBuff;
      uint mSignImgBuffLen;
      int mSignImgPage;
      uint mSignImgAlign;
      uint mSignImgSize;
      uint mSignImgSizeMode;
      uint mSignImgPaddingX;
      uint mSignImgPaddingY;
      uint mSignImgPaddingXMode;
      uint mSignImgPaddingYMode;
      IntPtr pSignImgTitle;
      uint mSignImgTitleMode;
      uint mSignImgTitleFontSize;
      uint mSignImgTitlePaddingX;
      uint mSignImgTitlePaddingY;
      uint mSignImgTitleAlign;
      /// <summary>
      /// A single byte; with Pack = 1 the following uint starts right after it with no padding.
      /// </summary>
      byte mSignImgAdjPosDisable;
      uint mPades;

      #endregion

      #region Constructor
      /// <summary>
      /// Initalize data
      /// </summary>
      /// <param name="pdfSigningData"></param>
      internal XS_PDF_SIGNING_DATA(IPdfSigningData pdfSigningData)
      {
         // The engine gets the packed size of this layout, so adding or removing a field changes
         // this value.
         mStructSize = (uint)Marshal.SizeOf(typeof(XS_PDF_SIGNING_DATA));
         // Every field starts at zero so that a member whose flag is missing from Item stays zero
         // or null.
         mItem = 0;
         pSignReason = IntPtr.Zero;
         pSignLocation = IntPtr.Zero;
         mSignImgMode = 0;
         pSignImgPath = IntPtr.Zero;
         pSignImgBuff = IntPtr.Zero;
         mSignImgBuffLen = 0;
         mSignImgPage = 0;
         mSignImgAlign = 0;
         mSignImgSize = 0;
         mSignImgSizeMode = 0;
         mSignImgPaddingX = 0;
         mSignImgPaddingY = 0;
         mSignImgPaddingXMode = 0;
         mSignImgPaddingYMode = 0;
         pSignImgTitle = IntPtr.Zero;
         mSignImgTitleMode = 0;
         mSignImgTitleFontSize = 0;
         mSignImgTitlePaddingX =0;
         mSignImgTitlePaddingY = 0;
         mSignImgTitleAlign = 0;
         mSignImgAdjPosDisable = 0;
         mPades = 0;

         // Item must be assigned first: each setter below checks its flag in Item and silently
         // ignores the value when the flag is absent.
         Item = pdfSigningData.Item;
         SignReason = pdfSigningData.SignReason;
         SignLocation = pdfSigningData.SignLocation;
         SignImgVisible = pdfSigningData.SignImgVisible;
         SignImgPath = pdfSigningData.SignImgPath;
         SignImgBuff = pdfSigningData.SignImgBuff;
         SignImgPage = pdfSigningData.SignImgPage;
         SignImgAlign = pdfSigningData.SignImgAlign;
         SignImgSize = pdfSigningData.SignImgSize;
         SignImgSizeMode = pdfSigningData.SignImgSizeMode;
         SignImgPaddingX = pdfSigningData.SignImgPaddingX;
         SignImgPaddingY = pdfSigningData.SignImgPaddingY;
         SignImgPaddingXMode = pdfSigningData.SignImgPaddingXMode;
         SignImgPaddingYMode = pdfSigningData.SignImgPaddingYMode;
         SignImgTitle = pdfSigningData.SignImgTitle;
         SignImgTitleVisible = pdfSigningData.SignImgTitleVisible;
         SignImgTitleFontSize = pdfSigningData.SignImgTitleFontSize;
         SignImgTitlePaddingX = pdfSigningData.SignImgTitlePaddingX;
         SignImgTitlePaddingY = pdfSigningData.SignImgTitlePaddingY;
         SignImgTitleAlignLeftBottom = pdfSigningData.SignImgTitleAlignLeftBottom;
         SignImgAdjPosDisable = pdfSigningData.SignImgAdjPosDisable;
         PAdES = pdfSigningData.PAdES;
      }

      #endregion

      #region Properties

      /// <summary>
      /// Structure member items
      /// </summary>
      internal ItemFlag Item
      {
         get { return (ItemFlag)mItem; }

         set { mItem = (uint)value; }
      }

      /// <summary>
      /// Check flag
      /// </summary>
      /// <param name="itemFlag"></param>
      /// <returns>true if valid, false if not</returns>
      internal bool valid(ItemFlag itemFlag)
      {
         // True only when every bit of itemFlag is set in Item; a combined flag needs all of its
         // bits.
         return itemFlag == (Item & itemFlag);
      }

      /// <summary>
      /// The pointer to the sign reason string
      /// </summary>
      internal string SignReason
      {
         get
         {
            return XSignString.GetString(pSignReason);
         }

         set
         {
            // The pointer comes from an XSignString that is not kept here, so the unmanaged string
            // must outlive this struct for as long as the engine reads it.
            if (valid(ItemFlag.XS_PDFSDI_REASON))
               pSignReason = new XSignString(value).Pointer;
         }
      }

      /// <summary>
      /// The pointer to the location of the signing
      /// </summary>
      internal string SignLocation
      {
         get { return XSignString.GetString(pSignLocation); }

         set
         {
            if (valid(ItemFlag.XS_PDFSDI_LOCATION))
               pSignLocation = new XSignString(value).Pointer;
         }
      }

      /// <summary>
      /// Visibility flag. Is true if the sign image mode is visible.
      /// </summary>
      internal bool SignImgVisible
      {
         // Inverted encoding: 0 means visible and 1 means invisible, so a zeroed struct reads as
         // visible.
         get { return mSignImgMode == 0; }

         set
         {
            if (valid(ItemFlag.XS_PDFSDI_IMG_MODE))
               mSignImgMode = (uint)(value ? 0 : 1);
         }
      }

      /// <summary>
      /// The full pathname of the picture to be displayed on the sign
      /// </summary>
      internal string SignImgPath
      {
         get { return XSignString.GetString(pSignImgPath); }

         set
         {
            if (valid(ItemFlag.XS_PDFSDI_IMG_PATH))
               pSignImgPath = new XSignString(value).Pointer;
         }
      }

      /// <summary>
      /// The buffer, containing file, that is to be displayed on the sign
      /// </summary>
      internal byte[] SignImgBuff
      {
         get
         {
            // With no buffer set, the getter returns null instead of an empty array.
            if (pSignImgBuff == IntPtr.Zero)
               return null;

             byte[] byteBuffer = new byte[mSignImgBuffLen];
             Marshal.Copy(pSignImgBuff, byteBuffer, 0, byteBuffer.Length);
             return byteBuffer;
           }

         set
         {
            if (valid(ItemFlag.XS_PDFSDI_IMG_BUFF))
            {
               // This memory is released only by Dispose; setting the buffer twice replaces the
               // pointer, and the first block is never freed. A null value throws here.
               pSignImgBuff = Marshal.AllocHGlobal(value.Length);
               Marshal.Copy(value, 0, pSignImgBuff, value.Length);
               // The length is stored in bytes, e.g. a 2048-byte image gives mSignImgBuffLen =
               // 2048.
               mSignImgBuffLen = Convert.ToUInt32(value.Length);
            }
         }
      }

      /// <summary>
      /// The 1-based page number of the document, on wich the sign is to be displayed
      /// </summary>
      internal int SignImgPage
      {
         get { return mSignImgPage; } 

         set
         {
            if (valid(ItemFlag.XS_PDFSDI_PAGENO))
               mSignImgPage = value;
         }
      }
      
      /// <summary>
      /// The page alignment of the sign
      /// </summary>
      internal SignImgAlign SignImgAlign
      {
         get { return (SignImgAlign)mSignImgAlign; }

         set
         {
            if (valid(ItemFlag.XS_PDFSDI_ALIGN))
               mSignImgAlign = (uint)value;
         }
      }

      /// <summary>
      /// The size of the sign
      /// </summary>
      internal uint SignImgSize
      {
         get { return mSignImgSize; }

         set
         {
            if (valid(ItemFlag.XS_PDFSDI_SIZE))
               mSignImgSize = value;
         }
      }

      /// <summary>
      /// The unit of the sign size
      /// </summary>
      internal SignImgSizeMode SignImgSizeMode
      {
         get { return (SignImgSizeMode)mSignImgSizeMode; }

         set
         {
            // The size unit is controlled by the same flag as the size, so both are set together
            // or not at all.
            if (valid(ItemFlag.XS_PDFSDI_SIZE))
               mSignImgSizeMode = (uint)value;
         }
      }

      /// <summary>
      /// The x-axis corner point distance to the page
      /// </summary>
      internal uint SignImgPaddingX
      {
         get { return mSignImgPaddingX; } 

         set
         {
            if (valid(ItemFlag.XS_PDFSDI_PADDING_X))
               mSignImgPaddingX = value;
         }
      }

      /// <summary>
      /// The y-axis corner point distance to the page
      /// </summary>
      internal uint SignImgPaddingY
      {
         get { return mSignImgPaddingY; } 

         set
         {
            if (valid(ItemFlag.XS_PDFSDI_PADDING_Y))
               mSignImgPaddingY = value;
         }
      }

      /// <summary>
      /// The mode for calculating the x-axis distance
      /// </summary>
      internal SignImgPaddingMode SignImgPaddingXMode
      {
         get { return (SignImgPaddingMode)mSignImgPaddingXMode; }

         set
         {
            // The padding mode is controlled by the X padding flag, so the value and its mode are
            // written together.
            if (valid(ItemFlag.XS_PDFSDI_PADDING_X))
               mSignImgPaddingXMode = (uint)value;
         }
      }

      internal SignImgPaddingMode SignImgPaddingYMode
      {
         get { return (SignImgPaddingMode)mSignImgPaddingYMode; }

         set
         {
            // The Y mode likewise follows the Y padding flag.
            if (valid(ItemFlag.XS_PDFSDI_PADDING_Y))
               mSignImgPaddingYMode = (uint)value;
         }
      }

      /// <summary>
      /// The title of the sign
      /// </summary>
      internal string SignImgTitle
      {
         get { return XSignString.GetString(pSignImgTitle); } 

         set
         {
            if (valid(ItemFlag.XS_PDFSDI_TITLE))
               pSignImgTitle = new XSignString(value).Pointer;
         }
      }

      /// <summary>
      /// Title visibility flag. Is false if the title mode is invisible.
      /// </summary>
      internal bool SignImgTitleVisible
      {
         // 0 means the title is shown, 1 means it is hidden.
         get { return mSignImgTitleMode == 0; }

         set
         {
            if (valid(ItemFlag.XS_PDFSDI_TITLEMODE))
               mSignImgTitleMode = (uint)(value ? 0 : 1);
         }
      }

      /// <summary>
      /// The font size of the sign title
      /// </summary>
      internal uint SignImgTitleFontSize
      {
         get { return mSignImgTitleFontSize; }

         set
         {
            if (valid(ItemFlag.XS_PDFSDI_TITLEFONTSIZE))
               mSignImgTitleFontSize = value;
         }
      }

      /// <summary>
      /// The x-axis corner point distance between the title and the picture
      /// </summary>
      internal uint SignImgTitlePaddingX
      {
         get { return mSignImgTitlePaddingX; } 

         set
         {
            if (valid(ItemFlag.XS_PDFSDI_TITLEPADDINGX))
               mSignImgTitlePaddingX = value;
         }
      }

      /// <summary>
      /// The y-axis corner point distance between the title and the picture
      /// </summary>
      internal uint SignImgTitlePaddingY
      {
         get { return mSignImgTitlePaddingY; } 
 
         set
         {
            if (valid(ItemFlag.XS_PDFSDI_TITLEPADDINGY))
               mSignImgTitlePaddingY = value;
         }
      }

      /// <summary>
      ///  Title align left bottom flag. Is false if the title is aligned to the center.
      /// </summary>
      internal bool SignImgTitleAlignLeftBottom
      {
         // 0 means left-bottom alignment and 1 means centred.
         get { return mSignImgTitleAlign == 0; }

         set
         {
            if (valid(ItemFlag.XS_PDFSDI_TITLEALIGN))
               mSignImgTitleAlign = (uint)(value ? 0 : 1);
         }
      }

      internal bool SignImgAdjPosDisable
      {
         get
         {
            // Any nonzero byte reads as true, but the setter only ever writes 0 or 1.
            if (mSignImgAdjPosDisable != 0)
               return true;
            else
               return false; 
         }

         set
         {
            if (valid(ItemFlag.XS_PDFSDI_ADJPOSDISABLE))
               mSignImgAdjPosDisable = (byte)(value ? 1 : 0);
         }
      }

      /// <summary>
      /// PAdES flag. Is true if PAdES signing is required, false otherwise.
      /// </summary>
      internal bool PAdES
      {
         // Only the value 1 counts as PAdES; any other nonzero value reads as false.
         get { return mPades == 1; }

         set
         {
            if (valid(ItemFlag.XS_PDFSDI_PADES))
               mPades = (uint)(value ? 1 : 0);
         }
      }

      /// <summary>
      /// Free pointers
      /// </summary>
      internal void Dispose()
      {
         // Only the image buffer is freed here; the string pointers belong to their XSignString
         // objects.
         if (pSignImgBuff != IntPtr.Zero)
            Marshal.FreeHGlobal(pSignImgBuff);
      }
   }
   #endregion
}
