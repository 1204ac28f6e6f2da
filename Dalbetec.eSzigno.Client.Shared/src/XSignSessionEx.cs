/*
 * Extension and helper methods that copy the application's stored settings onto an XSignSession.
 * ApplyPreInitSettings sets the log file and switches algorithm checking off. ApplySettings then
 * reads each settings group in turn and pushes it to the session: general, connection, signing,
 * the optional algorithm checker, advanced, revocation, timestamp, CRL, OCSP, attribute
 * certificate, PDF, authentication and TSL. Every settings object is opened in a using block, so
 * it is disposed right after its values are read. SetAuthDataList builds the per-host basic
 * authentication list and hands it to the session in one call.
 */
using Dalbetec.Sdk.Commons;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.Internal;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using Dalbetec.eSzigno.Client.Shared.Settings;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Extension methods for the XSignSession class
    /// </summary>
    public static partial class XSignSessionEx
    {
        /// <summary>
        /// Reads the general settings and reports whether the configured XAdES version is EN 1.0.0;
        /// the settings object is disposed before the result is returned.
        /// </summary>
        public static bool IsEN100()
        {
            using (GeneralSettings settings = new GeneralSettings(false))
            {
                return settings.XAdESVersion == XAdESVersion.XS_XADES_VERSION_EN_1_0_0;
            }
        }

        /// <summary>
        /// When defaults are kept, a non-empty local JSON file turns checking off and uses only
        /// that file; otherwise checking is enabled with no service URL and the default cache path.
        /// With custom settings, empty strings are passed as null, except an empty cache path,
        /// which is replaced by the work-directory default.
        /// </summary>
        public static void ApplyAlgoCheckerSettings(this XSignSession session, string workDir)
        {
            string defaultCachePath = null;
            // With a null workDir the default cache path stays null, which is the case for the
            // call from ApplySettings.
            if (workDir != null)
            {
                defaultCachePath = Path.Combine(workDir, "algo_checker_cache");
            }
            using (var algoSettings = new AdvancedSettings(false))
            {
                if (!algoSettings.AlgoCheckerDefaultSettings)
                {
                    // Example: with workDir C:\w and an empty AlgoCheckerCachePath, the cache path
                    // passed is C:\w\algo_checker_cache.
                    session.SetAlgorithmChecking(algoSettings.AlgoCheckerEnabled,
                        algoSettings.AlgoCheckerServiceUrl != "" ? algoSettings.AlgoCheckerServiceUrl : null,
                        algoSettings.AlgoCheckerCachePath != "" ? algoSettings.AlgoCheckerCachePath : defaultCachePath, 
                        algoSettings.AlgoCheckerLocalJson != "" ? algoSettings.AlgoCheckerLocalJson : null);
                }
                else if (algoSettings.AlgoCheckerLocalJson != "")
                {
                    session.SetAlgorithmChecking(false, null, defaultCachePath, algoSettings.AlgoCheckerLocalJson);
                }
                else
                {
                    session.SetAlgorithmChecking(true, null, defaultCachePath, null);
                }
            }
        }

        /// <summary>
        /// Sets debug-level logging to logFilePath only when it is non-null, and always switches
        /// algorithm checking off with no service, cache or local file; workDir is not read.
        /// </summary>
        public static void ApplyPreInitSettings(this XSignSession session, string logFilePath, string workDir)
        {
            if (logFilePath != null)
            {
                session.SetLogFilePathAndLevel(logFilePath, XS_DEBUG_LEVEL.MY_DEBUG_LEVEL_DEBUG, 0);
            }
            session.SetAlgorithmChecking(false, null, null, null);
        }

        /// <summary>
        /// Pushes the settings groups to the session in a fixed sequence; the algorithm checker is
        /// applied only when fullApply is true, and then without a work directory.
        /// </summary>
        public static void ApplySettings(this XSignSession session, bool fullApply)
        {
            using (var generalSettings = new GeneralSettings(false))
            {
                session.SetXAdESVersion(generalSettings.XAdESVersion);
                session.SetMELASZReadyVersion(generalSettings.MELASZReady);
            }

            using (var connectionSettings = new ConnectionSettings(false))
            {
                // The stored timeout is multiplied by 1000 before the cast, so a stored 30 becomes
                // 30000.
                session.SetConnectionTimeout((uint)(connectionSettings.HTTPTimeOut * 1000));

                ProxySettingsData proxyData;
                // Without a proxy, an empty host, port 0 and empty credentials are still passed,
                // so the proxy settings are always set.
                if (!connectionSettings.HTTPUseProxy)
                {
                    proxyData = new ProxySettingsData("", 0, false, "", "", null);
                }
                else
                {
                    proxyData = new ProxySettingsData(
                        connectionSettings.HTTPProxy,
                        (uint)connectionSettings.HTTPProxyPort,
                        connectionSettings.HTTPBypassProxyForLan,
                        connectionSettings.HTTPProxyUser,
                        connectionSettings.HTTPProxyPwd,
                        null
                    );
                }

                // Proxy settings go through a static method, not through this session instance.
                XSignSession.SetProxySettings(proxyData);
            }

            ApplySigningSettings(session);

            if (fullApply)
            {
                ApplyAlgoCheckerSettings(session, null);
            }

            using (var advancedSettings = new AdvancedSettings(false))
            {
                session.SetAcknowledgementVersion(advancedSettings.AcknowledgementVersion);
            }

            using (var revocationSettings = new RevocationSettings(false))
            {
                session.SetRevocationCheckingMode(revocationSettings.RevocationStatusCheckSign);
                session.SetWaitForGracePeriod(revocationSettings.WaitForGraceperiod);
                session.SetValidateArchiveTimestamp(revocationSettings.ValidateArchiveTS);
            }

            using (var timestampSettings = new TimestampSettings(false))
            {
                // Timestamp, CRL and OCSP URL lists are set only when non-empty; for an empty list
                // no call is made.
                if (timestampSettings.TimestampURLs.Length > 0)
                {
                    session.SetTimeStampURLs(timestampSettings.TimestampURLs);
                }
            }

            using(var crlSettings = new CRLSettings(false))
            {
                if(crlSettings.CRLURLs.Length > 0)
                {
                    session.SetCRLUrlList(crlSettings.CRLURLs);
                }
            }

            using (var ocspSettings = new OCSPSettings(false))
            {
                if (ocspSettings.OCSPURLs.Length > 0)
                {
                    session.SetOCSPUrlList(ocspSettings.OCSPURLs);
                }
                // AIA use for OCSP is the inverse of the stored DontUseAIA flag, and it is set
                // whether or not OCSP URLs exist.
                session.SetUseAIAForOCSP(!ocspSettings.DontUseAIA);
            }

            using (var attributeCertSettings = new AttributeCertSettings(false))
            {
                // The attribute authority is set only when a URL is configured, and always with
                // version 2 attribute certificates.
                if (!string.IsNullOrEmpty(attributeCertSettings.AttributeAuthorityURL))
                {
                    session.SetAttributeCertAuthority(
                        attributeCertSettings.AttributeAuthorityURL,
                        attributeCertSettings.UseAttributeCertificate,
                        AttributeCertVersion.v2
                    );
                }
            }

            // The settings instance is only scoped around the call; the data itself comes from
            // PdfSigningDataBuilder.Build.
            using (new PdfSigningDataSettings(false))
            {
                session.SetPdfSigningData(PdfSigningDataBuilder.Build());
            }

            SetAuthDataList(session);

            using (var tslSettings = new TSLSettings(false))
            {
                session.SetTSLSettings(
                    (uint)tslSettings.TSLOption,
                    tslSettings.TSLCacheDir,
                    tslSettings.TSLRootURL,
                    Folders.TSLTrustedCertsDirectory.FullName,
                    tslSettings.ServiceInfoUsage,
                    tslSettings.ServiceInfoUrl
                );
            }
        }

        /// <summary>
        /// Sets the default signing, timestamp authentication and public encryptor certificates,
        /// then collects basic authentication entries. One entry is for a fixed host from the
        /// default certificate settings, and one is for the host of the provider URL. Each is added
        /// only when its user name is non-empty, and the possibly empty list replaces the session's
        /// list in a single call.
        /// </summary>
        public static void SetAuthDataList(XSignSession session)
        {
            List<HostBasicAuthData> authDataList = new List<HostBasicAuthData>();

            using (var settings = new DefaultCertSettings(true))
            {
                session.SetSigningCertificate(settings.GetDefaultSigningCert(), null, null);
                session.SetTimeStampAuthCert(settings.GetDefaultTSCert());
                session.SetPublicEncryptorCertificate(settings.GetDefaultPublicEncryptorCertificate());

                string eszAuthUser;
                string eszAuthPass;
                settings.GetEszHTTPAuth(out eszAuthUser, out eszAuthPass);

                if (!string.IsNullOrEmpty(eszAuthUser))
                {
                    HostBasicAuthData authData = new HostBasicAuthData("signing-service.example", eszAuthUser, eszAuthPass);
                    authDataList.Add(authData);
                }                
            }

            using (var settings = new ESignDataSettings(false))
            {
                string esAuthUser;
                string esAuthPass;
                string providerUrl = settings.ProviderAuth;
                // The host is taken to start schemeLength characters into the provider URL.
                int schemeLength = Dalbetec.Sdk.Commons.StringUtils.GetScheme(providerUrl).Length;

                // Manual settings supply the provider credentials; otherwise the e-Szignó HTTP
                // credentials are reused.
                if (settings.UseManualSettings)
                {
                    settings.GetESignAuth(out esAuthUser, out esAuthPass);
                }
                else
                {
                    settings.GetEszHTTPAuth(out esAuthUser, out esAuthPass);
                }

                // The host ends at the first '/' after the scheme, or at the end of the URL.
                // Example: with schemeLength 8 and the next '/' at index 20, esHost is the 12
                // characters in between. Any port stays part of esHost.
                int hostEnd = providerUrl.IndexOf('/', schemeLength);
                if (hostEnd < 0)
                {
                    hostEnd = providerUrl.Length;
                }
                string esHost = providerUrl.Substring(schemeLength, hostEnd - schemeLength);

                if (!string.IsNullOrEmpty(esAuthUser))
                {
                    HostBasicAuthData authData = new HostBasicAuthData(esHost, esAuthUser, esAuthPass);
                    authDataList.Add(authData);
                }
            }

            session.SetBasicAuthList(authDataList.ToArray());
        }
    }
}
