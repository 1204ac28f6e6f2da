using System;
using System.Runtime.Serialization;

namespace Dalbetec.XSign4Net
{
	/// Az aláíráshoz nincs megfelelő kódoló tanúsítvány (Triple-DES) a tokenen.
	/// 
	[Serializable]
	internal class EncodingCertMissingException : XSignException
	{
		/// Konstruktor. 
		/// 
		public EncodingCertMissingException() : base() {  }
		
		/// Konstruktor.
		/// 
		/// <param name="message">Az exceptionhöz tartozó hibaüzenet</param>
		public EncodingCertMissingException(string message) : base(message) { }
		
		
		// Konstruktor
		// @param message Az eredeti exceptionhöz tartozó hibaüzenet
		// @param innterException Az eredeti exception amihez ez az exception kapcsolódik.
		public EncodingCertMissingException(string message, Exception innerException) : base(message, innerException) { }
		

		// Konstruktor
		// @param info A serializációhoz szükséges információ
		// @param context A serializációs folyamathoz tartozó konstektek
		public EncodingCertMissingException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
