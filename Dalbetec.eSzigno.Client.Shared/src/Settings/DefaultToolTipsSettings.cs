/*
 * Manages per-tooltip entries in a subkey named DontAskAgainSettings, the same subkey name
 * DontAskAgainSettings uses. One call deletes a named value, and the other writes a DEFAULT string
 * only where no value exists.
 */
using System;
using System.Windows.Forms;

using Microsoft.Win32;


namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    public class DefaultToolTipsSettings : RegistryConfiguration
    {
         private static readonly string REG_KEY_DONTASKAGAIN = "DontAskAgainSettings";

         public DefaultToolTipsSettings(bool writeable) : base(writeable)
        {
        }

         public void ResetToolTip(string regKey)
         {
             // A missing subkey or a missing value leaves the registry untouched, so resetting
             // twice does no harm.
             using (RegistryKey RegKey = mHKCURegistryKey.OpenSubKey(REG_KEY_DONTASKAGAIN, true))
             {
                 if ((RegKey != null) && (RegKey.GetValue(regKey) != null))
                 {
                     RegKey.DeleteValue(regKey);
                 }
             }
         }

         public void SetDefaultValue(string regKey)
         {
             using (RegistryKey RegKey = mHKCURegistryKey.CreateSubKey(REG_KEY_DONTASKAGAIN, RegistryKeyPermissionCheck.ReadWriteSubTree))
             {
                 // An existing value, including a saved user choice, is kept; only absent names
                 // receive DEFAULT.
                 if (RegKey.GetValue(regKey) == null)
                 {
                     RegKey.SetValue(regKey, "DEFAULT", RegistryValueKind.String);
                 }
             }
         }
    }
}
