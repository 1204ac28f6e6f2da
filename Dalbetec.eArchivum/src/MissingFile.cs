using Dalbetec.ArchivesClient;

namespace Dalbetec.eArchivum
{
    /// <summary>
    /// Hianyzo file leiroja. A jellemzok a catalogbol kerulnek ki.
    /// </summary>
    public class MissingFile
    {
        private CatalogEntry mEntry;

        public string FileName { get; set; }

        public MissingFile(CatalogEntry entry, string fileName)
        {
            mEntry = entry;
            FileName = fileName;
        }

        public CatalogEntry Entry { get { return mEntry; } }
    }
}
