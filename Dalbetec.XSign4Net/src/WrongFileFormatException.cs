using System;
using System.Runtime.Serialization;

namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// Aláírt ZIP-fájl ellenőrzési móddal való validálásra nem alkalmas.
	/// </summary>
	[Serializable]
	public class WrongFileFormatException : XSignException
	{
		/// <summary>
		/// A kivételt létrehozó osztály háttérmechanizmusához tartozó konstruktor. Csak
		/// akkor kell meghívni, ha a kivételt projekt keretein kívül szeretnénk létrehozni.
		/// </summary>
		/// <param name="info">Szerializált objektum adatai</param>
		/// <param name="context">A forrást és az objektumot rekonstruáló folyam</param>
		public WrongFileFormatException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{

		}

		/// <summary>
		/// A kivétel konstruktora.
		/// </summary>
		/// <param name="message">A hibaüzenet</param>
		public WrongFileFormatException(String message)
			: base(message)
		{

		}

		/// <summary>
		/// Alapkonstruktor.
		/// </summary>
		public WrongFileFormatException()
		{
		}

		/// <summary>
		/// A kivétel konstruktora.
		/// </summary>
		/// <param name="message">A hibaüzenet</param>
		/// <param name="innerException">Belső kivétel</param>
		public WrongFileFormatException(String message, Exception innerException)
			: base(message, innerException)
		{

		}
	}
}
