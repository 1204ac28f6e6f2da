/*
 * Wraps a dossier element of a validation report. The public constructor parses the raw XML and
 * loads the value of the Metadata attribute as a separate XML document. The internal constructor
 * wraps a nested dossier element inside an existing document. Frame signatures are the direct
 * signature children plus, for each asic child, the frame signatures that ASiCValidationResult
 * computes. The shared GetAttributeValue helper, used by the other validation classes, is also
 * defined here.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace Dalbetec.eSzigno.Client.Shared.Validation
{
	public class DossierValidationResult : IContainerValidationResult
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
		public const string DOSSIER_ATTRIBUTE_METADATA = "Metadata";
		public const string ASIC_NODE_NAME = "asic";
		private XmlDocument mXml;
		private XmlElement mXmlElement;
		private XmlDocument mMetaXml;
		private string mTitle; //Human readable title
		public DossierValidationResult(string rawXml)
		{
			mXml = new XmlDocument();
			mXml.LoadXml(rawXml);
			mXmlElement = mXml.DocumentElement;
			mMetaXml = null;
			XmlAttribute metaAttribute = mXmlElement.GetAttributeNode(DOSSIER_ATTRIBUTE_METADATA);
			if(metaAttribute != null)
			{
				mMetaXml = new XmlDocument();
				// Unlike ASiCValidationResult, a malformed metadata value is not caught here, so
				// the constructor throws.
				mMetaXml.LoadXml(metaAttribute.Value);
			}
			mTitle = String.Empty;
		}
		
		internal DossierValidationResult(XmlDocument xmlDocument, XmlElement xmlElement)
		{
			mXml = xmlDocument;
			mXmlElement = xmlElement;
			// mMetaXml stays null, so HasMetaData returns false for nested dossiers.
			mTitle = String.Empty;
		}
		public string Identifier
		{
			get
			{
				return GetAttributeValue(mXmlElement, DOSSIER_ATTRIBUTE_IDENTIFIER);
			}
		}
		public string Title
		{
			get
			{
				// The title is read from the attribute lazily and kept. An empty attribute is
				// re-read on every call, and setting an empty string brings back the attribute
				// lookup.
				if(mTitle.Length == 0)
				   mTitle = GetAttributeValue(mXmlElement, DOSSIER_ATTRIBUTE_TITLE);
				return mTitle;
			}
			set {
				mTitle = value;
			}
		}
		public string Type
		{
			get
			{
				return GetAttributeValue(mXmlElement, DOSSIER_ATTRIBUTE_TYPE);
			}
		}
		public DateTime CreationTime
		{
			get
			{
				// The value is parsed as an XML dateTime and returned with Kind Utc. An invalid
				// value throws FormatException.
				string valueOrig = GetAttributeValue(mXmlElement, DOSSIER_ATTRIBUTE_CREATION_TIME);
				// make it correct (we may get in a wrong way)
				// http://stackoverflow.com/questions/909005/difference-between-local-and-utc-time
				return XmlConvert.ToDateTime( valueOrig, XmlDateTimeSerializationMode.Utc );
			}
		}
		public Uri EsNamespace
		{
			get
			{
				// The Uri constructor throws when the attribute is not an absolute URI.
				return new Uri(GetAttributeValue(mXmlElement, DOSSIER_ATTRIBUTE_esNAMESPACE));
			}
		}
		public DateTime DossierExpiryDate
		{
			get
			{
				string valueOrig = GetAttributeValue(mXmlElement, DOSSIER_ATTRIBUTE_DOSSIER_EXPIRY_DATE);
				// make it correct (we may get in a wrong way)
				// http://stackoverflow.com/questions/909005/difference-between-local-and-utc-time
				return XmlConvert.ToDateTime( valueOrig, XmlDateTimeSerializationMode.Utc );
			}
		}
		internal static string GetAttributeValue(XmlElement xmlElement, string key)
		{
			try
			{
				// A missing attribute makes the indexer return null, and the resulting exception
				// is rethrown as ValidationXmlParseException naming both the attribute and the
				// node.
				return xmlElement.Attributes[key].Value;
			}
			catch (Exception e)
			{
				throw new ValidationXmlParseException(string.Format("Error while getting attribute {0} of node {1}", key, xmlElement.Name), e);
			}
		}
		public List<DocumentValidationResult> GetDocumentValidationResults()
		{
			List<DocumentValidationResult> ret = new List<DocumentValidationResult>();
			// The list is not cached, so each call builds new wrappers.
			foreach (XmlElement child in mXmlElement.ChildNodes)
			{
				if (child.Name == "document")
				{
					ret.Add(new DocumentValidationResult(mXml, child, this));
				}
			}
			return ret;
		}
		public List<SignatureValidationResult> GetFrameSignatureValidationResults() {
			// Frame signatures are the ones directly under the dossier element itself.
			return GetSignatureValidationResults(mXmlElement);
		}
		public List<SignatureValidationResult> GetSignatureValidationResults(XmlElement xmlElement)
		{
			List<SignatureValidationResult> ret = new List<SignatureValidationResult>();
			foreach (XmlElement child in xmlElement.ChildNodes)
			{
				if(child.Name == ASIC_NODE_NAME ){
					// asice and asics is handled as framing container signature
					ASiCValidationResult asicResult = new ASiCValidationResult(ASIC_NODE_NAME, child.OuterXml, null);
					ret.AddRange(asicResult.GetFrameSignatureValidationResults());
				}else if(child.Name == "signature")
				{
					ret.Add(new SignatureValidationResult(child));
				}
			}
			return ret;
		}
		public override String ToString()
		{
			using (var sw = new StringWriter())
			{
				// Serializes the whole owning XmlDocument, even for a nested dossier.
				mXml.Save(sw);
				return sw.ToString();
			}
		}
		public bool HasMetaData()
		{
			return mMetaXml != null;
		}
		public string GetMetadata(string name)
		{
			if (mMetaXml != null)
			{
				XmlNodeList nodeList = mMetaXml.GetElementsByTagName(name);
				if (nodeList.Count > 0 && nodeList[0].FirstChild != null)
				{
					return nodeList[0].FirstChild.Value;
				}
			}
			return "";
		}
	}
}
