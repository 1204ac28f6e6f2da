/*
 * Registers through the SDK session rather than by posting form fields. The session writes its
 * result to the public registration file path, and the registration string is then stored through
 * ClientRegistration.StoreRegkey. No MAC lookup and no backup copy of the default file happen
 * here.
 */
using log4net;
using Dalbetec.XSign4Net;
using System;
using System.Reflection;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class RegistrationWithSDK : RegistrationMechanism
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly string REG_KEY_REGISTRATION_KEY = "EszRegAuthData";

        private XSignSession mSession;

        public RegistrationWithSDK(XSignSession session)
        {
            mSession = session;
        }

        public virtual void Register(string regString, Uri regUri)
        {
            // An uninitialised session is rejected with an exception before anything is written or
            // stored.
            if (!mSession.Initialized)
            {
                log.Error("Session is not inizialized! Skip registration...");
                throw new Exception("Session is not inizialized! Skip registration...");
            }

            string registrationOutputPath = RegFilePaths.GetPublicRegisteredRegfilePath();

            log.Debug($"Registration (output path is {registrationOutputPath}).");
            mSession.Register(regString, regUri.ToString(), registrationOutputPath);

            log.Debug("Saving registration key to the registry.");
            ClientRegistration.StoreRegkey(regString);
        }
    }
}
