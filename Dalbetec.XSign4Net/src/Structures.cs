/*
 * Public enums for signature and validation settings plus an internal interface over the fields of
 * a dossier-validation struct. Most enums are uint-based with fixed numbers, so a value converts
 * to or from UInt32 by a cast. Several enums give no values, so their numbers follow declaration
 * order and change if members are inserted. Description attributes hold display labels.
 */
using System;
using System.ComponentModel;

namespace Dalbetec.XSign4Net
{
#pragma warning disable 1591

	#region Enums

	public enum XAdESVersion : uint
	{
		[Description("ETSI TS 1.3.2")]
		XS_XADES_VERSION_1_3_2 = 1,
		[Description("ETSI TS 1.4.1")]
		XS_XADES_VERSION_1_4_1 = 2,
		[Description("ETSI TS 1.4.2")]
		XS_XADES_VERSION_1_4_2 = 3,
		[Description("ETSI EN 1.0.0")]
		XS_XADES_VERSION_EN_1_0_0 = 4,
		/// <summary>
		/// 0xFFFFFFFF is the largest uint, far outside the 1 to 4 range of the real versions.
		/// </summary>
		[Description("XAdES NONE")]
		XS_XADES_VERSION_NONE = 0xFFFFFFFF
	};

	public enum MELASZReady : uint
	{
		XS_MELASZ_READY_NONE = 0,
		XS_MELASZ_READY_1_0 = 1,
		XS_MELASZ_READY_2_0 = 2
	};

	public enum WorkMode
	{
		/// <summary>
		/// No explicit values, so NON_SILENT is 0 through SILENT_WITH_STATUS at 3.
		/// </summary>
		XS_NON_SILENT, 
		XS_SILENT, 
		XS_FORCE_SILENT, 
		XS_SILENT_WITH_STATUS
	};

	/// <summary>
	/// The behavior of checking the key usage extension in the signer certificate according to RFC 3280
	/// </summary>
	public enum IgnoreKeyUsageOptions : uint
	{
		IGNORE_KEYUSAGE_NO = 0,
		IGNORE_KEYUSAGE_YES = 1,
		IGNORE_KEYUSAGE_PERMISSIVE = 2
	};

	public enum PDFIgnoreModificationCheckError : uint
	{
		IGNORE_NO = 0,
		IGNORE_ALL = 1
	};

	public enum RevocationCheckingMode : uint
	{
		/// <summary>
		/// Implicit values 0 to 3, with OFF as 0, the default.
		/// </summary>
		XS_REV_CHECK_OFF,
		XS_REV_CHECK_CRL,
		XS_REV_CHECK_OCSP,
		XS_REV_CHECK_OCSP_CRL
	};

	public enum OutputEncoding
	{
		XS_ENCODING_LOCAL = 0,
		XS_ENCODING_UTF8 = 1
	};

	/// <summary>
	/// The kinds of reference to a key.
	/// </summary>
	public enum KeyRefType : uint
	{
		CertificateCN = 1,
		CertificateSHA1Fingerprint = 2,
		CertificateLabel = 3
	};

	/// <summary>
	/// Whether the AdES type or the signature level is meant.
	/// </summary>
	public enum TypeOfAdES
	{
		/// <summary>
		/// Values jump from 3 to 7; XS_A has the same number as XSignAdesType.XS_ADES_A.
		/// </summary>
		ADES_TYPE = 0,
		SIGNATURE_LEVEL = 1,
		XS_EN_1_0_0 = 2,
		XS_EN_1_1_0 = 3,
		XS_A = 7
	};

	#endregion Enums

	#region Constants

	public enum XS_SIG_TYPE : uint
	{
		XS_SIG_TYPE_UNKNOWN = 0,
		XS_SIG_TYPE_XADES = 1,
		XS_SIG_TYPE_CADES = 2
	};

	public enum XS_DEBUG_LEVEL : uint
	{
		MY_DEBUG_LEVEL_OFF,
		MY_DEBUG_LEVEL_ERROR,
		MY_DEBUG_LEVEL_WARN,
		MY_DEBUG_LEVEL_INFO,
		MY_DEBUG_LEVEL_DEBUG
	}

	/// <summary>
	/// Numbered 0 to 7 in increasing order, so the form levels can be compared numerically.
	/// </summary>
	public enum XSignAdesType : uint
	{
		[Description("Does not match AdES")]
		XS_NON_ADES = 0,
		[Description("AdES-BES")]
		XS_ADES_BES = 1,
		[Description("AdES-EPES")]
		XS_ADES_EPES = 2,
		[Description("AdES-T")]
		XS_ADES_T = 3,
		[Description("AdES-C")]
		XS_ADES_C = 4,
		[Description("AdES-X")]
		XS_ADES_X = 5,
		[Description("AdES-XL")]
		XS_ADES_X_L = 6,
		[Description("AdES-A")]
		XS_ADES_A = 7	
	};

	/// <summary>
	/// Values 1 to 4 are the baseline levels and 5 to 10 the extended levels, with 0 left as
	/// undefined.
	/// </summary>
	public enum XSignSignatureLevel : uint
	{
		[Description("Undefined")]
		UNDEFINED = 0,
		[Description("Baseline-B")]
		B_B = 1,
		[Description("Baseline-T")]
		B_T = 2,
		[Description("Baseline-LT")]
		B_LT = 3,
		[Description("Baseline-LTA")]
		B_LTA = 4,
		[Description("Extended-BES")]
		E_BES = 5,
		[Description("Extended-EPES")]
		E_EPES = 6,
		[Description("Extended-T")]
		E_T = 7,
		[Description("Extended-X")]
		E_X = 8,
		[Description("Extended-X-L")]
		E_X_L = 9,
		[Description("Extended-A")]
		E_A = 10
	};
#pragma warning restore 1591

	/// <summary>
	/// Signature validation result.
	/// </summary>
	public enum XSignSignatureValidationResult
	{
		/// <summary>
		/// Validation success.
		/// </summary>
		OK, 
		/// <summary>
		/// Validation was only partially successful, e.g. OCSP is not available.
		/// </summary>
		Incomplete, 
		/// <summary>
		/// Validation failure.
		/// </summary>
		Invalid
	}
	
	#endregion Constants
}

namespace Dalbetec.XSign4Net.ES3.Internal
{
	#region Structs

	/// <summary>
	/// Each property has the type of a native field: Byte for the flags, UInt32 for sizes and
	/// truncation targets. TruncateToXAdESType and TruncateToSignatureLevel take XSignAdesType or
	/// XSignSignatureLevel values by cast, and POut holds a native pointer.
	/// </summary>
	internal interface IXS_VALIDATE_DOSSIER_DATA
	{
		UInt32 StructSize { get; set; }
		Byte Recursive { get; set; }
		Byte ForceValidateAllSignatures { get; set; }
		Byte ShowProperties { get; set; }
		UInt32 TruncateToXAdESType { get; set; }
		UInt32 AddTimestamp { get; set; }
		Byte CheckDocumentFormat { get; set; }
		IntPtr POut { get; set; }
		UInt32 TruncateToSignatureLevel { get; set; }
	}

	#endregion Structs
}
