/*
 * Read view over one document element of the validation XML, plus a way to record metadata errors
 * on it. Attribute properties re-read the element on each access through DossierValidationResult's
 * shared helpers. Edits go into the shared XmlDocument, so the owning dossier's ToString includes
 * them.
 */
using System.Collections.Generic;
using System.Xml;

namespace Dalbetec.XSign4Net.Validation
{
    public class DocumentValidationResult
    {
        public const string DOCUMENT_NODE_NAME = "document";
        public const string DOCUMENT_ATTRIBUTE_TITLE = "title";
        public const string DOCUMENT_ATTRIBUTE_MIMETYPE = "mimeType";
        public const string DOCUMENT_ATTRIBUTE_FILE_EXTENSION = "fileExtension";
        public const string DOCUMENT_ATTRIBUTE_SIGNED = "signed";

        private XmlDocument mXmlDoc;
        private XmlElement mXmlElement;

        public DocumentValidationResult(XmlDocument xmlDoc, XmlElement xmlElement)
        {
            mXmlDoc = xmlDoc;
            mXmlElement = xmlElement;
        }

        public string Title
        {
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, DOCUMENT_ATTRIBUTE_TITLE); }
        }

        public string MimeType
        {
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, DOCUMENT_ATTRIBUTE_MIMETYPE); }
        }

        public string FileExtension
        {
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, DOCUMENT_ATTRIBUTE_FILE_EXTENSION); }
        }

        public bool Signed
        {
            // True only for the text true in any letter case, ignoring surrounding whitespace; a
            // missing attribute throws ValidationXmlParseException.
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, DOCUMENT_ATTRIBUTE_SIGNED).Trim().ToLower() == "true"; }
        }

        public Dictionary<string, string> GetMetaDataErrorsMap()
        {
            return DossierValidationResult.GetMetaDataErrorsMap(mXmlElement);
        }

        public void AddMetaDataError(string fieldName, string errorMessage)
        {
            DossierValidationResult.AddMetaDataError(mXmlDoc, mXmlElement, fieldName, errorMessage);
        }

        public bool EDossier
        {
            get{
                // A nested dossier is recognised only when it is the first child node of the
                // document element.
                return mXmlElement.ChildNodes.Count > 0 && mXmlElement.ChildNodes[0].Name == DossierValidationResult.DOSSIER_NODE_NAME;
            }
        }

        public DossierValidationResult GetDossierValidationResult()
        {
            if (!EDossier)
                return null;
            // The nested result shares this XmlDocument, so metadata errors added through it land
            // in the same tree.
            return new DossierValidationResult(mXmlDoc, (XmlElement)mXmlElement.ChildNodes[0]);
        }

        public List<SignatureValidationResult> GetSignatureValidationResults()
        {
            return DossierValidationResult.GetSignatureValidationResults(mXmlElement);
        }
    }
}
