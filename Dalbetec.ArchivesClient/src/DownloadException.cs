/*
 * Exception for a failed acknowledgement download that carries the server, port and user name, so
 * a handler can report which connection failed.
 */
using System;
using System.Runtime.Serialization;

namespace Dalbetec.ArchivesClient
{
    /// <summary>
    /// A visszaigazolások letöltése nem sikerült; a kiszolgáló adataival.
    /// </summary>
    [Serializable]
    public class DownloadException : Exception
    {
        /// <summary>
        /// Set once by the public constructor and exposed only through read-only properties.
        /// </summary>
        private string mServer;
        private int mPort;
        private string mUserName;

        public DownloadException(string message, string server, int port, string userName)
            : base(message)
        {
            mServer = server;
            mPort = port;
            mUserName = userName;
        }

        protected DownloadException(SerializationInfo serializationInfo, StreamingContext context) : base(serializationInfo, context) { }

        public string Server
        {
            get { return mServer; }
        }

        public int Port
        {
            get { return mPort; }
        }

        public string UserName
        {
            get { return mUserName; }
        }
    }
}
