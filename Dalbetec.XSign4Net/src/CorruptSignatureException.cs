using System;
using System.Runtime.Serialization;

namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// Korrupt dokumentum.
	/// </summary>
    [Serializable]
	public class CorruptSignatureException : XSignException
	{
		/// <summary>
		/// Konstruktor.
		/// </summary>
		public CorruptSignatureException() : base() {  }

		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="message">Az exceptionhöz tartozó hibaüzenet</param>
		public CorruptSignatureException(string message) : base(message) { }


		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="message">Az eredeti exceptionhöz tartozó hibaüzenet</param>
		/// <param name="innerException">Az eredeti exception amihez ez az exception kapcsolódik.</param>
		public CorruptSignatureException(string message, Exception innerException) : base(message, innerException) { }


		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="info">A serializációhoz szükséges információ</param>
		/// <param name="context">A serializációs folyamathoz tartozó konstektek</param>
		public CorruptSignatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
