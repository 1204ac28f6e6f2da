using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Dalbetec.ArchivesClient.Mass.Validation
{
    /// <summary>
    /// Egy e-akta dosszié verifikálásának eredményét tartalmazó osztály.
    /// </summary>
    public class DossierValidationResult
    {
        public const string DOSSIER_NODE_NAME = "dossier";
        public const string DOSSIER_ATTRIBUTE_IDENTIFIER = "identifier";
        public const string DOSSIER_ATTRIBUTE_TITLE = "title";
        public const string DOSSIER_ATTRIBUTE_TYPE = "type";
        public const string DOSSIER_ATTRIBUTE_CREATION_TIME = "creationTime";
        public const string DOSSIER_ATTRIBUTE_esNAMESPACE = "esNamespace";
        public const string DOSSIER_ATTRIBUTE_DOSSIER_EXPIRY_DATE = "dossierExpiryDate";

        public const string METADATA_NODE_NAME = "metadata";
        public const string METADATA_ATTRIBUTE_FIELD_NAME = "field";
        public const string METADATA_ATTRIBUTE_ERROR_MESSAGE = "error";

        private XmlDocument mXml;
        private XmlElement mXmlElement;

        public DossierValidationResult(string rawXml)
        {
            mXml = new XmlDocument();
            // With no resolver, external entities and DTDs are not fetched while loading.
            mXml.XmlResolver = null;
            mXml.LoadXml(rawXml);
            mXmlElement = mXml.DocumentElement;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="xmlDocument">Az ellenõrzési eredmény XML dokumentuma.</param>
        /// <param name="xmlElement">Az ellenõrzési eredmény XML dokumentumának a dosszié elemét leíró elem.</param>
        internal DossierValidationResult(XmlDocument xmlDocument, XmlElement xmlElement)
        {
            mXml = xmlDocument;
            mXmlElement = xmlElement;
        }

        /// <summary>
        /// A dosszié egyedi azonosítója.
        /// </summary>
        public string Identifier
        {
            get
            {
                return GetAttributeValue(mXmlElement, DossierValidationResult.DOSSIER_ATTRIBUTE_IDENTIFIER);
            }
        }

        /// <summary>
        /// A dosszié elnevezése.
        /// </summary>
        public string Title
        {
            get
            {
                return GetAttributeValue(mXmlElement, DossierValidationResult.DOSSIER_ATTRIBUTE_TITLE);
            }
        }

        /// <summary>
        /// A dosszié típusának elnevezése.
        /// </summary>
        public string Type
        {
            get
            {
                return GetAttributeValue(mXmlElement, DossierValidationResult.DOSSIER_ATTRIBUTE_TYPE);
            }
        }

        /// <summary>
        /// A dosszié létrehozásának idõpontja. UTC
        /// </summary>
        public DateTime CreationTime
        {
            get
            {
                // Utc mode converts the parsed time to UTC; a malformed value throws
                // FormatException.
                return XmlConvert.ToDateTime(GetAttributeValue(mXmlElement, DossierValidationResult.DOSSIER_ATTRIBUTE_CREATION_TIME), XmlDateTimeSerializationMode.Utc);
            }
        }

        /// <summary>
        /// A dosszié névtere.
        /// </summary>
        public Uri EsNamespace
        {
            get
            {
                // Needs an absolute URI, otherwise the Uri constructor throws UriFormatException.
                return new Uri(GetAttributeValue(mXmlElement, DossierValidationResult.DOSSIER_ATTRIBUTE_esNAMESPACE));
            }
        }

        /// <summary>
        /// A dosszié lejárati dátuma. UTC 
        /// </summary>
        public DateTime DossierExpiryDate
        {
            get
            {
                return XmlConvert.ToDateTime(GetAttributeValue(mXmlElement, DossierValidationResult.DOSSIER_ATTRIBUTE_DOSSIER_EXPIRY_DATE), XmlDateTimeSerializationMode.Utc);
            }
        }

        /// <summary>
        /// Visszaadja az XML elem egy attribútum értékét.
        /// </summary>
        /// <param name="xmlElement">Az XML elem.</param>
        /// <param name="key">Az attribútum neve.</param>
        /// <returns>Az attribútum értéke.</returns>
        internal static string GetAttributeValue(XmlElement xmlElement, string key)
        {
            try
            {
                // A missing attribute makes the indexer return null, and the resulting
                // NullReferenceException is wrapped here together with the attribute and node
                // names.
                return xmlElement.Attributes[key].Value;
            }
            catch (Exception ex)
            {
                throw new ValidationXmlParseException(String.Format("Error while getting attribute {0} of node {1}", key, xmlElement.Name), ex);
            }
        }

        /// <summary>
        /// Visszaadja a belsõ dokumentumok verifikálásának eredményét.
        /// </summary>
        /// <returns>A dosszié belsõ dokumentumainak verifikálási eredménye.</returns>
        public List<DocumentValidationResult> GetDocumentValidationResults()
        {
            List<DocumentValidationResult> result = new List<DocumentValidationResult>();

            // The cast in foreach throws InvalidCastException if the element has text, comment or
            // whitespace children.
            foreach (XmlElement node in mXmlElement.ChildNodes)
            {
                if (node.Name == DocumentValidationResult.DOCUMENT_NODE_NAME)
                {
                    result.Add(new DocumentValidationResult(mXml, node));
                }
            }

            return result;
        }

        /// <summary>
        /// Visszaadja a dossziéhoz tartozó aláírások verifikálásának eredményét.
        /// </summary>
        /// <returns>A dossziéhoz tartozó aláírások verifikálási eredménye.</returns>
        public List<SignatureValidationResult> GetSignatureValidationResults()
        {
            return GetSignatureValidationResults(mXmlElement);
        }

        /// <summary>
        /// Visszaadja az egy XML elemhez tartozó összes aláírás verifikálásának eredményét.
        /// </summary>
        /// <param name="xmlElement">Az XML elem.</param>
        /// <returns>Az XML elemhez tartozó összes aláírás verifikálási eredménye.</returns>
        internal static List<SignatureValidationResult> GetSignatureValidationResults(XmlElement xmlElement)
        {
            List<SignatureValidationResult> result = new List<SignatureValidationResult>();

            foreach (XmlElement node in xmlElement.ChildNodes)
            {
                if (node.Name == SignatureValidationResult.SIGNATURE_NODE_NAME)
                {
                    result.Add(new SignatureValidationResult(node));
                }
            }

            return result;
        }

        /// <summary>
        /// Visszaadja a dossziéhoz tartozó metaadatok hibáinak mapjét.
        /// </summary>
        /// <returns>A dossziéhoz tartozó metaadatok hibáinak mapje.</returns>
        public Dictionary<string, string> GetMetaDataErrorsMap()
        {
            return GetMetaDataErrorsMap(mXmlElement);
        }

        /// <summary>
        /// Visszaadja az egy XML elemhez tartozó metaadatok hibáit.
        /// </summary>
        /// <param name="xmlElement">Az XML elem.</param>
        /// <returns>Az XML elemhez tartozó metaadatok hibáinak mapje.</returns>
        internal static Dictionary<string, string> GetMetaDataErrorsMap(XmlElement xmlElement)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            foreach (XmlElement node in xmlElement.ChildNodes)
            {
                if (node.Name == METADATA_NODE_NAME)
                {
                    // Add throws ArgumentException on a duplicate field name, and a missing
                    // attribute throws NullReferenceException, which is not wrapped here.
                    result.Add(node.Attributes[METADATA_ATTRIBUTE_FIELD_NAME].Value, node.Attributes[METADATA_ATTRIBUTE_ERROR_MESSAGE].Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Hozzáad egy metaadat hibát az ellenõrzési eredményhez.
        /// </summary>
        /// <param name="fieldName">A metaadat neve.</param>
        /// <param name="errorMessage">A hiaba üzenete.</param>
        public void AddMetaDataError(string fieldName, string errorMessage)
        {
            AddMetaDataError(mXml, mXmlElement, fieldName, errorMessage);
        }

        /// <summary>
        /// Hozzáad egy metaadat hibát az ellenõrzési eredményhez.
        /// </summary>
        /// <param name="xmlDocument">Az ellenõrzési eredmény XML dokumentuma.</param>
        /// <param name="xmlElement">Az ellenõrzési eredmény XML dokumentumának azon elemét leíró elem, ahova fel akarjuk venni a hibát.</param>
        /// <param name="fieldName">A metaadat neve.</param>
        /// <param name="errorMessage">A hiaba üzenete.</param>
        internal static void AddMetaDataError(XmlDocument xmlDocument, XmlElement xmlElement, string fieldName, string errorMessage)
        {
            // The element is created without a namespace and added after the existing children.
            XmlNode metadataNode = xmlDocument.CreateElement(METADATA_NODE_NAME);

            XmlAttribute fieldNameAttribute = xmlDocument.CreateAttribute(METADATA_ATTRIBUTE_FIELD_NAME);
            fieldNameAttribute.Value = fieldName;
            metadataNode.Attributes.Append(fieldNameAttribute);

            XmlAttribute errorMessageAttribute = xmlDocument.CreateAttribute(METADATA_ATTRIBUTE_ERROR_MESSAGE);
            errorMessageAttribute.Value = errorMessage;
            metadataNode.Attributes.Append(errorMessageAttribute);

            xmlElement.AppendChild(metadataNode);
        }

        /// <summary>
        /// Visszaadja a verifikálás során képzett XML lényegtelen formázásmentes szöveges alakját. Pusztán hibakeresési célból!
        /// </summary>
        /// <returns>A verifikálás során képzett XML szöveges alakja.</returns>
        public override string ToString()
        {
            using (StringWriter writer = new StringWriter())
            {
                mXml.Save(writer);

                return writer.ToString();
            }
        }
    }
}
