/*
 * Holds attribute-certificate settings in the registry: the URL of the attribute authority list
 * and whether attribute certificates are used. Two static fields also record the last URL and role
 * chosen.
 */
using System;
using Microsoft.Win32;
using Dalbetec.Common;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    public class AttributeCertSettings : RegistryConfiguration
    {
        public const string REG_KEY_ATTR_URL = "AttributeAuthorityURL";
        public const string REG_KEY_ATTR_USE = "UseAttributeCertificate";
        
        /// <summary>
        /// These statics are shared by every instance and start empty; this class never reads or
        /// writes them to the registry.
        /// </summary>
        public static string lastSelectedUrl = "";
        public static string lastSelectedRole = "";

        public AttributeCertSettings(bool writeable) : base(writeable)
        {
        }

        /// <summary>
        /// Az attribútum kibocsátói jegyzék címe
        /// </summary>
        public string AttributeAuthorityURL
        {
            get
            {
                return GetStringValue(REG_KEY_ATTR_URL, "https://attributes.example/config_v1.json");
            }
            set
            {
                // SetStringValue takes the value first and the value name second, the reverse of
                // the GetStringValue call above.
                SetStringValue(value, REG_KEY_ATTR_URL);
            }
        }

        /// <summary>
        /// Attribútum tanúsítvány használata IP követelmények próbálgatása helyett
        /// </summary>
        public bool UseAttributeCertificate
        {
            get
            {
                // The setter stores a DWORD, so Convert.ToBoolean maps 0 to false and any other
                // number to true; a missing value gives false.
                return Convert.ToBoolean(mHKCURegistryKey.GetValue(REG_KEY_ATTR_USE, false));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_ATTR_USE, value, RegistryValueKind.DWord);
            }
        }
    }
}
