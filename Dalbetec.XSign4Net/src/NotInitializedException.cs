/*
 * Signals use of the plugin before initialization through its own XSignException subtype; each of
 * the four constructors only forwards its arguments to the matching base constructor.
 */
using System;
using System.Runtime.Serialization;
using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// The XSignNET plugin is not initialized.
    /// </summary>
    [Serializable]
    public class NotInitializedException : XSignException
    {
        public NotInitializedException()
        {
        }

        public NotInitializedException(string message) : base(message)
        {
        }

        public NotInitializedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Needed with [Serializable] so the exception can be recreated from stored data.
        /// </summary>
        public NotInitializedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
