using System.Collections.Generic;
using System.Xml;

namespace Dalbetec.ArchivesClient.Mass.Validation
{
    /// <summary>
    /// Egy e-akta dokumentum verifikálásának eredményét tartalmazó osztály.
    /// </summary>
    public class DocumentValidationResult
    {
        public const string DOCUMENT_NODE_NAME = "document";
        public const string DOCUMENT_ATTRIBUTE_TITLE = "title";
        public const string DOCUMENT_ATTRIBUTE_MIMETYPE = "mimeType";
        public const string DOCUMENT_ATTRIBUTE_FILE_EXTENSION = "fileExtension";
        public const string DOCUMENT_ATTRIBUTE_SIGNED = "signed";

        private XmlDocument mXmlDoc;
        private XmlElement mXmlElement;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="xmlDoc">Az ellenõrzési eredmény XML dokumentuma.</param>
        /// <param name="xmlElement">Az ellenõrzési eredmény XML dokumentumának a dokumentumelemét leíró elem.</param>
        public DocumentValidationResult(XmlDocument xmlDoc, XmlElement xmlElement)
        {
            mXmlDoc = xmlDoc;
            mXmlElement = xmlElement;
        }

        /// <summary>
        /// A dokumentum neve.
        /// </summary>
        public string Title
        {
            get
            {
                return DossierValidationResult.GetAttributeValue(mXmlElement, DocumentValidationResult.DOCUMENT_ATTRIBUTE_TITLE);
            }
        }

        /// <summary>
        /// A dokumentum MIME típusa.
        /// </summary>
        public string MimeType
        {
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, DocumentValidationResult.DOCUMENT_ATTRIBUTE_MIMETYPE); }
        }

        /// <summary>
        /// A dokumentum kiterjesztése.
        /// </summary>
        public string FileExtension
        {
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, DocumentValidationResult.DOCUMENT_ATTRIBUTE_FILE_EXTENSION); }
        }

        /// <summary>
        /// A dokumentum aláírt-e.
        /// </summary>
        public bool Signed
        {
            // A missing attribute throws ValidationXmlParseException from GetAttributeValue; any
            // value other than "true", ignoring case and spaces, counts as unsigned.
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, DocumentValidationResult.DOCUMENT_ATTRIBUTE_SIGNED).Trim().ToLower() == "true"; }
        }

        /// <summary>
        /// Az elemihez tartozó metaadatok hibáinak mapje.
        /// </summary>
        /// <returns>Az elemihez tartozó metaadatok hibáinak mapje.</returns>
        public Dictionary<string, string> GetMetaDataErrorsMap()
        {
            return DossierValidationResult.GetMetaDataErrorsMap(mXmlElement);
        }

        /// <summary>
        /// Hozzáad egy metaadat hibát az ellenõrzési eredményhez.
        /// </summary>
        /// <param name="fieldName">A metaadat neve.</param>
        /// <param name="errorMessage">A hiaba üzenete.</param>
        public void AddMetaDataError(string fieldName, string errorMessage)
        {
            DossierValidationResult.AddMetaDataError(mXmlDoc, mXmlElement, fieldName, errorMessage);
        }

        /// <summary>
        /// Igazzal tér vissza ha a dokumentum e-dosszià.
        /// </summary>
        public bool EDossier
        {
            // Only the first child is checked, so a dossier element that is not first is not
            // recognised.
            get { return mXmlElement.ChildNodes.Count > 0 && mXmlElement.ChildNodes[0].Name == DossierValidationResult.DOSSIER_NODE_NAME; }
        }

        /// <summary>
        /// Visszaadja a hozzá tartozó dosszié ellenõrzési eredményét.
        /// </summary>
        /// <returns>A hozzá tartozó dosszié ellenõrzési eredménye.</returns>
        public DossierValidationResult GetDossierValidationResult()
        {
            if (!EDossier)
            {
                return null;
            }
            else
            {
                return new DossierValidationResult(mXmlDoc, (XmlElement)mXmlElement.ChildNodes[0]);
            }
        }

        /// <summary>
        /// Visszaadja a hozzá tartozó aláírások ellenõrzési eredményének listáját.
        /// </summary>
        /// <returns>A hozzá tartozó aláírások ellenõrzési eredményénekslistája.</returns>
        public List<SignatureValidationResult> GetSignatureValidationResults()
        {
            return DossierValidationResult.GetSignatureValidationResults(mXmlElement);
        }
    }
}
