/*
 * Loads the client's interface text once and exposes it as read-only string fields on one shared
 * instance. The first read of Instance builds that instance through the private constructor. The
 * constructor opens GeneralSettings only long enough to pass its Language value to
 * LanguageManager.Init, then creates a ResourceManager over the resources embedded in this
 * assembly under the base name Dalbetec.eSzigno.Client.LocalizedString. It then copies each entry
 * into the field whose name matches the key. Every value is read in that single constructor run,
 * so the fields keep the culture in effect at that moment and are never refreshed. Code that needs
 * a later lookup can go through the ResourceManager property instead.
 */
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Localization;
using System.Resources;

namespace Dalbetec.eSzigno.Client
{
    /// <summary>
    /// The class is internal, so only this assembly can reach the strings, and the private
    /// constructor leaves Instance as the only way to get an object. Adding a string takes three
    /// matching edits: a readonly field here, an assignment in the constructor whose key is spelled
    /// like the field, and an entry under that key in the embedded resources. Readonly fields can
    /// be written only in the constructor, so a field with no assignment stays null for the life of
    /// the process.
    /// </summary>
    internal class LocalizedString
    {
        /// <summary>
        /// The CLR runs this static initializer once per application domain, under its
        /// type-initialization lock, no later than the first read of the field, so threads that
        /// race on first access still share one object. If the constructor throws, for example
        /// because no neutral resources can be found, the error surfaces as a
        /// TypeInitializationException. Every later access to the type's statics rethrows it, so
        /// the strings cannot be loaded again in the same domain.
        /// </summary>
        private static readonly LocalizedString mInstance = new LocalizedString();

        /// <summary>
        /// There is no way to reset or rebuild the instance, so a language change made after the
        /// first access never reaches these fields.
        /// </summary>
        public static LocalizedString Instance
        {
            // The getter only returns the prebuilt field and does no lookup or locking of its own;
            // all loading cost was paid when the type was initialized.
            get { return mInstance; } 
        }

