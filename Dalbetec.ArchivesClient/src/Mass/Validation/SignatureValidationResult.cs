/*
 * Read-only view of one signature element in validation XML, exposing its attributes through
 * DossierValidationResult.GetAttributeValue. The boolean properties normalise the text before
 * comparing it.
 */
using System;
using System.Xml;

namespace Dalbetec.ArchivesClient.Mass.Validation
{
    public class SignatureValidationResult
    {
        /// <summary>
        /// Element and attribute names read from the signature element.
        /// </summary>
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

        public string XadesTypeText
        {
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_XADES_TYPE); }
        }

        public bool Valid
        {
            // Whitespace and case are ignored, so " ok " counts as valid. Any other value, an
            // error message included, is invalid.
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_VALIDATION_RESULT).Trim().ToUpper() == "OK"; }
        }

        public bool Applicable
        {
            get
            {
                // Only "notapplicable", in any case and with surrounding spaces ignored, makes the
                // signature not applicable.
                return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_VALIDATION_RESULT).Trim().ToLower() !=
                       "notapplicable";
            }
        }

        public string ErrorMessage
        {
            // Returns the same validationResult attribute that Valid and Applicable interpret,
            // untrimmed, so for a valid signature it holds the OK text rather than an error.
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_VALIDATION_RESULT); }
        }

        public bool Extensible
        {
            // True only for "true", ignoring case and surrounding whitespace.
            get { return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_EXTENSIBLE).Trim().ToLower() == "true"; }
        }
    }
}
