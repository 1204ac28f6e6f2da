// Stand-in for OpenPop.NET's OpenPop.Pop3.Pop3Client: the members that
// EMailAcknowledgementEnumerator calls, handing on to MailKit's Pop3Client.
// Message numbers are 1-based as in OpenPop; deletions are committed by Disconnect (QUIT).
using System;
using System.Net.Sockets;
using MailKit;
using MailKit.Security;
using OpenPop.Mime;
using OpenPop.Pop3.Exceptions;

namespace OpenPop.Pop3
{
    public class Pop3Client : IDisposable
    {
        private readonly MailKit.Net.Pop3.Pop3Client mClient = new MailKit.Net.Pop3.Pop3Client();

        public void Connect(string hostname, int port, bool useSsl)
        {
            try
            {
                mClient.Connect(hostname, port, useSsl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
            }
            catch (SocketException e) when (e.SocketErrorCode == SocketError.HostNotFound || e.SocketErrorCode == SocketError.NoData)
            {
                throw new PopServerNotFoundException("Server not found", e);
            }
            catch (Exception e) when (e is SocketException || e is System.IO.IOException || e is ProtocolException || e is SslHandshakeException)
            {
                throw new PopServerNotAvailableException("Server is not available", e);
            }
        }

        public void Authenticate(string username, string password)
        {
            try
            {
                mClient.Authenticate(username, password);
            }
            catch (Exception e) when (e is AuthenticationException || e is MailKit.Net.Pop3.Pop3CommandException)
            {
                // RFC 2449 response codes: [IN-USE] means the maildrop is locked by another session.
                if (e.Message.IndexOf("IN-USE", StringComparison.OrdinalIgnoreCase) >= 0 || e.Message.IndexOf("lock", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    throw new PopServerLockedException(e);
                }
                throw new InvalidLoginException(e);
            }
        }

        public int GetMessageCount()
        {
            return mClient.Count;
        }

        public Message GetMessage(int messageNumber)
        {
            return new Message(mClient.GetMessage(messageNumber - 1));
        }

        public void DeleteMessage(int messageNumber)
        {
            mClient.DeleteMessage(messageNumber - 1);
        }

        public void Disconnect()
        {
            if (mClient.IsConnected)
            {
                mClient.Disconnect(true);
            }
        }

        public void Dispose()
        {
            mClient.Dispose();
        }
    }
}
