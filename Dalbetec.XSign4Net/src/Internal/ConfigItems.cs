/*
 * Declares the numeric option identifiers and the byte-packed structure layouts that managed code
 * exchanges with a native signing library through P/Invoke marshaling. The option enum supplies
 * the uint key that names a setting. The structs mirror native memory shapes for role lists,
 * qualified-certificate results and recipient certificate lists. Every struct uses sequential
 * layout with Pack = 1, so field offsets carry no alignment padding and pointer fields change size
 * with process bitness.
 */
using System;
using System.Runtime.InteropServices;
namespace Dalbetec.XSign4Net.Internal
{
    /// <summary>
    /// Every member has an explicit value, and the values are not contiguous: 7, 11, 12, 29 and
    /// others are absent. Each identifier must keep its exact number. A member added at the end
    /// without a value would take the previous value plus one, which is 100 after 99.
    /// </summary>
    enum XS_OPTION_ID : uint
    {
        XSO_XADES_TYPE = 0,
        XSO_REVOCATION_CHECKING_MODE = 1,
        XSO_TIMESTAMP_URL_LIST = 2,
        XSO_OCSP_URL_LIST = 3,
        XSO_MAIN_WINDOW = 4,
        XSO_STATUS_CALLBACK = 5,
        XSO_WORK_SILENT = 6,
        XSO_WIN_DEFAULT_SIGNING_CERT_CONTEXT = 8,
        XSO_LOG_FILE_PATH = 9,
        XSO_WIN_DEFAULT_TS_AUTH_CERT_CONTEXT = 10,
        XSO_SIGNING_CERTIFICATE = 13,
        XSO_WIN_USE_CERT_STORE = 14,
        XSO_TRUSTED_CERT_DIR = 15,
        XSO_INTERMEDIATE_CERT_DIR = 16,
        XSO_CERT_AUTH_LIST = 17,
        XSO_BASIC_AUTH_LIST = 18,
        XSO_PROXY_SETTINGS = 19,
        XSO_CONNECTION_TIMEOUT = 20,
        XSO_SESSION_GETHANDLE = 21,
        XSO_SESSION_FORKINSTANCE = 22,
        XSO_SESSION_RELEASEINSTANCE = 23,
        XSO_STATUS_CALLBACK_EX = 24,
        XSO_USE_AIA_FOR_OCSP = 25,
        XSO_DEBUG_CALLBACK = 26,
        XSO_RECIPIENT_CERTIFICATE_PATH_LIST = 27,
        XSO_ENCRYPTING_CERTIFICATE = 28,
        XSO_VALIDATE_ARCHIVE_TIMESTAMP = 30,
        XSO_WAIT_FOR_GRACEPERIOD = 31,
        XSO_LOCALE = 32,
        XSO_DIGEST_ALGORITHM = 33,
        XSO_CUSTOM_NAMESPACE = 34,
        /// <summary>
        /// This value is listed between 34 and 39. Only the assigned number reaches the binary
        /// value, not the position in the list.
        /// </summary>
        XSO_PDF_SIGNING_DATA = 43,
        XSO_ACK_VERSION = 39,
        XSO_XADES_VERSION = 41,
        XSO_OUTPUT_ENCODING = 44,
        XSO_CRL_URL_LIST = 46,
        XSO_ONLY_QUALIFIED_SIGNATURES = 47,
        XSO_ENCRYPTING_PASSWORD = 49,
        XSO_SRVCERT_VALIDATION = 50,
        XSO_CHECK_TRUSTED_CERT_VALIDITY = 54,
        XSO_MELASZ_READY_VERSION = 55,
        XSO_ENABLE_CURL_DEBUG = 61,
        XSO_DEBUG_CALLBACK_EX = 62,
        XSO_LOG_FILE_PATH_EX = 63,
        XSO_WIN_DEFAULT_DECRYPTING_CERT_CONTEXT = 65,
        XSO_WIN_SHOW_DATA_TO_BE_SIGNED = 66,
        XSO_TIMESTAMP_REQUEST_POLICY_ID = 67,
        XSO_TIMESTAMP_CERT_REQUEST = 68,
        XSO_SIGNATURE_LEVEL = 69,
        XSO_ENCRYPTING_PASS_CALLBACK = 70,
        XSO_ATTRIBUTE_AUTHORITY_LIST = 71,
        XSO_ROLE_CERT_CALLBACK = 72,
        XSO_ROLE_CERT_FILE_STORE_CALLBACK = 73,
        XSO_SELECT_ROLE_STRUCT = 80,
        XSO_TSL_USAGE = 81,
        XSO_ARCHIVE_SETTINGS_DATA = 82,
        XSO_RECIPIENT_CERTIFICATE_LIST = 83,
        XSO_CONNECTION_RETRY_COUNT = 85,
        XSO_CONNECTION_RETRY_DELAY = 86,
        XSO_MASSSIGNING_SESSION_ID = 87,
        XSO_LIST_PSD2_INFORMATION = 88,
        XSO_IGNORE_KEYUSAGE_EX = 89,
        XSO_IGNORE_CUSTOM_TIMESTAMP = 90,
        XSO_AUTHENTICATION_CERTIFICATE = 91,
        XSO_OCSP_CERTID_DIGEST_ALGORITHM = 92,
        XSO_ALGORITHM_EXPIRATION_CHECKING = 93,
        XSO_CERTIFICATE_POLICY_OID_WHITELIST = 94,
        XSO_SELECT_ROLE_STRUCT_EX = 95,
        XSO_ROLE_CERT_FILE_STORE_CALLBACK_EX = 96,
        XSO_ROLE_CERT_HANDLE_ERROR_CALLBACK = 97,
        XSO_ROLE_CERT_CLEAR_CACHE_CALLBACK = 98,
        XSO_SIG_REQUIREMENTS_LEVEL = 99,
    }
    
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_ROLES_OF_PSP
    {
        public uint ulCount;
        /// <summary>
        /// With Pack = 1 this pointer starts at offset 4, right after the 4-byte count, in both
        /// 32-bit and 64-bit processes. The struct is therefore 8 or 12 bytes.
        /// </summary>
        public IntPtr pRoleOfPSP;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_ROLE_OF_PSP
    {
        /// <summary>
        /// Both fields are raw pointers. The marshaler does not convert IntPtr, so the memory
        /// behind them has to be read explicitly.
        /// </summary>
        public IntPtr roleOfPSPOid;
        public IntPtr roleOfPSPName;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_PSD2_QC_TYPE
    {
        public IntPtr pRolesOfPSP;
        public IntPtr pNCAName;
        public IntPtr pNCAId;
    }
    
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_QC_RESULT
    {
        public uint structSize;
        public uint regulation;
        public uint qualification;
        public uint statement;
        /// <summary>
        /// The four preceding uints fill offsets 0 to 15, so this double sits at 16 and the next
        /// pointer at 24. Fields after that pointer shift by IntPtr.Size, placing retentionPeriod
        /// at 28 in a 32-bit process and at 32 in a 64-bit one.
        /// </summary>
        public double limitValue;
        // --native simple ptrs
        public IntPtr pLimitValueCurrency;
        public uint retentionPeriod;
        public uint types;
        public IntPtr pPDSList;
        public IntPtr pPSD2QCType;
        public uint qualificationSource;
    }
    
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct XS_RECIPIENT_CERT_LIST
    {
        public uint structSize;
        public uint ulCount;
        /// <summary>
        /// The two uints put this pointer at offset 8 with no padding in either bitness.
        /// </summary>
        public IntPtr pCertList;
    }
}
