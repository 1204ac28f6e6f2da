/*
 * Wraps a dossier element of the validation report XML and exposes its attributes, child document
 * and signature results, and metadata errors. The public constructor parses raw XML and uses its
 * root; the internal one lets DocumentValidationResult wrap a nested dossier inside the same
 * XmlDocument. The static helpers are shared with DocumentValidationResult and
 * SignatureValidationResult, so attribute lookup, metadata error handling and signature listing
 * behave the same at every level. Nothing is cached: every property reads the live XML, so
 * metadata errors added earlier show up in later calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Dalbetec.XSign4Net.Validation
{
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

        XmlDocument mXml;
        XmlElement mXmlElement;

        public DossierValidationResult(string rawXml)
        {
            mXml = new XmlDocument();
            // Malformed XML makes LoadXml throw XmlException here, before any property is
            // available.
            mXml.LoadXml(rawXml);
            mXmlElement = mXml.DocumentElement;
        }

        internal DossierValidationResult(XmlDocument xmlDocument, XmlElement xmlElement)
        {
            mXml = xmlDocument;
            mXmlElement = xmlElement;
        }

        public string Identifier
        {
            get { return GetAttributeValue(mXmlElement,  DOSSIER_ATTRIBUTE_IDENTIFIER); }
        }

        public string Title
        {
            get { return GetAttributeValue(mXmlElement, DOSSIER_ATTRIBUTE_TITLE); }
        }

        public string Type
        {
            get { return GetAttributeValue(mXmlElement, DOSSIER_ATTRIBUTE_TYPE); }
        }

        public DateTime CreationTime
        {
            // Parsed as an XML Schema dateTime and converted to UTC. Text that is not a valid
            // dateTime throws FormatException, which is not wrapped; DossierExpiryDate behaves the
            // same way.
            get { return XmlConvert.ToDateTime(GetAttributeValue(mXmlElement, DOSSIER_ATTRIBUTE_CREATION_TIME), XmlDateTimeSerializationMode.Utc); }
        }
        
        public Uri EsNamespace
        {
            // The attribute must hold an absolute URI, otherwise the Uri constructor throws
            // UriFormatException.
            get{ return new Uri(GetAttributeValue(mXmlElement, DOSSIER_ATTRIBUTE_esNAMESPACE));}
        }

        public DateTime DossierExpiryDate
        {
            get { return XmlConvert.ToDateTime(GetAttributeValue(mXmlElement, DOSSIER_ATTRIBUTE_DOSSIER_EXPIRY_DATE), XmlDateTimeSerializationMode.Utc); }
        }        

        internal static string GetAttributeValue(XmlElement xmlElement, string key)
        {
            try
            {
                // A missing attribute makes the indexer return null, so the Value access fails and
                // is rethrown as ValidationXmlParseException naming the key and the node.
                return xmlElement.Attributes[key].Value;
            }
            catch (Exception ex)
            {
                throw new ValidationXmlParseException(string.Format("Error while getting attribute {0} of node {1}", key, xmlElement.Name), ex);
            }
        }

        public List<DocumentValidationResult> GetDocumentValidationResults()
        {
            List<DocumentValidationResult> list = new List<DocumentValidationResult>();
            // Only direct children named document are returned, in document order. The foreach
            // casts every child to XmlElement, so a comment or text child throws
            // InvalidCastException.
            foreach (XmlElement node in mXmlElement.ChildNodes)
            {
                if (node.Name == DocumentValidationResult.DOCUMENT_NODE_NAME)
                {
                    list.Add(new DocumentValidationResult(mXml, node));
                    
                }
            }
            return list;
        }

        public List<SignatureValidationResult> GetSignatureValidationResults()
        {
            return GetSignatureValidationResults(mXmlElement);
        }

        internal static List<SignatureValidationResult> GetSignatureValidationResults(XmlElement xmlElement)
        {
            List<SignatureValidationResult> list = new List<SignatureValidationResult>();
            foreach (XmlElement node in xmlElement.ChildNodes)
            {
                if (node.Name == SignatureValidationResult.SIGNATURE_NODE_NAME)
                {
                    list.Add(new SignatureValidationResult(node));
                }
            }
            return list;
        }

        public Dictionary<string, string> GetMetaDataErrorsMap()
        {
            return GetMetaDataErrorsMap(mXmlElement);
        }

        internal static Dictionary<string, string> GetMetaDataErrorsMap(XmlElement xmlElement)
        {
            Dictionary<string, string> dictMetaDataErrorsMap = new Dictionary<string, string>();
            foreach (XmlElement node in xmlElement.ChildNodes)
            {
                if (node.Name == METADATA_NODE_NAME)
                {
                    // Dictionary.Add throws on a repeated field name, so adding two errors for one
                    // field makes later reads of this map fail.
                    dictMetaDataErrorsMap.Add(node.Attributes[METADATA_ATTRIBUTE_FIELD_NAME].Value, node.Attributes[METADATA_ATTRIBUTE_ERROR_MESSAGE].Value);
                }
            }
            return dictMetaDataErrorsMap;
        }

        public void AddMetaDataError(string fieldName, string errorMessage)
        {
            AddMetaDataError(mXml, mXmlElement, fieldName, errorMessage);
        }

        internal static void AddMetaDataError(XmlDocument xmlDocument, XmlElement xmlElement, string fieldName, string errorMessage)
        {
            // Nodes are created from the owning document so they can be appended to its element.
            // The new metadata element goes after all existing children.
            XmlNode metadata = xmlDocument.CreateElement(METADATA_NODE_NAME);
            XmlAttribute attribute = xmlDocument.CreateAttribute(METADATA_ATTRIBUTE_FIELD_NAME);
            attribute.Value = fieldName;
            metadata.Attributes.Append(attribute);
            attribute = xmlDocument.CreateAttribute(METADATA_ATTRIBUTE_ERROR_MESSAGE);
            attribute.Value = errorMessage;
            metadata.Attributes.Append(attribute);
            xmlElement.AppendChild(metadata);
        }

        public override string ToString()
        {
            using(StringWriter sw = new StringWriter()){
                // Saves the whole document, so a nested dossier returns the full report, not only
                // its own element.
                mXml.Save(sw);
                return sw.ToString();
            }
        }
    }
}
