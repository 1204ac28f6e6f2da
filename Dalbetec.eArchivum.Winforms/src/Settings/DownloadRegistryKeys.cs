using System;

using log4net;
using Microsoft.Win32;

namespace Dalbetec.eArchivum.Winforms.Settings
{
    /// <summary>
    /// Registry settings of downloading from the archive: the folder offered for the downloaded
    /// files and what happens to the register after a download.
    /// </summary>
    public class DownloadRegistryKeys : RegistryConfiguration
    {
        private readonly static ILog log = LogManager.GetLogger(typeof(DownloadRegistryKeys));

        public const string REG_KEY_DESTINATION_DIR = "DownloadDestinationDir";
        public const string REG_KEY_DOWNLOAD_ACTION = "DownloadAction";

        public DownloadRegistryKeys(bool writeable)
            : base(writeable)
        {
            log.DebugFormat("Opening registry writable={0}", writeable);
        }

        /// <summary>
        /// Defaults to the user's documents folder when the value has never been written.
        /// </summary>
        public string DestinationDirectory
        {
            get { return Convert.ToString(mRegistryKey.GetValue(REG_KEY_DESTINATION_DIR, Environment.GetFolderPath(Environment.SpecialFolder.Personal))); }
            set { mRegistryKey.SetValue(REG_KEY_DESTINATION_DIR, value, RegistryValueKind.String); }
        }

        /// <summary>
        /// Stored as the enum's explicit value; a missing or unknown value reads as Add.
        /// </summary>
        public DownloadAction DownloadAction
        {
            get
            {
                int value = Convert.ToInt32(mRegistryKey.GetValue(REG_KEY_DOWNLOAD_ACTION, (int)DownloadAction.Add));
                return Enum.IsDefined(typeof(DownloadAction), value) ? (DownloadAction)value : DownloadAction.Add;
            }
            set { mRegistryKey.SetValue(REG_KEY_DOWNLOAD_ACTION, (int)value, RegistryValueKind.DWord); }
        }
    }
}
