/*
 * Describes one schema as a read-only record of its title, description, namespace, location and
 * document type. Each value is fixed in the constructor and returned unchanged by its property.
 */
namespace Dalbetec.eSzigno.Client.Shared.Schemas
{
    public class SchemaInfo
    {
        private string mTitle;
        private string mDescription;
        private string mSchemaNamespace;
        private string mSchemaLocation;
        private DocumentType mDocumentType;
        private LocalizedString mLoc;

        /// <summary>
        /// Arguments are stored without checks, so a null passed here comes back as null from the
        /// matching property.
        /// </summary>
        public SchemaInfo(string title, string description, string schemaNamespace,
            string schemaLocation, DocumentType documentType)
        {
            mLoc = LocalizedString.Instance;
            mTitle = title;
            mDescription = description;
            mSchemaNamespace = schemaNamespace;
            mSchemaLocation = schemaLocation;
            mDocumentType = documentType;
        }

        public string Title
        {
            get { return mTitle; }
        }

        public string Description
        {
            get { return mDescription; }
        }

        public string SchemaNamespace
        {
            get { return mSchemaNamespace; }
        }

        public string SchemaLocation
        {
            get { return mSchemaLocation; }
        }

        public DocumentType DocumentType
        {
            get { return mDocumentType; }
        }
    }
}
