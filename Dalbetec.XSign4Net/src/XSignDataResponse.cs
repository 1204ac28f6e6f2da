namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Aláírott adatot és tartalomtípust (adatformátum) tartalmazó osztály.
    /// </summary>
    public class XSignDataResponse
    {
        /// <summary>
        /// Holds the caller's array by reference; it is not copied.
        /// </summary>
        private readonly byte[] mResponse;
        private readonly string mMimeType;

        /// <summary>
        /// Osztály konstruktora.
        /// </summary>
        /// <param name="response">Aláírt adat</param>
        /// <param name="mimeType">Adatformátum</param>
		public XSignDataResponse(byte[] response, string mimeType)
        {
            mResponse = response;
            mMimeType = mimeType;
        }

        /// <summary>
        /// Adatformátum lekérése.
        /// </summary>
        public string MimeType
        {
            get {return mMimeType;}
        }

        /// <summary>
        /// Aláírt adat lekérése.        
        /// </summary> 
		public byte[] Response
        {
            get {return mResponse;}
        }
    }
}
