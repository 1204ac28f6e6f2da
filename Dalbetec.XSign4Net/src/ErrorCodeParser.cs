/*
 * Turns a native xsign result code into control flow: success returns normally and every other
 * code is raised as an exception carrying a localized message. The first overload narrows a long
 * code to the FunctionResults enum and hands it to the second, where a switch picks the exception
 * type. Messages come from the shared LocalizedString instance. Several generic failures are
 * wrapped in XSignException with a matching .NET exception as InnerException, so callers can
 * inspect the cause type.
 */
using System;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Translator class for xsign error codes
    /// </summary>
    public class ErrorCodeParser
    {        
        /// <summary>
        /// Creates and throws the exception matching the parameter
        /// </summary>
        public static void ParseResult(long result)
        {
            // Casting through int keeps only the low 32 bits, so a code outside the int range maps
            // to whatever enum value those bits match, or falls to the default branch.
            ParseResult((FunctionResults)(int)result);
        }

        /// <summary>
        /// Creates and throws the exception matching the parameter
        /// </summary>
        public static void ParseResult(FunctionResults result)
        {
            // The localized string set is fetched once per call, and each case reads only the
            // message it needs.
            LocalizedString local_message = LocalizedString.Instance;
            switch (result)
            {
                // This is the only case that returns. Every other code, including one not declared
                // in the enum, leaves by an exception, so callers can treat a normal return as
                // success.
                case FunctionResults.XSR_OK:
                    return;
                case FunctionResults.XSR_ARGUMENTS_BAD:
                    // These cases wrap a standard exception (argument, null reference, I/O, out of
                    // memory, missing DLL) as InnerException with the same text, so handlers can
                    // test the inner type while catching XSignException.
                    throw new XSignException(local_message.arguments_bad, new ArgumentException(local_message.arguments_bad));
                case FunctionResults.XSR_FUNCTION_FAILED:
                    throw new XSignException(local_message.function_failed);
                case FunctionResults.XSR_INVALID_HANDLE_ERROR:
                    throw new XSignException(local_message.invalid_handle_error,new NullReferenceException(local_message.invalid_handle_error));
                case FunctionResults.XSR_FILE_READ_ERROR:
                    throw new XSignException(local_message.file_read_error, new System.IO.IOException(local_message.file_read_error));
                case FunctionResults.XSR_FILE_WRITE_ERROR:
                    throw new XSignException(local_message.file_write_error, new System.IO.IOException(local_message.file_write_error));
                case FunctionResults.XSR_OUT_OF_MEMORY:
                    throw new XSignException(local_message.out_of_memory, new OutOfMemoryException(local_message.out_of_memory));
                case FunctionResults.XSR_MODULE_NOT_FOUND:
                    throw new XSignException(local_message.module_not_found, new System.DllNotFoundException(local_message.module_not_found));
                case FunctionResults.XSR_NOT_INITIALIZED:
                    // From here on, several codes raise their own exception types instead of the
                    // generic XSignException.
                    throw new NotInitializedException(local_message.not_initialized);
                case FunctionResults.XSR_ACTION_CANCELLED:
                    throw new XsignActionCancelledException(local_message.action_cancelled);
                case FunctionResults.XSR_CERTIFICATE_INVALID:
                    throw new XSign4Net.InvalidCertificateException(local_message.certificate_invalid);
                case FunctionResults.XSR_END_OF_ITERATION:
                    throw new XSignException(local_message.end_of_iteration);
                case FunctionResults.XSR_NOT_A_DOSSIER:
                    throw new NotADossierException(local_message.not_a_dossier);
                case FunctionResults.XSR_NOT_IMPLEMENTED:
                    throw new XSignException(local_message.not_implemented, new NotImplementedException());
                case FunctionResults.XSR_NOT_REGISTERED:
                    throw new NotRegisteredException(local_message.not_registered);
                case FunctionResults.XSR_INPUT_NOT_XML:
                    throw new NotAnXMLException(local_message.input_not_xml);
                case FunctionResults.XSR_SIGNATURE_CORRUPT:
                    throw new CorruptSignatureException(local_message.signature_corrupt);
                case FunctionResults.XSR_INCOMPLETE_VALIDATION:
                    // The second argument is passed as null, unlike the other single-message
                    // cases.
                    throw new ValidationException(local_message.incomplete_validation, null);
                case FunctionResults.XSR_INVALID_OPERATION:
                    // This code raises a plain InvalidOperationException with no localized
                    // message, not an XSignException.
                    throw new System.InvalidOperationException();
                case FunctionResults.XSR_BAD_PIN:
                    throw new XSignException(local_message.bad_pin);
                case FunctionResults.XSR_NO_SUCH_FILE:
                    throw new XSignException(local_message.no_such_file, new System.IO.FileNotFoundException(local_message.no_such_file));
                case FunctionResults.XSR_PROTOCOL_ERROR:
                    throw new XSignException(local_message.protocol_error);
                case FunctionResults.XSR_PDF_SETTINGS_ERROR:
                    throw new XSignException(local_message.pdf_settings_error);
                case FunctionResults.XSR_BAD_FILE_FORMAT:
                    // The message used is the PDF-specific bad-file-format text.
                    throw new WrongFileFormatException(local_message.pdf_bad_file_format);
                case FunctionResults.XSR_CERT_NOT_REGISTERED:
                    throw new CertNotRegisteredException(local_message.cert_not_registered);
                case FunctionResults.XSR_BAD_USER_PASS:
                    throw new BadUserPassException(local_message.bad_user_pass);
                case FunctionResults.XSR_CERT_NOT_MATCH_REQ:
                    throw new CertNotMatchRequirementsException(local_message.cert_not_match_req);
                case FunctionResults.XSR_ENCODING_CERT_MISSING:
                    throw new EncodingCertMissingException(local_message.encoding_cert_missing);
                case FunctionResults.XSR_CONNECTION_ERROR:
                    throw new ConnectionException(local_message.connection_error);
                case FunctionResults.XSR_REMOTE_SERVICE_ERROR:
                    throw new RemoteServiceException(local_message.remote_service_error);
                case FunctionResults.XSR_OPERATION_NOT_REGISTERED:
                    throw new OperationNotRegisteredException(local_message.operation_not_registered);
                case FunctionResults.XSR_SIGNATURE_POST_MODIFICATION:
                    throw new PDFModificationException(local_message.signature_post_modification);
                // Codes with no case end up here as a base Exception with a fixed English message
                // and no record of the numeric code.
                default:
                    throw new Exception("Unknown error!");
            }
        }
    }
}
