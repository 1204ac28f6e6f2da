/*
 * Registration variant that posts the registration string as the regkey field. After a successful
 * base registration it stores the same string through ClientRegistration.StoreRegkey.
 */
using log4net;
using System;
using System.Collections.Specialized;
using System.Net.NetworkInformation;
using System.Reflection;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class RegistrationWithGUIRegKey : RegistrationWithGUI
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected override NameValueCollection GetQueryParameters(string regString, string mac)
        {
            return new NameValueCollection()
            {
                {"mac", mac},
                {"algorithm", "sha256"},
                {"regkey", regString},
                {"new_regtype", "1"} // 1 jelenti, hogy megkapta a regkeyt is.
            };
        }

        public override void Register(string regString, Uri regUri)
        {
            // The base call throws on any failure, so the key is stored only after the
            // registration file has been written.
            base.Register(regString, regUri);

            log.Debug("Saving registration key to the registry.");
            ClientRegistration.StoreRegkey(regString);
        }
    }
}
