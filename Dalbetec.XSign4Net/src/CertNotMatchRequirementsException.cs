using System;
using System.Runtime.Serialization;

namespace Dalbetec.XSign4Net
{
	/// Nem teljesíti a tanúsítvány az igényelt követelményeket.
	///
    [Serializable]
	public class CertNotMatchRequirementsException : XSignException
	{
		/// Konstruktor.
		///
		public CertNotMatchRequirementsException() : base() {  }

		/// Konstruktor.
		///
		/// <param name="message">Az exceptionhöz tartozó hibaüzenet</param>
		public CertNotMatchRequirementsException(string message) : base(message) { }


		// Konstruktor
		// @param message Az eredeti exceptionhöz tartozó hibaüzenet
        // @param innerException Az eredeti exception amihez ez az exception kapcsolódik.
		public CertNotMatchRequirementsException(string message, Exception innerException) : base(message, innerException) { }


		// Konstruktor
		// @param info A serializációhoz szükséges információ
        // @param context A serializációs folyamathoz tartozó konstektek
		public CertNotMatchRequirementsException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
