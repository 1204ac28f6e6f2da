/*
 * Supplies the registration form fields, sending the registration string as subs_base64 alongside
 * the MAC, the sha256 algorithm name and new_regtype. Unlike the regkey variant, it stores nothing
 * after registering.
 */
using log4net;
using System.Collections.Specialized;
using System.Net.NetworkInformation;

namespace Dalbetec.eSzigno.Client.Shared
{
    //Subscription = Regbuilder output
    public class RegistrationWithGUIOldSubscription : RegistrationWithGUI
    {
        protected override NameValueCollection GetQueryParameters(string regString, string mac)
        {
            return new NameValueCollection
            {
                {"mac", mac},
                {"algorithm", "sha256"},
                {"subs_base64", regString},
                {"new_regtype", "1"} // 1 jelenti, hogy megkapta a regkeyt is.
            };
        }
    }
}
