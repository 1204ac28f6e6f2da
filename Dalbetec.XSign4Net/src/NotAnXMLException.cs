/*
 * Marks input that is not XML with a dedicated XSignException subtype; each constructor simply
 * forwards its arguments to the matching base constructor.
 */
using System;
using System.Runtime.Serialization;
using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Input is not an XML document
    /// </summary>
    [Serializable]
    public class NotAnXMLException : XSignException
    {
        public NotAnXMLException()
        {
        }

        public NotAnXMLException(string message) : base(message)
        {
        }

        public NotAnXMLException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that recreates the exception from stored data.
        /// </summary>
        public NotAnXMLException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
