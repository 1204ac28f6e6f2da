/*
 * Separate XSignException subtype for an unregistered operation, so callers can catch it by type;
 * each of the four constructors only passes its arguments to the matching base constructor.
 */
using System;
using System.Runtime.Serialization;
using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// The requested operation is not registered.
    /// </summary>
    [Serializable]
    public class OperationNotRegisteredException : XSignException
    {
        public OperationNotRegisteredException()
        {
        }

        public OperationNotRegisteredException(string message) : base(message)
        {
        }

        public OperationNotRegisteredException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets serialization rebuild the exception from its stored SerializationInfo.
        /// </summary>
        public OperationNotRegisteredException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
