/*
 * Stores the update checker's settings: where to find the latest version and installer, the newest
 * known version, and how often and when the user was last reminded. The two address getters pick a
 * default by process bitness and read through the inherited GetValueWithHKLMFallback, while the
 * other getters read mHKCURegistryKey directly. Every setter writes mHKCURegistryKey. The remind
 * interval is stored as a DWORD, and the last reminder time as a QWORD holding DateTime.ToBinary.
 */
using System;
using Microsoft.Win32;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    /// <summary>
    /// Az updater beállításai
    /// </summary>
    public class UpdaterSettings : RegistryConfiguration
    {
        /// <summary>
        /// HKCU-n tárolt kulcsok neve.
        /// </summary>
        public const string REG_KEY_CLIENT_UPDATER_VERSION_URL = "ClientUpdaterVersionUrl2";
        /// <summary>
        /// HKCU-n tárolt kulcsok neve.
        /// </summary>
        public const string REG_KEY_CLIENT_UPDATER_INSTALLER_URL = "ClientUpdaterInstallerUrl2";
        /// <summary>
        /// HKCU-n tárolt kulcsok neve.
        /// </summary>
        public const string REG_KEY_CLIENT_UPDATER_REMIND_INTERVAL = "ClientUpdaterRemindInterval2";
        /// <summary>
        /// HKCU-n tárolt kulcsok neve.
        /// </summary>
        public const string REG_KEY_CLIENT_UPDATER_LAST_REMIND = "ClientUpdaterLastRemind2";
        /// <summary>
        /// HKCU-n tárolt kulcsok neve.
        /// </summary>
        public const string REG_KEY_CLIENT_UPDATER_NEW_VERSION = "ClientUpdaterNewVersion";

        public UpdaterSettings(bool writeable)
            : base(writeable)
        {
        }

        /// <summary>
        /// A legfrissebb verziószámot tartalmazó HTML helye.
        /// </summary>
        public string VersionUrl
        {
            get
            {
                // A 64-bit process gets the x64 page as its default and a 32-bit process the other
                // page. A stored value replaces either one.
                string versionUrl = Environment.Is64BitProcess ? "https://download.signer-vendor.example/client_version_hu_x64.html" : "https://download.signer-vendor.example/client_version_hu.html";
                return Convert.ToString(GetValueWithHKLMFallback(REG_KEY_CLIENT_UPDATER_VERSION_URL, versionUrl));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_CLIENT_UPDATER_VERSION_URL, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// A legfrissebb verziószáma.
        /// </summary>
        public string NewVersion
        {
            get
            {
                // The literal version string is returned until another one is stored.
                return Convert.ToString(mHKCURegistryKey.GetValue(REG_KEY_CLIENT_UPDATER_NEW_VERSION, "3.3.0.0"));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_CLIENT_UPDATER_NEW_VERSION, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// A legfrissebb telepítő helye.
        /// </summary>
        public string InstallerUrl
        {
            get
            {
                string installerUrl = Environment.Is64BitProcess ? "https://download.signer-vendor.example/client_install_x64_hu.msi" : "https://download.signer-vendor.example/client_install_hu.msi";
                return Convert.ToString(GetValueWithHKLMFallback(REG_KEY_CLIENT_UPDATER_INSTALLER_URL, installerUrl));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_CLIENT_UPDATER_INSTALLER_URL, value, RegistryValueKind.String);
            }
        }

        public RemindInterval RemindInterval
        {
            get
            {
                // Unboxes the stored DWORD straight into the enum. A missing value returns
                // RemindInterval.ALWAYS.
                return (RemindInterval)mHKCURegistryKey.GetValue(REG_KEY_CLIENT_UPDATER_REMIND_INTERVAL, RemindInterval.ALWAYS);
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_CLIENT_UPDATER_REMIND_INTERVAL, value, RegistryValueKind.DWord);
            }
        }

        public DateTime LastRemind
        {
            get
            {
                // ToBinary keeps the DateTimeKind, so FromBinary restores a local or UTC time as
                // saved. With no value stored, it yields DateTime.MinValue.
                return DateTime.FromBinary((long)mHKCURegistryKey.GetValue(REG_KEY_CLIENT_UPDATER_LAST_REMIND, DateTime.MinValue.ToBinary()));
            }
            set
            {
                // The kind is QWORD because ToBinary returns a long, and the getter's (long) cast
                // needs the value to read back as Int64.
                mHKCURegistryKey.SetValue(REG_KEY_CLIENT_UPDATER_LAST_REMIND, value.ToBinary(), RegistryValueKind.QWord);
            }
        }
    }
}
