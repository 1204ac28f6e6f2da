/*
 * Base exception for an acknowledgement file that yields no usable data.
 * FenlevelArchivesSignatureNotFoundException derives from it. The protected constructor lets the
 * [Serializable] type be rebuilt when it is deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace Dalbetec.ArchivesClient.AcknowledgementParsing
{
    [Serializable()]
    public class BadAcknowledgementException : Exception
    {
        #region Construction

        public BadAcknowledgementException() : base() { }
        public BadAcknowledgementException(String message) : base(message) { }
        public BadAcknowledgementException(String message, Exception innerException) : base(message, innerException) { }
        protected BadAcknowledgementException(SerializationInfo serializationInfo, StreamingContext context) : base(serializationInfo, context) { }

        #endregion
    }
}
