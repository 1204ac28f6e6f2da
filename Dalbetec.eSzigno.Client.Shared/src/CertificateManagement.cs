/*
 * Static helpers for certificates in Windows stores, reached through a store wrapper that is
 * opened with PasswordProvider.Instance. Lookups match certificates by hex thumbprint, ignoring
 * case. Install and remove turn user cancellation and access denial into a false result, showing a
 * message box for access denial, while other crypto errors propagate. CheckTSLCerts uses these
 * helpers to place two bundled CA certificates into the current user's intermediate store when
 * they are absent.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using log4net;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;
using Dalbetec.Windows.Forms;
using X509Store = Dalbetec.OperatingSystem.Security.Cryptography.X509.X509Store;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class CertificateManagement
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// HRESULT values compared against CryptographicException.HResult. unchecked is needed
        /// because both literals exceed int.MaxValue.
        /// </summary>
        public static readonly int E_USERCANCELED = unchecked((int)0x800704C7);
        public static readonly int E_ACCESSDENIED = unchecked((int)0x80070005);

        /// <summary>
        /// Returns the lower-case thumbprint, or an empty string when the file is missing, cannot
        /// be parsed, or any other error occurs. It never throws, so callers must test for the
        /// empty string.
        /// </summary>
        public static string GetCertHash(String certPath)
        {
            try
            {
                if (!File.Exists(certPath))
                {
                    log.Error($"Certificate file not found: {certPath}");
                    return "";
                }

                var cert = new X509Certificate2(certPath);
                var hash = cert.Thumbprint?.ToLowerInvariant();

                if (hash == null)
                {
                    log.Error($"Thumbprint extraction failed for certificate: {certPath}");
                    return "";
                }

                return hash;
            }
            catch (CryptographicException ex)
            {
                log.Error($"Failed to load certificate. Invalid or unsupported format: {certPath}. Error: {ex.Message}");
                return "";
            }
            catch (Exception ex)
            {
                log.Error($"Unexpected error while loading certificate '{certPath}': {ex.Message}");
                return "";
            }
        }

        public static bool RemoveCert(string hash, StoreName storeName, StoreLocation userLocation)
        {
            var storeOpenFlags = OpenFlags.ReadWrite | OpenFlags.OpenExistingOnly;
            using (var store = X509Store.Open(storeName, userLocation, storeOpenFlags, PasswordProvider.Instance))
            {
                // Both sides are lower-cased, so a thumbprint given in either case matches. Every
                // matching certificate is removed, and true is returned even when nothing matched.
                X509Certificate2Collection certsToRemove = store.FindAll(cert => cert.GetCertHashString().ToLower() == hash.ToLower());

                try
                {
                    // If removal fails partway through, certificates already removed stay removed.
                    foreach (X509Certificate2 cert in certsToRemove)
                    {
                        store.Remove(cert);
                    }
                }
                catch (System.Security.Cryptography.CryptographicException cex)
                {
                    // A cancelled prompt returns false silently. Access denied first shows a
                    // localized error, then returns false. Any other HResult is rethrown
                    // unchanged.
                    if (cex.HResult == E_USERCANCELED)
                    {
                        return false;
                    }

                    if (cex.HResult == E_ACCESSDENIED)
                    {
                        MessageBox.Show(LocalizedString.Instance.not_enough_privileges, LocalizedString.Instance.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns every certificate whose thumbprint matches, ignoring case, or an empty
        /// collection when none does.
        /// </summary>
        public static X509Certificate2Collection GetCerts(string hash, StoreName storeName, StoreLocation userLocation)
        {
            var storeOpenFlags = OpenFlags.ReadWrite | OpenFlags.OpenExistingOnly;
            using (var store = X509Store.Open(storeName, userLocation, storeOpenFlags, PasswordProvider.Instance))
            {
                return store.FindAll(cert => cert.GetCertHashString().ToLower() == hash.ToLower());
            }
        }

        public static bool IsCertInstalled(string hash, StoreName storeName, StoreLocation userLocation)
        {
            // Opened without ReadWrite, because this method only searches the store.
            var storeOpenFlags = OpenFlags.OpenExistingOnly;
            using (var store = X509Store.Open(storeName, userLocation, storeOpenFlags, PasswordProvider.Instance))
            {
                X509Certificate2Collection certs = store.FindAll(cert => cert.GetCertHashString().ToLower() == hash.ToLower());
                return certs.Count > 0;
            }
        }

        public static bool InstallCert(string path, StoreName storeName, StoreLocation userLocation)
        {
            // The file is loaded before any store is opened, so an unreadable file throws from
            // here instead of producing false.
            X509Certificate2 certificate = new X509Certificate2(path);
            return InstallCert(certificate, storeName, userLocation);
        }

        /// <summary>
        /// Follows the same outcome rules as RemoveCert: true on success, false on cancellation or
        /// access denied, and other crypto errors rethrown.
        /// </summary>
        public static bool InstallCert(X509Certificate2 cert, StoreName storeName, StoreLocation userLocation)
        {
            var storeOpenFlags = OpenFlags.ReadWrite | OpenFlags.OpenExistingOnly;
            using (var store = X509Store.Open(storeName, userLocation, storeOpenFlags, PasswordProvider.Instance))
            {
                try
                {
                    store.Add(cert);
                }
                catch (System.Security.Cryptography.CryptographicException cex)
                {
                    if (cex.HResult == E_USERCANCELED)
                    {
                        return false;
                    }

                    if (cex.HResult == E_ACCESSDENIED)
                    {
                        MessageBox.Show(LocalizedString.Instance.not_enough_privileges, LocalizedString.Instance.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Ellenorizzuk, hogy az e-sign patch gyari CAcert-jei jo helyen vannak-e
        /// </summary>
        public static void CheckTSLCerts()
        {

            String citizenThumbprint = "c06e6684cebb65b7bad2c34235f9ff986a2b2b89";
            String citizenFile = Path.Combine(Folders.CertsDirectory.FullName, "citizen201311.cer");

            String belgiumThumbprint = "86a6aa3e9887e73e4bc346bf41a169703fd7e523";
            String belgiumFileName = Path.Combine(Folders.CertsDirectory.FullName, "belgiumrs2.cer");

            // The citizen certificate is looked up only in the CurrentUser intermediate store and
            // is installed there if it is missing.
            if (!IsCertInstalled(citizenThumbprint, System.Security.Cryptography.X509Certificates.StoreName.CertificateAuthority, System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser))
            {   
                InstallCert(citizenFile, System.Security.Cryptography.X509Certificates.StoreName.CertificateAuthority, System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser);
            }

            // The Belgian certificate counts as present in either the intermediate store or the
            // root store, but a missing one is always installed into the intermediate store.
            // InstallCert results are ignored, and any exception it raises propagates to the
            // caller.
            if (!IsCertInstalled(belgiumThumbprint, System.Security.Cryptography.X509Certificates.StoreName.CertificateAuthority, System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser) &&
                !IsCertInstalled(belgiumThumbprint, System.Security.Cryptography.X509Certificates.StoreName.Root, System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser))
            {
                InstallCert(belgiumFileName, System.Security.Cryptography.X509Certificates.StoreName.CertificateAuthority, System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser);
            }
        }

        /// <summary>
        /// Builds PEM text from the DER bytes. InsertLineBreaks wraps the Base64 body every 76
        /// characters with CRLF, while the armour lines around it use LF.
        /// </summary>
        public static string getPEMFromCert(X509Certificate2 signerCert)
        {
            byte[] certRaw = signerCert.GetRawCertData();
            StringBuilder builder = new StringBuilder();
            builder.Append("-----BEGIN CERTIFICATE-----\n");
            builder.Append(Convert.ToBase64String(certRaw, Base64FormattingOptions.InsertLineBreaks));
            builder.Append("\n-----END CERTIFICATE-----");
            return builder.ToString();
        }
    }
}
