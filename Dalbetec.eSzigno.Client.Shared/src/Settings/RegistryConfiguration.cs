using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

using Microsoft.Win32;

using Dalbetec.OperatingSystem.Security.Cryptography.X509;
using Dalbetec.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    /// <summary>
    /// Base for the settings classes. Each instance opens the per-user key under REGISTRY_KEY and,
    /// when it exists, a read-only machine-wide key. All typed getters and setters read and write
    /// only the per-user key.
    /// </summary>
    public class RegistryConfiguration : IDisposable
    {
        public const string REGISTRY_KEY = @"SOFTWARE\Dalbetec\e-Szigno\3.0";
        protected RegistryKey mHKCURegistryKey;
        protected RegistryKey mHKLMRegistryKey;

        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public RegistryConfiguration(bool writable)
        {
            // Subclasses built with writeable false open the key read-only. Any setter on such an
            // instance throws UnauthorizedAccessException.
            this.mHKCURegistryKey = Registry.CurrentUser.OpenSubKey(RegistryConfiguration.REGISTRY_KEY, writable);
            if (this.mHKCURegistryKey == null)
            {
                // Runs only when the per-user key is missing. CreateSubKey returns a writable key,
                // so an instance asked to be read-only becomes writable on first run.
                this.mHKCURegistryKey = Registry.CurrentUser.CreateSubKey(RegistryConfiguration.REGISTRY_KEY);
            }

            // Stays null when no machine-wide key exists. GetValueWithHKLMFallback checks for
            // that.
            this.mHKLMRegistryKey = Registry.LocalMachine.OpenSubKey(RegistryConfiguration.REGISTRY_KEY, false);
        }

        public object GetValue(string regKey, object defaultValue)
        {
            return mHKCURegistryKey.GetValue(regKey, defaultValue);
        }

        public bool Exists(string regKey)
        {
            return mHKCURegistryKey.GetValue(regKey) != null;
        }

        public byte[] GetByteValue(string regKey)
        {
            // The string.Empty default fails the byte[] cast, so a missing value returns null. So
            // does a value of any non-binary kind.
            return mHKCURegistryKey.GetValue(regKey, string.Empty) as byte[];
        }

        public void SetByteValue(string regKey, byte[] value)
        {
            mHKCURegistryKey.SetValue(regKey, value, RegistryValueKind.Binary);
        }

        public bool GetBoolValue(string regKey, bool defaultValue)
        {
            // Convert.ToBoolean turns a DWORD into true when it is nonzero. A "True" or "False"
            // string is parsed, and any other string throws FormatException.
            object value = this.mHKCURegistryKey.GetValue(regKey);

            if (value == null)
                return defaultValue;

            return Convert.ToBoolean(value);
        }

        public void SetBoolValue(string regKey, bool value)
        {
            // SetValue converts the bool to a DWORD of 1 or 0.
            mHKCURegistryKey.SetValue(regKey, value, RegistryValueKind.DWord);
        }

        /// <summary>
        /// A per-user value always wins. The machine-wide value is read only when the per-user one
        /// is absent, and the default only when both are.
        /// </summary>
        public object GetValueWithHKLMFallback(string regKey, object defaultValue)
        {
            object value = this.mHKCURegistryKey.GetValue(regKey);

            if (value == null)
            {
                if (mHKLMRegistryKey != null)
                {
                    value = mHKLMRegistryKey.GetValue(regKey);

                    if (value == null)
                    {
                        return defaultValue;
                    }
                    return value;
                }
                else
                {
                    return defaultValue;
                }
            }
            return value;

        }
		
		/// <summary>
        /// Load the certificate from the registry.
        /// </summary>
        /// <returns>The loaded certificate if there is one in the list; otherwise, <see langword="null"/></returns>
        protected X509Certificate2 LoadCertificateInfo(string regKeyIssuer, string regKeySerial)
        {
            // Both values must be present, and both must be binary, or no store lookup happens.
            byte[] issuer = this.GetByteValue(regKeyIssuer);
            byte[] serial = this.GetByteValue(regKeySerial);

            if (issuer == null || serial == null)
                return null;

            // OpenExistingOnly keeps the lookup from creating the personal store.
            using (IX509Store store = Dalbetec.OperatingSystem.Security.Cryptography.X509.X509Store.Open(StoreName.My, StoreLocation.CurrentUser, OpenFlags.OpenExistingOnly, PasswordProvider.Instance))
            {
                return store.Find(issuer, serial);
            }
        }

        /// <summary>
        /// Save the specified certificate to the registry.
        /// </summary>
        protected void SaveCertificateInfo(X509Certificate2 cert, string regKeyIssuer, string regKeySerial)
        {
            // Null clears the saved certificate. Passing false lets DeleteValue ignore values that
            // are already gone.
            if (cert == null)
            {
                mHKCURegistryKey.DeleteValue(regKeyIssuer, false);
                mHKCURegistryKey.DeleteValue(regKeySerial, false);
            }
            else
            {
                // The issuer is stored as its raw DER name. GetSerialNumber gives the serial in
                // little-endian byte order, and the lookup must use the same form.
                SetByteValue(regKeyIssuer, cert.IssuerName.RawData);
                SetByteValue(regKeySerial, cert.GetSerialNumber());
            }
        }

        /// <summary>
        /// Gets the string value from the registry.
        /// </summary>
        public string GetStringValue(string regKey, string defaultValue)
        {
            // When the value is missing and defaultValue is null, Convert.ToString(null) returns
            // an empty string, never null.
            return Convert.ToString(mHKCURegistryKey.GetValue(regKey, defaultValue));
        }


        /// <summary>
        /// Sets the string value in to the registry.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="regkey">The regkey.</param>
        public void SetStringValue(string value, string regKey)
        {
            mHKCURegistryKey.SetValue(regKey, value, RegistryValueKind.String);
        }

        /// <summary>
        /// Gets a list of strings from the registry.
        /// </summary>
        /// <param name="regKey">Name of registry key</param>
        /// <param name="separator">Each string in the list is separated by this character.</param>
        /// <returns>String collection</returns>
        public string[] GetStringList(string regKey, char separator)
        {
            return GetStringList(regKey, separator, new string[] { });
        }

        public string[] GetStringList(string regKey, char separator, string[] defaultValue)
        {
            string defs = string.Empty;

            if (defaultValue != null && defaultValue.Length > 0)
            {
                // The defaults are joined into one string so that a stored list and the defaults
                // go through the same Split. For example, { "a", "b" } with ' ' becomes "a b".
                defs = string.Join(Convert.ToString(separator), defaultValue);
            }

            // get default value as string
            string list = Convert.ToString(this.mHKCURegistryKey.GetValue(regKey, defs));

            // A stored empty string gives an empty array, not the defaults. Only a missing value
            // brings the defaults back.
            if (string.IsNullOrEmpty(list))
            {
                return new string[] { };
            }

            // Empty entries are kept, so "a  b" splits into { "a", "", "b" }. An item that
            // contains the separator comes back as two items.
            return list.Split(separator);
        }

        /// <summary>
        /// Sets the string list value into the registry.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="regKey">The registry key.</param>
        /// <param name="separator">The separator.</param>
        public void SetStringList(IEnumerable<string> list, string regKey, char separator)
        {
            // convert the list to string
            string listStr = string.Join(Convert.ToString(separator), list);

            // put the list to the registry
            mHKCURegistryKey.SetValue(regKey, listStr, RegistryValueKind.String);
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Mono keeps one handler per key: closing a writable key there leaves every other
            // open handle of the same key unwritable, so on Mono the key is only flushed.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                this.mHKCURegistryKey.Flush();
            }
            else
            {
                this.mHKCURegistryKey.Close();
            }
        }

        #endregion

        /// <summary>
        /// Stores the proxy credentials.
        /// </summary>
        /// <param name="username">Name of the username.</param>
        /// <param name="password">The password.</param>
        public void StoreCredentials(string username, string password, string regkey)
        {
            string userNameAndPassword = string.Empty;

            // A null or empty username stores an encrypted empty string, and LoadCredentials turns
            // that into empty outputs. A null password with a username is stored as "user:".
            if (!string.IsNullOrEmpty(username))
            {
                userNameAndPassword = String.Format("{0}:{1}", username, password);
            }

            byte[] buf = Encoding.UTF8.GetBytes(userNameAndPassword);

            // NOTE: DPAPI is used for encoding username + password. On Windows XP a reboot is needed, after a user is created.
            mHKCURegistryKey.SetValue(regkey, ProtectedData.Protect(buf, null, DataProtectionScope.CurrentUser), RegistryValueKind.Binary);
        }

        /// <summary>
        /// Gets the proxy credentials.
        /// </summary>
        /// <param name="username">Out param: name of the username.</param>
        /// <param name="password">Out param: the password.</param>
        public void LoadCredentials(out string username, out string password, string regkey)
        {
            username = "";
            password = "";

            // A missing value, or one that is not binary, leaves both outputs empty without trying
            // to decrypt.
            byte[] cypherText = this.mHKCURegistryKey.GetValue(regkey, string.Empty) as byte[];

            if (cypherText == null || cypherText.Length == 0)
            {
                return;
            }

            try
            {
                string usernameAndPassword = Encoding.UTF8.GetString(
                        ProtectedData.Unprotect(cypherText, null, DataProtectionScope.CurrentUser));

                // The split is at the first colon. A password may contain colons, but a username
                // with a colon is cut short.
                int index = usernameAndPassword.IndexOf(':');

                if (index != -1)
                {
                    username = usernameAndPassword.Substring(0, index);
                    password = usernameAndPassword.Substring(index + 1);
                }
            }
            catch
            {
                log.Error("Could not load credentials! Please check your registry!");
            }
        }
    }
}
