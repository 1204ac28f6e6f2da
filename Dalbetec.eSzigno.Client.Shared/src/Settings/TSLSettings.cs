/*
 * Keeps trust-list settings on the registry key held by RegistryConfiguration: a usage option, the
 * root list URL, a local cache directory, and a service-info URL with a flag for using it. Every
 * getter falls back to a built-in default when its value is missing. The root URL is read through
 * GetValueWithHKLMFallback, while every setter writes only to mHKCURegistryKey.
 */
using System;
using Microsoft.Win32;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    /// <summary>
    /// DALBETEC eTSL settings.
    /// </summary>
    public class TSLSettings : RegistryConfiguration
    {        
        public const string REG_KEY_TSL_ROOT_URL = "TslRootUrl";
        public const string REG_KEY_TSL_OPTION = "TslOption";
        public const string REG_KEY_TSL_CACHE_DIR = "TslCacheDir";
        public const string REG_KEY_TSL_SERVICE_URL = "ServiceInfoUrl";
        public const string REG_KEY_TSL_SERVICE_URL_USAGE = "ServiceInfoUsage";

        public TSLSettings(bool writeable)
            : base(writeable)
        {
        }

        /// <summary>
        /// Combines the current user's roaming application data folder with a fixed subfolder name.
        /// Because it is static it needs no instance, and TSLCacheDir uses it as its missing-value
        /// default.
        /// </summary>
        public static string GetDefaultTSLCacheDir()
        {
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DALBETEC e-Szigno");
        }


        /// <summary>
        /// TSL usage option.
        /// </summary>
        public enum TSLUsageOption
        {
            /// <summary>
            /// The members take the default numbers 0, 1 and 2 in this order, and these are the
            /// numbers TSLOption stores, so reordering them changes the meaning of saved values.
            /// </summary>
            DontUseTSL,
            UseOnlyTSL,
            UseTSL
        }
        
       /// <summary>
       /// TSL option.
       /// </summary>
       public int TSLOption
       {
           get
           {
               // The default is the enum member itself, which Convert.ToInt32 turns into 2 when no
               // value is stored.
               return Convert.ToInt32(mHKCURegistryKey.GetValue(REG_KEY_TSL_OPTION, TSLUsageOption.UseTSL));
           }

           set
           {
               mHKCURegistryKey.SetValue(REG_KEY_TSL_OPTION, value, RegistryValueKind.DWord);
           }
       }

       /// <summary>
       /// URL for TSL root file (LOTL).
       /// </summary>
       public string TSLRootURL
       {
            get
            {
                return Convert.ToString(GetValueWithHKLMFallback(REG_KEY_TSL_ROOT_URL, "https://ec.europa.eu/tools/lotl/eu-lotl.xml"));
            }

            set
            {
               mHKCURegistryKey.SetValue(REG_KEY_TSL_ROOT_URL, value, RegistryValueKind.String);
            }
       }

       /// <summary>
        /// Directory for cached TSL files.
        /// </summary>
       public string TSLCacheDir
       {
            get
            {
                // When no value exists, the default path is recomputed on each read, so it follows
                // the current user's application data folder.
                return Convert.ToString(mHKCURegistryKey.GetValue(REG_KEY_TSL_CACHE_DIR, GetDefaultTSLCacheDir()));
            }

            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_TSL_CACHE_DIR, value, RegistryValueKind.String);
            }
       }
    
       /// <summary>
       /// Eszigno service info config URL (JSON) with trusted service hungarian information
       /// </summary>
       public string ServiceInfoUrl
       {
            get
            {
                return Convert.ToString(mHKCURegistryKey.GetValue(REG_KEY_TSL_SERVICE_URL, "https://download.example/config/ServiceConfig.json"));
            }

            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_TSL_SERVICE_URL, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Use or not JSON information in View Certificate.
        /// </summary>
        public bool ServiceInfoUsage
       {
            get
            {
                // A missing value reads as true; the setter stores a DWORD 1 or 0.
                return Convert.ToBoolean(mHKCURegistryKey.GetValue(REG_KEY_TSL_SERVICE_URL_USAGE, true));
            }

            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_TSL_SERVICE_URL_USAGE, value, RegistryValueKind.DWord);
            }
        }
    }
}
