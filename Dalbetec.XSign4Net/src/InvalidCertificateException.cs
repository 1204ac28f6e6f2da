/*
 * Gives certificate-parsing failures their own XSignException subtype so callers can catch them
 * apart from other errors; each constructor only forwards its arguments to the matching base
 * constructor.
 */
using System;
using System.Runtime.Serialization;
using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// A certificate that cannot be parsed raises this exception
    /// </summary>
    [Serializable]
    public class InvalidCertificateException : XSignException
    {
        public InvalidCertificateException()
        {
        }

        public InvalidCertificateException(string message) : base(message)
        {
        }

        public InvalidCertificateException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that lets the [Serializable] exception be rebuilt from stored
        /// data.
        /// </summary>
        public InvalidCertificateException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
