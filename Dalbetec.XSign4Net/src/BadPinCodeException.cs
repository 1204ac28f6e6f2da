using System;
using System.Runtime.Serialization;

namespace Dalbetec.XSign4Net
{
	/// Hibás PIN-kóddal tokent próbáltak elérni.
	/// 
    [Serializable]
	public class BadPinCodeException : XSignException
	{
		/// Konstruktor. 
		/// 
		public BadPinCodeException() : base() {  }
		
		/// Konstruktor.
		/// 
		/// <param name="message">Az exceptionhöz tartozó hibaüzenet</param>
		public BadPinCodeException(string message) : base(message) { }
		
		
		// Konstruktor
		// @param message Az eredeti exceptionhöz tartozó hibaüzenet
		// @param innerException Az eredeti exception amihez ez az exception kapcsolódik.
		public BadPinCodeException(string message, Exception innerException) : base(message, innerException) { }
		

		// Konstruktor
		// @param info A serializációhoz szükséges információ
		// @param context A serializációs folyamathoz tartozó konstektek
		public BadPinCodeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
