/*
 * Reads and writes archive settings as named values on the registry key held by
 * RegistryConfiguration: the archive server URL, and the certificate used for archive
 * authentication, stored under a serial value name and an issuer value name.
 */
using System;
using Microsoft.Win32;
using Dalbetec.Common;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Management;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    public class ArchiveSettings : RegistryConfiguration
    {
        public const string REG_KEY_ARCHIVE_URL = "ArchiveURL";
        public const string REG_KEY_ARCHIVE_AUTH_CERT_SERIAL = "DefaultArchiveAuthCertSerial";
        public const string REG_KEY_ARCHIVE_AUTH_CERT_ISSUER = "DefaultArchiveAuthCertIssuer";
        
        public ArchiveSettings(bool writeable) : base(writeable)
        { 
        }

        /// <summary>
        /// Archiváló szerver (FSPCS) címe
        /// </summary>
        public string ArchiveUrl
        {
            get
            {
             // When no ArchiveURL value exists, the built-in default address is returned;
             // Convert.ToString turns any other stored kind into text.
             return Convert.ToString(mHKCURegistryKey.GetValue(REG_KEY_ARCHIVE_URL, "https://archive.example/submit"));
            }

            set
            {
            mHKCURegistryKey.SetValue(REG_KEY_ARCHIVE_URL, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Archívum hitelesítéséhez használt aláíró tanúsítvány
        /// </summary>
        public X509Certificate2 GetDefaultAuthCert()
        {
            // Both value names go to the shared loader, so the certificate read here is the one
            // SetDefaultAuthCert saved under the same pair.
            return LoadCertificateInfo(REG_KEY_ARCHIVE_AUTH_CERT_SERIAL, REG_KEY_ARCHIVE_AUTH_CERT_ISSUER);
        }

        public void SetDefaultAuthCert(X509Certificate2 cert)
        {
            SaveCertificateInfo(cert, REG_KEY_ARCHIVE_AUTH_CERT_SERIAL, REG_KEY_ARCHIVE_AUTH_CERT_ISSUER);
        }
    }
}
