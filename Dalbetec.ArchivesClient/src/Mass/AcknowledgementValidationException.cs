/*
 * Signals an acknowledgement that does not match its file; the checker catches it and fails the
 * file, while the confirmer marks the file Error and saves it.
 */
using System;

namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    /// Acknowledgement fájl kivétel
    /// </summary>
    [Serializable()]
    public class AcknowledgementValidationException : Exception
    {
        public AcknowledgementValidationException()
            : base()
        {
        }

        public AcknowledgementValidationException(string message)
            : base(message)
        {
        }

        public AcknowledgementValidationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, which the Serializable attribute relies on.
        /// </summary>
        protected AcknowledgementValidationException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context)
            : base(serializationInfo, context)
        { }
    }
}
