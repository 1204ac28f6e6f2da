/*
 * Exposes general client preferences as typed properties over named values of the inherited
 * mHKCURegistryKey. Getters convert the stored object with Convert and return a built-in default
 * when the value is missing. Setters write one value with a fixed kind: DWORD for numbers, flags
 * and enums, REG_SZ for text. Language, AttributeConfigURL and Logging read through the inherited
 * GetValueWithHKLMFallback instead, though their setters still write mHKCURegistryKey. The two
 * enum settings are stored as small integers: MELASZReady through a private pair of converters,
 * XAdESVersion through Helper.XAdESVersion2Int for writing and Int2XAdESVersion for reading.
 */
using System;
using Dalbetec.Localization;
using Dalbetec.XSign4Net;
using Microsoft.Win32;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    /// <summary>
    /// Általános beállítások a registry-ből
    /// </summary>
    public class GeneralSettings : RegistryConfiguration
    {
        /// <summary>
        /// These are registry value names. Changing one orphans values already stored under the old
        /// name, and its getter then returns the default.
        /// </summary>
        public const string REG_KEY_AUTOSAVE_INTERVAL = "AutoSaveInterval";
        public const string REG_KEY_WORK_DIR = "WorkDir";
        public const string REG_KEY_DEFAULT_XSLT = "DefaultXslt";
        public const string REG_KEY_SHOW_SIG_PROP = "ShowSigProp";
        public const string REG_KEY_LAST_USED_SCHEMA = "SavedSchema";
        public const string REG_KEY_XADES_VERSION = "XAdESVersion";
        public const string REG_KEY_MELASZ_READY = "MELASZReady";
        public const string REG_KEY_ZIP_TRANSFORM = "ZipTransform";
        public const string REG_KEY_LANGUAGE = "Language";
        public const string REG_KEY_LOGGING = "Logging";
        public const string REG_KEY_ATTRIBUTE_CONFIG_URL = "AttributeConfigURL";

        public GeneralSettings(bool writeable)
            : base(writeable)
        {
        }

        public int AutoSaveInterval
        {
            get
            {
                // Returns 60 when no interval is stored. The stored number is returned as is, with
                // no range check.
                return Convert.ToInt32(mHKCURegistryKey.GetValue(REG_KEY_AUTOSAVE_INTERVAL, 60));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_AUTOSAVE_INTERVAL, value, RegistryValueKind.DWord);
            }
        }

        public string WorkDir
        {
            get
            {
                // Convert.ToString turns the null default into String.Empty, so callers get an
                // empty string, never null, when no folder is set.
                return Convert.ToString(mHKCURegistryKey.GetValue(REG_KEY_WORK_DIR, null));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_WORK_DIR, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Az alapértelmezett XSLT.
        /// </summary>
        public string DefaultXslt
        {
            get
            {
                return Convert.ToString(mHKCURegistryKey.GetValue(REG_KEY_DEFAULT_XSLT, null));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_DEFAULT_XSLT, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        ///  Az aláírás ellenőrzésnél meg kell e jeleníteni az aláírás részletes adatait?
        /// </summary>
        public bool ShowSigProp
        {
            get
            {
                // Off unless a nonzero value is stored.
                return Convert.ToBoolean(mHKCURegistryKey.GetValue(REG_KEY_SHOW_SIG_PROP, false));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_SHOW_SIG_PROP, value, RegistryValueKind.DWord);
            }
        }

        public string LastUsedSchema
        {
            get
            {
                // Returns an empty string rather than null when no schema has been saved.
                return Convert.ToString(mHKCURegistryKey.GetValue(REG_KEY_LAST_USED_SCHEMA, null));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_LAST_USED_SCHEMA, value, RegistryValueKind.String);
            }
        }

        public XAdESVersion XAdESVersion
        {
            get
            {
                // The default is Helper.XAdESVersion2Int(XS_XADES_VERSION_1_4_2), which is 5 and reads
                // back as XS_XADES_VERSION_1_4_2.
                return Int2XAdESVersion(Convert.ToInt32(mHKCURegistryKey.GetValue(REG_KEY_XADES_VERSION, Helper.XAdESVersion2Int(XAdESVersion.XS_XADES_VERSION_1_4_2))));
            }
            set
            {
                // Stores the number from Helper.XAdESVersion2Int. Int2XAdESVersion must decode the
                // same numbering, or a saved version reads back as XS_XADES_VERSION_EN_1_0_0.
                mHKCURegistryKey.SetValue(REG_KEY_XADES_VERSION, Helper.XAdESVersion2Int(value), RegistryValueKind.DWord);
            }
        }

        public MELASZReady MELASZReady
        {
            // The default is XS_MELASZ_READY_NONE, which is stored as 0.
            get { return Int2MELASZReady(Convert.ToInt32(mHKCURegistryKey.GetValue(REG_KEY_MELASZ_READY, MELASZReady2Int(MELASZReady.XS_MELASZ_READY_NONE)))); }
            // Round-trips through MELASZReady2Int: 1_0 is stored as 1, 2_0 as 2, and everything
            // else as 0.
            set { mHKCURegistryKey.SetValue(REG_KEY_MELASZ_READY, MELASZReady2Int(value), RegistryValueKind.DWord); }
        }

        public bool ZipTransform
        {
            get
            {
                // False when nothing is stored.
                return Convert.ToBoolean(mHKCURegistryKey.GetValue(REG_KEY_ZIP_TRANSFORM, false));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_ZIP_TRANSFORM, value, RegistryValueKind.DWord);
            }
        }

        public string Language
        {
            get
            {
                // "HUN" is returned when the lookup yields nothing. The setter stores any string
                // as given, with no check against known language codes.
                return Convert.ToString(GetValueWithHKLMFallback(REG_KEY_LANGUAGE, "HUN"));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_LANGUAGE, value, RegistryValueKind.String);
            }
        }

        public string AttributeConfigURL
        {
            get
            {
                // The null default becomes an empty string through Convert.ToString, so an unset
                // URL reads as "".
                return Convert.ToString(GetValueWithHKLMFallback(REG_KEY_ATTRIBUTE_CONFIG_URL, null));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_ATTRIBUTE_CONFIG_URL, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Logolás beállítása alapértelmezetten a registry objektum írásával.
        /// </summary>
        public bool Logging
        {
            get
            {
                // The int default 1 converts to true, so logging is on unless a 0 is found.
                return Convert.ToBoolean(GetValueWithHKLMFallback(REG_KEY_LOGGING, 1));
            }
            set
            {
                // Written as a DWORD 1 or 0, to mHKCURegistryKey only.
                mHKCURegistryKey.SetValue(REG_KEY_LOGGING, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// 3, 4 and 5 map to XS_XADES_VERSION_1_3_2, 1_4_1 and 1_4_2. Anything else, including 2,
        /// 0 or a negative number, reads as XS_XADES_VERSION_EN_1_0_0.
        /// </summary>
        private XAdESVersion Int2XAdESVersion(int i)
        {
            switch (i)
            {
                case 2:
                    break;
                case 3:
                    return XAdESVersion.XS_XADES_VERSION_1_3_2;
                case 4:
                    return XAdESVersion.XS_XADES_VERSION_1_4_1;
                case 5:
                    return XAdESVersion.XS_XADES_VERSION_1_4_2;
            }
            return XAdESVersion.XS_XADES_VERSION_EN_1_0_0;
        }

        /// <summary>
        /// This is the inverse of MELASZReady2Int: 1 is XS_MELASZ_READY_1_0 and 2 is
        /// XS_MELASZ_READY_2_0. Any other number reads as XS_MELASZ_READY_NONE.
        /// </summary>
        private MELASZReady Int2MELASZReady(int i)
        {
            switch (i)
            {
                case 0:
                    break;
                case 1:
                    return MELASZReady.XS_MELASZ_READY_1_0;
                case 2:
                    return MELASZReady.XS_MELASZ_READY_2_0;
            }
            return MELASZReady.XS_MELASZ_READY_NONE;
        }

        /// <summary>
        /// XS_MELASZ_READY_NONE and any other enum value are stored as 0.
        /// </summary>
        private int MELASZReady2Int(MELASZReady melaszReady)
        {
            // For example, XS_MELASZ_READY_2_0 gives 2, and Int2MELASZReady(2) gives
            // XS_MELASZ_READY_2_0 back, so these two values survive a save and reload.
            switch (melaszReady)
            {
                case MELASZReady.XS_MELASZ_READY_1_0:
                    return 1;
                case MELASZReady.XS_MELASZ_READY_2_0:
                    return 2;
            }
            return 0;
        }
    }
}