        /// <summary>
        /// This field and show_assotiationCheckDialog are declared first but assigned near the end
        /// of the constructor. Declaration order and assignment order are unrelated throughout the
        /// class, so pair a field with its assignment by name, not by position.
        /// </summary>
        public readonly string show_newFileDialog;
        /// <summary>
        /// The spelling of show_assotiationCheckDialog is used unchanged as the lookup key.
        /// Renaming the field without renaming the resource entry, or the other way round, makes
        /// GetString return null for it.
        /// </summary>
        public readonly string show_assotiationCheckDialog;
        public readonly string create_asic_container;
        public readonly string open_asic_container;
        /// <summary>
        /// Each field holds whatever GetString returned for its key under the UI culture current
        /// during construction. If no resource set on the fallback chain contains the key, the
        /// field is null. Concatenation and string.Format tolerate that, but calling a method such
        /// as Length or Replace on the field throws NullReferenceException.
        /// </summary>
        public readonly string file_duplicate;
        public readonly string file_rewrite;
        public readonly string edit_document;
        public readonly string insert_document_changes;
        public readonly string warning_read; 
        public readonly string container_save; 
        public readonly string verification_issued; 
        public readonly string container_profile; 
        public readonly string container_title; 
        public readonly string number_of_documents; 
        public readonly string number_of_signatures; 
        public readonly string main_type; 
        public readonly string sub_type; 
        public readonly string mime_type; 
        public readonly string zip_header_comment; 
        public readonly string document_profile; 
        public readonly string document_name; 
        public readonly string path_in_container; 
        public readonly string ts_profile; 
        public readonly string ts_title; 
        public readonly string ts_alt_name; 
        public readonly string qualified; 
        /// <summary>
        /// yes, no_with_dss and no are three independent keys, each translated and looked up on its
        /// own. A missing entry for one leaves only that field null and does not affect the other
        /// two.
        /// </summary>
        public readonly string yes; 
        public readonly string no_with_dss; 
        public readonly string no; 
        public readonly string test; 
        public readonly string choose_ts_url; 
        public readonly string signature_profile; 
        public readonly string signer_name; 
        public readonly string signer_alt_name; 
        public readonly string signature_version; 
        public readonly string signature_type; 
        public readonly string signature_policy; 
        public readonly string before_signing_time; 
        public readonly string after_signing_time; 
        /// <summary>
        /// unknown is a separate key from x509si_unkown, which is spelled as it stands in both its
        /// field and its lookup. Correcting that spelling in only one place would make the lookup
        /// miss.
        /// </summary>
        public readonly string unknown; 
        public readonly string signature_id; 
        public readonly string attr_cert_profile; 
        public readonly string delete_signature; 
        public readonly string delete_signature_warning; 
        public readonly string scanned_document; 
        public readonly string insert_document; 
        public readonly string export_document; 
        public readonly string export_document_to_file; 
        public readonly string delete_document; 
        public readonly string delete_document_warning; 
        public readonly string delete_document_error; 
        public readonly string signature; 
        public readonly string signature_verification; 
        public readonly string delete_signature_confirmation; 
        public readonly string document_open; 
        public readonly string edit; 
        public readonly string size_limit; 
        public readonly string create_ack; 
        public readonly string doc_must_be_saved; 
        public readonly string acknowledgement_msg; 
        public readonly string ack_overwrite; 
        public readonly string send; 
        public readonly string send_success; 
        public readonly string e_dossier; 
        public readonly string e_dossier_create; 
        public readonly string e_dossier_save; 
        public readonly string e_dossier_open; 
        public readonly string foreign_dossier; 
        public readonly string open_foreign_dossier; 
        public readonly string save_document_to_file; 
        public readonly string document_uri; 
        public readonly string document_format; 
        public readonly string foreign_dossier_title; 
        public readonly string check_ack; 
        public readonly string check_ack_ok; 
        public readonly string check_ack_invalid; 
        public readonly string check_sig_ok; 
        public readonly string check_all_sigs_ok; 
        /// <summary>
        /// The fields from pdf_doc to certificates are declared as one run. In the constructor they
        /// are filled only after the x509si_unkown to signature_key_description group, which is
        /// declared much later. Each GetString call is independent, so reordering assignments has
        /// no effect on the values.
        /// </summary>
        public readonly string pdf_doc; 
        public readonly string open_pdf; 
        public readonly string save_pdf; 
        public readonly string signer; 
        public readonly string revision; 
        public readonly string document_change; 
        public readonly string trusted_time_after; 
        public readonly string not_trusted_time_after; 
        public readonly string last_archive_ts_time; 
        public readonly string last_archive_ts_validity_end; 
        public readonly string signature_ts_cert_expiry; 
        public readonly string signer_cert_validity_end; 
        public readonly string signer_dn; 
        public readonly string subtype; 
        public readonly string document_title; 
        public readonly string document_size; 
        public readonly string check_signature; 
        public readonly string check_all_signature; 
        public readonly string sign; 
        /// <summary>
        /// These registration-related entries are stored text only. Nothing in this class checks a
        /// key's length, dashes or digits; it merely keeps whatever message text the resources
        /// supply.
        /// </summary>
        public readonly string reg_key_required; 
        public readonly string unable_reg; 
        public readonly string reg_key_long; 
        public readonly string contains_dashes; 
        public readonly string allow_hex_digits; 
        public readonly string special;
        public readonly string attr_settings; 
        public readonly string certificates; 

        /// <summary>
        /// The certificate fields form their own block, and the constructor fills them in a
        /// matching block right after certificates. That lets the two groups be kept aligned when
        /// fields are added or removed.
        /// </summary>
        public readonly string select_certificate; 
        public readonly string connection_settings; 
        public readonly string crl_settings; 
        public readonly string default_credentials; 
        public readonly string default_signer_certificate; 
        public readonly string default_encryptor_certificate; 
        public readonly string default_auth_certificate; 
        public readonly string default_archive_auth_certificate; 

