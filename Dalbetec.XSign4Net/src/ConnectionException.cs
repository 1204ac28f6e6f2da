using System;
using System.Runtime.Serialization;

namespace Dalbetec.XSign4Net
{
	/// <summary>
    /// Hibás kommunikáció.
	/// </summary>
    [Serializable]
	public class ConnectionException : XSignException
	{
		/// <summary>
		/// Konstruktor.
		/// </summary>
		public ConnectionException() : base() {  }

		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="message">Az exceptionhöz tartozó hibaüzenet</param>
		public ConnectionException(string message) : base(message) { }


		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="message">Az eredeti exceptionhöz tartozó hibaüzenet</param>
		/// <param name="innerException">Az eredeti exception amihez ez az exception kapcsolódik.</param>
		public ConnectionException(string message, Exception innerException) : base(message, innerException) { }


		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="info">A serializációhoz szükséges információ</param>
		/// <param name="context">A serializációs folyamathoz tartozó konstektek</param>
		public ConnectionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
