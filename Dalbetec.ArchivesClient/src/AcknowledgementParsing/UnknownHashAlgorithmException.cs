/*
 * Thrown when a digest algorithm name or URI is neither of the supported SHA-1 or SHA-256 forms.
 * Besides the message, it keeps the rejected name, which the HTML parser and
 * XSignUtils.ParseHashAlgorithmName pass in.
 */
using System;
using System.Runtime.Serialization;

namespace Dalbetec.ArchivesClient.AcknowledgementParsing
{
    [Serializable()]
    public class UnknownHashAlgorithmException : Exception
    {
        /// <summary>
        /// Holds the rejected algorithm name or URI that was given to the constructors.
        /// </summary>
        private String mAlgorithmNameUri;

        #region Construction

        public UnknownHashAlgorithmException() : base() { }
        public UnknownHashAlgorithmException(String message, String algorithmNameUri)
            : base(message)
        {
            mAlgorithmNameUri = algorithmNameUri;
        }
        public UnknownHashAlgorithmException(String message, Exception innerException, String algorithmNameUri)
            : base(message, innerException)
        {
            mAlgorithmNameUri = algorithmNameUri;
        }
        protected UnknownHashAlgorithmException(SerializationInfo serializationInfo, StreamingContext context) : base(serializationInfo, context) { }

        #endregion
    }
}