        /// <summary>
        /// Lookups are case-sensitive because ResourceManager.IgnoreCase defaults to false and is
        /// not changed here. For example, a resource entry named Settings would not satisfy the
        /// lookup for settings, and that field would be null.
        /// </summary>
        public readonly string settings; 
        public readonly string revocation_info; 
        public readonly string general; 
        public readonly string set_work_dir;
        public readonly string select_default_stylesheet; 
        public readonly string add;
        public readonly string ocsp_services; 
        public readonly string pdf_settings; 
        public readonly string image_files; 
        public readonly string signature_settings; 
        /// <summary>
        /// ades_a, ades_t, ades_epes and tsp are read as plain text with no formatting applied. Any
        /// placeholders stored in a value reach the caller unchanged and are filled, if at all,
        /// where the string is used.
        /// </summary>
        public readonly string ades_a; 
        public readonly string ades_t; 
        public readonly string ades_epes; 
        public readonly string tsp; 
        public readonly string updater_settings; 
        public readonly string archive_settings;
        public readonly string private_cert; 
        public readonly string public_cert; 
        public readonly string import; 
        public readonly string key_password; 
        public readonly string password; 
        public readonly string not_personal_key; 
        public readonly string invalid_collection; 
        public readonly string save; 
        public readonly string save_error; 
        public readonly string opening; 
        public readonly string can_not_create_new_file; 
        public readonly string opening_file; 
        public readonly string unknown_signature_format; 
        public readonly string unknown_file_type; 
        public readonly string acknowledgement_ready; 
        public readonly string acknowledgement_ready_info; 
        public readonly string save_problem; 
        public readonly string change_file_name; 
        public readonly string schema_load; 
        public readonly string schema_load_ready; 
        public readonly string schema_load_unable; 
        public readonly string schema_version_unable;
        public readonly string schema_download_unable; 
        public readonly string search; 
        public readonly string default_file_associations; 
        public readonly string search_info; 
        public readonly string too_many_hit; 
        public readonly string no_result; 
        public readonly string quick_search; 
        public readonly string restart_notice;
        public readonly string restart_required; 
        public readonly string site_view; 
        public readonly string paste; 
        /// <summary>
        /// This field is declared here among the search and paste entries but assigned earlier in
        /// the constructor, immediately after check_all_sigs_ok.
        /// </summary>
        public readonly string x509si_unkown; 
        public readonly string signature_algorithm; 
        public readonly string cert_sign_algorithm; 
        public readonly string signature_key_description; 
        public readonly string default_tooltips; 
        /// <summary>
        /// missing_service_url, missing_service_url_warn and registration_wizard are assigned
        /// together before default_file_associations and default_tooltips. Those two are declared
        /// well apart from each other and from this group.
        /// </summary>
        public readonly string missing_service_url; 
        public readonly string missing_service_url_warn; 
        public readonly string registration_wizard; 
        public readonly string reg_completed; 
        public readonly string xsign_init; 
        public readonly string xsign_init_completed; 
        public readonly string new_file; 
        public readonly string select_from_list; 
        public readonly string only_client_reg; 
        public readonly string initialization; 
        public readonly string check_reg_validity; 
        public readonly string program_load_problem;
        public readonly string dll_load_problem; 
        public readonly string pre_init_error; 
        public readonly string algo_checker_first_apply_error; 
        public readonly string reg_file_not_found; 
        public readonly string update_available; 
        public readonly string update_available_info; 
        public readonly string update_error; 
        /// <summary>
        /// error is assigned right after update_error. warning, declared below cert_not_registered,
        /// is filled straight after already_opened, ahead of empty_pdf_custom_imgpath.
        /// </summary>
        public readonly string error; 
        public readonly string unexpected_error; 
        public readonly string already_opened; 
        public readonly string empty_pdf_custom_imgpath; 
        public readonly string bad_img_position; 
        public readonly string cert_not_registered; 
        public readonly string warning; 
        public readonly string def_directory_change; 
        public readonly string def_directory_choose_from; 
        public readonly string choose_def_directory; 
        public readonly string cert_file_invalid; 
        public readonly string no_selected_cert; 
        public readonly string renew_successful; 
        public readonly string signing_all_pdfs; 
        public readonly string select_sig_cert; 
        public readonly string enter_signing_pin; 
        /// <summary>
        /// The description keys from es3_description to x132_description are filled in one
        /// contiguous run in the constructor, in the same order as they are declared here.
        /// </summary>
        public readonly string es3_description; 
        public readonly string et3_description; 
        public readonly string asic_description; 
        public readonly string asics_description; 
        public readonly string asice_description; 
        public readonly string scs_description; 
        public readonly string sce_description; 
        /// <summary>
        /// dosszie_description and dossier_description are distinct keys with distinct fields. Each
        /// needs its own resource entry, or only the one without an entry is null.
        /// </summary>
        public readonly string dosszie_description;
        public readonly string dossier_description; 
        public readonly string nsack_description; 
        public readonly string x132_description; 
        public readonly string registered_client; 
        public readonly string not_registered_client; 
        public readonly string bad_pass; 
        public readonly string bad_pass_msg; 
        public readonly string signature_delete_warn;
        public readonly string signature_delete_error; 
        /// <summary>
        /// This is one of only three keys with capital letters, with show_newFileDialog and
        /// show_assotiationCheckDialog. Since matching is case-sensitive, the resource entry must
        /// use exactly this capitalisation.
        /// </summary>
        public readonly string closeDialogAfterSuccess;
        public readonly string esign_settings; 
        /// <summary>
        /// The singleton_ entries are message text only. This class's own single-instance behaviour
        /// comes solely from the static mInstance field, not from any mutex.
        /// </summary>
        public readonly string singleton_exit; 
        public readonly string singleton_fallback; 
        public readonly string singleton_mutex_created; 
        public readonly string delete_recent; 
        public readonly string not_enough_privilege; 
        public readonly string not_enough_privilege_msg; 
        public readonly string first_run; 


