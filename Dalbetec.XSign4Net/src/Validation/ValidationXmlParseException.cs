/*
 * Serializable exception type that adds no members, offering the usual four constructors, each
 * passing its arguments unchanged to Exception.
 */
using System;
using System.Runtime.Serialization;
using Dalbetec.Localization;

namespace Dalbetec.XSign4Net.Validation
{
    [Serializable]
    public class ValidationXmlParseException : Exception
    {
        public ValidationXmlParseException()
            : base() 
        {
        }

        public ValidationXmlParseException( String message)
            : base(message)
        {
        }

        public ValidationXmlParseException( String message, Exception innerException)
            : base(message, innerException) 
        {
        }

        /// <summary>
        /// Runtime serialization calls this constructor to rebuild the exception from stored
        /// SerializationInfo, so the Serializable attribute can take effect.
        /// </summary>
        public ValidationXmlParseException(SerializationInfo info, StreamingContext context)
            : base(info,context)
        {
        }
    }
}
