using System;
using System.Runtime.Serialization;

namespace Dalbetec.ArchivesClient.AcknowledgementParsing
{
    /// <summary>
    /// Ez az kivétel akkor váltódik ki, amikor a vizsgált xml-en nincs meg a dalbetec archives által kiállított aláírás.
    /// </summary>
    [Serializable()]
    public class FenlevelArchivesSignatureNotFoundException : BadAcknowledgementException
    {
        #region Ctor-ok

        /// <summary />
        public FenlevelArchivesSignatureNotFoundException() { }

        /// <summary />
        public FenlevelArchivesSignatureNotFoundException(String message) : base(message) { }

        /// <summary />
        public FenlevelArchivesSignatureNotFoundException(String message, Exception innerException) : base(message, innerException) { }

        /// <summary />
        protected FenlevelArchivesSignatureNotFoundException(SerializationInfo serializationInfo, StreamingContext context) : base(serializationInfo, context) { }

        #endregion
    }
}
