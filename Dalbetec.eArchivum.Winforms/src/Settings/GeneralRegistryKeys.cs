/*
 * Reads and writes general options in the shared registry key. The AddMode enum is stored as a
 * DWORD. 0 means Add and 1 means CreateShellDossier. Any other number, in either direction, falls
 * back to Add or 0. MaxFilenameLength defaults to 80.
 */
using System;

using log4net;
using Microsoft.Win32;

namespace Dalbetec.eArchivum.Winforms.Settings
{
    public class GeneralRegistryKeys : RegistryConfiguration
    {
        private readonly static ILog log = LogManager.GetLogger(typeof(GeneralRegistryKeys));

		public const string REG_KEY_MAX_FILENAME_LENGTH = "MaxFilenameLength";
        public const string REG_KEY_ADD_MODE = "AddMode";

        public GeneralRegistryKeys(bool writeable)
            : base(writeable)
        {
            log.DebugFormat("Opening registry writable={0}", writeable);
        }

        public AddMode AddMode
        {
            get 
			{
				// The default passed to GetValue is AddMode2Int(Add), which is 0, so a missing
				// value reads back as Add.
				return Int2AddMode(Convert.ToInt32(mRegistryKey.GetValue(REG_KEY_ADD_MODE, AddMode2Int(AddMode.Add))));
			}
            set 
			{
				mRegistryKey.SetValue(REG_KEY_ADD_MODE, AddMode2Int(value), RegistryValueKind.DWord);
			}
        }

        private AddMode Int2AddMode(int i)
        {
            // A stored 5, for example, reaches the default branch and reads as Add rather than
            // failing.
            switch (i)
            {
                case 0: return AddMode.Add;
                case 1: return AddMode.CreateShellDossier;
                default:
                    return AddMode.Add;
            }
        }

        private int AddMode2Int(AddMode addMode)
        {
            switch (addMode)
            {
                case AddMode.Add: return 0;
                case AddMode.CreateShellDossier: return 1;
                // Enum values without a mapping are saved as 0 and so read back as Add.
                default:
                    return 0;
            }
        }

		public int MaxFilenameLength
        {
            get 
			{
				return Convert.ToInt32(mRegistryKey.GetValue(REG_KEY_MAX_FILENAME_LENGTH, 80));
            }
            set 
			{
				mRegistryKey.SetValue(REG_KEY_MAX_FILENAME_LENGTH, value, RegistryValueKind.DWord);
            }
        }
    }
}
