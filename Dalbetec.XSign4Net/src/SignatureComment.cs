using System.IO;

namespace Dalbetec.XSign4Net
{
    /// <summary>
	/// Aláíráshoz fűzhető megjegyzés tulajdonságait tartalmazó osztály.
    /// </summary>
    public class SignatureComment : ISaveableDocument
    {
        private string mTitle;
		/// <summary>
		/// The array is stored by reference, so later changes to it by the caller show in Content
		/// and Save.
		/// </summary>
		private readonly byte[] mContent;
        private string mMIMEType;
        private string mExtension;

        /// <summary>
		/// A megjegyzést kezelő osztály konstruktora.
        /// </summary>
		/// <param name="title">Megjegyzés neve</param>
		/// <param name="content">Megjegyzés tartalma</param>
		/// <param name="mimeType">Megjegyzés MIME típusa</param>
		/// <param name="extension">Megjegyzés kiterjesztése</param>
        public SignatureComment(string title, byte[] content, string mimeType, string extension)
        {
            mTitle = title;
            mContent = content;
            mMIMEType = mimeType;
            mExtension = extension;
        }

        /// <summary>
		/// A megjegyzés nevének lekérdezése és beállítása.
        /// </summary>
		/// <seealso cref="ISaveableDocument.Title"/>
        public string Title
        {
            get { return mTitle; }
            set { mTitle = value; }
        }

		/// <summary>
		/// A MIME típusának lekérdezése és beállítása.
		/// </summary>
		/// <seealso cref="ISaveableDocument.MIMEType"/>
		public string MIMEType
		{
			get { return mMIMEType; }
			set { mMIMEType = value; }
		}
        
        /// <summary>
		/// A megjegyzés kiterjesztésének lekérdezése és beállítása.
        /// </summary>
		/// <seealso cref="ISaveableDocument.Extension"/>
        public string Extension
        {
            get { return mExtension; }
            set { mExtension = value; }
        }

		/// <summary>
		/// Megjegyzés tartalmának lekérdezése.
		/// </summary>
		public byte[] Content
		{
			get { return mContent; }
		}

		/// <summary>
		/// Overwrites any existing file at the path.
		/// </summary>
		public void Save(string path)
		{
			File.WriteAllBytes(path, mContent);
		}
    }
}