        /// <summary>
        /// The restore_ fields are assigned in the constructor's last section, after first_run and
        /// beside the two show_ dialog fields.
        /// </summary>
        public readonly string restore_backups; 
        public readonly string restore_notice; 

        /// <summary>
        /// tsl_settings_off, tsl_settings_on and tsl_settings_only are three separate keys. Nothing
        /// here links them to any stored setting value; the class only supplies their text.
        /// </summary>
        public readonly string source_of_trust; 
        public readonly string tsl_settings; 
        public readonly string tsl_settings_off; 
        public readonly string tsl_settings_on; 
        public readonly string tsl_settings_only; 
        public readonly string tsl_cache_clear_prompt; 
        public readonly string tsl_caption;

        /// <summary>
        /// logging_disabled and logging_disabled_caption are read as separate keys, so the message
        /// and its caption can be translated independently.
        /// </summary>
        public readonly string logging_disabled; 
        public readonly string logging_disabled_caption;

        /// <summary>
        /// pades_type and pdf_modification_detection are the final assignments in the constructor.
        /// A newly added field needs its assignment somewhere in that constructor, since nowhere
        /// else may write a readonly field.
        /// </summary>
        public readonly string pades_type; 
        public readonly string pdf_modification_detection;
        
        /// <summary>
        /// The setter is private and used only in the constructor, so the manager is fixed for the
        /// life of the instance. Callers may use it for keys that have no field. Such calls use the
        /// UI culture current at call time, so they can return a different language from the cached
        /// fields if the culture changed after construction.
        /// </summary>
        public ResourceManager ResourceManager { get; private set; }

