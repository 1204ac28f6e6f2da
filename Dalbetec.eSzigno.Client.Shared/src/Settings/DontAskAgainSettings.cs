using Microsoft.Win32;
using Dalbetec.Common;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    public class DontAskAgainSettings : RegistryConfiguration
    {
        public const string REG_KEY_DONTASKAGAIN = "DontAskAgainSettings";

        private Microsoft.Win32.RegistryKey mDontAskAgainKey;

        public DontAskAgainSettings(bool writeable) : base(writeable)
        {
            // Exists looks for a value of that name, not for the subkey, so when it reports one
            // the subkey is still created or opened for mDontAskAgainKey.
            if (!Exists(REG_KEY_DONTASKAGAIN))
            {
                mDontAskAgainKey = Registry.CurrentUser.CreateSubKey(
                "SOFTWARE\\Dalbetec\\e-Szigno\\3.0\\" + REG_KEY_DONTASKAGAIN, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            else
            {
                mDontAskAgainKey = Registry.CurrentUser.CreateSubKey(
                "SOFTWARE\\Dalbetec\\e-Szigno\\3.0\\" + REG_KEY_DONTASKAGAIN, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
        }

        /// <summary>
        /// Megtnézi a regiszterben hogy létezik-e az adott kulcs.
        /// </summary>
        /// <param name="key">A keresett regiszter kulcs.</param>
        /// <returns>true, ha létezik.</returns>
        public bool CheckRegistryExistence(string key)
        {              
            // Any stored value, whatever it holds, counts as existing.
            if (mDontAskAgainKey.GetValue(key) != null)
            {
                return true;
            }
            return false;     
        }

        /// <summary>
        /// Beállítja hogy fel kell e a hibaüzenetet dobni
        /// </summary>
        /// <param name="owner">A hibát dobáló adat azonosítója</param>
        /// <param name="status">A dialógus megjelenitésének státusza</param>
        public void SetShowingStatus(string owner, string status)
        {
            mDontAskAgainKey.SetValue(owner, status);
        }

        /// <summary>
        /// Törli a hibaüzenet megjelenési jelző beállítását.
        /// </summary>
        /// <param name="owner">A hibát dobáló adat azonosítója</param>
        public void RemoveDialogInfo(string owner)
        {
            // The false argument makes deleting a missing value a no-op instead of an exception.
            mDontAskAgainKey.DeleteValue(owner, false);
        }
    }
}
