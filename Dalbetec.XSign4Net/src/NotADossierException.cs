/*
 * Gives the not-a-dossier failure its own XSignException subtype so callers can catch it
 * separately; each of the four constructors only passes its arguments to the matching base
 * constructor.
 */
using System;
using System.Runtime.Serialization;
using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Operation cannot be performed, because input is not a dossier type
    /// </summary>
    [Serializable]
    public class NotADossierException : XSignException
    {
        public NotADossierException()
        {
        }

        public NotADossierException(string message) : base(message)
        {
        }

        public NotADossierException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Lets serialization rebuild the exception from its stored data.
        /// </summary>
        public NotADossierException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
