using Microsoft.Win32;
using System.Security.Cryptography;
using System;
using System.Windows.Forms;

namespace Dalbetec.eArchivum.Winforms.Settings
{
    /// <summary>
    /// Az UI általános adatait tároló csoport.
    /// </summary>
    public class UIRegistryKeys : RegistryConfiguration
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(UIRegistryKeys));

        /// <summary>
        /// A fő ablak képernyő méretben megjelenő elemeinek elérési útja
        /// </summary>
        public const string REG_KEY_LIST_VIEW = "ListView";
        public const string REG_KEY_MAINWND_STATE = "MainWindowState";
        public const string REG_KEY_MAINWND_WIDTH = "MainWindowWidth";
        public const string REG_KEY_MAINWND_HEIGHT = "MainWindowHeight";
        public const string REG_KEY_MAINWND_SPLITTER = "MainWindowSplitter";

        /// <summary>
        /// Hány fájllal jeleníttsen meg egyszerre a fájllista nézet (HibaLista miatt)
        /// </summary>
        public const string REG_FILES_PER_PAGE = "MainWindowFilesPerPage";

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="writeable">Be lehet-e írni az adatokat?</param>
        public UIRegistryKeys(bool writeable) : base(writeable)
        {
            log.DebugFormat("Opening registry writable={0}", writeable);
        }

        /// <summary>
        /// Fájllista nézet módja
        /// </summary>
        public View ListView
        {
            get
            {
                // Default is View2Int(LargeIcon), which is 0; Int2View maps 0 to the default
                // branch, so a missing value still yields LargeIcon.
                return Int2View(Convert.ToInt32(mRegistryKey.GetValue(REG_KEY_LIST_VIEW, View2Int(View.LargeIcon))));
            }
            set
            {
                mRegistryKey.SetValue(REG_KEY_LIST_VIEW, View2Int(value), RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Fájllista nézet módjainak konvertálása int-ből.
        /// </summary>
        private View Int2View(int i)
        {
            // The stored codes are read here and written by View2Int; both switches must change
            // together or a saved view reads back differently.
            switch (i)
            {
                // 2 is read as LargeIcon but never written, since View2Int stores LargeIcon as 0;
                // values stored as 2 still load correctly.
                case 1: return View.Details;
                case 2: return View.LargeIcon;
                case 3: return View.List;
                case 4: return View.Tile;

                default: return View.LargeIcon;
            }
        }

        /// <summary>
        /// Fájllista nézet módjainak konvertálása tárolható int-re.
        /// </summary>
        private int View2Int(View view)
        {
            switch (view)
            {
                // Views not listed, such as SmallIcon, are stored as 0 and therefore come back as
                // LargeIcon.
                case View.Details: return 1;
                case View.LargeIcon: return 0;
                case View.List: return 3;
                case View.Tile: return 4;

                default: return 0;
            }
        }

        /// <summary>
        /// A fő ablak state-je
        /// </summary>
        public FormWindowState MainWindowState
        {
            // Direct cast: the stored value must be a DWORD holding a FormWindowState number, or
            // the unboxing cast throws.
            get { return (FormWindowState)mRegistryKey.GetValue(REG_KEY_MAINWND_STATE, (Int32)FormWindowState.Normal); }
            set { mRegistryKey.SetValue(REG_KEY_MAINWND_STATE, (Int32)value, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// A fő ablak szélessége
        /// </summary>
        public Int32 MainWindowWidth
        {
            // Defaults to a 700 by 450 main window with the splitter at 170 when nothing has been
            // saved yet.
            get {return Convert.ToInt32(mRegistryKey.GetValue(REG_KEY_MAINWND_WIDTH, 700));}
            set { mRegistryKey.SetValue(REG_KEY_MAINWND_WIDTH, value, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// A fő ablak magassága
        /// </summary>
        public Int32 MainWindowHeight
        {
            get { return Convert.ToInt32(mRegistryKey.GetValue(REG_KEY_MAINWND_HEIGHT, 450)); }
            set { mRegistryKey.SetValue(REG_KEY_MAINWND_HEIGHT, value, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// A fő ablak Splitter-ének helyzete
        /// </summary>
        public Int32 MainWindowSplitter
        {
            get { return Convert.ToInt32(mRegistryKey.GetValue(REG_KEY_MAINWND_SPLITTER, 170)); }
            set { mRegistryKey.SetValue(REG_KEY_MAINWND_SPLITTER, value, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// Hány fájllal jeleníttsen meg egyszerre a fájllista nézet
        /// </summary>
        public Int32 FilesPerPage
        {
            // Defaults to 100 files per page when the value is missing.
            get { return Convert.ToInt32(mRegistryKey.GetValue(REG_FILES_PER_PAGE, 100)); }
            set { mRegistryKey.SetValue(REG_FILES_PER_PAGE, value, RegistryValueKind.DWord); }
        }
    }
}
