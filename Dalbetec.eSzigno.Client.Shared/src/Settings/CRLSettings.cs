/*
 * Keeps the certificate revocation list download addresses as one registry value. The list is read
 * and written through the inherited GetStringList and SetStringList, with a space as separator,
 * and three built-in LDAP addresses form the default list.
 */
using Microsoft.Win32;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    /// <summary>
    /// CRL letöltési beállítások a registry-ből
    /// </summary>
    public class CRLSettings : RegistryConfiguration
    {
        public const string REG_KEY_CRL_URLS = "CRLURL";
        public const char REG_KEY_CRL_URL_SEPARATOR = ' ';

        /// <summary>
        /// A beállítások kiolvasósa a registryből
        /// </summary>
        /// <param name="writeable"></param>
        public CRLSettings(bool writeable)
            : base(writeable)
        {
        }

        public string[] CRLURLs
        {
            get
            {
                // The default LDAP names encode their inner spaces as %20, so none of them
                // contains the space separator character.
                return GetStringList(
                    REG_KEY_CRL_URLS,
                    REG_KEY_CRL_URL_SEPARATOR,
                    new string[] {
                        "ldap://ldap.signer-vendor.example/cn=Dalbetec%20e-Szigno%20Root%20CA,ou=e-Szigno%20CA,o=Dalbetec%20Ltd.,l=Budapest,c=HU?certificateRevocationList;binary",
                        "ldap://ldap.signer-vendor.example/cn=Qualified%20e-Szigno%20CA,ou=e-Szigno%20CA,o=Dalbetec%20Ltd.,l=Budapest,c=HU?certificateRevocationList;binary",
					    "ldap://ldap.signer-vendor.example/cn=Dalbetec%20e-Szigno%20Server%20CA,ou=e-Szigno%20CA,o=Dalbetec%20Ltd.,l=Budapest,c=HU?certificateRevocationList;binary"
                    }
                );
            }
            set
            {
                // The list is stored under the same value name and separator that the getter
                // reads, so a written list is read back from that value.
                SetStringList(value, REG_KEY_CRL_URLS, REG_KEY_CRL_URL_SEPARATOR);
            }
        }
    }
}
