using System;
using System.Runtime.Serialization;

namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// Aláírás hitelesítése során fellépő hiba.
	/// </summary>
	[Serializable]
	public class ValidationException : XSignException
	{
		/// <summary>
		/// The XML of the checked signature is kept for diagnostics. The serialization constructor
		/// does not restore it, so after deserialization it is null.
		/// </summary>
		private readonly string mRawXml;

		/// <summary>
		/// Az osztály konstruktora.
		/// </summary>
		/// <param name="rawXml">Az ellenőrzendő aláírás XML-je</param>
		public ValidationException(string rawXml)
		{
			mRawXml = rawXml;
		}

		/// <summary>
		/// A kivétel konstruktora.
		/// </summary>
		/// <param name="message">A hibaüzenet</param>
		/// <param name="rawXml">Az ellenőrzendő aláírás XML-je</param>
		public ValidationException(string message, string rawXml) : base(message)
		{
			mRawXml = rawXml;
		}

		/// <summary>
		/// A kivétel konstruktora.
		/// </summary>
		/// <param name="message">A hibaüzenet</param>
		/// <param name="innerException">Belső kivétel</param>
		/// <param name="rawXml">Az ellenőrzendő aláírás XML-je</param>
		public ValidationException(string message, Exception innerException, string rawXml) : base(message, innerException)
		{
			mRawXml = rawXml;
		}

		/// <summary>
		/// A kivételt létrehozó osztály háttérmechanizmusához tartozó konstruktor. Csak
		/// akkor kell meghívni, ha a kivételt projekt keretein kívül szeretnénk létrehozni.
		/// </summary>
		/// <param name="info">Szerializált objektum adatai</param>
		/// <param name="context">A forrást és az objektumot rekonstruáló folyam</param>
		public ValidationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{

		}

		/// <summary>
		/// Az ellenőrzendő aláírás XML-je.
		/// </summary>
		public string RawXml
		{
			get { return mRawXml; }
		}
	}
}
