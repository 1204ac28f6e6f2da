/*
 * Reports unauthorized PDF modification through its own XSignException subtype so callers can
 * catch it by type; each of the four constructors only forwards its arguments to the matching base
 * constructor.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// PDF file has been modified in an unauthorized manner.
    /// </summary>
    [Serializable]
    public class PDFModificationException : XSignException
    {
        public PDFModificationException()
        {
        }

        public PDFModificationException(string message) : base(message)
        {
        }

        public PDFModificationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor required with [Serializable] to recreate the exception from
        /// stored data.
        /// </summary>
        public PDFModificationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
