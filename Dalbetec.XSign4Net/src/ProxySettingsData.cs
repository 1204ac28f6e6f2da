using System.Collections.Generic;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Proxy settings.
    /// </summary>
    public class ProxySettingsData
    {
        #region members

        private readonly string mProxyAddress;
        private readonly uint mProxyPort;
        private readonly bool mBypassForLocal;
        private readonly string mUsername;
        private readonly string mPassword;
        private readonly List<string> mProxyExceptions;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ProxySettingsData"/> class.
        /// </summary>
        /// <param name="proxyAddress">The proxy address.</param>
        /// <param name="proxyPort">The proxy port.</param>
        /// <param name="byPass4Local">if set to <c>true</c> [by pass4 local].</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="proxyExceptions">The proxy exceptions.</param>
        public ProxySettingsData(string proxyAddress = "", uint proxyPort = 0, bool byPass4Local = false,
            string username = "", string password = "", List<string> proxyExceptions = null)
        {
            mProxyAddress = proxyAddress;
            mProxyPort = proxyPort;
            mBypassForLocal = byPass4Local;
            mUsername = username;
            mPassword = password;
            // Null exceptions become an empty list, so ProxyExceptions is never null; a list that
            // is passed in is kept by reference, not copied.
            if (null != proxyExceptions)
            {
                mProxyExceptions = proxyExceptions;
            }
            else
            {
                mProxyExceptions = new List<string>();
            }
        }

        /// <summary>
        /// Gets the proxy address.
        /// </summary>
        /// <value>
        /// The proxy address.
        /// </value>
        public string ProxyAddress
        {
            get { return mProxyAddress; }
        }

        /// <summary>
        /// Gets the proxy port.
        /// </summary>
        /// <value>
        /// The proxy port.
        /// </value>
        public uint ProxyPort
        {
            get { return mProxyPort; }
        }

        /// <summary>
        /// Gets a value indicating whether [bypass for local].
        /// </summary>
        /// <value>
        /// <c>true</c> if [bypass for local]; otherwise, <c>false</c>.
        /// </value>
        public bool BypassForLocal
        {
            get { return mBypassForLocal; }
        }

        /// <summary>
        /// Gets the username.
        /// </summary>
        /// <value>
        /// The username.
        /// </value>
        public string Username
        {
            get { return mUsername; }
        }

        /// <summary>
        /// Gets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password
        {
            get { return mPassword; }
        }

        /// <summary>
        /// Gets the proxy exceptions.
        /// </summary>
        /// <value>
        /// The proxy exceptions.
        /// </value>
        public List<string> ProxyExceptions
        {
            // The list itself is returned, so callers can add or remove entries even though the
            // field is read-only.
            get { return mProxyExceptions; }
        }
    }
}
