using System;
using Microsoft.Win32;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Represents a Reference node of the Signature of an XSign Dossier.
    /// </summary>
    public class XSignSignatureReference
    {
        /// <summary>
        /// All fields are fixed at construction except mExtension, which caches the registry
        /// lookup.
        /// </summary>
        private string mDigestMethod;
        private byte[] mDigestValue;
        private string mMIMEType;
        private string mURI;
        private string mType;
        private string mExtension;
        IXSignDocument mDocument;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="digestMethod">The metthod used to calculate the digest</param>
        /// <param name="digestValue">The digest</param>
        /// <param name="mimeType">The mime type</param>
        /// <param name="uri">The URI</param>
        /// <param name="type">The reference type</param>
        /// <param name="document">The underlying document. The signing interface must be present in this object.</param>
        public XSignSignatureReference(
            string digestMethod,
            byte[] digestValue,
            string mimeType,
            string uri,
            string type,
            IXSignDocument document)
        {
            mDigestMethod = digestMethod;
            // The array is kept by reference, not copied, and DigestValue returns that same array,
            // so changes by any holder are seen everywhere.
            mDigestValue = digestValue;
            mMIMEType = mimeType;
            mURI = uri;
            mType = type;
            mDocument = document;
        }

        /// <summary>
        /// The method used for digesting.
        /// </summary>
        public string DigestMethod
        {
            get { return mDigestMethod; }
        }
        /// <summary>
        /// The digest.
        /// </summary>
        public byte[] DigestValue
        {
            get { return mDigestValue; }
        }
        /// <summary>
        /// The MIME type
        /// </summary>
        public string MIMEType
        {
            get { return mMIMEType; }
        }
        /// <summary>
        /// The URI
        /// </summary>
        public string URI
        {
            get { return mURI; }
        }
        /// <summary>
        /// The Type
        /// </summary>
        public string Type
        {
            get { return mType; }
        }
        /// <summary>
        /// Gets the extension registered for the mime type of this reference.
        /// </summary>
        public string Extension
        {
            get
            {
                if (mExtension != null)
                    return mExtension;
                // Reads the Extension value under HKCR MIME\Database\Content Type\<mime type>.
                // Both a missing key and a missing value cache an empty string. Because the empty
                // string is non-null, the registry is read at most once per instance.
                RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"MIME\Database\Content Type\" + mMIMEType, false);
                object extension = (key != null) ? key.GetValue("Extension", null) : null;
                mExtension = (extension != null) ? extension.ToString() : string.Empty;

                return mExtension;
            }
        }
        /// <summary>
        /// Saves the reference to the specified file location.
        /// </summary>
        /// <param name="documentPath">The location of the file</param>
        public void Save(string documentPath)
        {
            ((ISaveableDocument)mDocument).Save(documentPath);
        }
    }
}
