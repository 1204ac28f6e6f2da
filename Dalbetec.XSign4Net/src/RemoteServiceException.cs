using System;
using System.Runtime.Serialization;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Exception thrown by the objects of the signing SDK in case of an exception reported by the remote service.
    /// </summary>
    [Serializable]
    public class RemoteServiceException : XSignException
    {
        public RemoteServiceException()
        {
        }

        public RemoteServiceException(string message) : base(message)
        {
        }

        public RemoteServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor needed by the [Serializable] attribute for cross-boundary
        /// transport.
        /// </summary>
        public RemoteServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
