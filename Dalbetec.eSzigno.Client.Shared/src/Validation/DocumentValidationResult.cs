/*
 * Wraps one document element of a validation report. Its attributes are read through
 * DossierValidationResult.GetAttributeValue, which throws when an attribute is missing. Signature
 * lookup is delegated to the parent container, so ASiC and dossier containers apply their own
 * rules. A document whose first child is a dossier element is a nested dossier and is exposed as a
 * DossierValidationResult over the same XmlDocument.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Dalbetec.eSzigno.Client.Shared.Validation
{
	public class DocumentValidationResult
	{
		public const string DOCUMENT_NODE_NAME = "document";
		public const string DOCUMENTS_NODE_NAME = "documents";
		public const string DOCUMENT_ATTRIBUTE_TITLE = "title";
		public const string DOCUMENT_ATTRIBUTE_MIMETYPE = "mimeType";
		public const string DOCUMENT_ATTRIBUTE_FILE_EXTENSION = "fileExtension";
		public const string DOCUMENT_ATTRIBUTE_SIGNED = "signed";
		public const string DOCUMENT_FORMAT_CHECKED = "formatChecked";

		private XmlDocument mXmlDoc;
		private XmlElement mXmlElement;
		/// <summary>
		/// The container whose GetSignatureValidationResults decides which signatures belong to
		/// this document.
		/// </summary>
		private IContainerValidationResult mParentContainer;

		public DocumentValidationResult(XmlDocument xmlDoc, XmlElement xmlElement, IContainerValidationResult parent)
		{
			mXmlDoc = xmlDoc;
			mXmlElement = xmlElement;
			mParentContainer = parent;
		}
		public String Title
		{
			get
			{
				return DossierValidationResult.GetAttributeValue(mXmlElement, DOCUMENT_ATTRIBUTE_TITLE);
			}
		}
		public String MimeType
		{
			get
			{
				return DossierValidationResult.GetAttributeValue(mXmlElement, DOCUMENT_ATTRIBUTE_MIMETYPE);
			}
		}
		public String FileExtension
		{
			get
			{
				return DossierValidationResult.GetAttributeValue(mXmlElement, DOCUMENT_ATTRIBUTE_FILE_EXTENSION);
			}
		}
		public bool Signed 
		{
			get
			{
				// True only for "true", ignoring case and surrounding whitespace. For example, "
				// TRUE " gives true.
				return DossierValidationResult.GetAttributeValue(mXmlElement, DOCUMENT_ATTRIBUTE_SIGNED).Trim().ToLower() == "true";
			}
		}
		public bool FormatOK
		{
			get
			{
				// Anything but "false" counts as OK, including an empty value. A missing attribute
				// still throws.
				return DossierValidationResult.GetAttributeValue(mXmlElement, DOCUMENT_FORMAT_CHECKED).Trim().ToLower() != "false";
			}
		}
		public bool EDossier
		{
			get
			{
				// Only the first child node is checked. An element with no children gives false.
				return mXmlElement.ChildNodes.Count == 0 ? false : mXmlElement.ChildNodes[0].Name == "dossier";
			}
		}
		public DossierValidationResult GetDossierValidationResult()
		{
			if (!EDossier) return null;
			// The internal constructor is used, so the nested dossier carries no metadata.
			return new DossierValidationResult(mXmlDoc, (XmlElement)mXmlElement.ChildNodes[0]);
		}
		public List<SignatureValidationResult> GetSignatureValidationResults()
		{
			return mParentContainer.GetSignatureValidationResults(mXmlElement);
		}
	}
}
