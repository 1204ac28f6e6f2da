using Dalbetec.Localization;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    /// <summary>
    /// Az alapértelmezett tanusitványok azonosítóinak (issuer és serialnumber tárolása) kezelése.
    /// </summary>
    public class DefaultCertSettings : RegistryConfiguration
    {
        public const string REG_KEY_DEFAULT_TIMESTAMP_CERT_SERIAL = "DefaultTimestampCertSerial";
        public const string REG_KEY_DEFAULT_TIMESTAMP_CERT_ISSUER = "DefaultTimestampCertIssuer";
        public const string REG_KEY_DEFAULT_SIGNING_CERT_SERIAL = "DefaultSigningCertSerial";
        public const string REG_KEY_DEFAULT_SIGNING_CERT_ISSUER = "DefaultSigningCertIssuer";
        public const string REG_KEY_DEFAULT_DECRYPTOR_CERT_SERIAL = "EncryptorCertSerial";
        public const string REG_KEY_DEFAULT_DECRYPTOR_CERT_ISSUER = "EncryptorCertIssuer";
        public const string REG_KEY_DEFAULT_ESZ_HTTP_AUTH = "EszHTTPAuth";

        /// <summary>
        /// A beállítások kiolvasása a registryből.
        /// </summary>
        /// <param name="writeable"></param>
        public DefaultCertSettings(bool writeable)
            : base(writeable)
        {
        }

        /// <summary>
        /// Az alapértelmezetten felhasznált időbélyegző tanusítvány lekérdezése, nem definiált vagy privát kulcs nélküli tanusítványnál a <code>null</code> értéket adja vissza.
        /// </summary>
        /// <returns>A tanúsítvány vagy <code>null</code> ha nincs beállítva</returns>
        public X509Certificate2 GetDefaultTSCert()
        {
            // The certificate is identified by serial number and issuer name, stored under two
            // separate values.
            X509Certificate2 defaultTimestampCert = LoadCertificateInfo(REG_KEY_DEFAULT_TIMESTAMP_CERT_SERIAL, REG_KEY_DEFAULT_TIMESTAMP_CERT_ISSUER);
            if (defaultTimestampCert == null)
            {
                return null;
            }
            // Only a certificate with a private key can be returned as the default.
            if (defaultTimestampCert.HasPrivateKey)
            {
                return defaultTimestampCert;
            }
            else
            {
                // Az alapbeállításként megadott aláíró tanúsítványnak elérhetőnek kell lennie.
                SetDefaultTSCert(null);
                return null;
            }
        }

        /// <summary>
        /// Az alapértelmezetten felhasznált időbélyegző tanusítvány beállítása
        /// </summary>
        /// <param name="cert">Az alapértelmezett tanúsítvány vagy <code>null</code> ha nem akarjuk beállítani</param>
        public void SetDefaultTSCert(X509Certificate2 cert)
        {
            // Passing null clears the stored timestamp certificate.
            SaveCertificateInfo(cert, REG_KEY_DEFAULT_TIMESTAMP_CERT_SERIAL, REG_KEY_DEFAULT_TIMESTAMP_CERT_ISSUER);
        }

        /// <summary>
        /// Az alapértelmezetten felhasznált aláíró tanusítvány lekérdezése, nem definiált vagy privát kulcs nélküli tanusítványnál a <code>null</code> értéket adja vissza.
        /// </summary>
        /// <returns>A tanúsítvány vagy <code>null</code> ha nincs beállítva</returns>
        public X509Certificate2 GetDefaultSigningCert()
        {
            // The same rule applies as for the timestamp certificate: no private key means the
            // stored default is cleared and null is returned.
            X509Certificate2 defaultSigningCert = LoadCertificateInfo(REG_KEY_DEFAULT_SIGNING_CERT_SERIAL, REG_KEY_DEFAULT_SIGNING_CERT_ISSUER);
            if (defaultSigningCert == null)
            {
                return null;
            }
            if (defaultSigningCert.HasPrivateKey)
            {
                return defaultSigningCert;
            }
            else
            {
                // Az alapbeállításként megadott aláíró tanúsítványnak elérhetőnek kell lennie.
                SetDefaultSigningCert(null); // lehetővé teszi, hogy ne maradjon az aláíró tanúsítványra mutató kulcspár a cserélt tanúsítványnál
                return null;
            }
        }

        /// <summary>
        /// Az alapértelmezetten felhasznált aláíró tanusítvány beállítása
        /// </summary>
        /// <param name="cert">Az alapértelmezett tanúsítvány vagy <code>null</code> ha nem akarjuk beállítani</param>
        public void SetDefaultSigningCert(X509Certificate2 cert)
        {
            SaveCertificateInfo(cert, REG_KEY_DEFAULT_SIGNING_CERT_SERIAL, REG_KEY_DEFAULT_SIGNING_CERT_ISSUER);
        }

		/// <summary>
        /// Az alapértelmezetten felhasznált titkosító tanusítvány lekérdezése
        /// </summary>
        /// <returns>A tanúsítvány vagy <code>null</code> ha nincs beállítva</returns>
        public X509Certificate2 GetDefaultPublicEncryptorCertificate()
        {
			// There is no private-key check here. Whatever certificate the serial and issuer find
			// is returned, or null.
			return LoadCertificateInfo(REG_KEY_DEFAULT_DECRYPTOR_CERT_SERIAL, REG_KEY_DEFAULT_DECRYPTOR_CERT_ISSUER);
		}

		/// <summary>
        /// Az alapértelmezetten felhasznált titkosító tanusítvány beállítása
        /// </summary>
        /// <param name="cert">Az alapértelmezett tanúsítvány vagy <code>null</code> ha nem akarjuk beállítani</param>
        public void SetDefaultDecryptorCert(X509Certificate2 cert)
        {
			// The values are named EncryptorCert*, although the constants and this method say
			// "decryptor". The getter reads the same values.
			SaveCertificateInfo(cert, REG_KEY_DEFAULT_DECRYPTOR_CERT_SERIAL, REG_KEY_DEFAULT_DECRYPTOR_CERT_ISSUER);
		}

        /// <summary>
        /// E-Szigno HTTP autentikáció.
        /// </summary>
        public void GetEszHTTPAuth(out string username, out string password)
        {
            // Both credentials live under the single EszHTTPAuth name.
            LoadCredentials(out username, out password, REG_KEY_DEFAULT_ESZ_HTTP_AUTH);
        }

        /// <summary>
        /// E-Szigno HTTP autentikáció beállítása.
        /// </summary>
        public void SetEszHTTPAuth(string username, string password)
        {
            StoreCredentials(username, password, REG_KEY_DEFAULT_ESZ_HTTP_AUTH);
		}
	}
}
