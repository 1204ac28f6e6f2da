/*
 * Read view over one signature element of the validation XML, found by DossierValidationResult
 * through SIGNATURE_NODE_NAME. Each property re-reads an attribute through the shared
 * GetAttributeValue, so a missing attribute throws ValidationXmlParseException when the property
 * is read rather than at construction.
 */
using System;
using System.Xml;

namespace Dalbetec.XSign4Net.Validation
{
    public class SignatureValidationResult
    {
        public const string SIGNATURE_NODE_NAME = "signature";

        public const string SIGNATURE_ATTRIBUTE_SIGNER = "signer";
        public const string SIGNATURE_ATTRIBUTE_TYPE = "type";
        public const string SIGNATURE_ATTRIBUTE_TYPE_VERBOSE = "typeVerbose";
        public const string SIGNATURE_ATTRIBUTE_XADES_TYPE = "xadesType";
        public const string SIGNATURE_ATTRIBUTE_VALIDATION_RESULT = "validationResult";
        public const string SIGNATURE_ATTRIBUTE_EXTENSIBLE = "extensible";

        private XmlElement mXmlElement;

        public SignatureValidationResult(XmlElement xmlElement)
        {
            mXmlElement = xmlElement;
        }

        public string Signer
        {
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_SIGNER); }
        }

        public string Type
        {
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_TYPE); }
        }

        public string TypeVerbose
        {
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_TYPE_VERBOSE); }
        }
                
        /// <summary>
        /// Az aláírás típusát textuálisan tartalmazó string.
        /// </summary>
        public string XadesTypeText
        {
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_XADES_TYPE); }
        }

        public bool Valid
        {
            // Valid, Applicable and ErrorMessage all read validationResult. Valid needs OK in any
            // case after trimming, Applicable is false only for notapplicable, and ErrorMessage
            // returns the raw text, which is OK for a valid signature.
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_VALIDATION_RESULT).Trim().ToUpper() == "OK"; }
        }

        public bool Applicable
        {
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_VALIDATION_RESULT).Trim().ToLower() != "notapplicable"; }
        }

        public string ErrorMessage
        {
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_VALIDATION_RESULT); }
        }

        public bool Extensible
        {
            // True only for true in any case after trimming; any other text gives false.
            get{ return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_EXTENSIBLE).Trim().ToLower() == "true";}
        }

    }

}
