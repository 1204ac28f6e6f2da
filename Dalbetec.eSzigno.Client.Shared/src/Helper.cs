using System;
using Dalbetec.XSign4Net;
using Microsoft.Win32;
using Dalbetec.eSzigno.Client.Shared.Settings;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// E-szigno specific helper settings.
    /// Reads initial values from the registry.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Do not query ESIGN-ASP, use PKCS#7 service instead.
        /// </summary>
        public static bool OfflineWorking { get; set; }
        

        private const string REG_KEY_OFFLINE_WORKING = @"OfflineWorking";

        /// <summary>
        /// Both values are read once, when the type is first used. Assigning XAdESEN100AlreadySet
        /// through its setter also writes the value back to the registry.
        /// </summary>
        static Helper()
        {
            using (RegistryKey regKeyOfflineWorking = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Dalbetec\e-Szigno\3.0", false))
            {
                OfflineWorking = Convert.ToBoolean(regKeyOfflineWorking.GetValue(REG_KEY_OFFLINE_WORKING, false)); // OfflineWorking is not saveable from UI
            }
            using (RegistryKey regKeyXadesEn100AlreadySet = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Dalbetec\e-Szigno\3.0", false))
            {
                XAdESEN100AlreadySet = Convert.ToBoolean(regKeyXadesEn100AlreadySet.GetValue(REG_KEY_XADES_EN_1_0_0_ALREADY_SET, false)); // XAdESEN100AlreadySet is not saveable from UI
            }
        }
        /// <summary>
        /// Field initializers run before the static constructor body, so the registry value read
        /// there takes precedence.
        /// </summary>
        private static bool _xAdESEN100AlreadySet = false;

        public static bool XAdESEN100AlreadySet { get { return _xAdESEN100AlreadySet; }
            set 
            {
                _xAdESEN100AlreadySet = value;
                // Through RegistryConfiguration, which leaves other open handles of the key usable on Mono.
                using (RegistryConfiguration regKeyXadesEn100AlreadySet = new RegistryConfiguration(true))
                {
                    regKeyXadesEn100AlreadySet.SetBoolValue(REG_KEY_XADES_EN_1_0_0_ALREADY_SET, value); // XAdESEN100AlreadySet is not saveable from UI
                }
            } 
        }
        /// <summary>
        /// Being const, it can be used in the static constructor declared above it.
        /// </summary>
        private const string REG_KEY_XADES_EN_1_0_0_ALREADY_SET = @"XAdESEN100AlreadySet";

        /// <summary>
        /// [XAdES variants supported by E-szigno]
        /// </summary>
        public const string REG_KEY_XADES_VERSION = @"XAdESVersion";

        /// <summary>
        /// Converts the XML enum value of the available XAdES versions to the native enum values.
        /// </summary>
        /// <param name="xadesVersion">XAdES version. XML enum value.</param>
        /// <returns>XAdES version. Native enum value.</returns>
        public static int XAdESVersion2Int(XAdESVersion xadesVersion)
        {
            // Any value other than the three listed, including undefined ones, maps to 5.
            switch (xadesVersion)
            {
                case XAdESVersion.XS_XADES_VERSION_EN_1_0_0:
                    return 2;
                case XAdESVersion.XS_XADES_VERSION_1_3_2:
                    return 3;
                case XAdESVersion.XS_XADES_VERSION_1_4_1:
                    return 4;
                default:
                    return 5;
            }
        }

    }
}
