/*
 * Wraps one signature element of a validation report and exposes its attributes as properties.
 * Nothing is cached: every property reads the element again through
 * DossierValidationResult.GetAttributeValue, so results match the element at the time of the call.
 * The constants name the element and its attributes, and the boolean properties turn attribute
 * text into flags by trimmed, case-insensitive comparison.
 */
using System;
using System.Xml;

using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared.Validation
{
    /// <summary>
    /// This class represents the result of signature validation.
    /// </summary>
    public class SignatureValidationResult
    {
        /// <summary>
        /// Pertains to the signature node name of the validation result xml.
        /// There can be multiple signature nodes at the root level.
        /// </summary>
        public const String SIGNATURE_NODE_NAME = "signature";

        /// <summary>
        /// The "signer" attribute of the <see cref="SignatureValidationResult.SIGNATURE_NODE_NAME"/> node.
        /// </summary>
        public const String SIGNATURE_ATTRIBUTE_SIGNER = "signer";
        /// <summary>
        /// The "type" attribute of the <see cref="SignatureValidationResult.SIGNATURE_NODE_NAME"/> node.
        /// </summary>
        public const String SIGNATURE_ATTRIBUTE_TYPE = "type";
        /// <summary>
        /// The "typeVerbose" attribute of the <see cref="SignatureValidationResult.SIGNATURE_NODE_NAME"/> node.
        /// </summary>
        public const String SIGNATURE_ATTRIBUTE_TYPE_VERBOSE = "typeVerbose";
        /// <summary>
        /// The "xadesType" attribute of the <see cref="SignatureValidationResult.SIGNATURE_NODE_NAME"/> node.
        /// </summary>
        public const String SIGNATURE_ATTRIBUTE_ADES_TYPE = "xadesType";
        /// <summary>
        /// The "validationResult" attribute of the <see cref="SignatureValidationResult.SIGNATURE_NODE_NAME"/> node.
        /// </summary>
        public const String SIGNATURE_ATTRIBUTE_VALIDATION_RESULT = "validationResult";
        /// <summary>
        /// The "extensible" attribute of the <see cref="SignatureValidationResult.SIGNATURE_NODE_NAME"/> node.
        /// </summary>
        public const String SIGNATURE_ATTRIBUTE_EXTENSIBLE = "extensible";
        /// <summary>
        /// The "identifier" attribute of the <see cref="SignatureValidationResult.SIGNATURE_NODE_NAME"/> node.
        /// </summary>
        public const String SIGNATURE_ATTRIBUTE_IDENTIFIER = "identifier";

        /// <summary>
        /// Holds a reference to the caller's element, and all properties read from it.
        /// </summary>
        private XmlElement mXmlElement;

        /// <summary>
        /// Creates a new result with the specified XML element.
        /// </summary>
        /// <param name="xmlElement">Xml snippet.</param>
        public SignatureValidationResult(XmlElement xmlElement)
        {
            mXmlElement = xmlElement;
        }

        /// <summary>
        /// Gets the identifier of the signer.
        /// </summary>
        public string Signer
        {
            get
            {
                return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_SIGNER);
            }
        }

        /// <summary>
        /// Gets the type of the signature.
        /// </summary>
        public string Type
        {
            get
            {
                return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_TYPE);
            }
        }

        /// <summary>
        /// Gets the verbose type of the signature.
        /// </summary>
        public string TypeVerbose
        {
            get
            {
                return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_TYPE_VERBOSE);
            }
        }

        /// <summary>
        /// Gets a string that represents the extended electronic signature type in textual form.
        /// </summary>
        public string AdesTypeText
        {
            get
            {
                return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_ADES_TYPE);
            }
        }

        /// <summary>
        /// Tells whether the signature is valid.
        /// </summary>
        public bool Valid
        {
            get
            {
                // Only OK, in any letter case and with optional surrounding spaces such as " ok ",
                // counts as valid. Every other value, including notapplicable, gives false.
                return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_VALIDATION_RESULT).Trim().ToUpper() == "OK";
            }
        }

        /// <summary>
        /// Tells whether validation was applicable for the signature.
        /// </summary>
        public bool Applicable
        {
            get
            {
                // Reads the same attribute as Valid, and only notapplicable (case-insensitive)
                // makes this false, so an invalid signature still counts as applicable.
                return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_VALIDATION_RESULT).Trim().ToLower() != "notapplicable";
            }
        }

        /// <summary>
        /// Gets the error message of the validation result.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                // Returns the raw validationResult text unchanged, so for a valid signature it
                // holds OK rather than an error text.
                return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_VALIDATION_RESULT);
            }
        }

        /// <summary>
        /// Tells whether the signature can be extended.
        /// </summary>
        public bool Extensible
        {
            get
            {
                // Only true (trimmed and case-insensitive) counts, so a value such as yes or 1
                // gives false.
                return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_EXTENSIBLE).Trim().ToLower() == "true";
            }
        }

        /// <summary>
        /// Gets the Advanced Electronic Signature type of the signature.
        /// </summary>
        public XSignAdesType AdesType
        {
            get
            {
                string adesType = DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_ADES_TYPE);
                // Keeps the text between the last '(' and the last ')' and puts X in front, so a
                // value ending in "(ABC)" becomes "XABC". Without parentheses both indexes are -1,
                // the length works out to -1 and Substring throws ArgumentOutOfRangeException.
                adesType = "X" + adesType.Substring(adesType.LastIndexOf('(') + 1, adesType.LastIndexOf(')') - adesType.LastIndexOf('(') - 1);
                // The built name is resolved through SignatureType.GetSignatureType, and its
                // adesType is converted through int, so the two enumerations must share numeric
                // values.
                return (XSignAdesType)(int)SignatureType.GetSignatureType(adesType).adesType;
            }
        }

        /// <summary>
        /// Gets the XML identifier of the signature.
        /// </summary>
        public string Identifier
        {
            get
            {
                return DossierValidationResult.GetAttributeValue(mXmlElement, SIGNATURE_ATTRIBUTE_IDENTIFIER);
            }
        }
    }
}
