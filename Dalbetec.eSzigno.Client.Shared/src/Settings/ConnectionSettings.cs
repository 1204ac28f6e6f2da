/*
 * Holds proxy and HTTP connection options as values on the inherited mHKCURegistryKey, each with a
 * default when nothing is stored. The proxy user name and password are kept encrypted with
 * ProtectedData in current-user scope, under the *Enc value names. Their getters go through
 * ReadEncryptedValue, which first turns any plain-text value into the encrypted form and deletes
 * the plain one, then decrypts. Setters write the encrypted form directly and remove any plain
 * value, so after a successful read or write only the encrypted value remains.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    /// <summary>
    /// Kapcsolati (proxy) beállítások a registry-ből
    /// </summary>
    public class ConnectionSettings : RegistryConfiguration
    {
        public const int DEFAULT_HTTPTIMEOUT = 30;

        // proxy beállítások kulcsai
        public const string REG_KEY_HTTPPROXY_HOST = "HTTPProxy";
        public const string REG_KEY_HTTPBYPASSPROXYFORLAN = "HTTPBypassProxyForLan";
        public const string REG_KEY_HTTPPROXYPORT = "HTTPProxyPort";
        public const string REG_KEY_HTTPTIMEOUT = "HTTPTimeOut";
        public const string REG_KEY_HTTPUSEPROXY = "HTTPUseProxy";
        public const string REG_KEY_HTTPPROXYUSER = "HTTPProxyUser";
        public const string REG_KEY_HTTPPROXYUSER_ENC = "HTTPProxyUserEnc";
        public const string REG_KEY_HTTPPROXYPWD = "HTTPProxyPwd";
        public const string REG_KEY_HTTPPROXYPWD_ENC = "HTTPProxyPwdEnc";

        /// <summary>
        /// One logger for the class, named after the declaring type through reflection. Its only
        /// use is reporting a failed conversion of plain-text credentials.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// A beállítások kiolvasósa a registryből
        /// </summary>
        /// <param name="writeable"></param>
        public ConnectionSettings(bool writeable)
            : base(writeable)
        {
        }

        public string HTTPProxy
        {
            get
            {
                // Returns an empty string when no proxy host is stored.
                return Convert.ToString(mHKCURegistryKey.GetValue(REG_KEY_HTTPPROXY_HOST, ""));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_HTTPPROXY_HOST, value, RegistryValueKind.String);
            }
        }

        public bool HTTPBypassProxyForLan
        {
            get
            {
                return Convert.ToBoolean(mHKCURegistryKey.GetValue(REG_KEY_HTTPBYPASSPROXYFORLAN, false));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_HTTPBYPASSPROXYFORLAN, value, RegistryValueKind.DWord);
            }
        }

        public int HTTPProxyPort
        {
            get
            {
                // Returns 0 when no port is stored. Nothing here checks the range, so any number a
                // DWORD holds can come back.
                return Convert.ToInt32(mHKCURegistryKey.GetValue(REG_KEY_HTTPPROXYPORT, 0));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_HTTPPROXYPORT, value, RegistryValueKind.DWord);
            }
        }

        public int HTTPTimeOut
        {
            // Falls back to DEFAULT_HTTPTIMEOUT (30) when the value is missing.
            get { return Convert.ToInt32(mHKCURegistryKey.GetValue(REG_KEY_HTTPTIMEOUT, DEFAULT_HTTPTIMEOUT)); }
            set { mHKCURegistryKey.SetValue(REG_KEY_HTTPTIMEOUT, value, RegistryValueKind.DWord); }
        }

        public bool HTTPUseProxy
        {
            get
            {
                return Convert.ToBoolean(mHKCURegistryKey.GetValue(REG_KEY_HTTPUSEPROXY, false));
            }
            set
            {
                mHKCURegistryKey.SetValue(REG_KEY_HTTPUSEPROXY, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// A proxy felhasználó neve.
        /// </summary>
        public string HTTPProxyUser
        {
            get
            {
                // The plain value name is passed only so it can be converted. On success the
                // result comes from HTTPProxyUserEnc, or is empty if that value is absent.
                return ReadEncryptedValue(REG_KEY_HTTPPROXYUSER, REG_KEY_HTTPPROXYUSER_ENC);
            }
            set
            {
                // UTF8.GetBytes throws on null, so clearing the user needs an empty string. Only
                // the encrypted value is written, and any plain key is removed.
                byte[] plainText = Encoding.UTF8.GetBytes(value);
                // CurrentUser scope ties the ciphertext to this Windows user, so another account
                // cannot decrypt it in ReadEncryptedValue.
                byte[] encryptedData = ProtectedData.Protect(plainText, null, DataProtectionScope.CurrentUser);
                mHKCURegistryKey.SetValue(REG_KEY_HTTPPROXYUSER_ENC, encryptedData, RegistryValueKind.Binary);
                // Passing false for throwOnMissingValue keeps this from failing when the plain
                // value has already been removed.
                mHKCURegistryKey.DeleteValue(REG_KEY_HTTPPROXYUSER, false);
            }
        }

        /// <summary>
        /// A proxy felhasználó jelszava.
        /// </summary>
        public string HTTPProxyPwd
        {
            get
            {
                return ReadEncryptedValue(REG_KEY_HTTPPROXYPWD, REG_KEY_HTTPPROXYPWD_ENC);
            }
            set
            {
                // Follows the same steps as HTTPProxyUser's setter: a null value throws in
                // GetBytes, only the encrypted bytes are stored, and any leftover plain password
                // value is deleted.
                byte[] plainText = Encoding.UTF8.GetBytes(value);
                byte[] encryptedData = ProtectedData.Protect(plainText, null, DataProtectionScope.CurrentUser);
                mHKCURegistryKey.SetValue(REG_KEY_HTTPPROXYPWD_ENC, encryptedData, RegistryValueKind.Binary);
                mHKCURegistryKey.DeleteValue(REG_KEY_HTTPPROXYPWD, false);
            }
        }

        /// <summary>
        /// Ha régi módszerrel töltötték fel, de most új kóddal próbálunk letölteni, irjuk át a regisztrációs kulcsot
        /// </summary>
        /// <param name="oldKey">Régi kulcs</param>
        /// <param name="newKey">Új kulcs</param>
        /// <returns>Visszafejtett szöveg</returns>
        private string ReadEncryptedValue(string oldKey, string newKey)
        {
            // A value under oldKey is plain text. It is encrypted, stored under newKey and
            // deleted, and then the normal decrypt path below runs. For example, a text
            // HTTPProxyPwd becomes a binary HTTPProxyPwdEnc, and HTTPProxyPwd disappears.
            if (mHKCURegistryKey.GetValue(oldKey) != null)
            {
                try
                {
                    string plainValue = Convert.ToString(mHKCURegistryKey.GetValue(oldKey, ""));
                    byte[] plainText = Encoding.UTF8.GetBytes(plainValue);
                    byte[] encryptedData = ProtectedData.Protect(plainText, null, DataProtectionScope.CurrentUser);
                    mHKCURegistryKey.SetValue(newKey, encryptedData, RegistryValueKind.Binary);
                    // The plain value is deleted only after the encrypted copy is written. A
                    // failure in between leaves it in place, so the catch branch returns it and
                    // the next read retries the conversion.
                    mHKCURegistryKey.DeleteValue(oldKey);
                }
                catch (Exception e)
                {
                    // Any migration failure, such as a key without write access, is logged and the
                    // read returns the plain stored value.
                    log.Error(oldKey + " -> " + newKey + " registration key conversion problem. Please check your registry! ", e);
                    return Convert.ToString(mHKCURegistryKey.GetValue(oldKey, ""));
                }
            }

            // The default is a string, so "as byte[]" yields null when the value is missing or
            // stored with a non-binary kind. Both cases, and an empty array, return an empty
            // string.
            byte[] encData = mHKCURegistryKey.GetValue(newKey, string.Empty) as byte[];
            if (encData == null || encData.Length == 0)
            {
                return string.Empty;
            }

            // Unprotect throws CryptographicException for bytes protected by another user or
            // damaged bytes. It is not caught here, so it reaches the property's caller.
            byte[] plainBytesData = ProtectedData.Unprotect(encData, null, DataProtectionScope.CurrentUser);

            return Encoding.UTF8.GetString(plainBytesData);
        }
    }
}
