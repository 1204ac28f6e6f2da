using System;
using System.Runtime.Serialization;

namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    /// e-akta vagy xades fájl ellenõrzése során fellépõ hibák.
    /// </summary>
    [Serializable]
    public class FileValidationException : Exception
    {
        /// <summary>
        /// Ellenõrzési eredmény XML.
        /// </summary>
        private string mRawXml;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="rawXml">Ellenõrzési eredmény XML.</param>
        public FileValidationException(string rawXml) : base()
        {
            mRawXml = rawXml;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="message">A hiaba üzenete.</param>
        /// <param name="rawXml">Ellenõrzési eredmény XML.</param>
        public FileValidationException(string message, string rawXml) : base(message)
        {
            mRawXml = rawXml;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="message">A hiaba üzenete.</param>
        /// <param name="innerException">Az eredeti hiba.</param>
        /// <param name="rawXml">Ellenõrzési eredmény XML.</param>
        public FileValidationException(string message, Exception innerException, string rawXml)
            : base(message, innerException)
        {
            mRawXml = rawXml;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="serializationInfo">Serialization info.</param>
        /// <param name="context">Streaming context.</param>
        protected FileValidationException(SerializationInfo serializationInfo, StreamingContext context)
            : base(serializationInfo, context)
        {
        }

        /// <summary>
        /// Ellenõrzési eredmény XML.
        /// </summary>
        public string RawXml
        {
            get { return mRawXml; }
        }
    }
}
