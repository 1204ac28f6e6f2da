/*
 * Exposes advanced client options as properties backed by named values on the inherited
 * mHKCURegistryKey. Each getter returns the stored value, or a built-in default when none is
 * stored, and each setter writes one value back with a fixed registry kind: DWORD for flags and
 * the acknowledgement version, REG_SZ for text. StatisticsAccepted reads through the inherited
 * GetValueWithHKLMFallback rather than mHKCURegistryKey.GetValue, while its setter still writes
 * mHKCURegistryKey. The acknowledgement version passes through a private pair of converters that
 * fix its numeric encoding.
 */
using System;
using Dalbetec.XSign4Net;
using Microsoft.Win32;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    /// <summary>
    /// Speciális beállítások
    /// </summary>
    public class AdvancedSettings : RegistryConfiguration
    {
        /// <summary>
        /// These are value names under the settings key. Renaming one makes values stored under the
        /// old name unreadable, so its getter falls back to the default.
        /// </summary>
        public const string REG_KEY_ACKNOWLEDGEMENT_VERSION = "AckVersion";
        public const string REG_KEY_ENC_CERT_SEARCH_URL = "EncCertSearchUrl";
        public const string REG_KEY_STATISTICS_ACCEPTED = "StatisticsAccepted";

        /// <summary>
        /// Algoritmus-ellenőrző beállításai (új)
        /// </summary>
        public const string REG_KEY_ALGO_CHECKER_DEFAULT_SETTINGS = "AlgoCheckerDefaultSettings";
        public const string REG_KEY_ALGO_CHECKER_ENABLED = "AlgoCheckerEnabled";
        public const string REG_KEY_ALGO_CHECKER_SERVICE_URL = "AlgoCheckerServiceUrl";
        public const string REG_KEY_ALGO_CHECKER_CACHE_PATH = "AlgoCheckerCachePath";
        public const string REG_KEY_ALGO_CHECKER_LOCAL_JSON = "AlgoCheckerLocalJson";

        /// <summary>
        /// writeable goes to the base constructor. Every setter here calls SetValue on
        /// mHKCURegistryKey, so setters rely on the base having opened that key for writing.
        /// </summary>
        public AdvancedSettings(bool writeable)
            : base(writeable)
        {
        }

        /// <summary>
        /// Titkosító tanúsítványok keresésének címe
        /// </summary>
        public string EncCertSearchUrl
        {
            get
            {
                // With no stored value, the built-in certificate search address is returned.
                // Convert.ToString turns a value of any other kind into text.
                return Convert.ToString(mHKCURegistryKey.GetValue(REG_KEY_ENC_CERT_SEARCH_URL, "https://srv.signer-vendor.example/tanusitvanytar/client3/certsearch_json.php"));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_ENC_CERT_SEARCH_URL, value, RegistryValueKind.String);
            }
        }

        public Dalbetec.XSign4Net.AcknowledgementVersion AcknowledgementVersion
        {
            get
            {
                // When the value is missing, the default is AcknowledgementVersion2Int(VERSION_2)
                // = 2, and Int2AcknowledgementVersion(2) lands in its default branch, giving
                // VERSION_2 back. A stored 0 reads as VERSION_1, and 1, 2 or any other number
                // reads as VERSION_2.
                return Int2AcknowledgementVersion(Convert.ToInt32(mHKCURegistryKey.GetValue(REG_KEY_ACKNOWLEDGEMENT_VERSION, AcknowledgementVersion2Int(Dalbetec.XSign4Net.AcknowledgementVersion.XS_ACKNOWLEDGEMENT_VERSION_2))));
            }
            set
            {
                // The version is written as a DWORD: 0 for VERSION_1 and 2 for VERSION_2.
                mHKCURegistryKey.SetValue(REG_KEY_ACKNOWLEDGEMENT_VERSION, AcknowledgementVersion2Int(value), RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Részvétel költségeink csökkentésében, biztonságosabb rendszer kiépítésében
        /// </summary>
        public bool StatisticsAccepted
        {
            get
            {
                // True is the default when the lookup finds nothing. A stored DWORD converts as
                // nonzero = true and 0 = false.
                return Convert.ToBoolean(GetValueWithHKLMFallback(REG_KEY_STATISTICS_ACCEPTED, true));
            }
            set
            {
                // The bool is stored as a DWORD 1 or 0, on mHKCURegistryKey only.
                mHKCURegistryKey.SetValue(REG_KEY_STATISTICS_ACCEPTED, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Encodes the version for storage: VERSION_1 becomes 0, and VERSION_2 and any other enum
        /// value become 2. This method never produces 1, but the reader still accepts it.
        /// </summary>
        private int AcknowledgementVersion2Int(Dalbetec.XSign4Net.AcknowledgementVersion acknowledgementVersion)
        {
          switch (acknowledgementVersion)
          {
            case Dalbetec.XSign4Net.AcknowledgementVersion.XS_ACKNOWLEDGEMENT_VERSION_1:
                return 0;
            case Dalbetec.XSign4Net.AcknowledgementVersion.XS_ACKNOWLEDGEMENT_VERSION_2:
            default:
              return 2;
          }
        }

        /// <summary>
        /// This is the inverse of AcknowledgementVersion2Int. Only 0 maps to VERSION_1. The default
        /// label shares the VERSION_2 branch, so every other number, including negatives, reads as
        /// VERSION_2.
        /// </summary>
        private Dalbetec.XSign4Net.AcknowledgementVersion Int2AcknowledgementVersion(int i)
        {
          switch (i)
          {
            case 0:
                return Dalbetec.XSign4Net.AcknowledgementVersion.XS_ACKNOWLEDGEMENT_VERSION_1;
            default:
            case 1:
                return Dalbetec.XSign4Net.AcknowledgementVersion.XS_ACKNOWLEDGEMENT_VERSION_2;
          }
        }

        /// <summary>
        /// Algoritmus-ellenőrző - alapértelmezett szabályok használata
        /// </summary>
        public bool AlgoCheckerDefaultSettings
        {
            get
            {
                // Defaults to true until a 0 is stored.
                return Convert.ToBoolean(mHKCURegistryKey.GetValue(REG_KEY_ALGO_CHECKER_DEFAULT_SETTINGS, true));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_ALGO_CHECKER_DEFAULT_SETTINGS, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Algoritmus-ellenőrző - használat aktiválása
        /// </summary>
        public bool AlgoCheckerEnabled
        {
            get
            {
                // Also defaults to true, so the checker counts as enabled when nothing is stored.
                return Convert.ToBoolean(mHKCURegistryKey.GetValue(REG_KEY_ALGO_CHECKER_ENABLED, true));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_ALGO_CHECKER_ENABLED, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Algoritmus-ellenőrző szolgáltatás URL
        /// </summary>
        public string AlgoCheckerServiceUrl
        {
            get
            {
                // A missing value comes back as an empty string, not null, because
                // Convert.ToString returns String.Empty for the null default. The cache path and
                // local JSON getters below behave the same way.
                return Convert.ToString(mHKCURegistryKey.GetValue(REG_KEY_ALGO_CHECKER_SERVICE_URL, null));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_ALGO_CHECKER_SERVICE_URL, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Algoritmus-ellenőrző gyorsítótárának útvonala
        /// </summary>
        public string AlgoCheckerCachePath
        {
            get
            {
                return Convert.ToString(mHKCURegistryKey.GetValue(REG_KEY_ALGO_CHECKER_CACHE_PATH, null));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_ALGO_CHECKER_CACHE_PATH, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Algoritmus-ellenőrző helyi JSON fájlja
        /// </summary>
        public string AlgoCheckerLocalJson
        {
            get
            {
                return Convert.ToString(mHKCURegistryKey.GetValue(REG_KEY_ALGO_CHECKER_LOCAL_JSON, null));
            }
            set
            {
                // As with the other string setters, value must not be null, since
                // RegistryKey.SetValue rejects null. Use an empty string to clear a setting.
                mHKCURegistryKey.SetValue(REG_KEY_ALGO_CHECKER_LOCAL_JSON, value, RegistryValueKind.String);
            }
        }
    }
}
