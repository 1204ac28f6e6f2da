/*
 * Stores the PDF signature appearance settings as named values on the registry key held by
 * RegistryConfiguration, one property per value. Flags are kept as DWORDs and read back with
 * Convert.ToBoolean. Enums are kept as DWORD integers and cast straight back to the enum type with
 * no range check. Distances and sizes are kept as invariant-culture strings and parsed to float.
 * Each getter supplies a default when its value is missing, so a fresh profile yields a visible
 * image, PAdES on, and zero distances and sizes. PdfSigningDataBuilder reads these properties in
 * one pass.
 */
using System.Globalization;
using System;
using Microsoft.Win32;
using Dalbetec.Common;
using Dalbetec.XSign4Net.PDF;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    public class PdfSigningDataSettings : RegistryConfiguration
    {
        public const string REG_KEY_PDF_SIG_IMG_ENABLED = "PDFSigImgEnabled";

        public const string REG_KEY_PDF_SIG_IMG_MODE = "PDFSigImgMode";

        public const string REG_KEY_PDF_SIG_IMG_PATH = "PDFSigImgPath";

        public const string REG_KEY_PDF_SIG_TEXT_MODE = "PDFSigTextMode";

        public const string REG_KEY_PDF_SIG_TEXT = "PDFSigText";

        public const string REG_KEY_PDF_SIG_PAGE_NUMBER = "PDFSigPageNumber";

        public const string REG_KEY_PDF_SIG_AUTOPOS = "PDFSigAutoPos";

        public const string REG_KEY_PDF_SIG_ALIGN = "PDFSigAlign";

        public const string REG_KEY_PDF_SIG_DISTANCE_X = "PDFSigDistanceX";

        public const string REG_KEY_PDF_SIG_DISTANCE_Y = "PDFSigDistanceY";

        public const string REG_KEY_PDF_SIG_WIDTH = "PDFSigWidth";

        public const string REG_KEY_PDF_SIG_HEIGHT = "PDFSigHeight";

        public const string REG_KEY_PDF_SIG_SIZE_MODE = "PDFSigSizeMode";

        /// <summary>
        /// The PAdES flag is kept under a value named CAdESSignatureType, so any code that reads or
        /// writes it directly has to use this constant, not the property name.
        /// </summary>
        public const string REG_KEY_PDF_PADES_ENABLE = "CAdESSignatureType";
        
        /// <summary>
        /// writeable is handed to the base class; PdfSigningDataBuilder passes false because it
        /// only reads.
        /// </summary>
        public PdfSigningDataSettings(bool writeable) : base(writeable)
        {	
        }
 
        /// <summary>
        /// megjelenjen-e a képi aláfrásmező
        /// </summary>
        public bool SignImgVisible
        {
            get
            {
                // A missing value reads as true, so the image is shown unless false has been
                // saved; the setter writes true and false as DWORD 1 and 0.
                return Convert.ToBoolean(mHKCURegistryKey.GetValue
                    (REG_KEY_PDF_SIG_IMG_ENABLED, true));
            }

            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PDF_SIG_IMG_ENABLED, value, 
                    RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// a képi aláírás forrása: imagefile vagy imagedefault (alapértelmezett wmf ikon)
        /// </summary>
        public PDFSigSettings.SigImgSource SigImgSource
        {
            get
            {
                // A missing value reads as 0. The stored integer is cast without a check, so an
                // undefined number only fails later where the enum is switched on, as in
                // PdfSigningDataBuilder.
                return (PDFSigSettings.SigImgSource)Convert.ToInt32(mHKCURegistryKey.GetValue
                    (REG_KEY_PDF_SIG_IMG_MODE, 0));
            }

            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PDF_SIG_IMG_MODE,
                    (int)value, RegistryValueKind.DWord);
            }
        }

        //A képi aláírás forrása imagefile esetén a választott fájl
        //útvonala
        public  string SignImgPath
        {
            get
            {
                // The path is returned as stored; PdfSigningDataBuilder, not this property, checks
                // whether the file exists.
                return Convert.ToString(mHKCURegistryKey.GetValue
                    (REG_KEY_PDF_SIG_IMG_PATH,""));
            }

            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PDF_SIG_IMG_PATH,
                    value,RegistryValueKind.String);
            }
        } 

        /// <summary>
        /// a szöveg cap forrása: novisible, definedvisible, what is signed
        /// </summary>
        public PDFSigSettings.SigCapMode SigCapMode
        {
            get
            {
                // A missing caption mode reads as 1, unlike the 0 default of the other enum
                // settings.
                return (PDFSigSettings.SigCapMode)Convert.ToInt32(mHKCURegistryKey.GetValue
                    (REG_KEY_PDF_SIG_TEXT_MODE, 1));
            }

            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PDF_SIG_TEXT_MODE,
                    (int)value, RegistryValueKind.DWord);
            }
        }

        //A szöveg cap  A szöveg cap tartalma (sppp beállíásoknál lévő szöveg).
        public  string SignImgTitle
        {
            get
            {
                // The raw text is returned; PdfSigningDataBuilder unescapes it and doubles any
                // backslash before n when it builds the caption.
                return Convert.ToString(mHKCURegistryKey.GetValue
                    (REG_KEY_PDF_SIG_TEXT,""));
            }

            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PDF_SIG_TEXT,
                    value,RegistryValueKind.String);
            }
        }
         
        //A képi aláírás helye oldalszámozáshoz képest (első, utolsó,egy adott oldal(pl(3)), minden)
        public PDFSigSettings.SigImgPageNum SignImgPageNum
        {
            get
            {
                // A missing page choice reads as 0 and is cast without a range check, like the
                // other enum properties.
                return (PDFSigSettings.SigImgPageNum)Convert.ToInt32(mHKCURegistryKey.GetValue
                    (REG_KEY_PDF_SIG_PAGE_NUMBER, 0));
            }

            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PDF_SIG_PAGE_NUMBER,
                    (int)value, RegistryValueKind.DWord);
            }
        }

        //A képi aláírás helye: autóomatikus, megadott távolságra bal felső
        // sarkától, jobb felső, bal alsó, jobb alsó sarkától
        public  bool SignImgAutoposDefault
        {
            get
            {
                // Read and written like SignImgVisible: a DWORD with true as its default.
                return Convert.ToBoolean(mHKCURegistryKey.GetValue
                    (REG_KEY_PDF_SIG_AUTOPOS, true));
            }
     
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PDF_SIG_AUTOPOS,
                    value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// A képi aláírás igazítása az oldalhoz képest.
        /// </summary>
        public PDFSigSettings.SignImgAlign SignImgAlign
        {
            get
            {
                // The same unchecked cast applies here; PdfSigningDataBuilder maps only four
                // alignments and throws on any other number.
                return (PDFSigSettings.SignImgAlign)Convert.ToInt32(mHKCURegistryKey.GetValue
                    (REG_KEY_PDF_SIG_ALIGN, 3)); // Alapértelmezett jobb alsó sarokhoz igazítva.
            }

            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PDF_SIG_ALIGN,
                    (int)value, RegistryValueKind.DWord);
            }
        }

        //A képi aláírás bal felső, jobb felső, bal alsó, jobb alsó 
        // sarkától  számított  távolságának a vízsszintes 
        // tengelyre való vetülete (oldalirányú távolság).
        public  float SignImgDistanceX
        {
            get
            {
                // The getter expects a string value, which is what the setter writes; a missing
                // value parses "0" as 0.
                return float.Parse((string)mHKCURegistryKey.GetValue
                    (REG_KEY_PDF_SIG_DISTANCE_X, "0"), CultureInfo.InvariantCulture.NumberFormat);
            }

            set
            {
                // Format "G" with the invariant culture writes 12.5 as "12.5" even where the local
                // decimal separator is a comma, and parsing with the invariant format reads it
                // back unchanged.
                mHKCURegistryKey.SetValue(REG_KEY_PDF_SIG_DISTANCE_X,
                    value.ToString("G", CultureInfo.InvariantCulture), RegistryValueKind.String);
            }
        }

        //A képi aláírás bal felső, jobb felső, bal alsó, jobb alsó 
        //sarkától  számított  távolságának a függőleges 
        //tengelyre való vetülete (függőleges távolság).
        public  float SignImgDistanceY
        {
            get
            {
                return float.Parse((string)mHKCURegistryKey.GetValue
                    (REG_KEY_PDF_SIG_DISTANCE_Y, "0"), CultureInfo.InvariantCulture.NumberFormat);
            }

            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PDF_SIG_DISTANCE_Y,
                    value.ToString("G", CultureInfo.InvariantCulture), RegistryValueKind.String);
            }
        }

        //szélesség illetve magaság megválasztása esetén a beírt adat
        public  float SignImgWidth
        {
            get
            {
                // This value is sent to the signer only when SigImgSizeMode selects width, and
                // PdfSigningDataBuilder rounds it to an unsigned integer.
                return float.Parse((string)mHKCURegistryKey.GetValue(REG_KEY_PDF_SIG_WIDTH,
                    "0"), CultureInfo.InvariantCulture.NumberFormat);
            }

            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PDF_SIG_WIDTH,
                    value.ToString("G", CultureInfo.InvariantCulture), RegistryValueKind.String);
            }
        }

        public  float SignImgHeight
        {
            get
            {
                // This value is used only when SigImgSizeMode selects height, with the same
                // rounding.
                return float.Parse((string)mHKCURegistryKey.GetValue(REG_KEY_PDF_SIG_HEIGHT,
                   "0"), CultureInfo.InvariantCulture.NumberFormat);
            }

            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PDF_SIG_HEIGHT,
                   value.ToString("G", CultureInfo.InvariantCulture), RegistryValueKind.String);
            }
        }

        /// <summary>
        /// szélesség vagy magaság megválasztása esetén a képi aláírás szélessége vagy magassága points-ban
        /// </summary>
        public PDFSigSettings.SignImgSizeMode SigImgSizeMode
        {
            get
            {
                // A missing value reads as 0; PdfSigningDataBuilder accepts only the width and
                // height members and throws on any other stored number.
                return (PDFSigSettings.SignImgSizeMode)Convert.ToInt32(mHKCURegistryKey.GetValue
                    (REG_KEY_PDF_SIG_SIZE_MODE, 0));
            }

            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_PDF_SIG_SIZE_MODE,
                    (int)value, RegistryValueKind.DWord);
            }
        }

       
        //bek PAdES aláirása vagy sima CAdES
        public  bool PAdESEnabled
        {
            get
            {
                // A missing value reads as true, so PAdES stays on unless false has been saved.
                return Convert.ToBoolean(mHKCURegistryKey.GetValue
                    (REG_KEY_PDF_PADES_ENABLE, true));
            }  

          set
          {
              mHKCURegistryKey.SetValue(REG_KEY_PDF_PADES_ENABLE,
                  value, RegistryValueKind.DWord);
          }
        }
        
    }
}
