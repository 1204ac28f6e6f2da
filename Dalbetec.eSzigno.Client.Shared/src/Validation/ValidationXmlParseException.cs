using System;
using System.Runtime.Serialization;

namespace Dalbetec.eSzigno.Client.Shared.Validation
{
    /// <summary>
    /// Exception thrown when unexpected issues occur when parsing validation report XML.
    /// </summary>
    [Serializable]
    public class ValidationXmlParseException : Exception
    {
        /// <summary>
        /// Creates an empty instance of the <see cref="ValidationXmlParseException"/> class.
        /// </summary>
        public ValidationXmlParseException() : base() {}
        /// <summary>
        /// Creates an instance of the <see cref="ValidationXmlParseException"/> class with
        /// its error message set to the specified parameter.
        /// </summary>
        /// <param name="message">Message of the exception.</param>
        public ValidationXmlParseException(String message) : base(message) { }
        /// <summary>
        /// Creates an instance of the <see cref="ValidationXmlParseException"/> class with
        /// its error message set to the specified parameter.
        /// </summary>
        /// <param name="message">Message of the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception;
        /// can be a null reference if no inner exception is specified.</param>
        public ValidationXmlParseException(String message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationXmlParseException"/> class with 
        /// serialised data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds 
        /// the serialised object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains 
        /// contextual information about the source or destination.</param>
        public ValidationXmlParseException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
