/*
 * Provides a separate XSignException subtype for an operation that is not registered; each of the
 * four constructors only forwards its arguments to the matching base constructor.
 */
using System;
using System.Runtime.Serialization;
using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// The requested operation is not registered in XSignNET.
    /// </summary>
    [Serializable]
    public class NotRegisteredException : XSignException
    {
        public NotRegisteredException()
        {
        }

        public NotRegisteredException(string message) : base(message)
        {
        }

        public NotRegisteredException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that restores the exception from stored data.
        /// </summary>
        public NotRegisteredException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
