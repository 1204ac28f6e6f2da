using System;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    /// <summary>
    /// Settings of remote (mobile) signing: the signing service's address, how long to wait for
    /// the user, the service's own login when set by hand, and the certificate that signs PKCS#7
    /// requests. The e-signature HTTP login of the default certificate settings is used otherwise.
    /// </summary>
    public class ESignDataSettings : DefaultCertSettings
    {
        public const string REG_KEY_ESIGN_PROVIDER_AUTH = "ESignProviderAuth";
        public const string REG_KEY_ESIGN_POLL_TIMEOUT = "ESignPollTimeout";
        public const string REG_KEY_ESIGN_MANUAL = "ESignUseManualSettings";
        public const string REG_KEY_ESIGN_AUTH = "ESignAuth";
        public const string REG_KEY_ESIGN_PKCS7_CERT_SERIAL = "ESignPKCS7CertSerial";
        public const string REG_KEY_ESIGN_PKCS7_CERT_ISSUER = "ESignPKCS7CertIssuer";

        public const string DEFAULT_PROVIDER_AUTH = "https://esign.example/esign/";
        /// <summary>
        /// Seconds to wait for the user to start signing on the phone.
        /// </summary>
        public const int DEFAULT_POLL_TIMEOUT = 120;

        public ESignDataSettings(bool writeable)
            : base(writeable)
        {
        }

        public string ProviderAuth
        {
            get { return Convert.ToString(GetValueWithHKLMFallback(REG_KEY_ESIGN_PROVIDER_AUTH, DEFAULT_PROVIDER_AUTH)); }
            set { mHKCURegistryKey.SetValue(REG_KEY_ESIGN_PROVIDER_AUTH, value, RegistryValueKind.String); }
        }

        public int PollTimeout
        {
            get { return Convert.ToInt32(mHKCURegistryKey.GetValue(REG_KEY_ESIGN_POLL_TIMEOUT, DEFAULT_POLL_TIMEOUT)); }
            set { mHKCURegistryKey.SetValue(REG_KEY_ESIGN_POLL_TIMEOUT, value, RegistryValueKind.DWord); }
        }

        /// <summary>
        /// The service's own login (GetESignAuth) is used instead of the e-signature login.
        /// </summary>
        public bool UseManualSettings
        {
            get { return GetBoolValue(REG_KEY_ESIGN_MANUAL, false); }
            set { SetBoolValue(REG_KEY_ESIGN_MANUAL, value); }
        }

        public void GetESignAuth(out string username, out string password)
        {
            LoadCredentials(out username, out password, REG_KEY_ESIGN_AUTH);
        }

        public void SetESignAuth(string username, string password)
        {
            StoreCredentials(username, password, REG_KEY_ESIGN_AUTH);
        }

        /// <summary>
        /// The certificate that signs PKCS#7 signing requests; null when none is set.
        /// </summary>
        public X509Certificate2 GetPKCS7SigningCert()
        {
            return LoadCertificateInfo(REG_KEY_ESIGN_PKCS7_CERT_SERIAL, REG_KEY_ESIGN_PKCS7_CERT_ISSUER);
        }
    }
}
