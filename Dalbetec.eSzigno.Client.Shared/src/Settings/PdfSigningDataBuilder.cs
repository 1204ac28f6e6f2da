/*
 * Builds a PdfSigningData object for the signing library from the saved PDF signature settings.
 * Build opens the settings for reading only and copies the PAdES and visibility flags, then stops
 * if the image is hidden. Otherwise private helpers fill position, size, page, image path and
 * caption in that order, each translating one stored enum or value. Any enum value a helper does
 * not handle throws ArgumentException out of Build, and the using block still disposes the
 * settings object.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using Dalbetec.XSign4Net.PDF;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    public class PdfSigningDataBuilder
    {
        public static PdfSigningData Build()
        {
            // writeable is false because the builder only reads the settings.
            using (PdfSigningDataSettings settings = new PdfSigningDataSettings(false))
            {
                PdfSigningData pdfSigningData =
                    new PdfSigningData();

                pdfSigningData.PAdES = settings.PAdESEnabled;
                pdfSigningData.SignImgVisible = settings.SignImgVisible;

                if (!pdfSigningData.SignImgVisible)
                {
                    return pdfSigningData; // Visibility =False esetén nem kell mást beállítanunk.
                }

                SetPosition(settings, pdfSigningData);
                SetSize(settings, pdfSigningData);
                SetSignImgPage(settings, pdfSigningData);
                SetSignImgPath(settings, pdfSigningData);
                SetTitle(settings, pdfSigningData);

                return pdfSigningData;
            }
        }


        /// <summary>
        /// Alignment is set first and padding second; the two helpers write different fields, so
        /// their order does not change the result.
        /// </summary>
        private static void SetPosition(PdfSigningDataSettings settings, PdfSigningData pdfSigningData)
        {
            SetAutoPosition(settings, pdfSigningData);
            SetCustomPosition(settings, pdfSigningData);
        }

        /// <summary>
        /// Automatikus pozícióban a distance ingoreálva van.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="pdfSigningData"></param>
        private static void SetAutoPosition(PdfSigningDataSettings settings,
            PdfSigningData pdfSigningData)
        {
            // Only the four corner values are mapped, each to the matching library corner; any
            // other stored number, such as one written by hand into the registry, reaches default
            // and throws.
            switch (settings.SignImgAlign)
            {
                case PDFSigSettings.SignImgAlign.LeftUnder:

                    pdfSigningData.SignImgAlign =
                        Dalbetec.XSign4Net.PDF.SignImgAlign.XS_PDF_SIGPOS_LEFT_BOTTOM;
                    return;

                case PDFSigSettings.SignImgAlign.RightOver:

                    pdfSigningData.SignImgAlign =
                        Dalbetec.XSign4Net.PDF.SignImgAlign.XS_PDF_SIGPOS_RIGHT_TOP;
                    return;
                    
                case PDFSigSettings.SignImgAlign.LeftOver:

                   pdfSigningData.SignImgAlign =
                       Dalbetec.XSign4Net.PDF.SignImgAlign.XS_PDF_SIGPOS_LEFT_TOP;
                   return;

                case PDFSigSettings.SignImgAlign.RightUnder:

                   pdfSigningData.SignImgAlign =
                       Dalbetec.XSign4Net.PDF.SignImgAlign.XS_PDF_SIGPOS_RIGHT_BOTTOM;
                    return;

                default:
                    throw new ArgumentException(string.Format("The {0} enum not supported yet.", settings.SignImgAlign.ToString()));
            }
        }

        /// <summary>
        /// Customizált pozícióban csak nem default esetben van szükség a SignImgAlign=custom beállításra.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="pdfSigningData"></param>
        private static void SetCustomPosition(PdfSigningDataSettings settings,
            PdfSigningData pdfSigningData)
        {
            // The distances count from the corner chosen before.
            pdfSigningData.SignImgPaddingXMode = SignImgPaddingMode.XS_PDF_PADDINGMODE_PC;
            pdfSigningData.SignImgPaddingYMode = SignImgPaddingMode.XS_PDF_PADDINGMODE_PC;
            // Convert.ToUInt32 rounds the float to the nearest integer, with ties going to the
            // even one, so 12.5 becomes 12 and 13.5 becomes 14; a distance below -0.5 throws
            // OverflowException.
            pdfSigningData.SignImgPaddingX = Convert.ToUInt32(settings.SignImgDistanceX);
            pdfSigningData.SignImgPaddingY = Convert.ToUInt32(settings.SignImgDistanceY);
        }

        private static void SetSize(PdfSigningDataSettings settings,
            PdfSigningData pdfSigningData)
        {
            // The size mode decides which stored number is sent: width mode sends SignImgWidth,
            // height mode sends SignImgHeight, and the other stored dimension is ignored.
            switch (settings.SigImgSizeMode)
            {
                case PDFSigSettings.SignImgSizeMode.width:

                    pdfSigningData.SignImgSizeMode = SignImgSizeMode.XS_PDF_SIGSIZEMODE_WIDTH_PC;
                    pdfSigningData.SignImgSize = Convert.ToUInt32(settings.SignImgWidth);
                    return;

                case PDFSigSettings.SignImgSizeMode.height:

                    pdfSigningData.SignImgSizeMode = SignImgSizeMode.XS_PDF_SIGSIZEMODE_HEIGHT_PC;
                    pdfSigningData.SignImgSize = Convert.ToUInt32(settings.SignImgHeight);
                    return;

                default:
                    throw new ArgumentException(string.Format("The {0} enum not supported yet.", settings.SigImgSizeMode.ToString()));
            }
        }

        private static void SetSignImgPage(PdfSigningDataSettings settings,
           PdfSigningData pdfSigningData)
        {
            // Page choices become plain numbers: firstpage 1, otherpages 2, lastpage -1, allpages
            // -2. Any other stored value throws.
            switch (settings.SignImgPageNum)
            {
                case PDFSigSettings.SigImgPageNum.firstpage:

                    pdfSigningData.SignImgPage = 1;
                    return;

                case PDFSigSettings.SigImgPageNum.otherpages:

                    pdfSigningData.SignImgPage = 2;
                    return;

                case PDFSigSettings.SigImgPageNum.lastpage:

                    pdfSigningData.SignImgPage = -1;
                    return;

                case PDFSigSettings.SigImgPageNum.allpages:

                    pdfSigningData.SignImgPage = -2; 
                    return;

                default:
                    throw new ArgumentException(string.Format("The {0} enum not supported yet.", settings.SignImgPageNum.ToString()));
            }          
        }

        private static void SetSignImgPath(PdfSigningDataSettings settings, PdfSigningData pdfSigningData)
        {
            // The path is passed only for an image-file source whose file exists at build time;
            // otherwise SignImgPath keeps whatever value PdfSigningData starts with.
            if (settings.SigImgSource == PDFSigSettings.SigImgSource.imagefile
                && File.Exists(settings.SignImgPath))
            {
                pdfSigningData.SignImgPath = settings.SignImgPath;
            }
        }

        private static void SetTitle(PdfSigningDataSettings settings, PdfSigningData pdfSigningData)
        {
            // The same check as SetSignImgPath picks the caption font: 16 beside a user's image
            // file, and 32 in every other case, including an image-file source whose file is gone.
            if ((settings.SigImgSource == PDFSigSettings.SigImgSource.imagefile) &&
              File.Exists(settings.SignImgPath))
            {
                pdfSigningData.SignImgTitleFontSize = 16;
            }
            else
            {
                pdfSigningData.SignImgTitleFontSize = 32;
            }

            switch (settings.SigCapMode)
            {
                case PDFSigSettings.SigCapMode.novisible:

                    pdfSigningData.SignImgTitleVisible = false;
                    return;

                case PDFSigSettings.SigCapMode.otherdefaultvisible:

                    // Regex.Unescape turns escape sequences in the stored text into characters and
                    // can throw on a malformed one. A backslash-n left afterwards gets its
                    // backslash doubled, so stored a\\nb becomes a\nb and then a\\nb.
                    string unescapedTitle = Regex.Unescape(settings.SignImgTitle);
                    //A megjelenítőprogram(PDFViewer) nem képes kezelni a \c escaped soremelés karaktert
                    string escapedTitle = unescapedTitle.Replace("\\n","\\\\n");
                    pdfSigningData.SignImgTitle = escapedTitle;
                    pdfSigningData.SignImgTitleVisible = true;

                    return;

                default:
                    // Any other caption mode only makes the caption visible and leaves
                    // SignImgTitle as PdfSigningData starts it.
                    pdfSigningData.SignImgTitleVisible = true;
                    return;
            }
        }
    }
}
