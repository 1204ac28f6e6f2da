/*
 * Enums and structs for calls into a native signing library. Every struct uses sequential layout
 * with Pack=1, so fields are laid out in declared order with no padding, and each native string or
 * buffer is an IntPtr. Variable-length data is held as a count followed by a pointer (the various
 * *_LIST types, XS_MAP, XS_CERTIFICATE_CHAIN), and these list structs are embedded by value inside
 * larger records such as attached OCSP and attribute-certificate data. XS_INFORMATION_ID takes its
 * values from XS_INFORMATION by cast, so both enums carry the same number for each shared item.
 * Reordering a field or changing its type changes every later offset.
 */
using Dalbetec.XSign4Net.ASiC;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.XSign4Net.ES3.Internal;
using System;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net.Internal
{
	/// <summary>
	///  Return status for functions.
	/// </summary>
	internal enum FunctionResults
	{
		/// <summary>
		/// Every status has an explicit number and XSR_OK is the only zero, so a result can be
		/// tested for success by comparing it with zero; renumbering a member changes which status
		/// an incoming value is read as.
		/// </summary>
		XSR_OK = 0,
		XSR_ARGUMENTS_BAD = 1,
		XSR_FUNCTION_FAILED = 2,
		XSR_INVALID_HANDLE_ERROR = 3,
		XSR_FILE_READ_ERROR = 4,
		XSR_FILE_WRITE_ERROR = 5,
		XSR_OUT_OF_MEMORY = 6,
		XSR_MODULE_NOT_FOUND = 7,
		XSR_NOT_INITIALIZED = 8,
		XSR_ACTION_CANCELLED = 9,
		XSR_CERTIFICATE_INVALID = 10,
		XSR_INCOMPLETE_VALIDATION = 11,
		XSR_END_OF_ITERATION = 12,
		XSR_NOT_A_DOSSIER = 13,
		XSR_NOT_IMPLEMENTED = 14,
		XSR_NOT_REGISTERED = 15,
		XSR_INPUT_NOT_XML = 16,
		XSR_SIGNATURE_CORRUPT = 17,
		XSR_INVALID_OPERATION = 18,
		XSR_BAD_PIN = 19,
		XSR_NO_SUCH_FILE = 20,
		XSR_PROTOCOL_ERROR = 21,
		XSR_PDF_SETTINGS_ERROR = 22,
		XSR_BAD_FILE_FORMAT = 23,
		XSR_CERT_NOT_REGISTERED = 24,
		XSR_BAD_USER_PASS = 25,
		XSR_CERT_NOT_MATCH_REQ = 26,
		XSR_ENCODING_CERT_MISSING = 27,
		XSR_CONNECTION_ERROR = 28,
		XSR_REMOTE_SERVICE_ERROR = 29,
		XSR_OPERATION_NOT_REGISTERED = 30,
		XSR_TRY_LATER = 31,
		XSR_SIGNATURE_POST_MODIFICATION = 32,
	};

	/// <summary>
	///  Key types.
	/// </summary>
	internal enum KeyType : uint
	{
		/// <summary>
		/// No explicit values, so members count up from 0 in declared order: PFX 0, CERT 1, PEM 2,
		/// PKCS11 3, REMOTE 4. Inserting a member before the end shifts every later value.
		/// </summary>
		XS_KEYFORM_PFX,
		XS_KEYFORM_CERT,
		XS_KEYFORM_PEM,
		XS_KEYFORM_PKCS11,
		XS_KEYFORM_REMOTE
	}

#pragma warning disable 1591

	/// <summary>
	/// QR code types.
	/// </summary>
	public enum QRType : uint
	{
		/// <summary>
		/// The underlying type is uint, so a QRType converts to and from UInt32 by a plain cast.
		/// </summary>
		QR_TYPE_BMP = 0,
		QR_TYPE_PNG = 1
	};
	

#pragma warning restore 1591

	/// <summary>
	/// Possible types of attached PKI objects.
	/// </summary>
	internal enum AttachedPKIItemType
	{
		/// <summary>
		/// Numbering starts at 1, so default(AttachedPKIItemType), which is 0, is not any named
		/// member.
		/// </summary>
		XS_APIT_TS = 1,
		XS_APIT_OCSP = 2,
		XS_APIT_CRL = 3,
		XS_APIT_CERTIFICATE = 4,
		XS_APIT_ATTRIBUTE_CERTIFICATE = 5,
	}

	/// <summary>
	/// Ids of specific signature properties.
	/// </summary>
	internal enum XS_INFORMATION_ID : uint
	{
		/// <summary>
		/// Each value is cast from XS_INFORMATION, so XSI_TRANSFORMATIONS is 19 and
		/// XSI_PDF_SIGNING_DATA is 31 in both enums, and an edit to XS_INFORMATION carries over
		/// here without further changes.
		/// </summary>
		XSI_TRANSFORMATIONS = (uint)XS_INFORMATION.XSI_TRANSFORMATIONS,
		XSI_ATTACHED_PKI_ITEM_LIST = (uint)XS_INFORMATION.XSI_ATTACHED_PKI_ITEM_LIST,
		XSI_UNSIGNED_HASH_B64ED = (uint)XS_INFORMATION.XSI_UNSIGNED_HASH_B64ED,
		XSI_SIGNED_HASH_B64ED = (uint)XS_INFORMATION.XSI_SIGNED_HASH_B64ED,
		XSI_PDF_SIGNING_DATA = (uint)XS_INFORMATION.XSI_PDF_SIGNING_DATA,
	}

	/// <summary>
	/// The version of an attribute certificate. <see cref="https://tools.ietf.org/html/rfc5755#section-4.1"/>
	/// </summary>
	public enum AttributeCertVersion
	{
		/// <summary>
		/// The numbers match the UInt32 version field of XS_ATTACHED_ATTRIBUTE_CERTIFICATE, so a
		/// field value of 2 casts to v2.
		/// </summary>
		standard=0,v1=1,v2=2
	}

	/// <summary>
	/// Represents an attached attribute certificate data. Attribute certificates are defined in 
	/// <see cref="https://tools.ietf.org/html/rfc5755#section-4"/> and 
	/// <see cref="https://www.etsi.org/deliver/etsi_ts/101900_101999/101903/01.04.02_60/ts_101903v010402p.pdf"/>
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_ATTACHED_ATTRIBUTE_CERTIFICATE
	{
		/// <summary>
		/// The struct mixes UInt32 and pointer fields with no padding, so on a 64-bit process
		/// pIssuer starts at offset 8, directly after structSize and version.
		/// </summary>
		public UInt32 structSize;
		/// <summary>
		///  See also: <see cref="AttributeCertVersion"/>.
		/// </summary>
		public UInt32 version;
		public IntPtr pIssuer;
		public IntPtr pSerial;
		public IntPtr pIssuerUID;
		public IntPtr pEntityName;
		/// <summary>
		/// A 4-byte field between two pointers; with Pack=1 pDigestAlgorithm follows it immediately
		/// instead of being aligned to 8.
		/// </summary>
		public UInt32 ulDigestedObjectType;
		public IntPtr pDigestAlgorithm;
		public IntPtr pObjectDigest;
		public IntPtr pIssuerName;
		public IntPtr pSerialNumber;
		public IntPtr pNotBefore;
		public IntPtr pNotAfter;
		public IntPtr pSignature;
		public IntPtr pSignatureAlgorithm;
		public IntPtr pSignatureValue;
		/// <summary>
		/// Despite the p prefix this is an embedded list struct, not a pointer, so its count and
		/// pointer lie inline between pSignatureValue and pStatement.
		/// </summary>
		public XS_ATTACHED_ATTRIBUTE_CERTIFICATE_ATTRIBUTE_LIST pAttributes;
		public IntPtr pStatement;
		public IntPtr pSubjectType;
	};

	/// <summary>
	/// Structures defined in <https://tools.ietf.org/html/rfc5280#section-4.1.2.4> for certificate attributes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_ATTACHED_ATTRIBUTE_CERTIFICATE_ATTRIBUTE
	{
		/// <summary>
		/// The role authority list is embedded by value after the role name pointer, so this
		/// element is one pointer plus one count-and-pointer pair.
		/// </summary>
		public IntPtr pRoleName;
		public XS_ATTRIBUTE_ROLE_AUTHORITY_LIST RoleAuthorityList;
	};

	/// <summary>
	/// Structures defined in <https://tools.ietf.org/html/rfc5280#section-4.1.2.4> for certificate attributes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_ATTACHED_ATTRIBUTE_CERTIFICATE_ATTRIBUTE_LIST
	{
		/// <summary>
		/// Count then pointer; on a 64-bit process this is 4 + 8 = 12 bytes, with the pointer at
		/// offset 4 because Pack=1 adds no padding.
		/// </summary>
		public UInt32 ulCount;
		public IntPtr pAttributes;
	};

	
	/// <summary>
	/// Represents the data of an attached CRL.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_ATTACHED_CRL
	{
		public UInt32 structSize;
		/// <summary>
		/// The XS_BUFFER is embedded by value, so its whole layout lies between structSize and
		/// pIssuerDN and sets the offset of pIssuerDN.
		/// </summary>
		public XS_BUFFER CRLInDer;
		public IntPtr pIssuerDN;
	}

	/// <summary>
	/// Represents the data of an attached OCSP.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_ATTACHED_OCSP
	{
		public UInt32 structSize;
		public UInt32 version;
		public IntPtr pCertificateSubjectCN;
		public IntPtr pProducedAt;
		public IntPtr pResponderIdentifier;
		public IntPtr pResponseStatus;
		public IntPtr pResponseType;
		public IntPtr pSignature;
		/// <summary>
		/// SingleResponses, Extensions and CertificateInDER are all inline structs, so each
		/// contributes its full size to this record instead of a single pointer.
		/// </summary>
		public XS_OCSP_SINGLE_RESPONSE_LIST SingleResponses;
		public XS_EXTENSION_LIST Extensions;
		public XS_BUFFER CertificateInDER;
	}

	/// <summary>
	/// A time-stamp (TS) data as an attached PKI object. The strings inside allocated on native memory.
	/// </summary>		
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_ATTACHED_TS
    {
		public UInt32 structSize;
		public UInt32 version;
		/// <summary>
		/// The accuracy is split into three parts: seconds, then dalbeteconds and milliseconds, in
		/// that order in memory.
		/// </summary>
		public UInt32 accuracy_s;
		public UInt32 accuracy_us;
		public UInt32 accuracy_ms;
		public IntPtr pItemName;
		public IntPtr pSerialNumber;
		public IntPtr pStatusText;
		public IntPtr pNonce;
		public IntPtr pPolicyIdentifier;
		public IntPtr pHashAlgorithm;
		public IntPtr pMessageImprint;
		public IntPtr pTimeString;
		public XS_BUFFER TSACertificateInDER;
		/// <summary>
		/// A single byte; with Pack=1 pSignAlgorithm starts at the very next byte, unaligned.
		/// </summary>
		public Byte rfc3161Compliant;
		public IntPtr pSignAlgorithm;
		public IntPtr pSignKeyDescription;
		public IntPtr pCertSignAlgorithm;
		public IntPtr pQCResult;
	};

	/// <summary>
	/// Count-and-pointer pair embedded in XS_ATTACHED_ATTRIBUTE_CERTIFICATE_ATTRIBUTE.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_ATTRIBUTE_ROLE_AUTHORITY_LIST
	{
		public UInt32 ulCount;
		public IntPtr pRoleAuthority;
	};

	/// <summary>
	/// Same count-then-pointer shape, with pHostData reached through the pointer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_BASIC_AUTH_DATA_2
	{
		public UInt32 ulCount;
		public IntPtr pHostData;
	}

	/// <summary>
	/// uint and UInt32 are the same type, so this has the same 4-byte count followed by a pointer
	/// as the other list structs.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_CERTIFICATE_CHAIN
	{
		public uint mChainSize;
		public IntPtr mppCertInBase64Array;
	};

	/// <summary>
	/// Six pointer fields follow the 4-byte size; on a 64-bit process pStartUrl sits at offset 4
	/// and the struct spans 4 + 6 × 8 = 52 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_ESIGN_CONTEXT
	{
		public readonly UInt32 mStructSize;
		public IntPtr pStartUrl;
		public IntPtr pCertUrl;
		public IntPtr pAttrCertUrl;
		public IntPtr pUnsignedHashUrl;
		public IntPtr pSignedHashUrl;
		public IntPtr pSetDocumentStateUrl;
	}

	/// <summary>
	/// The e-sign list structs share one shape: size, 4-byte count, then the pointer at offset 8.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_ESIGN_DOCUMENT_ID_LIST
	{
		public UInt32 mStructSize;
		public UInt32 mCount;
		public IntPtr mDocumentIds;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_ESIGN_DOCUMENT_LIST
	{
		public UInt32 mStructSize;
		public UInt32 mDocumentCount;
		public IntPtr mDocumentElements;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_ESIGN_DOCUMENT_STATE_LIST
	{
		public UInt32 mStructSize;
		public UInt32 mDocumentCount;
		public IntPtr mDocumentElements;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_ESIGN_DOCUMENT_WITH_HASH_LIST
	{
		public UInt32 mStructSize;
		public UInt32 mDocumentCount;
		public IntPtr mDocumentElements;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_ESIGN_HASH_LIST
	{
		public UInt32 mStructSize;
		public UInt32 mDocumentHashCount;
		public IntPtr mDocumentHashes;
	}

	/// <summary>
	/// Unlike the e-sign lists above, this has no leading size field, so the count sits at offset 0
	/// and the pointer at offset 4.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_ESIGN_SIGNED_HASH_LIST
	{
		public UInt32 mDocumentHashCount;
		public IntPtr mDocumentHashes;
	}
	/// <summary>
	/// A byte flag followed by three pointers; on a 64-bit process pOID, pName and pValue start at
	/// offsets 1, 9 and 17.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_EXTENSION
	{
		public byte bCriticality;
		public IntPtr pOID;
		public IntPtr pName;
		public IntPtr pValue;
	};

	/// <summary>
	/// Count-and-pointer list embedded by value in both XS_ATTACHED_OCSP and
	/// XS_OCSP_SINGLE_RESPONSE.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_EXTENSION_LIST
	{
		public UInt32 ulCount;
		public IntPtr pExtensions;
	};

	/// <summary>
	///  Item id values for setting and getting information items.
	/// </summary>
	internal enum XS_INFORMATION : uint
	{
		/// <summary>
		/// Explicit item ids; 47 and 48 have no member, so the numbering jumps from XSI_LTV_ENABLED
		/// at 46 to XSI_VERSION_INFO at 49.
		/// </summary>
		XSI_TITLE = 0,
		XSI_CUSTOM_METADATA = 1,
		XSI_TYPE = 2,
		XSI_OBJ_SIZE = 3,
		XSI_CREATION_DATE = 4,
		XSI_MIME_TYPE = 5,
		XSI_COMMENT = 6,
		XSI_XADES_TYPE = 7,
		XSI_SIG_PLACE_CITY = 8,
		XSI_SIG_PLACE_COUNTRY = 9,
		XSI_SIG_PLACE_POSTAL_CODE = 10,
		XSI_SIG_PLACE_PROVINCE = 11,
		XSI_SIGNER_ROLE = 12,
		XSI_COMMITMENT_TYPE = 13,
		XSI_BEFORE_SIGNING_TIME = 14,
		XSI_AFTER_SIGNING_TIME = 15,
		XSI_CERT_CHAIN_INFO = 16,
		XSI_REV_INFO = 17,
		XSI_ATTRIBUTES = 18,
		XSI_TRANSFORMATIONS = 19,
		XSI_COUNTER_SIGNED_SIGNATURES = 20,
		XSI_ATTACHED_PKI_ITEM_LIST = 21,
		XSI_ADD_TBS_OBJECT = 22,
		XSI_REGISTER_XPATH_NS = 23,
		XSI_BASE_URI = 24,
		XSI_UNSIGNED_HASH_B64ED = 25,
		XSI_SIGNED_HASH_B64ED = 26,
		XSI_SIGNER_DN = 27,
		XSI_ACK_VERSION = 28,
		XSI_COMMENT_DOC = 29,
		XSI_PDF_ATTRIBUTES = 30,
		XSI_PDF_SIGNING_DATA = 31,
		XSI_ATTRIBUTES_2 = 32,
		XSI_CUSTOM_METADATA_2 = 33,
		XSI_CERTIFICATE_CHAIN = 34,
		XSI_ASIC_CONTAINER_MAIN_TYPE = 35,
		XSI_ASIC_CONTAINER_SUB_TYPE = 36,
		XSI_ASIC_CONTAINER_MIME_TYPE = 37,
		XSI_ASIC_CONTAINER_ZIP_HEADER_COMMENT = 38,
		XSI_ASIC_DOC_PATH_IN_CONTAINER = 39,
		XSI_ASIC_SIG_ID = 40,
		XSI_ASIC_SIG_PATH_IN_CONTAINER = 41,
		XSI_ASIC_CONTAINER_DOC_SIZE_LIMIT = 42,
		XSI_NAMESPACE = 43,
		XSI_REGINFO = 44, //value 1 or 0
		XSI_ADES_TYPE = 45, 		
		XSI_LTV_ENABLED = 46, // value 1 or 0
		XSI_VERSION_INFO = 49,
		XSI_USER_SIGNED_JWT = 50,
		XSI_TRF_XPATH_PARAM = 51,
		XSI_TRFLIST_COUNT = 52,
		XSI_TRF_ALGORITHM = 53,
	};

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_KEY_AND_VALUE
	{
		public IntPtr pKey;
		public IntPtr pValue;
	};

	/// <summary>
	/// keyAndValueCount holds the count and pKeyAndValueArray the pointer, following the same
	/// count-then-pointer order as the other lists.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_MAP
	{
		public UInt32 keyAndValueCount;
		public IntPtr pKeyAndValueArray;
	};

	/// <summary>
	/// Represents the data of an attached OCSP (single OCSP response).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_OCSP_SINGLE_RESPONSE
	{
		/// <summary>
		/// The leading byte pushes pCertificateStatus to offset 1, and Extensions is embedded
		/// inline between pSerialNumber and pRevocationTime.
		/// </summary>
		public Byte bNotGood;
		public IntPtr pCertificateStatus;
		public IntPtr pHashAlgorithm;
		public IntPtr pIssuerName;
		public IntPtr pIssuerKey;
		public IntPtr pCurrentUpdate;
		public IntPtr pNextUpdate;
		public IntPtr pSerialNumber;
		public XS_EXTENSION_LIST Extensions;
		public IntPtr pRevocationTime;
		public IntPtr pRevocationReason;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct XS_OCSP_SINGLE_RESPONSE_LIST
	{
		/// <summary>
		/// Count-and-pointer pair embedded in XS_ATTACHED_OCSP as SingleResponses.
		/// </summary>
		public uint ulCount;
		public IntPtr pSingleResponses;
	}
}
