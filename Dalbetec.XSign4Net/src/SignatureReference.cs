using Dalbetec.XSign4Net.ES3;
using Microsoft.Win32;

namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// Aláírás dokumentumainak tulajdonságait reprezentáló osztály.
	/// </summary>
	public class SignatureReference
	{
		private readonly string mDigestMethod;
		private readonly byte[] mDigestValue;
		private readonly string mMIMEType;
		private readonly string mURI;
		private readonly string mType;
		/// <summary>
		/// The extension is filled lazily on first read and not readonly, because it caches the
		/// registry lookup.
		/// </summary>
		private string mExtension;
		private readonly ES3Document mDocument;

		/// <summary>
		/// A dokumentumot reprezentáló osztály konstruktora.
		/// </summary>
		/// <param name="digestMethod">Az alkalmazott összegzőfüggvény teljes URI-ja</param>
		/// <param name="digestValue">A dokumentum összegzőértéke</param>
		/// <param name="mimeType">Dokumentum MIME típusa</param>
		/// <param name="uri">Dokumentum URI-ja</param>
		/// <param name="type">Dokumentum típusa (aláírás esetén &quot;SIGNATURE&quot;)</param>
		/// <param name="document">A dokumentum tartalmát elérő interfész</param>
		public SignatureReference(string digestMethod, byte[] digestValue, string mimeType, string uri, string type, ES3Document document)
		{
			mDigestMethod = digestMethod;
			mDigestValue = digestValue;
			mMIMEType = mimeType;
			mURI = uri;
			mType = type;
			mDocument = document;
		}

		/// <summary>
		/// Dokumentum összegző algoritmusának URI-ja.
		/// </summary>
		public string DigestMethod
		{
			get { return mDigestMethod; }
		}

		/// <summary>
		/// Dokumentum összegzőértéke.
		/// </summary>
		public byte[] DigestValue
		{
			get { return mDigestValue; }
		}

		/// <summary>
		/// Dokumentum MIME típusa.
		/// </summary>
		public string MIMEType
		{
			get { return mMIMEType; }
		}

		/// <summary>
		/// Dokumentum URI-ja.
		/// </summary>
		public string URI
		{
			get { return mURI; }
		}

		/// <summary>
		/// Dokumentum típusa. Az aláíráshoz &quot;SIGNATURE&quot; értékűnek kell lennie.
		/// </summary>
		public string Type
		{
			get { return mType; }
		}

		/// <summary>
		/// Dokumentum kiterjesztése.
		/// </summary>
		public string Extension
		{
			get 
			{
				if (mExtension != null) return mExtension;

				// The lookup uses the Windows MIME database. An unknown or null MIME type gives an
				// empty string, which is cached too, so the registry is read only once.
				RegistryKey mimeTypeKey = Registry.ClassesRoot.OpenSubKey("MIME\\Database\\Content Type\\" + mMIMEType, false);
				object extension = mimeTypeKey?.GetValue("Extension");
			    mExtension = extension != null ? extension.ToString() : string.Empty;
				return mExtension; 
			}
		}

		/// <summary>
		/// Dokumentum tartalmának mentése fájlba.
		/// </summary>
		/// <param name="documentPath">Fájl neve</param>
		public void Save(string documentPath)
		{
			// mDocument may be null when constructed so, and then this throws.
			mDocument.Save(documentPath);
		}

		/// <summary>
		/// A dokumentum neve.
		/// </summary>
		/// <returns>A dokumentum neve</returns>
		public string getTitle()
		{
			return mDocument.Title;
		}
	}
}
