/*
 * Holds the client's registration state as a single shared instance and carries out the
 * registration tasks around it. Initialize copies the registration data reported by an
 * XSignSession into the properties, sets the bulk PDF signing limit, starts an extension when
 * expiry is near and reads the old-registration flag from the registry. The check methods then
 * work from those properties. Extension loads the registration key that StoreRegkey keeps
 * DPAPI-protected in the registry and sends it through a registration mechanism to a URL read from
 * the registry, or to the built-in default. Separate static helpers search the file system and the
 * registry for an older installation's server registration file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using log4net;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Sdk.Commons;
using Dalbetec.XSign4Net;
using Microsoft.Win32;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// A klienssel kapcsolatos inicializálást, ellenőrzéseket végez.
    /// </summary>
    public class ClientRegistration
    {
        /// <summary>
        /// The constructor is private, so Instance is the only object of this class and all callers
        /// share its state.
        /// </summary>
        private ClientRegistration() { }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Built-in registration endpoint, used when the registry gives no URL list or its first
        /// entry is empty.
        /// </summary>
        private static readonly string REGISTRATION_URL = "https://registration.example/cgi-bin/registration.cgi";
        /// <summary>
        /// Registry value name under which StoreRegkey writes the DPAPI-protected registration key
        /// and LoadRegkey reads it back.
        /// </summary>
        private static readonly string REG_KEY_REGISTRATION_KEY = "EszRegAuthData";
        /// <summary>
        /// Registry value holding a ';'-separated URL list; GetRegistrationURL uses only the first
        /// entry.
        /// </summary>
        private static readonly string REG_URL_REGISTRATION_KEY = "AutoRegURLDotNet";
        private static LocalizedString mLoc = LocalizedString.Instance;
        /// <summary>
        /// Registry flag read by Initialize and written by SetIfUseOldRegistration; when the value
        /// is absent, it counts as true.
        /// </summary>
        protected static readonly string REG_KEY_OLD_TRY = "EszRegTryOldRegistration";
        protected static readonly string OLD_VERSION_PATH = "Dalbetec\\e-Szigno30";
        protected static readonly string OLD_SERVER_REG_DEFAULT_PATH = "DALBETEC e-Szigno";
        protected static readonly string OLD_SERVER_REG = "subscription.es3";
        /// <summary>
        /// HKLM subkeys tried in this order, and only when the standard install folder check fails;
        /// each default value is expected to hold an executable path, possibly quoted and followed
        /// by arguments.
        /// </summary>
        protected static readonly string[] OLD_VERSION_REG_CANDIDATES = { @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\eszigno3.exe",
                                                                          @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\App Paths\eszigno3.exe",
                                                                          @"SOFTWARE\Classes\Applications\eszigno3.exe\shell\open\command" };
        public bool IsInitialized { get; private set; }
        public String UsedRegfilePath { get; private set; }
        public String RegisteredVersion { get; private set; }
        public RunMode RunMode { get; private set; }
        public DateTime? ExpiryDate { get; private set; }
        public bool ClientIsRegistered { get; private set; }
        public bool TryOldClientRegistration { get; private set; }
        public XSignAdesType MinAdESType { get; private set; }

        public static ClientRegistration Instance { get; } = new ClientRegistration();

        /// <summary>
        /// Compares the configured signature type with MinAdESType by enum order, so MinAdESType
        /// must already be set by Initialize; the message box is owned by the open form named
        /// "MainForm", if there is one.
        /// </summary>
        public bool CheckIfAdESTypeIsAllowed()
        {
            using (var settings = new SignatureSettings(false))
            {
                if (settings.XSignAdesType < MinAdESType)
                {
                    string msg = string.Format(mLoc.min_ades_type_reg_error,
                                               Environment.NewLine + Environment.NewLine,
                                               settings.XSignAdesType + @"." + Environment.NewLine,
                                               MinAdESType.ToFriendlyString() + @"." + Environment.NewLine);
                    MessageBox.Show(Application.OpenForms["MainForm"], msg, mLoc.title_err_sign,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Must run before the other instance checks, since they all read the properties set here.
        /// </summary>
        public void Initialize(XSignSession session, string regfilePath)
        {
            RegistrationInformation info = session.GetRegistrationInformation();

            UsedRegfilePath = regfilePath;

            RegisteredVersion = info.Version;
            RunMode = info.RunMode;
            ExpiryDate = info.ExpiryDate;
            ClientIsRegistered = info.ClientIsRegistered;
            MinAdESType = info.MinAdESType;

            try
            {
                if (ClientIsRegistered)
                {
                    // The checked cast throws OverflowException for a limit beyond int range; the
                    // catch then leaves SigningLimit unchanged. A limit of 0 becomes 20, and 50
                    // stays 50.
                    int tmp = checked((int)info.MaxNumberOfBulkPdfSignatures);
                    MassPDFSignerDialog.SigningLimit = tmp == 0 ? 20 : tmp;
                }
            }
            catch (OverflowException)
            {
            }
            DateTime today = DateTime.Today;
            Console.Out.Write(today);
            // A null ExpiryDate makes this comparison false, so no extension is tried. An expiry
            // 10 days away, or one already past, is below the 30-day mark and starts an extension.
            // Its bool result is ignored, and the properties above are not re-read afterwards.
            if (ExpiryDate < today.AddDays(30))
            {
                ExtendRegistration(session);
            }

            using (RegistryConfiguration local = new RegistryConfiguration(false))
            {
                // An absent value gives true; otherwise the stored value is used.
                TryOldClientRegistration = !local.Exists(REG_KEY_OLD_TRY) || local.GetBoolValue(REG_KEY_OLD_TRY, true);
            }
        }

        /// <summary>
        /// Shows an error dialog as a side effect when the client is unregistered, then returns the
        /// flag either way.
        /// </summary>
        public bool IsRegistered()
        {
            if (!this.ClientIsRegistered)
            {
                MessageBox.Show(
                    mLoc.ResourceManager.GetString("not_registered_msg"),
                    mLoc.ResourceManager.GetString("not_registered_title"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            return ClientIsRegistered;
        }

        /// <summary>
        /// The stored flag takes effect at the next Initialize, which reads it into
        /// TryOldClientRegistration.
        /// </summary>
        public static void SetIfUseOldRegistration(bool tryOldReg)
        {
            using (RegistryConfiguration local = new RegistryConfiguration(true))
            {
                local.SetBoolValue(REG_KEY_OLD_TRY, tryOldReg);
            }
        }

        /// <summary>
        /// Looks for the registration file in the given folder first, then in the common
        /// application data folder, and returns "" when it is in neither.
        /// </summary>
        protected static string GetOldServerRegFromPath(String path)
        {
            string result = Path.Combine(path, OLD_SERVER_REG);
            // ha nincs a program könyvtárában, akkor megnézzük az ALL USER APPLICATION DATA-ban
            if (!File.Exists(result))
            {
                result = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                              OLD_SERVER_REG_DEFAULT_PATH, OLD_SERVER_REG);
                if (!File.Exists(result)) result = "";
            }
            return result;
        }

        /// <summary>
        /// Requires the folder to exist and rejects it when the executable path built from it
        /// equals the running process's own main module, so the current program is not taken for
        /// the old one. The string comparison is case-sensitive.
        /// </summary>
        protected static bool OldExists(string path)
        {
            return Directory.Exists(path) && Path.Combine(path, "eszigno3.exe") != Process.GetCurrentProcess().MainModule.FileName;
        }


        /// <summary>
        /// Tries the Program Files (x86) location first. If that fails, it walks the registry
        /// candidates until one points to an existing old install. Each failed candidate resets
        /// path to "".
        /// </summary>
        public static string GetOldVersionServerRegistration()
        {
            string baseRegPath;
            // először a hagyományos helyet nézzük
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), OLD_VERSION_PATH);
            if (!OldExists(path))
            {
                // ha nincs ott, akkor regisztracioba is nezünk
                foreach (string oldPath in OLD_VERSION_REG_CANDIDATES)
                {
                    using (RegistryKey eszVersionKey = Registry.LocalMachine.OpenSubKey(oldPath))
                    {
                        if (eszVersionKey != null && eszVersionKey.GetValue("") != null)
                        {
                            path = eszVersionKey.GetValue("").ToString();
                            // mindent eldobunk, ami a " jel mögött van
                            if (path[0] == '"')
                            {
                                // Cuts the value at the second double quote, dropping the
                                // arguments that follow the quoted path.
                                path = path.Substring(0, path.IndexOf('"', 1));
                            }
                            // csak akkor tekintjük megtalaltnak, ha van e-szigno client
                            if (OldExists(path.Substring(0, path.LastIndexOf("\\"))))
                                break;
                            path = "";
                        }
                    }
                }
            }
            // mar megtaltuk az installer katalogusát, csak a regisztrcio lehet benne
            return GetOldServerRegFromPath(path);
        }

        /// <summary>
        /// A regisztráció hosszabbítása.
        /// </summary>
        public bool ExtendRegistration(XSignSession session)
        {
            log.Debug("ExtendRegistration started");

            // This call is outside the try block, so any exception from reading or unprotecting
            // the stored key goes to the caller instead of producing false.
            String registrationKey = LoadRegkey();

            try
            {
                Register(new RegistrationWithSDK(session), registrationKey);
            }
            catch (Exception ex)
            {
                log.Error("ExtendRegistration ended with exception", ex);
                return false;
            }

            log.Debug("ExtendRegistration ended successfully");
            return true;
        }

        public void Register(RegistrationMechanism mechanism, string regString)
        {
            // The URL is resolved from the registry on every call, so a changed registry value
            // applies without a restart.
            mechanism.Register(regString, GetRegistrationURL());
        }

        private static Uri GetRegistrationURL()
        {
            using (RegistryConfiguration local = new RegistryConfiguration(false))
            {
                String[] regUrlList = local.GetStringList(REG_URL_REGISTRATION_KEY, ';', new String[] { REGISTRATION_URL });
                if (regUrlList.Length == 0)
                {
                    // An empty list cannot fall back to the default and is treated as an error. A
                    // malformed first entry throws from the Uri constructor instead.
                    throw new ArgumentException();
                }
                
                Uri regUrl;
                if (regUrlList[0].Length < 1)
                {
                    regUrl = new Uri(REGISTRATION_URL);
                }
                else
                {
                    regUrl = new Uri(regUrlList[0]);
                }

                log.Debug("Using registration URL: " + regUrl);

                return regUrl;
            }
        }

        /// <summary>
        /// A megkapott regkey-t eltarolja.
        /// </summary>
        /// <param name="regKey">Regkey.</param>
        public static void StoreRegkey(string regKey)
        {
            using (RegistryConfiguration local = new RegistryConfiguration(true))
            {
                // CurrentUser scope ties the ciphertext to this Windows user. No extra entropy is
                // passed, so LoadRegkey must also pass null to unprotect it.
                byte[] regKeyEncrypted = ProtectedData.Protect(Encoding.UTF8.GetBytes(regKey), null, DataProtectionScope.CurrentUser);
                local.SetByteValue(REG_KEY_REGISTRATION_KEY, regKeyEncrypted);
            }
        }

        public static string LoadRegkey()
        {
            using (RegistryConfiguration local = new RegistryConfiguration(false))
            {
                byte[] regKeyEncrypted = local.GetByteValue(REG_KEY_REGISTRATION_KEY);
                // Reverses StoreRegkey. It throws if the data was protected by another user or
                // cannot be decrypted.
                byte[] regKeyRaw = ProtectedData.Unprotect(regKeyEncrypted, null, DataProtectionScope.CurrentUser);

                return Encoding.UTF8.GetString(regKeyRaw);
            }
        }
    }
}
