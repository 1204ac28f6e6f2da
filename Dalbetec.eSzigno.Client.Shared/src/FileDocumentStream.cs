/*
 * Supplies a document from a file path: Extension comes from the path, and each CreateStream call
 * reads the whole file into a new in-memory stream.
 */
using System.IO;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class FileDocumentStream : IDocumentStream
    {
        string mFilePath;

        public FileDocumentStream(string filePath)
        {
            this.mFilePath = filePath;
        }

        #region IDocumentStream Members

        public string Extension
        {
            get 
            {
                return Path.GetExtension(mFilePath);
            }
        }

        public System.IO.Stream CreateStream()
        {
            return new MemoryStream(File.ReadAllBytes(mFilePath)); 
        }

        #endregion
    }
}
