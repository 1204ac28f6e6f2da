using System;
using System.Runtime.Serialization;

namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// Nem található a megadott tanúsítvány.
	///
	/// Ez kivétel akkor keletkezhet, ha a programban elérni kívánt aláíró tanúsítvány, illetve a SetCertificate()-
	/// metódus által megadott tanúsítvány nem érhető el (pl. eltávolítottak vagy érvényét vesztette a tanúsítvány).
	/// </summary>
    [Serializable]
	public class CertificateNotFoundException : XSignException
	{
		/// <summary>
		/// Konstruktor.
		/// </summary>
		public CertificateNotFoundException() : base() {  }

		/// <summary>
		/// Konstruktor.
		///
		/// <param name="message">Az exceptionhöz tartozó hibaüzenet</param>
		/// </summary>
		public CertificateNotFoundException(string message) : base(message) { }


		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="message">Az eredeti exceptionhöz tartozó hibaüzenet</param>
		/// <param name="innerException">Az eredeti exception amihez ez az exception kapcsolódik.</param>
		public CertificateNotFoundException(string message, Exception innerException) : base(message, innerException) { }


		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="info">A serializációhoz szükséges információ</param>
		/// <param name="context">A serializációs folyamathoz tartozó konstektek</param>
		public CertificateNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
