using System.Resources;
using Dalbetec.Localization;
using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Helper class to access localized strings
    /// </summary>
    internal class LocalizedString
    {
        #region fields

        /// <summary>
        /// Private instance fo the LocalizedString class
        /// </summary>
        private static readonly LocalizedString mInstance = new LocalizedString();

        /// <summary>
        /// Resource Manager
        /// </summary>
        public ResourceManager ResourceManager { get; private set; }

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string arguments_bad;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string invalid_handle_error;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string file_read_error;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string file_write_error;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string out_of_memory;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string module_not_found;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string action_cancelled;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string certificate_invalid;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string not_implemented;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string not_registered;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string input_not_xml;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string signature_corrupt;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string incomplete_validation;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string bad_pin;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string no_such_file;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string protocol_error;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string end_of_iteration;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string not_initialized;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string function_failed;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string not_a_dossier;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string pdf_settings_error;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string pdf_bad_file_format;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string cert_not_match_req;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string encoding_cert_missing;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string cert_not_registered;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string bad_user_pass;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string connection_error;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string remote_service_error;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string operation_not_registered;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string signature_post_modification;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string not_determined;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string timestamp;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string signer;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string signer_alternative_name;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string sign_type;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string qualification_qualified;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string yes;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string no;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string regulation;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string limit_value_currency;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string retention_period;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string year;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string usability;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string disclosure;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string xades_epes;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string xades_t;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string xades_a;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string xades_c;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string xades_x;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string xades_xl;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string safe_display;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string built_in_viewer;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string no_built_in_viewer;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string signer_application;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string signature_algorithm;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string signature_key_description;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string cert_sign_algorithm;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string ades_version;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string ades_type;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string before_signing_time;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string creation_date;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string signature_policy;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string after_signing_time;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string certificate_chain_info;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string revocation_info;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string after_first_validation_time;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string last_archive_ts_time;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string last_archive_ts_validity_end;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string signature_ts_cert_expiry;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string sig_place_settlement;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string sig_place_province;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string sig_place_postal_code;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string sig_place_country;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string signer_role;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string commitment_type;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string comment_type;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string custom_esign_param_message;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string custom_esign_param_spname;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string custom_esign_filters;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string esign_session_already_started;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string nca_name;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string nca_id;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string psp_role;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string psp_as;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string psp_pi;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string psp_ai;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string psp_ic;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string auth_name;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string source_of_trust;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string x509si_tsl;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string x509si_winstore;

        /// <summary>
        /// Localized string
        /// </summary>
        public readonly string x509si_unkown;

        /// <summary>
        /// Gets the instance of the LocalizedString class
        /// </summary>
        public static LocalizedString Instance
        {
            // The single instance is built by the static initializer, so the first access pays for
            // loading every string.
            get { return mInstance; }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalizedString"/> class.
        /// </summary>
        private LocalizedString()
        {
            // Runs before any lookup so that the language setting is in place when the strings
            // below are resolved; the strings are read once and then kept for the process
            // lifetime.
            LanguageManager.Init();
            // The base name must match the embedded resource's full name, otherwise every
            // GetString call fails with MissingManifestResourceException.
            ResourceManager = new ResourceManager("Dalbetec.XSign4Net.LocalizedString", typeof (LocalizedString).Assembly);

            // Error texts are keyed by the enum member name, so renaming a FunctionResults member
            // silently changes which resource entry is read.
            arguments_bad =
                ResourceManager.GetString(FunctionResults.XSR_ARGUMENTS_BAD.ToString());
            invalid_handle_error =
                ResourceManager.GetString(FunctionResults.XSR_INVALID_HANDLE_ERROR.ToString());
            file_read_error =
                ResourceManager.GetString(FunctionResults.XSR_FILE_READ_ERROR.ToString());
            file_write_error =
                ResourceManager.GetString(FunctionResults.XSR_FILE_WRITE_ERROR.ToString());
            out_of_memory =
                ResourceManager.GetString(FunctionResults.XSR_OUT_OF_MEMORY.ToString());
            module_not_found =
                ResourceManager.GetString(FunctionResults.XSR_MODULE_NOT_FOUND.ToString());
            action_cancelled =
                ResourceManager.GetString(FunctionResults.XSR_ACTION_CANCELLED.ToString());
            certificate_invalid =
                ResourceManager.GetString(FunctionResults.XSR_CERTIFICATE_INVALID.ToString());
            not_implemented =
                ResourceManager.GetString(FunctionResults.XSR_NOT_IMPLEMENTED.ToString());
            not_registered =
                ResourceManager.GetString(FunctionResults.XSR_NOT_REGISTERED.ToString());
            input_not_xml =
                ResourceManager.GetString(FunctionResults.XSR_INPUT_NOT_XML.ToString());
            signature_corrupt =
                ResourceManager.GetString(FunctionResults.XSR_SIGNATURE_CORRUPT.ToString());
            incomplete_validation =
                ResourceManager.GetString(FunctionResults.XSR_INCOMPLETE_VALIDATION.ToString());
            bad_pin =
                ResourceManager.GetString(FunctionResults.XSR_BAD_PIN.ToString());
            no_such_file =
                ResourceManager.GetString(FunctionResults.XSR_NO_SUCH_FILE.ToString());
            protocol_error =
                ResourceManager.GetString(FunctionResults.XSR_PROTOCOL_ERROR.ToString());
            end_of_iteration =
                ResourceManager.GetString(FunctionResults.XSR_END_OF_ITERATION.ToString());
            not_initialized =
                ResourceManager.GetString(FunctionResults.XSR_NOT_INITIALIZED.ToString());
            function_failed =
                ResourceManager.GetString(FunctionResults.XSR_FUNCTION_FAILED.ToString());
            not_a_dossier =
                ResourceManager.GetString(FunctionResults.XSR_NOT_A_DOSSIER.ToString());
            pdf_settings_error =
                ResourceManager.GetString(FunctionResults.XSR_PDF_SETTINGS_ERROR.ToString());
            // The field is pdf_bad_file_format but the key comes from XSR_BAD_FILE_FORMAT; keep
            // the two in step if either is renamed.
            pdf_bad_file_format =
                ResourceManager.GetString(FunctionResults.XSR_BAD_FILE_FORMAT.ToString());
            cert_not_match_req =
                ResourceManager.GetString(FunctionResults.XSR_CERT_NOT_MATCH_REQ.ToString());
            encoding_cert_missing =
                ResourceManager.GetString(FunctionResults.XSR_ENCODING_CERT_MISSING.ToString());
            cert_not_registered =
                ResourceManager.GetString(FunctionResults.XSR_CERT_NOT_REGISTERED.ToString());
            bad_user_pass =
                ResourceManager.GetString(FunctionResults.XSR_BAD_USER_PASS.ToString());
            connection_error =
                ResourceManager.GetString(FunctionResults.XSR_CONNECTION_ERROR.ToString());
            remote_service_error =
                ResourceManager.GetString(FunctionResults.XSR_REMOTE_SERVICE_ERROR.ToString());
            operation_not_registered =
                ResourceManager.GetString(FunctionResults.XSR_OPERATION_NOT_REGISTERED.ToString());
            signature_post_modification =
                ResourceManager.GetString(FunctionResults.XSR_SIGNATURE_POST_MODIFICATION.ToString());
           
            // Plain keys from here on; a key missing from the resources makes GetString return
            // null, not throw, so the field is null.
            timestamp = ResourceManager.GetString("timestamp");
            signer = ResourceManager.GetString("signer");
            signer_alternative_name = ResourceManager.GetString("signer_alternative_name");
            sign_type = ResourceManager.GetString("sign_type");
            qualification_qualified = ResourceManager.GetString("qualification_qualified");
            yes = ResourceManager.GetString("yes");
            no = ResourceManager.GetString("no");
            regulation = ResourceManager.GetString("regulation");
            limit_value_currency = ResourceManager.GetString("limit_value_currency");
            retention_period = ResourceManager.GetString("retention_period");
            year = ResourceManager.GetString("year");
            usability = ResourceManager.GetString("usability");
            disclosure = ResourceManager.GetString("disclosure");
            xades_epes = ResourceManager.GetString("xades_epes");
            xades_t = ResourceManager.GetString("xades_t");
            xades_a = ResourceManager.GetString("xades_a");
            xades_c = ResourceManager.GetString("xades_c");
            xades_x = ResourceManager.GetString("xades_x");
            xades_xl = ResourceManager.GetString("xades_xl");
            safe_display = ResourceManager.GetString("safe_display");
            built_in_viewer = ResourceManager.GetString("built_in_viewer");
            no_built_in_viewer = ResourceManager.GetString("no_built_in_viewer");
            signer_application = ResourceManager.GetString("signer_application");
            signature_algorithm = ResourceManager.GetString("signature_algorithm");
            signature_key_description = ResourceManager.GetString("signature_key_description");
            cert_sign_algorithm = ResourceManager.GetString("cert_sign_algorithm");
            // Field names and resource keys differ here: ades_version reads "xades_version" and
            // ades_type reads "xades_type".
            ades_version = ResourceManager.GetString("xades_version");
            ades_type = ResourceManager.GetString("xades_type");
            before_signing_time = ResourceManager.GetString("before_signing_time");
            creation_date = ResourceManager.GetString("creation_date");
            signature_policy = ResourceManager.GetString("signature_policy");
            after_signing_time = ResourceManager.GetString("after_signing_time");
            certificate_chain_info = ResourceManager.GetString("certificate_chain_info");
            revocation_info = ResourceManager.GetString("revocation_info");
            after_first_validation_time = ResourceManager.GetString("after_first_validation_time");
            last_archive_ts_time = ResourceManager.GetString("last_archive_ts_time");
            last_archive_ts_validity_end = ResourceManager.GetString("last_archive_ts_validity_end");
            signature_ts_cert_expiry = ResourceManager.GetString("signature_ts_cert_expiry");
            sig_place_settlement = ResourceManager.GetString("sig_place_settlement");
            sig_place_province = ResourceManager.GetString("sig_place_province");
            sig_place_postal_code = ResourceManager.GetString("sig_place_postal_code");
            sig_place_country = ResourceManager.GetString("sig_place_country");
            signer_role = ResourceManager.GetString("signer_role");
            commitment_type = ResourceManager.GetString("commitment_type");
            comment_type = ResourceManager.GetString("comment_type");
            custom_esign_param_spname = ResourceManager.GetString("custom_esign_param_spname");
            custom_esign_param_message = ResourceManager.GetString("custom_esign_param_message");
            // The field is custom_esign_filters but the key is "custom_esign_param_filters".
            custom_esign_filters = ResourceManager.GetString("custom_esign_param_filters");

            x509si_tsl=ResourceManager.GetString("x509si_tsl");
            x509si_winstore=ResourceManager.GetString("x509si_winstore");
            // The key keeps the spelling "x509si_unkown"; correcting it on one side only loses the
            // text.
            x509si_unkown=ResourceManager.GetString("x509si_unkown");
            source_of_trust=ResourceManager.GetString("source_of_trust");

            nca_name = ResourceManager.GetString("nca_name");
            nca_id = ResourceManager.GetString("nca_id");
            psp_role = ResourceManager.GetString("psp_role");
            psp_as = ResourceManager.GetString("psp_as");
            psp_pi = ResourceManager.GetString("psp_pi");
            psp_ai = ResourceManager.GetString("psp_ai");
            psp_ic = ResourceManager.GetString("psp_ic");
            auth_name = ResourceManager.GetString("auth_name");
            // not_determined and esign_session_already_started use plain keys, not FunctionResults
            // names.
            not_determined = ResourceManager.GetString("not_determined");
            esign_session_already_started = ResourceManager.GetString("esign_session_already_started");
        }

        #endregion

    }
}
