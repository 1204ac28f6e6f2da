using System;
using System.Runtime.Serialization;

namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// Nincs a megadott tanúsítván regisztrálva a támogatott e-Szingatúra szolgáltatónál.
	/// </summary>
    [Serializable]
	public class CertNotRegisteredException : XSignException
	{
		/// <summary>
		/// Konstruktor.
		/// </summary>
		public CertNotRegisteredException() : base() {  }

		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="message">Az exceptionhöz tartozó hibaüzenet</param>
		public CertNotRegisteredException(string message) : base(message) { }


		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="message">Az eredeti exceptionhöz tartozó hibaüzenet</param>
		/// <param name="innerException">Az eredeti exception amihez ez az exception kapcsolódik.</param>
		public CertNotRegisteredException(string message, Exception innerException) : base(message, innerException) { }


		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="info">A serializációhoz szükséges információ</param>
		/// <param name="context">A serializációs folyamathoz tartozó konstektek</param>
		public CertNotRegisteredException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
