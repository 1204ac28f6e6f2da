/*
 * Holds a host name with a user name and password; the constructor stores the three values as
 * given, and the read-only properties return them unchanged.
 */
namespace Dalbetec.XSign4Net
{
    public class HostBasicAuthData
    {
        #region members

        private readonly string mHostName;
        private readonly string mUserName;
        private readonly string mPassword;

        #endregion

        /// <summary>
        /// No argument is checked, so null or empty strings are kept and returned as they are.
        /// </summary>
        public HostBasicAuthData(string hostName, string userName, string password)
        {
            mHostName = hostName;
            mUserName = userName;
            mPassword = password;
        }

        #region public properties

        public string HostName
        {
            get { return mHostName; }
        }

        public string UserName
        {
            get { return mUserName; }
        }

        public string Password
        {
            get { return mPassword; }
        }

        #endregion
    }
}
