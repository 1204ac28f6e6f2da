using System;
using System.Runtime.Serialization;

namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// Aláírási művelet kivétele.
	/// </summary>
    [Serializable]
	public class XSignException : Exception
	{
		/// <summary>
		/// Alapkonstruktor.       
		/// </summary> 
		public XSignException()
		{
			
		}

		/// <summary>
		/// A kivétel konstruktora.       
		/// </summary> 
		/// <param name="message">A hibaüzenet</param>
		public XSignException(string message) : base(message)
		{
			
		}

		/// <summary>
		/// A kivétel konstruktora.
		/// </summary>
		/// <param name="message">A hibaüzenet</param>
		/// <param name="innerException">Belső kivétel</param>
		public XSignException(string message, Exception innerException) : base(message, innerException)
		{
			
		}

		/// <summary>
		/// A kivételt létrehozó osztály háttérmechanizmusához tartozó konstruktor. Csak
		/// akkor kell meghívni, ha a kivételt projekt keretein kívül szeretnénk létrehozni.
		/// </summary>
		/// <param name="info">Szerializált objektum adatai</param>
		/// <param name="context">A forrást és az objektumot rekonstruáló folyam</param>
		public XSignException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{

		}
	}
}