        /// <summary>
        /// This runs once, from the mInstance initializer. GetString without a culture argument
        /// reads CultureInfo.CurrentUICulture on each call. So if LanguageManager.Init changes the
        /// current UI culture, it must run before the lookups below for them to use the configured
        /// language.
        /// </summary>
        private LocalizedString()
        {
            // The using block disposes the settings object as soon as Language has been read, so
            // it is not held by the singleton. An exception while opening settings or inside Init
            // propagates out of the constructor and therefore out of the type initializer.
            using (GeneralSettings settings = new GeneralSettings(false))
            {
                // Language is the only value this class reads from the settings object.
                LanguageManager.Init(settings.Language);
            }

            // Constructing the ResourceManager loads nothing yet. Loading happens at the first
            // GetString call, which looks for a manifest resource named after the base name plus
            // ".resources" for the neutral culture, and satellite assemblies for specific
            // cultures. If no neutral resources can be found, that call throws
            // MissingManifestResourceException.
            this.ResourceManager = new ResourceManager("Dalbetec.eSzigno.Client.LocalizedString", typeof(LocalizedString).Assembly);
            // This first lookup triggers loading of the resource sets, and later calls reuse the
            // ones already loaded. GetString throws InvalidOperationException if the entry under a
            // key exists but is not a string, so every key read here must hold text.
            this.create_asic_container = ResourceManager.GetString("create_asic_container");
            this.open_asic_container = ResourceManager.GetString("open_asic_container");
            this.file_duplicate = ResourceManager.GetString("file_duplicate");
            this.file_rewrite = ResourceManager.GetString("file_rewrite");
            this.edit_document = ResourceManager.GetString("edit_document");
            this.insert_document_changes = ResourceManager.GetString("insert_document_changes");
            this.warning_read = ResourceManager.GetString("warning_read");
            this.container_save = ResourceManager.GetString("container_save");
            this.verification_issued = ResourceManager.GetString("verification_issued");
            this.container_profile = ResourceManager.GetString("container_profile");
            this.container_title = ResourceManager.GetString("container_title");
            this.number_of_documents = ResourceManager.GetString("number_of_documents");
            this.number_of_signatures = ResourceManager.GetString("number_of_signatures");
            this.main_type = ResourceManager.GetString("main_type");
            this.sub_type = ResourceManager.GetString("sub_type");
            this.mime_type = ResourceManager.GetString("mime_type");
            this.zip_header_comment = ResourceManager.GetString("zip_header_comment");
            this.document_profile = ResourceManager.GetString("document_profile");
            this.document_name = ResourceManager.GetString("document_name");
            this.path_in_container = ResourceManager.GetString("path_in_container");
            this.ts_profile = ResourceManager.GetString("ts_profile");
            this.ts_title = ResourceManager.GetString("ts_title");
            this.ts_alt_name = ResourceManager.GetString("ts_alt_name");
            this.qualified = ResourceManager.GetString("qualified");
            // For example, with a UI culture of hu-HU during construction, GetString("yes") checks
            // a hu-HU resource set, then hu, then the neutral resources embedded with this
            // assembly. The first set containing yes supplies the value, and null results only if
            // none does.
            this.yes = ResourceManager.GetString("yes");
            this.no_with_dss = ResourceManager.GetString("no_with_dss");
            this.no = ResourceManager.GetString("no");
            this.test = ResourceManager.GetString("test");
            this.choose_ts_url = ResourceManager.GetString("choose_ts_url");
            this.signature_profile = ResourceManager.GetString("signature_profile");
            this.signer_name = ResourceManager.GetString("signer_name");
            this.signer_alt_name = ResourceManager.GetString("signer_alt_name");
            this.signature_version = ResourceManager.GetString("signature_version");
            this.signature_type = ResourceManager.GetString("signature_type");
            this.signature_policy = ResourceManager.GetString("signature_policy");
            this.before_signing_time = ResourceManager.GetString("before_signing_time");
            this.after_signing_time = ResourceManager.GetString("after_signing_time");
            // unknown is read here, well before its misspelled neighbour x509si_unkown, and the
            // two never share a value.
            this.unknown = ResourceManager.GetString("unknown");
            this.signature_id = ResourceManager.GetString("signature_id");
            this.attr_cert_profile = ResourceManager.GetString("attr_cert_profile");
            this.delete_signature = ResourceManager.GetString("delete_signature");
            this.delete_signature_warning = ResourceManager.GetString("delete_signature_warning");
            this.scanned_document = ResourceManager.GetString("scanned_document");
            this.insert_document = ResourceManager.GetString("insert_document");
            this.export_document = ResourceManager.GetString("export_document");
            this.export_document_to_file = ResourceManager.GetString("export_document_to_file");
            this.delete_document = ResourceManager.GetString("delete_document");
            this.delete_document_warning = ResourceManager.GetString("delete_document_warning");
            this.delete_document_error = ResourceManager.GetString("delete_document_error");
            this.signature = ResourceManager.GetString("signature");
            this.signature_verification = ResourceManager.GetString("signature_verification");
            this.delete_signature_confirmation = ResourceManager.GetString("delete_signature_confirmation");
            this.document_open = ResourceManager.GetString("document_open");
            this.edit = ResourceManager.GetString("edit");
            this.size_limit = ResourceManager.GetString("size_limit");
            this.create_ack = ResourceManager.GetString("create_ack");
            this.doc_must_be_saved = ResourceManager.GetString("doc_must_be_saved");
            this.acknowledgement_msg = ResourceManager.GetString("acknowledgement_msg");
            this.ack_overwrite = ResourceManager.GetString("ack_overwrite");
            this.send = ResourceManager.GetString("send");
            this.send_success = ResourceManager.GetString("send_success");
            this.e_dossier = ResourceManager.GetString("e_dossier");
            this.e_dossier_create = ResourceManager.GetString("e_dossier_create");
            this.e_dossier_save = ResourceManager.GetString("e_dossier_save");
            this.e_dossier_open = ResourceManager.GetString("e_dossier_open");
            this.foreign_dossier = ResourceManager.GetString("foreign_dossier");
            this.open_foreign_dossier = ResourceManager.GetString("open_foreign_dossier");
            this.save_document_to_file = ResourceManager.GetString("save_document_to_file");
            this.document_uri = ResourceManager.GetString("document_uri");
            this.document_format = ResourceManager.GetString("document_format");
            this.foreign_dossier_title = ResourceManager.GetString("foreign_dossier_title");
            this.check_ack = ResourceManager.GetString("check_ack");
            this.check_ack_ok = ResourceManager.GetString("check_ack_ok");
            this.check_ack_invalid = ResourceManager.GetString("check_ack_invalid");
            this.check_sig_ok = ResourceManager.GetString("check_sig_ok");
            this.check_all_sigs_ok = ResourceManager.GetString("check_all_sigs_ok");
            // This group of four is assigned here, between check_all_sigs_ok and pdf_doc, even
            // though its fields are declared far lower, after paste.
            this.x509si_unkown = ResourceManager.GetString("x509si_unkown");
            this.signature_algorithm = ResourceManager.GetString("signature_algorithm");
            this.cert_sign_algorithm = ResourceManager.GetString("cert_sign_algorithm");
            this.signature_key_description = ResourceManager.GetString("signature_key_description");
            this.pdf_doc = ResourceManager.GetString("pdf_doc");
            this.open_pdf = ResourceManager.GetString("open_pdf");
            this.save_pdf = ResourceManager.GetString("save_pdf");
            this.signer = ResourceManager.GetString("signer");
            this.revision = ResourceManager.GetString("revision");
            this.document_change = ResourceManager.GetString("document_change");
            this.trusted_time_after = ResourceManager.GetString("trusted_time_after");
            this.not_trusted_time_after = ResourceManager.GetString("not_trusted_time_after");
            this.last_archive_ts_time = ResourceManager.GetString("last_archive_ts_time");
            this.last_archive_ts_validity_end = ResourceManager.GetString("last_archive_ts_validity_end");
            this.signature_ts_cert_expiry = ResourceManager.GetString("signature_ts_cert_expiry");
            this.signer_cert_validity_end = ResourceManager.GetString("signer_cert_validity_end");
            this.signer_dn = ResourceManager.GetString("signer_dn");
            this.subtype = ResourceManager.GetString("subtype");
            this.document_title = ResourceManager.GetString("document_title");
            this.document_size = ResourceManager.GetString("document_size");
            this.check_signature = ResourceManager.GetString("check_signature");
            this.check_all_signature = ResourceManager.GetString("check_all_signature");
            this.sign = ResourceManager.GetString("sign");
            this.reg_key_required = ResourceManager.GetString("reg_key_required");
            this.unable_reg = ResourceManager.GetString("unable_reg");
            this.reg_key_long = ResourceManager.GetString("reg_key_long");
            this.contains_dashes = ResourceManager.GetString("contains_dashes");
            this.allow_hex_digits = ResourceManager.GetString("allow_hex_digits");
            this.special = ResourceManager.GetString("special");
            this.attr_settings = ResourceManager.GetString("attr_settings");
            this.certificates = ResourceManager.GetString("certificates");


            // The blank lines around this block only separate groups visually. The assignments
            // carry on in the same pattern, and the block mirrors the certificate fields declared
            // apart above.
            this.select_certificate = ResourceManager.GetString("select_certificate");
            this.connection_settings = ResourceManager.GetString("connection_settings");
            this.crl_settings = ResourceManager.GetString("crl_settings");
            this.default_credentials = ResourceManager.GetString("default_credentials");
            this.default_signer_certificate = ResourceManager.GetString("default_signer_certificate");
            this.default_encryptor_certificate = ResourceManager.GetString("default_encryptor_certificate");
            this.default_auth_certificate = ResourceManager.GetString("default_auth_certificate");
            this.default_archive_auth_certificate = ResourceManager.GetString("default_archive_auth_certificate");

            // The settings-related keys from settings to archive_settings are filled in the same
            // order as they are declared. That makes a missing assignment in this stretch easy to
            // spot by comparing the two lists.
            this.settings = ResourceManager.GetString("settings");
            this.revocation_info = ResourceManager.GetString("revocation_info");
            this.general = ResourceManager.GetString("general");
            this.set_work_dir = ResourceManager.GetString("set_work_dir");
            this.select_default_stylesheet = ResourceManager.GetString("select_default_stylesheet");
            this.add = ResourceManager.GetString("add");
            this.ocsp_services = ResourceManager.GetString("ocsp_services");
            this.pdf_settings = ResourceManager.GetString("pdf_settings");
            this.image_files = ResourceManager.GetString("image_files");
            this.signature_settings = ResourceManager.GetString("signature_settings");
            this.ades_a = ResourceManager.GetString("ades_a");
            this.ades_t = ResourceManager.GetString("ades_t");
            this.ades_epes = ResourceManager.GetString("ades_epes");
            this.tsp = ResourceManager.GetString("tsp");
            this.updater_settings = ResourceManager.GetString("updater_settings");
            this.archive_settings = ResourceManager.GetString("archive_settings");
            this.private_cert = ResourceManager.GetString("private_cert");
            this.public_cert = ResourceManager.GetString("public_cert");
            this.import = ResourceManager.GetString("import");
            this.key_password = ResourceManager.GetString("key_password");
            this.password = ResourceManager.GetString("password");
            this.not_personal_key = ResourceManager.GetString("not_personal_key");
            this.invalid_collection = ResourceManager.GetString("invalid_collection");
            this.save = ResourceManager.GetString("save");
            this.save_error = ResourceManager.GetString("save_error");
            this.opening = ResourceManager.GetString("opening");
            this.can_not_create_new_file = ResourceManager.GetString("can_not_create_new_file");
            this.opening_file = ResourceManager.GetString("opening_file");
            this.unknown_signature_format = ResourceManager.GetString("unknown_signature_format");
            this.unknown_file_type = ResourceManager.GetString("unknown_file_type");
            this.acknowledgement_ready = ResourceManager.GetString("acknowledgement_ready");
            this.acknowledgement_ready_info = ResourceManager.GetString("acknowledgement_ready_info");
            this.save_problem = ResourceManager.GetString("save_problem");
            this.change_file_name = ResourceManager.GetString("change_file_name");
            this.schema_load = ResourceManager.GetString("schema_load");
            this.schema_load_ready = ResourceManager.GetString("schema_load_ready");
            this.schema_load_unable = ResourceManager.GetString("schema_load_unable");
            this.schema_version_unable = ResourceManager.GetString("schema_version_unable");
            this.schema_download_unable = ResourceManager.GetString("schema_download_unable");
            this.search = ResourceManager.GetString("search");
            this.search_info = ResourceManager.GetString("search_info");
            this.too_many_hit = ResourceManager.GetString("too_many_hit");
            this.no_result = ResourceManager.GetString("no_result");
            this.quick_search = ResourceManager.GetString("quick_search");
            this.restart_notice = ResourceManager.GetString("restart_notice");
            this.restart_required = ResourceManager.GetString("restart_required");
            this.site_view = ResourceManager.GetString("site_view");
            this.paste = ResourceManager.GetString("paste");
            // The three service and registration entries are assigned before
            // default_file_associations, which is declared much earlier, between search and
            // search_info.
            this.missing_service_url = ResourceManager.GetString("missing_service_url");
            this.missing_service_url_warn = ResourceManager.GetString("missing_service_url_warn");
            this.registration_wizard = ResourceManager.GetString("registration_wizard");
            this.default_file_associations = ResourceManager.GetString("default_file_associations");
            this.default_tooltips = ResourceManager.GetString("default_tooltips");
            this.reg_completed = ResourceManager.GetString("reg_completed");
            this.xsign_init = ResourceManager.GetString("xsign_init");
            this.xsign_init_completed = ResourceManager.GetString("xsign_init_completed");
            this.new_file = ResourceManager.GetString("new_file");
            this.select_from_list = ResourceManager.GetString("select_from_list");
            this.only_client_reg = ResourceManager.GetString("only_client_reg");
            this.initialization = ResourceManager.GetString("initialization");
            this.check_reg_validity = ResourceManager.GetString("check_reg_validity");
            this.program_load_problem = ResourceManager.GetString("program_load_problem");
            this.dll_load_problem = ResourceManager.GetString("dll_load_problem");
            this.pre_init_error = ResourceManager.GetString("pre_init_error");
            this.algo_checker_first_apply_error = ResourceManager.GetString("algo_checker_first_apply_error");
            this.reg_file_not_found = ResourceManager.GetString("reg_file_not_found");
            this.update_available = ResourceManager.GetString("update_available");
            this.update_available_info = ResourceManager.GetString("update_available_info");
            this.update_error = ResourceManager.GetString("update_error");
            // error and unexpected_error come from separate keys, so a caller can show a distinct
            // text for each without any string being reused.
            this.error = ResourceManager.GetString("error");
            this.unexpected_error = ResourceManager.GetString("unexpected_error");
            this.already_opened = ResourceManager.GetString("already_opened");
            this.warning = ResourceManager.GetString("warning");
            this.def_directory_change = ResourceManager.GetString("def_directory_change");
            this.def_directory_choose_from = ResourceManager.GetString("def_directory_choose_from");
            this.choose_def_directory = ResourceManager.GetString("choose_def_directory");
            this.cert_file_invalid = ResourceManager.GetString("cert_file_invalid");
            this.no_selected_cert = ResourceManager.GetString("no_selected_cert");
            this.renew_successful = ResourceManager.GetString("renew_successful");
            this.empty_pdf_custom_imgpath = ResourceManager.GetString("empty_pdf_custom_imgpath");
            this.bad_img_position = ResourceManager.GetString("bad_img_position");
            this.cert_not_registered = ResourceManager.GetString("cert_not_registered");
            this.signing_all_pdfs = ResourceManager.GetString("signing_all_pdfs");
            this.select_sig_cert = ResourceManager.GetString("select_sig_cert");
            this.enter_signing_pin = ResourceManager.GetString("enter_signing_pin");
            this.es3_description = ResourceManager.GetString("es3_description");
            this.et3_description = ResourceManager.GetString("et3_description");
            this.asic_description = ResourceManager.GetString("asic_description");
            this.asics_description = ResourceManager.GetString("asics_description");
            this.asice_description = ResourceManager.GetString("asice_description");
            this.scs_description = ResourceManager.GetString("scs_description");
            this.sce_description = ResourceManager.GetString("sce_description");
            // Looked up under its own spelling, separate from dossier_description on the next
            // line.
            this.dosszie_description = ResourceManager.GetString("dosszie_description");
            this.dossier_description = ResourceManager.GetString("dossier_description");
            this.nsack_description = ResourceManager.GetString("nsack_description");
            this.x132_description = ResourceManager.GetString("x132_description");
            this.registered_client = ResourceManager.GetString("registered_client");
            this.not_registered_client = ResourceManager.GetString("not_registered_client");
            this.bad_pass = ResourceManager.GetString("bad_pass");
            this.bad_pass_msg = ResourceManager.GetString("bad_pass_msg");
            this.signature_delete_warn = ResourceManager.GetString("signature_delete_warn");
            this.signature_delete_error = ResourceManager.GetString("signature_delete_error");
            // The key keeps the field's mixed-case spelling exactly, because ResourceManager
            // matching here is case-sensitive.
            this.closeDialogAfterSuccess = ResourceManager.GetString("closeDialogAfterSuccess");
            this.esign_settings = ResourceManager.GetString("esign_settings");
            this.singleton_exit = ResourceManager.GetString("singleton_exit");
            this.singleton_fallback = ResourceManager.GetString("singleton_fallback");
            this.singleton_mutex_created = ResourceManager.GetString("singleton_mutex_created");
            this.delete_recent = ResourceManager.GetString("delete_recent");
            this.not_enough_privilege = ResourceManager.GetString("not_enough_privilege");
            this.not_enough_privilege_msg = ResourceManager.GetString("not_enough_privilege_msg");
            // first_run ends the long main run of assignments. The remaining fields are filled in
            // the short groups that follow.
            this.first_run = ResourceManager.GetString("first_run");



            // These two fields are declared at the top of the class but filled here, so they stay
            // null until this point in construction. That is not visible to callers, because the
            // instance is published only after the constructor returns.
            this.show_newFileDialog = ResourceManager.GetString("show_newFileDialog");
            this.show_assotiationCheckDialog = ResourceManager.GetString("show_assotiationCheckDialog");
            this.restore_backups = ResourceManager.GetString("restore_backups");
            this.restore_notice = ResourceManager.GetString("restore_notice");


            // Each TSL-related key is looked up on its own. A translation that omits one of them
            // leaves just that field null, not the whole group.
            this.source_of_trust = ResourceManager.GetString("source_of_trust");
            this.tsl_settings = ResourceManager.GetString("tsl_settings");
            this.tsl_settings_off = ResourceManager.GetString("tsl_settings_off");
            this.tsl_settings_on = ResourceManager.GetString("tsl_settings_on");
            this.tsl_settings_only = ResourceManager.GetString("tsl_settings_only");
            this.tsl_cache_clear_prompt = ResourceManager.GetString("tsl_cache_clear_prompt");
            this.tsl_caption = ResourceManager.GetString("tsl_caption");
             

            // Assigned apart from its caption by a blank line only; the two lookups do not depend
            // on each other.
            this.logging_disabled = ResourceManager.GetString("logging_disabled");

            this.logging_disabled_caption = ResourceManager.GetString("logging_disabled_caption");

            // The constructor ends here. After it returns, the mInstance initializer stores the
            // finished object and every field is fixed for the remainder of the process.
            this.pades_type = ResourceManager.GetString("pades_type");
            this.pdf_modification_detection = ResourceManager.GetString("pdf_modification_detection");
        }

        
    }

    

}
