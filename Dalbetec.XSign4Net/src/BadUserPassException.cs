using System;
using System.Runtime.Serialization;

namespace Dalbetec.XSign4Net
{
	/// Hibás jelszóval vagy azonosítóval tokent próbáltak elérni.
	/// 
    [Serializable]
	public class BadUserPassException : XSignException
	{
		/// Konstruktor. 
		/// 
		public BadUserPassException() : base() {  }
		
		/// Konstruktor.
		/// 
		/// <param name="message">Az exceptionhöz tartozó hibaüzenet</param>
		public BadUserPassException(string message) : base(message) { }
		
		
		// Konstruktor
		// @param message Az eredeti exceptionhöz tartozó hibaüzenet
		// @param innerException Az eredeti exception amihez ez az exception kapcsolódik.
		public BadUserPassException(string message, Exception innerException) : base(message, innerException) { }
		

		// Konstruktor
		// @param info A serializációhoz szükséges információ
		// @param context A serializációs folyamathoz tartozó konstektek
		public BadUserPassException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
