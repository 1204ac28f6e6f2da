/*
 * Loads a fixed set of display labels once from the assembly's embedded string resources and keeps
 * them in one shared instance. The private constructor runs during type initialization: it calls
 * LanguageManager.Init and then reads every label through a single ResourceManager. Callers such
 * as the signature info builder read the readonly fields through Instance. Because the lookups
 * happen only once, the UI culture in effect at first use decides every label for the rest of the
 * process.
 */
using System.Resources;
using System.Reflection;
using Dalbetec.Localization;

namespace Dalbetec.XSign4Net.PI
{
    internal class LocalizedString
    {
        /// <summary>
        /// Created by the static initializer, so the first access to the type builds it; an
        /// exception in the constructor surfaces as TypeInitializationException and leaves the type
        /// unusable.
        /// </summary>
        private static readonly LocalizedString mInstance = new LocalizedString();

        /// <summary>
        /// Each field holds the resource string whose key matches its name;
        /// ResourceManager.GetString returns null for a missing key, so a label absent from the
        /// resources is null here rather than an error.
        /// </summary>
        public readonly string timestamp;
        public readonly string signer;
        public readonly string signer_alternative_name;
        public readonly string sign_type;
        public readonly string qualified_signature;
        public readonly string non_qualified_signature;
        public readonly string qualification_qualified;
        public readonly string yes;
        public readonly string no;
        public readonly string regulation;
        public readonly string limit_value_currency;
        public readonly string retention_period;
        public readonly string year;
        public readonly string usability;
        public readonly string disclosure;
        public readonly string xades_epes;
        public readonly string xades_t;
        public readonly string xades_a;
        public readonly string xades_c;
        public readonly string xades_x;
        public readonly string xades_xl;
        public readonly string safe_display;
        public readonly string built_in_viewer;
        public readonly string no_built_in_viewer;
        public readonly string signer_application;
        public readonly string signature_algorithm;
        public readonly string signature_key_description;
        public readonly string cert_sign_algorithm;
        public readonly string xades_version;
        public readonly string xades_type;
        public readonly string before_signing_time;
        public readonly string creation_date;
        public readonly string signature_policy;
        public readonly string after_signing_time;
        public readonly string certificate_chain_info;
        public readonly string revocation_info;
        public readonly string after_first_validation_time;
        public readonly string last_archive_ts_time;
        public readonly string last_archive_ts_validity_end;
        public readonly string sig_place_settlement;
        public readonly string sig_place_province;
        public readonly string sig_place_postal_code;
        public readonly string sig_place_country;
        public readonly string signer_role;
        public readonly string commitment_type;
        public readonly string comment_type;
        public readonly string custom_esign_param_message;
        public readonly string custom_esign_param_spname;

        /// <summary>
        /// Private, so mInstance is the only instance that can exist.
        /// </summary>
        private LocalizedString()
        {
            // Runs before any lookup so that the resources are read after the language setup it
            // performs.
            LanguageManager.Init();
            // The base name must match the embedded resource's name or GetString throws
            // MissingManifestResourceException; GetString without a culture argument uses the
            // current UI culture at the moment of the call.
            ResourceManager manager = new ResourceManager("Dalbetec.XSign4Net.PI.LocalizedString", typeof(LocalizedString).Assembly);
            timestamp = manager.GetString("timestamp");
            signer = manager.GetString("signer");
            signer_alternative_name = manager.GetString("signer_alternative_name");
            sign_type = manager.GetString("sign_type");
            qualified_signature = manager.GetString("qualified_signature");
            non_qualified_signature = manager.GetString("non_qualified_signature");
            qualification_qualified = manager.GetString("qualification_qualified");
            yes = manager.GetString("yes");
            no = manager.GetString("no");
            regulation = manager.GetString("regulation");
            limit_value_currency = manager.GetString("limit_value_currency");
            retention_period = manager.GetString("retention_period");
            year = manager.GetString("year");
            usability = manager.GetString("usability");
            disclosure = manager.GetString("disclosure");
            xades_epes = manager.GetString("xades_epes");
            xades_t = manager.GetString("xades_t");
            xades_a = manager.GetString("xades_a");
            xades_c = manager.GetString("xades_c");
            xades_x = manager.GetString("xades_x");
            xades_xl = manager.GetString("xades_xl");
            safe_display = manager.GetString("safe_display");
            built_in_viewer = manager.GetString("built_in_viewer");
            no_built_in_viewer = manager.GetString("no_built_in_viewer");
            signer_application = manager.GetString("signer_application");
            signature_algorithm = manager.GetString("signature_algorithm");
            signature_key_description = manager.GetString("signature_key_description");
            cert_sign_algorithm = manager.GetString("cert_sign_algorithm");
            xades_version = manager.GetString("xades_version");
            xades_type = manager.GetString("xades_type");
            before_signing_time = manager.GetString("before_signing_time");
            creation_date = manager.GetString("creation_date");
            signature_policy = manager.GetString("signature_policy");
            after_signing_time = manager.GetString("after_signing_time");
            certificate_chain_info = manager.GetString("certificate_chain_info");
            revocation_info = manager.GetString("revocation_info"); 
            after_first_validation_time = manager.GetString("after_first_validation_time");
            last_archive_ts_time = manager.GetString("last_archive_ts_time");
            last_archive_ts_validity_end = manager.GetString("last_archive_ts_validity_end");
            sig_place_settlement = manager.GetString("sig_place_settlement");
            sig_place_province = manager.GetString("sig_place_province");
            sig_place_postal_code = manager.GetString("sig_place_postal_code");
            sig_place_country = manager.GetString("sig_place_country");
            signer_role = manager.GetString("signer_role");
            commitment_type = manager.GetString("commitment_type");
            comment_type = manager.GetString("comment_type");
            custom_esign_param_spname = manager.GetString("custom_esign_param_spname");
            custom_esign_param_message = manager.GetString("custom_esign_param_message");
        }

        /// <summary>
        /// Always returns the same object, so labels never change after the first load.
        /// </summary>
        public static LocalizedString Instance
        {
            get
            {
                return mInstance;
            }
        }
    }
}
