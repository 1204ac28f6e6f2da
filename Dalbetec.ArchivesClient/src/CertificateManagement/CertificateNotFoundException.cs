#region Using directives

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

#endregion

namespace Dalbetec.ArchivesClient.CertificateManagement
{
    /// <summary>
    /// Certificate not found exception
    /// </summary>
    [Serializable]
    public class CertificateNotFoundException : CryptographicException
    {
        /// <summary>
        /// A kivásztott tanúsítványok
        /// </summary>
        private IEnumerable<X509Certificate2> mCerts;

        #region Constructors

        /// <summary>
        /// Rendszer hívható konstruktor
        /// </summary>
        public CertificateNotFoundException()
            : base()
        {
        }

        /// <summary>
        /// Konstruktor message paraméterrel
        /// </summary>
        /// <param name="message">Hibaüzenet</param>
        /// <param name="certs">A kiválasztott tanúsítványok</param>
        public CertificateNotFoundException(string message, IEnumerable<X509Certificate2> certs)
            : base(message)
        {
            // The certificate list is kept only in memory: the serialization constructor does not
            // restore it and GetObjectData is not overridden, so Certs is null after
            // deserialization.
            mCerts = certs;
        }

        /// <summary>
        /// Konstruktor message és innerException paraméterrel
        /// </summary>
        /// <param name="message">Hibaüzenet</param>
        /// <param name="innerException">Ez váltotta ki a hibát</param>
        /// <param name="certs">A kiválasztott tanúsítványok</param>
        public CertificateNotFoundException(string message, Exception innerException, IEnumerable<X509Certificate2> certs)
            : base(message, innerException)
        {
            mCerts = certs;
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="context"></param>
        protected CertificateNotFoundException(SerializationInfo serializationInfo, StreamingContext context)
            : base(serializationInfo, context)
        {
        }

        #endregion Constructors

        /// <summary>
        /// A kiválasztott tanúsítványok
        /// </summary>
        public IEnumerable<X509Certificate2> Certs
        {
            get
            {
                // Null when the parameterless or serialization constructor was used.
                return mCerts;
            }
        }
    }
}
