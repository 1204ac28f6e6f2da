/*
 * Result codes numbered upward by one from XSR_OK = 0, so XSR_ARGUMENTS_BAD is 1 and
 * XSR_SIGNATURE_POST_MODIFICATION, the last of 33 members, is 32.
 */
namespace Dalbetec.XSign4Net
{
    public enum FunctionResults
    {
        XSR_OK = 0,
        /// <summary>
        /// Each member without an explicit value is one more than the one before it, so inserting a
        /// member anywhere but at the end shifts the numeric value of every later member.
        /// </summary>
        XSR_ARGUMENTS_BAD,
        XSR_FUNCTION_FAILED,
        XSR_INVALID_HANDLE_ERROR,
        XSR_FILE_READ_ERROR,
        XSR_FILE_WRITE_ERROR,
        XSR_OUT_OF_MEMORY,
        XSR_MODULE_NOT_FOUND,
        XSR_NOT_INITIALIZED,
        XSR_ACTION_CANCELLED,
        XSR_CERTIFICATE_INVALID,
        XSR_INCOMPLETE_VALIDATION,
        XSR_END_OF_ITERATION,
        XSR_NOT_A_DOSSIER,
        XSR_NOT_IMPLEMENTED,
        XSR_NOT_REGISTERED,
        XSR_INPUT_NOT_XML,
        XSR_SIGNATURE_CORRUPT,
        XSR_INVALID_OPERATION,
        XSR_BAD_PIN,
        XSR_NO_SUCH_FILE,
        XSR_PROTOCOL_ERROR,
        XSR_PDF_SETTINGS_ERROR,
        XSR_BAD_FILE_FORMAT,
        XSR_CERT_NOT_REGISTERED,
        XSR_BAD_USER_PASS,
        XSR_CERT_NOT_MATCH_REQ,
        XSR_ENCODING_CERT_MISSING,
        XSR_CONNECTION_ERROR,
        XSR_REMOTE_SERVICE_ERROR,
        XSR_OPERATION_NOT_REGISTERED,
        XSR_TRY_LATER,
        XSR_SIGNATURE_POST_MODIFICATION,
    }
}
