/*
 * Public methods that take native string pointers act as callbacks for choosing a role (attribute)
 * certificate, storing updated credentials, clearing caches and reporting errors, backed by the
 * current user's registry and a downloaded JSON configuration. When settings enable attribute
 * certificates, the constructor downloads that configuration into attributeCertConfig, and
 * SelectRoleCallback refuses to run without it. Token data for a role request comes from a stored
 * access token, then a stored refresh token, and failing both from an unsigned JWT built from the
 * signing certificate and an accepted statement; if that fails too, the request drops to v1 with
 * no token. Dialogs run on the owner control's thread through Invoke, while CreateRoleCertStructEx
 * is called on the calling thread. Errors recorded by HandleRoleCertError wait in mLastError until
 * FlushLastError shows them.
 */
using log4net;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.XSign4Net;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared {


    /// <summary>
    /// Every registry access goes through the AttrCertDesc key under HKEY_CURRENT_USER; token and
    /// credential values there are kept DPAPI-protected for the current user.
    /// </summary>
    public class RoleCertDefaultCallbacks {

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Guards mLastError, which HandleRoleCertError writes and FlushLastError reads and shows.
        /// </summary>
        private Object mLock = new Object();

        /// <summary>
        /// Safety margins in seconds: a stored token counts as valid only if it expires at least
        /// this long after now, 60 s for refresh tokens and 30 s for access tokens.
        /// </summary>
        private const int REFRESH_EXPIRY_GAP_IN_SEC  = 60;
        private const int ACCESS_EXPIRY_GAP_IN_SEC = 30;

        #region delegates

        /// <summary>
        /// Typed delegates so the lambdas can be passed to Control.Invoke; the select delegate's
        /// ListDictionary comes back as Invoke's return value.
        /// </summary>
        private delegate ListDictionary SelectCallbackDelegate();
        private delegate void ShowErrorDelegate();

        #endregion

        #region constructors

        public RoleCertDefaultCallbacks(Control pOwner, Dalbetec.XSign4Net.XSignSession session)
        {
            mAttrCertUsed = false;
            mOwner = pOwner;
            mXSignSession = session;

            // The settings object is opened with false here and with true in
            // SetATPConfigurationIfBadRefreshToken; it is disposed right after the flag is read.
            using (AttributeCertSettings settings = new AttributeCertSettings(false))
            {
                if (settings.UseAttributeCertificate)
                {
                    mAttrCertUsed = true;
                    // Also fills attributeCertConfig, so any failure in this call leaves the field
                    // null and makes SelectRoleCallback return false.
                    SetATPConfigurationIfBadRefreshToken();
                }
            }

        }

        #endregion

        /// <summary>
        /// Returns false and leaves jwt empty when the certificate's key algorithm is neither
        /// recognized identifier; decoding or parsing failures throw and are caught by
        /// CreateTokenData.
        /// </summary>
        private bool CreateJWT(XSSelectTokenData tokenData, string certificateB64, string certificateDN, StatementForJWT statementForJWT, out string jwt)
        {
            jwt = "";

			var atpCert = new System.Security.Cryptography.X509Certificates.X509Certificate2(Convert.FromBase64String(certificateB64));
			JWTHeader header = new JWTHeader();
            
			// The certificate travels in the header's x5c list as the same base64 text that was
			// passed in.
			header.x5c = new System.Collections.Generic.List<string>() { certificateB64 };

			// The exact EC identifier maps to ES256; any algorithm string containing the RSA
			// identifier maps to RS256.
			string keyAlgorithm = atpCert.GetKeyAlgorithm();
			if(keyAlgorithm.Equals("1.2.840.10045.2.1")) 
			{
				header.alg = "ES256";
			} 
			else if(keyAlgorithm.Contains("1.2.840.113549.1.1.1")) 
			{
				header.alg = "RS256";
			}
			else
			{	
				log.Error("ERROR! Unknown key algorithm: " + keyAlgorithm);
				return false;
			}

            // tokenData.atpName must already be filled, which ObtainTokenData does before
            // CreateTokenData runs; the DN is passed twice, and the last span is 86400 s, one day.
            JWTPayload payload = new JWTPayload(TimeSpan.FromSeconds(REFRESH_EXPIRY_GAP_IN_SEC),
                tokenData.atpName, certificateDN, certificateDN,
                statementForJWT.statementId, statementForJWT.statementB64, TimeSpan.FromSeconds(86400));

            // Only header and payload are joined, with no signature part, which is why
            // CreateTokenData marks the result as an unsigned JWT.
            jwt = header.ToBase64UrlEncoded() + '.' + payload.ToBase64UrlEncoded();

            return true;
        }

        /// <summary>
        /// tokenExpiry is in Unix seconds. Example: now 1,000,000 and a gap of 30 give a minimum of
        /// 1,000,030, so an expiry of 1,000,020 is invalid and 1,000,030 is valid.
        /// </summary>
        private bool IsTokenValid(long tokenExpiry, long expGap)
        {
            TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1);
            long minValidExpiry = (long)t.TotalSeconds + expGap;

            bool valid = tokenExpiry >= minValidExpiry;

            log.Info(string.Format("[IsTokenValid] tokenExpiry={0}s, expiryGap={1}s, difference={2}s, valid={3}", tokenExpiry, minValidExpiry, tokenExpiry - minValidExpiry, valid));
            return valid;
        }

        /// <summary>
        /// Reads a value and migrates plain strings to DPAPI-protected binary on first read. Absent
        /// values give defaultValue; values of any other registry type throw.
        /// </summary>
        private String HandleAndGetProtectedData(Microsoft.Win32.RegistryKey regKey, String name, String defaultValue = "")
        {
            Object value = regKey.GetValue(name);
            // If value is unset return empty string
            if (value == null)
            {
                return defaultValue;
            }
            // If value is stored as a string (unprotected) handle the protection
            if (value.GetType().Equals(typeof(String)))
            {
                log.Warn("Registry key is unprotected and is going to be protected: " + name);
                byte[] decodedBytes = Encoding.UTF8.GetBytes((String)value);
                // The string value is deleted before the binary one is written under the same
                // name, so that name holds only one kind of value afterwards.
                regKey.DeleteValue(name);
                regKey.SetValue(name,
                    System.Security.Cryptography.ProtectedData.Protect(decodedBytes, null, System.Security.Cryptography.DataProtectionScope.CurrentUser),
                    Microsoft.Win32.RegistryValueKind.Binary
                );
                // The original plain text is returned, so callers get the same string before and
                // after the migration.
                return (String)value;
            }
            // If value is stored as binary (protected) 
            if (value.GetType().Equals(typeof(byte[])))
            {
                // Unprotect only succeeds for the same Windows user that protected the value,
                // because both calls use CurrentUser scope.
                return Encoding.UTF8.GetString(System.Security.Cryptography.ProtectedData.Unprotect((byte[])value, null, System.Security.Cryptography.DataProtectionScope.CurrentUser));
            }
            // If the registry key has an unknown type
            log.Error("Registry key" + name + " is of unknown data type: " + value.GetType().ToString());
            throw new Exception("Registry error!");


        }

        /// <summary>
        /// Fills the client id, secret and name, then the stored token. Returns false when any
        /// credential is missing; expired reports whether no valid stored token was found. The key
        /// is opened writable, which HandleAndGetProtectedData needs for migration, and is created
        /// if absent.
        /// </summary>
        private bool ObtainDataFromRegistry(string atpURL, ref XSSelectTokenData tokenData, out bool expired)
        {
            Microsoft.Win32.RegistryKey attrCertDescKey = null;
            expired = false;

            try
            {
                attrCertDescKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ATTR_CERT_KEY, true);
                if (attrCertDescKey == null)
                {
                    log.Warn(@"Registry key is missing, so we create it: SOFTWARE\Dalbetec\e-Szigno\3.0\AttrCertDesc");
                    attrCertDescKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(ATTR_CERT_KEY);
                }

                // A malformed atpURL throws here; callers catch it.
                Uri atpUrl = new Uri(atpURL);
                // Credentials found for the ATP host take precedence, and the registry credential
                // values are then not read at all.
                if (ATPCredentials.CredentialMap.ContainsKey(atpUrl.Host))
                {
                    tokenData.atpClientId = ATPCredentials.CredentialMap[atpUrl.Host].ClientId;
                    tokenData.atpClientSecret = ATPCredentials.CredentialMap[atpUrl.Host].ClientSecret;
                    tokenData.atpName = ATPCredentials.CredentialMap[atpUrl.Host].Audience;
                }
                else
                {
                    tokenData.atpClientId = HandleAndGetProtectedData(attrCertDescKey, ATP_CLIENT_ID);
                    if (tokenData.atpClientId.Length == 0)
                    {
                        log.Warn("Registry key is missing: " + ATP_CLIENT_ID);
                        return false;
                    }

                    tokenData.atpClientSecret = HandleAndGetProtectedData(attrCertDescKey, ATP_CLIENT_SECRET);
                    if (tokenData.atpClientSecret.Length == 0)
                    {
                        log.Warn("Registry key is missing: " + ATP_CLIENT_SECRET);
                        return false;
                    }

                    // The name is read as plain text, not through the protection step;
                    // Convert.ToString turns a missing value into an empty string, which fails the
                    // check below.
                    tokenData.atpName = Convert.ToString(attrCertDescKey.GetValue(ATP_NAME));
                    if (tokenData.atpName.Length == 0)
                    {
                        log.Warn("Registry key is missing: " + ATP_NAME);
                        return false;
                    }
                }

                // Runs only after all three credentials are present, so token lookup needs
                // credentials even though it reads separate values.
                GetToken(ref tokenData, ref expired, attrCertDescKey);
            }
            finally
            {
                attrCertDescKey?.Close();
            }


            return true;
        }

        /// <summary>
        /// Tries the access token first and falls back to the refresh token only if the access
        /// token is missing or near expiry; expired ends up true only when both fail.
        /// </summary>
        private void GetToken(ref XSSelectTokenData tokenData, ref bool expired, Microsoft.Win32.RegistryKey attrCertGlobal)
        {
            expired = CheckToken(ref tokenData, attrCertGlobal, XSSelectTokenType.XSO_TOKEN_TYPE_ACCESSTOKEN);

            if (expired)
            {
                // This overwrites tokenData.tokenData with the refresh token value, so after a
                // double failure it holds the refresh value, possibly empty.
                expired = CheckToken(ref tokenData, attrCertGlobal, XSSelectTokenType.XSO_TOKEN_TYPE_REFRESHTOKEN);
            }
        }

        /// <summary>
        /// Returns true when the token is missing, has no positive expiry or is inside its gap;
        /// returns false and sets tokenType only for a usable token.
        /// </summary>
        private bool CheckToken(ref XSSelectTokenData tokenData, Microsoft.Win32.RegistryKey attrCertGlobal, XSSelectTokenType tokenType)
        {
            string tokenPostFix = tokenType == XSSelectTokenType.XSO_TOKEN_TYPE_REFRESHTOKEN ? REFRESH_TOKEN : ACCESS_TOKEN;
            string tokenExpiry = tokenType == XSSelectTokenType.XSO_TOKEN_TYPE_REFRESHTOKEN ? REFRESH_TOKEN_EXP : ACCESS_TOKEN_EXP;

            // tokenData.tokenData is overwritten even when the token turns out unusable, so a
            // later check by callers must also test the type and the expired flag.
            tokenData.tokenData = HandleAndGetProtectedData(attrCertGlobal, tokenPostFix);
            if (tokenData.tokenData != null && tokenData.tokenData.Length > 0)
            {
                // A missing expiry value defaults to 0, which the next check treats as expired.
                long tokenExp = Convert.ToInt64(attrCertGlobal.GetValue(tokenExpiry, 0));
                long expGap = tokenType == XSSelectTokenType.XSO_TOKEN_TYPE_REFRESHTOKEN ? REFRESH_EXPIRY_GAP_IN_SEC : ACCESS_EXPIRY_GAP_IN_SEC;
                if (tokenExp > 0 && IsTokenValid(tokenExp, expGap))
                {
                    tokenData.tokenType = tokenType;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True only for a stored, non-expired access or refresh token; false for missing
        /// credentials, expired tokens or any exception, which then leads CreateListDictionary to
        /// build a JWT.
        /// </summary>
        private bool ObtainTokenData(string atpURL, ref XSSelectTokenData tokenData)
        {
            try
            {
                bool expired;
                if (!ObtainDataFromRegistry(atpURL, ref tokenData, out expired))
                {
                    return false;
                }

                // A tokenType left over from an unusable token is never set by CheckToken, so the
                // type test and the expired flag together confirm the token is usable.
                if (tokenData.tokenData.Length > 0)
                {
                    if (tokenData.tokenType == XSSelectTokenType.XSO_TOKEN_TYPE_REFRESHTOKEN || tokenData.tokenType == XSSelectTokenType.XSO_TOKEN_TYPE_ACCESSTOKEN)
                    {
                        if (!expired)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                log.Error("ERROR! Error occured while obtaining token data. Exception message is: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// On success tokenData carries the JWT text and the unsigned JWT type; exceptions such as
        /// bad base64 certificate text are logged and give false.
        /// </summary>
        private bool CreateTokenData(string certificateB64, string certificateDN, StatementForJWT statementForJWT, ref XSSelectTokenData tokenData)
        {
            try
            {
                string jwt;
                if (!CreateJWT(tokenData, certificateB64, certificateDN, statementForJWT, out jwt))
                {
                    return false;
                }

                tokenData.tokenData = jwt;
                tokenData.tokenType = XSSelectTokenType.XSO_TOKEN_TYPE_UNSIGNEDJWT;
                return true;
            }
            catch (Exception e)
            {
                log.Error("ERROR! Error occured while obtaining token data. Exception message is: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Deserializes the downloaded JSON configuration; disposing the StreamReader also disposes
        /// the passed stream.
        /// </summary>
        private static AttributeCertificateConfiguration LoadConfig(System.IO.Stream stream)
        {
            using (var reader = new System.IO.StreamReader(stream))
            {
                using(var jsonReader = new Newtonsoft.Json.JsonTextReader(reader))
                {
                    var serializer = new Newtonsoft.Json.JsonSerializer();
                    return serializer.Deserialize<AttributeCertificateConfiguration>(jsonReader);
                }
            }
        }

        /// <summary>
        /// Downloads the configuration, stores it, and when no usable token is stored, registers a
        /// registration-check role structure using the stored credentials. Errors are logged and
        /// shown in a message box on the owner's thread instead of being thrown.
        /// </summary>
        public void SetATPConfigurationIfBadRefreshToken()
        {
            try
            {
                object result = null;

                using (AttributeCertSettings settings = new AttributeCertSettings(true))
                {
                    var downloader = new HttpDownloader();
                    string confUrl = settings.AttributeAuthorityURL;

                    using (var stream = downloader.Download(new Uri(confUrl), true, true))
                    {
                        AttributeCertificateConfiguration attributeCertConfig = LoadConfig(stream);
                        // Stored before the token check so that the early return below still
                        // leaves the configuration available to SelectRoleCallback.
                        this.attributeCertConfig = attributeCertConfig;

                        // Despite the name, a valid access token alone also counts as good here
                        // and skips registration.
                        if (RefreshTokenGood())
                        {
                            return;
                        }

                        XSSelectTokenData tokenData = new XSSelectTokenData();
                        tokenData.atpUrl = attributeCertConfig.atp_base_url;
                        bool expired;
                        if (ObtainDataFromRegistry(tokenData.atpUrl, ref tokenData, out expired))
                        {
                            // The registration check is sent with an empty role and version v2 to
                            // the configured ACI base URL; it runs only when the registry
                            // credentials are complete.
                            tokenData.tokenType = XSSelectTokenType.XSO_TOKEN_TYPE_REGISTRATION_CHECK;
                            result = new ListDictionary()
                            {
                                { "URL",        attributeCertConfig.aci_base_url },
                                { "Role",       "" },
                                { "Version",    "v2" },
                                { "TokenData",  tokenData }
                            };
                        }
                    }
                }

                // The structure is created after the download stream and settings are disposed.
                if (result != null)
                {
                    var paramDict = result as ListDictionary;
                    // Create Role Cert Structure
                    Dalbetec.XSign4Net.RoleCertHandler.CreateRoleCertStructEx(paramDict["URL"] as string, paramDict["Role"] as string, paramDict["Version"] as string, paramDict["TokenData"] as XSSelectTokenData);
                }
                else
                {
                    log.Error("ERROR! SelectRoleCallback will return false.");
                }
            }
            catch (Exception ex)
            {
                log.Error("ERROR! SelectRoleCallback will return false.", ex);
                // Control.Invoke needs the owner control's handle to exist, since this can run
                // from the constructor.
                mOwner.Invoke(new ShowErrorDelegate(() =>
                {
                    MessageBox.Show(string.Format(LocalizedString.Instance.aci_or_atp_connection_error, ex.Message), LocalizedString.Instance.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                })
                );
            }
        }

        /// <summary>
        /// True when a usable access token or refresh token is stored. Unlike
        /// ObtainDataFromRegistry it never creates the registry key and does not check credentials.
        /// </summary>
        private bool RefreshTokenGood()
        {
            bool expired = false;

            Microsoft.Win32.RegistryKey attrCertDescKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ATTR_CERT_KEY, true);
            if (attrCertDescKey == null)
            {
                log.Warn(@"Registry key is missing: SOFTWARE\Dalbetec\e-Szigno\3.0\AttrCertDesc");
                return false;
            }

            XSSelectTokenData tokenData = new XSSelectTokenData();
            GetToken(ref tokenData, ref expired, attrCertDescKey);

            // tokenData.tokenData is set by CheckToken on every path, so Length is safe here.
            if (tokenData.tokenData.Length > 0)  // token exists
            {
                if (tokenData.tokenType == XSSelectTokenType.XSO_TOKEN_TYPE_REFRESHTOKEN || tokenData.tokenType == XSSelectTokenType.XSO_TOKEN_TYPE_ACCESSTOKEN)
                {
                    if (!expired) // and it's value is good
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Roles are treated as cached when the handler returns any non-null result for this ACI
        /// URL and certificate hash.
        /// </summary>
        private bool HasRolesInCache(string aciBaseUrl, string hash)
        {
            // Check if we have cache entry
            using (var settings = new AttributeCertSettings(false))
            {
                var attrCerts = Dalbetec.XSign4Net.RoleCertHandler.GetAttrCertRoles(aciBaseUrl, hash);
                return attrCerts != null;
            }
        }

        /// <summary>
        /// Builds the parameter set for CreateRoleCertStructEx with keys URL, Role, Version and
        /// TokenData. v1 requests carry no token; other versions carry a stored token or a new JWT,
        /// and fall back to v1 if neither can be had.
        /// </summary>
        private ListDictionary CreateListDictionary(IntPtr pCertB64, IntPtr pCertSubjectDN, string url, string role, string version, StatementForJWT statementForJWT, string atpURL)
        {
            log.Info("Role version: " + version);
            // Any version other than exactly "v1" takes the token path.
            if (version == "v1")
            {
                return new ListDictionary()
                {
                    { "URL",        url },
                    { "Role",       role },
                    { "Version",    "v1" },
                    { "TokenData",  null }
                };
            }
            // The native certificate strings are read only for token-based versions; null pointers
            // give null strings, which make JWT creation fail and lead to the v1 fallback.
            string certificateB64 = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(pCertB64);
            string certificateDN = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(pCertSubjectDN);

            // ObtainTokenData runs first because it also fills atpName from the credentials, which
            // CreateJWT writes into the JWT payload.
            XSSelectTokenData tokenData = new XSSelectTokenData();

            // Create tokenData - either use the token from the registry, or create JWT, and if that does not succeed, use V1 style fallback 
            if (!ObtainTokenData(atpURL, ref tokenData)
                && !CreateTokenData(certificateB64, certificateDN, statementForJWT, ref tokenData)
                )
            {
                // The fallback keeps the caller's URL and role but forces v1 with no token.
                return new ListDictionary()
                {
                    { "URL",        url },
                    { "Role",       role },
                    { "Version",    "v1" },
                    { "TokenData",  null }
                };
            }

            // Set only on success, after the token has been chosen, so both token kinds carry the
            // ATP URL.
            tokenData.atpUrl = atpURL;

            return new ListDictionary()
            {
                { "URL",        url },
                { "Role",       role },
                { "Version",    version },
                { "TokenData",  tokenData }
            };
        }

        /// <summary>
        /// Returns true after a role structure is created, false otherwise. Prompts for a statement
        /// when no usable token is stored, then either requests with root role "/" directly or lets
        /// the user pick a role in a dialog.
        /// </summary>
        public bool SelectRoleCallback(IntPtr pHash, IntPtr pCertB64, IntPtr pCertSubjectDN, IntPtr pUserStateFromATP, uint justRefreshToken)
        {
            try
            {
                if (attributeCertConfig == null)
                {
                    log.Error("No config is available! SelectRoleCallback will return false.");
                    return false;
                }

                using (GeneralSettings generalSettings = new GeneralSettings(false))
                {
                    // Only the EN 1.0.0 XAdES version is accepted; any other version shows a
                    // warning and aborts.
                    if (generalSettings.XAdESVersion != XAdESVersion.XS_XADES_VERSION_EN_1_0_0)
                    {
                        mOwner.Invoke((ShowErrorDelegate)(() =>
                        {
                            MessageBox.Show(Dalbetec.eSzigno.Client.Shared.LocalizedString.Instance.role_cert_error_xades_version, LocalizedString.Instance.warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }));
                        return false;
                    }
                }

                // Everything in this lambda runs on the owner's UI thread; an exception thrown in
                // it comes back out of Invoke into the catch below.
                object result = mOwner.Invoke(new SelectCallbackDelegate(() =>
                {
                    StatementForJWT statementForJWT = new StatementForJWT();

                    // The statement is needed only when a new JWT may have to be built; with a
                    // usable stored token statementForJWT stays empty.
                    if (!RefreshTokenGood())
                    {
                        Dalbetec.Localization.Language appLang = Dalbetec.Localization.LanguageManager.CurrentLanguage;

                        statementForJWT.statementId = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(pUserStateFromATP);
                        // Statement ids are matched case-insensitively; a null statement id from a
                        // null pointer throws here.
                        Statements statements = attributeCertConfig.statements.FirstOrDefault(s => s.id.ToLower() == statementForJWT.statementId.ToLower());
                        if (statements == null)
                        {
                            return null;
                        }

                        Statement statement;
                        // Hungarian UI gets the hu-HU text and every other language gets en-US; a
                        // missing translation aborts the request.
                        if (appLang == Dalbetec.Localization.Language.HUN)
                        {
                            statement = statements.languages.Find(lang => lang.code == "hu-HU");
                        }
                        else
                        {
                            statement = statements.languages.Find(lang => lang.code == "en-US");
                        }
                        if (statement == null)
                        {
                            return null;
                        }
                        using (HtmlDialog statementDialog = new HtmlDialog(statement))
                        {
                            // Cancelling the statement dialog aborts the request, so no JWT is
                            // built without an accepted statement.
                            if (statementDialog.ShowDialog(mOwner) == DialogResult.Cancel)
                            {
                                return null;
                            }
                            // The session keeps the chosen save path from the statement dialog.
                            mXSignSession.SignedJWTSavePath = statementDialog.savePath;
                        }
                        // The statement text itself, taken from the configuration, goes into the
                        // JWT payload.
                        statementForJWT.statementB64 = statement.value;
                    }

                    log.Debug("Empty cache or need of new refresh token with statement?");
                    // A refresh-only request or a certificate with no cached roles skips the role
                    // dialog and asks for root role "/" with version v2.
                    if (justRefreshToken == 1 || !HasRolesInCache(attributeCertConfig.aci_base_url, System.Runtime.InteropServices.Marshal.PtrToStringAnsi(pHash))) // Don't show mDialog
                    {
                        log.Debug("We need new refresh token!");
                        string role = "/";
                        string version = "v2";
                        return CreateListDictionary(pCertB64, pCertSubjectDN, attributeCertConfig.aci_base_url, role, version, statementForJWT, attributeCertConfig.atp_base_url);
                    }

                    log.Debug("Show dialog and return URL + role");
                    // The dialog's URL, role and version replace the configured defaults for this
                    // request.
                    using (RoleCertDialog mDialog = new RoleCertDialog(pHash, attributeCertConfig.aci_base_url))
                    {
                        if (mDialog.ShowDialog(mOwner) == DialogResult.OK)
                        {
                            return CreateListDictionary(pCertB64, pCertSubjectDN, mDialog.URL, mDialog.Role, mDialog.Version, statementForJWT, attributeCertConfig.atp_base_url);
                        }
                        return null;
                    }
                }));

                log.Debug("Set RoleStruct from dialog return values (must be set in this thread, because the GUI thread can't lock another mutex)");
                // A null result covers every abort path: missing statement, cancelled dialogs or a
                // failed lookup.
                if (result != null)
                {
                    var paramDict = result as ListDictionary;
                    // Create Role Cert Structure from values in the dialog
                    Dalbetec.XSign4Net.RoleCertHandler.CreateRoleCertStructEx(paramDict["URL"] as string, paramDict["Role"] as string, paramDict["Version"] as string, paramDict["TokenData"] as XSSelectTokenData);
                    return true;
                }
                else
                {
                    log.Error("ERROR! SelectRoleCallback will return false.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                log.Error("ERROR! SelectRoleCallback will return false.", ex);
                mOwner.Invoke(new ShowErrorDelegate(() =>
                {
                    MessageBox.Show(string.Format(LocalizedString.Instance.aci_or_atp_connection_error, ex.Message), LocalizedString.Instance.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                })
                );
                return false;
            }
        }

        /// <summary>
        /// Passes the storage pointers through unchanged; any exception becomes false.
        /// </summary>
        public bool StoreUpdatedDataEx(IntPtr pCredentialStorage, IntPtr pRoleStorage)
        {
            try
            {
                return Dalbetec.XSign4Net.RoleCertHandler.StoreUpdatedDataEx(pCredentialStorage, pRoleStorage);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// token == 1 removes only the refresh token and its expiry; roles == 1 with a non-empty
        /// URL removes the cached roles for that URL. Returns true on every path that does not
        /// throw.
        /// </summary>
        public bool ClearCache(IntPtr pURL, uint token, uint roles)
        {
            log.Debug("Clear cache roles: " + roles + ", token: " + token);
            if (token == 1)
            {
                Microsoft.Win32.RegistryKey attrCertDescKey = null;

                try
                {
                    attrCertDescKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ATTR_CERT_KEY, true);
                    // Deleting with false ignores values that are already missing, and a missing
                    // key skips both deletes.
                    attrCertDescKey?.DeleteValue(REFRESH_TOKEN, false);
                    attrCertDescKey?.DeleteValue(REFRESH_TOKEN_EXP, false);
                }
                finally
                {
                    attrCertDescKey?.Close();
                }
            }

            string utf8EncodedUrl = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(pURL);

            if (roles == 1 && !string.IsNullOrEmpty(utf8EncodedUrl))
            {
                // Delete attribute certificate (role) cache
                using (System.Security.Cryptography.SHA1Managed sha = new System.Security.Cryptography.SHA1Managed())
                {
                    // SHA-1 of the URL's bytes in the system default encoding, formatted by
                    // BitConverter as uppercase hex pairs joined by hyphens: 20 bytes give a
                    // 59-character name such as "0A-FF-...".
                    var hash = BitConverter.ToString(sha.ComputeHash(Encoding.Default.GetBytes(utf8EncodedUrl)));
                    string hashInCache = ATTR_CERT_KEY + '\\' + hash;
                    // The cache subkey named by that hash is removed with all its subkeys; false
                    // means no error if it is absent.
                    Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(hashInCache, false);
                }
            }

            return true;
        }

        /// <summary>
        /// Builds a localized message from a frame, a text chosen by errorCategory (1 to 7,
        /// anything else internal) and optional extra text, then stores it for FlushLastError
        /// instead of showing it. Always returns false.
        /// </summary>
        public bool HandleRoleCertError(uint errorSource, uint errorCategory, IntPtr pAdditionalInfo)
        {
            var localizedStrings = LocalizedString.Instance;

            string msg = localizedStrings.role_cert_error_frame;

            switch (errorCategory)
            {
                case 1: msg += "\n\n" + localizedStrings.role_cert_error_connection; break;
                case 2: msg += "\n\n" + localizedStrings.role_cert_error_customer_auth; break;
                case 3: msg += "\n\n" + localizedStrings.role_cert_error_certificate; break;
                case 4: msg += "\n\n" + localizedStrings.role_cert_error_uny_cert; break;
                case 5: msg += "\n\n" + localizedStrings.role_cert_error_uny_user; break;
                case 6: msg += "\n\n" + localizedStrings.role_cert_error_uny_subject_mismatch; break;
                case 7: msg += "\n\n" + localizedStrings.role_cert_error_no_service_registered; break;
                default: msg += "\n\n" + localizedStrings.role_cert_error_internal; break;
            }

            // Extra information is appended only for a non-null pointer, under its own localized
            // heading.
            if (pAdditionalInfo != IntPtr.Zero)
            {
                string additionalInformation = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(pAdditionalInfo);
                msg += "\n\n" + localizedStrings.role_cert_error_additional;
                msg += "\n\n" + additionalInformation;
            }

            // A newer error replaces an unshown older one, so only the last message is kept.
            lock (mLock)
            {
                mLastError = msg;
            }

            return false;
        }

        /// <summary>
        /// Shows the stored error once on the owner's thread and then clears it; does nothing when
        /// attribute certificates are off or no error is stored.
        /// </summary>
        public void FlushLastError()
        {
            lock (mLock)
            {
                if (!mAttrCertUsed || string.IsNullOrEmpty(mLastError))
                {
                    return;
                }

                mOwner.Invoke(new ShowErrorDelegate(() =>
                {
                    MessageBox.Show(mLastError, LocalizedString.Instance.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Clearing happens inside the delegate after the box is closed, while the
                    // calling thread still holds mLock.
                    mLastError = "";
                })
                );
            }
        }

        private Control mOwner;
        private string mLastError;
        /// <summary>
        /// Null until SetATPConfigurationIfBadRefreshToken downloads it; SelectRoleCallback returns
        /// false while it is null.
        /// </summary>
        private AttributeCertificateConfiguration attributeCertConfig;

        /// <summary>
        /// Registry value names under ATTR_CERT_KEY; token values are stored protected and expiries
        /// as Unix seconds.
        /// </summary>
        private const string REFRESH_TOKEN = "RefreshToken";
        private const string REFRESH_TOKEN_EXP = "RefreshTokenExpiry";
        private const string ACCESS_TOKEN = "AccessToken";
        private const string ACCESS_TOKEN_EXP = "AccessTokenExpiry";

        private const string ATP_URL = "AccessTokenProviderURL";
        /// <summary>
        /// Credential values read through HandleAndGetProtectedData, except the name, which is read
        /// as plain text.
        /// </summary>
        private const string ATP_CLIENT_ID = "AccessTokenProviderClientId";
        private const string ATP_CLIENT_SECRET = "AccessTokenProviderClientSecret";
        private const string ATP_NAME = "AccessTokenProviderName";

        /// <summary>
        /// Relative to HKEY_CURRENT_USER; role caches live in subkeys of it named by the URL hash.
        /// </summary>
        private const string ATTR_CERT_KEY = @"SOFTWARE\Dalbetec\e-Szigno\3.0\AttrCertDesc";

        private const string DEFAULT_ACI_CONFIG_URL = "https://qaci.example/config_v1.json";
        /// <summary>
        /// Receives the save path chosen in the statement dialog.
        /// </summary>
        public Dalbetec.XSign4Net.XSignSession mXSignSession;

        /// <summary>
        /// Set only when settings enable attribute certificates; FlushLastError stays silent while
        /// it is false.
        /// </summary>
        private bool mAttrCertUsed;
    }
}
