// Stand-in for OpenPop.NET's OpenPop.Pop3.Exceptions: the four exceptions that
// EMailAcknowledgementEnumerator catches, raised by the Pop3Client stand-in from MailKit's errors.
using System;

namespace OpenPop.Pop3.Exceptions
{
    public abstract class PopClientException : Exception
    {
        protected PopClientException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class PopServerNotAvailableException : PopClientException
    {
        public PopServerNotAvailableException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class PopServerNotFoundException : PopClientException
    {
        public PopServerNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class InvalidLoginException : PopClientException
    {
        public InvalidLoginException(Exception innerException) : base("Server did not accept user credentials", innerException) { }
    }

    public class PopServerLockedException : PopClientException
    {
        public PopServerLockedException(Exception innerException) : base("The account is locked or in use", innerException) { }
    }
}
