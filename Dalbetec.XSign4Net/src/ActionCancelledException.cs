using System;
using System.Runtime.Serialization;

namespace Dalbetec.XSign4Net
{
	/// A felhasználó megszakította a műveletet.
	/// 
    [Serializable]
	public class ActionCancelledException : XSignException
	{
		/// Konstruktor. 
		/// 
		public ActionCancelledException() : base() {  }
		
		/// Konstruktor.
		/// 
		/// <param name="message">Az exceptionhöz tartozó hibaüzenet</param>
		public ActionCancelledException(string message) : base(message) { }
		
		
		// Konstruktor
		// @param message Az eredeti exceptionhöz tartozó hibaüzenet
		// @param innterException Az eredeti exception amihez ez az exception kapcsolódik.
		public ActionCancelledException(string message, Exception innerException) : base(message, innerException) { }
		

		// Konstruktor
		// @param info A serializációhoz szükséges információ
		// @param context A serializációs folyamathoz tartozó konstektek
		public ActionCancelledException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
