/*
 * Holds the OCSP responder addresses as one registry list, read and written through the inherited
 * GetStringList and SetStringList with a space as separator and five built-in addresses as the
 * default. It also holds a DontUseAIA flag that defaults to off.
 */
using System;
using Microsoft.Win32;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    /// <summary>
    /// OCSP letöltési beállítások a registry-ből
    /// </summary>
    public class OCSPSettings : RegistryConfiguration
    {
        public const string REG_KEY_OCSP_URLS = "OCSPURL";
        public const char REG_KEY_OCSP_URL_SEPARATOR = ' ';
        public const string REG_KEY_DONT_USE_AIA = "DontUseAIA";

        /// <summary>
        /// A beállítások kiolvasósa a registryből
        /// </summary>
        /// <param name="writeable"></param>
        public OCSPSettings(bool writeable)
            : base(writeable)
        {
        }

        public string[] OCSPURLs
        {
            get
            {
                // None of the default addresses contains a space, the separator character. The
                // getter and setter share the same value name and separator.
                return GetStringList(
                    REG_KEY_OCSP_URLS,
                    REG_KEY_OCSP_URL_SEPARATOR,
                    new string[] {
                        "http://rootocsp2009.signer-vendor.example",
                        "http://qocsp2009.signer-vendor.example",
                        "http://www.netlock.hu/ocsp.cgi",
                        "http://ocsp.magyartelekom.hu/ocsp",
                        "http://teszt.signer-vendor.example/testroot2008ocsp"
                    }
                );
            }
            set
            {
                SetStringList(value, REG_KEY_OCSP_URLS, REG_KEY_OCSP_URL_SEPARATOR);
            }
        }

        public bool DontUseAIA
        {
            get
            {
                // False unless a nonzero value is stored. The setter writes a DWORD 1 or 0.
                return Convert.ToBoolean(mHKCURegistryKey.GetValue(REG_KEY_DONT_USE_AIA, false));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_DONT_USE_AIA, value, RegistryValueKind.DWord);
            }
        }
    }
}
