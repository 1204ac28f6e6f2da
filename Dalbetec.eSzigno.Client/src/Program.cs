/*
 * Starts the client and holds the startup helpers with the state they share. Main sets the culture
 * and enforces a single instance. It runs a pending installer via PreUpdate before anything else,
 * then starts two background workers: one checks for a client update and the other for a schema
 * update. Their completed handlers offer the installer download and fetch the schemas. The static
 * version-control objects must be created before the workers run, which Main's call order ensures.
 * CreateXSignSession builds the signing session from the registration files. It falls back from
 * the public registered file to the saved registered one and then to the default, and ends the
 * process when no valid run mode remains.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using Dalbetec.XSign4Net;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.Updater;
using Dalbetec.Common;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Windows.Forms;
using System.Reflection;
using System.IO;
using Dalbetec.Shared;
using log4net;
using System.Text.RegularExpressions;
using Dalbetec.Localization;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Text;
using Dalbetec.eSzigno.Client.SchemaManagement;

namespace Dalbetec.eSzigno.Client
{
    static class Program
    {
        /// <summary>
        /// The logger is named after the Program type.
        /// </summary>
        static private log4net.ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        private static string SDK_PASSWORD = "<SDK_PASSWORD>";

        /// <summary>
        /// Kept in static fields so the workers and their completed handlers stay reachable while
        /// the main window runs.
        /// </summary>
        private static AsyncWorker<string, ProgressChangedArgsEx, bool> mAsyncUpdate;
        private static AsyncWorker<string, ProgressChangedArgsEx, bool> mAsyncSchemaUpdate;

        /// <summary>
        /// Kliens verziók frissítéséért felelős objektum
        /// </summary>
        private static ClientVersionControl mClientVersionControl;

        /// <summary>
        /// Replaced by a new instance inside UpdateSchemaAsync; the completed handler reads
        /// whichever instance was stored last.
        /// </summary>
        private static SchemaVersionControl mSchemaVersionControl;

        /// <summary>
        /// The command a later start hands to the running instance with each file it was given.
        /// </summary>
        public const string OPEN_COMMAND = "OPEN";

        /// <summary>
        /// Starts the client: culture, single instance (a later start hands its files to the
        /// running one and ends), pending updates, the splash screen that creates the session and
        /// loads the schemas, the update checks, then the main window. The backup files are
        /// deleted after a clean exit.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Unhandled exceptions on the UI thread show an error dialog instead of ending the
            // process.
            Application.ThreadException += Application_ThreadException;

            // Runs before any localized string is read, so later messages use the saved language.
            SetGlobalCultureInfo();

            Process firstInstance;
            OperatingSystem.MutexJanitor masterJanitor;
            if (OperatingSystem.ProcessUtils.IsAlreadyRunning(out firstInstance, out masterJanitor))
            {
                log.Info("Another instance is running, PID: " + firstInstance.Id);
                try
                {
                    foreach (string file in args)
                    {
                        // Paths are made absolute because the running instance would resolve a
                        // relative path against its own working directory.
                        OperatingSystem.ProcessUtils.OpenFileInEszigno3(firstInstance, Path.GetFullPath(file), OPEN_COMMAND);
                    }
                    log.Info(LocalizedString.Instance.singleton_exit);
                    // Returns before any update, session or window is created, so this second
                    // process ends at once.
                    return;
                }
                catch (Exception ex)
                {
                    // The running instance did not take the files: this start opens them itself.
                    log.Error(LocalizedString.Instance.singleton_fallback, ex);
                }
            }

            // PreUpdate may end the process to run an installer that was already downloaded, so it
            // comes before the session is built.
            PreUpdate();
            SchemaPreUpdate();

            SchemaLoader schemaLoader = new SchemaLoader();
            XSignSession xSignSession = InitForm.ShowInitForm(null, schemaLoader);

            // Aligns the signature settings' XAdES options with the version chosen in the general
            // settings.
            SyncXAdESSettingsIfNeeded();

            mAsyncUpdate = new AsyncWorker<string, ProgressChangedArgsEx, bool>(UpdateAsync);
            mAsyncUpdate.CompletedEvent += UpdateAsync_CompletedEvent;
            // Both checks run in the background while the main window opens; their results arrive
            // through the completed handlers.
            mAsyncUpdate.WorkAsynch(null);
            mAsyncSchemaUpdate = new AsyncWorker<string, ProgressChangedArgsEx, bool>(UpdateSchemaAsync);
            mAsyncSchemaUpdate.CompletedEvent += AsyncSchemaUpdate_CompletedEvent;
            mAsyncSchemaUpdate.WorkAsynch(null);

            using (MainForm mainForm = new MainForm(xSignSession, schemaLoader, args))
            {
                Application.Run(mainForm);
            }
            // Hands the master role to the newest other instance, or clears it, then gives the
            // mutex up, so a start from now on is the first again.
            masterJanitor.Commit();
            OperatingSystem.MutexJanitor.ReleaseMutex(masterJanitor.MutexObject);
            // Reached only after Application.Run returns, so an abnormal exit leaves the backups
            // in place.
            DeleteBackupFiles();
            xSignSession.Dispose();
        }

        /// <summary>
        /// Retries registration after a non-server run mode: first the saved registered file, then
        /// the default file. A saved file that initializes but reports another run mode is thrown
        /// into the catch so the default is tried. ClientRegistration is re-initialized only with
        /// the path whose Initialize succeeded; if both fail, it keeps its earlier state.
        /// </summary>
        private static void FallbackAfterFailure(XSignSession xSign)
        {
            bool instanceProblems = false;
            var regFilePath = RegFilePaths.GetSavedRegisteredRegfilePath();
            try
            {
                log.Info("Trying this reg file: " + regFilePath);
                xSign.Initialize(Logger.GetLogPath(), regFilePath, SDK_PASSWORD);
                xSign.setRegInfoToNull();

                if (xSign.GetRegistrationInformation().RunMode != RunMode.SERVER_MODE)
                {
                    log.Error("Invalid runmode in registration.");
                    throw new Exception("Invalid runmode in registration.");
                }
            }
            catch (Exception ex1)
            {
                try
                {
                    log.Error("Exception occured during registration, fallback: ", ex1);
                    regFilePath = RegFilePaths.GetDefaultRegfilePath();
                    log.Info("Trying this reg file: " + regFilePath);
                    xSign.Initialize(Logger.GetLogPath(), regFilePath, SDK_PASSWORD);
                    xSign.setRegInfoToNull();
                }
                catch (Exception ex2)
                {
                    log.Error("Exception occured during registration, no more instances to try: ", ex2);
                    instanceProblems = true;
                }
            }

            if (!instanceProblems)
            {
                ClientRegistration.Instance.Initialize(xSign, regFilePath);
            }
        }

        public static string XSignLogFilePath
        {
            get;
            set;
        }

        public static XSignSession CreateXSignSession()
        {
            bool oldClientVersionUsed = false;
            LocalizedString loc = LocalizedString.Instance;
            // Reset on every call; the log path is generated only when logging is enabled, so with
            // logging off the session gets a null path at the end.
            XSignLogFilePath = null;

            if (Logger.Instance.LoggingEnabled)
            {
                XSignLogFilePath = Logger.GenerateLogPath("xsign");
            }

            var xSign = new XSignSession();

            try
            {
                try
                {
                    // Opciók, amik az XSignSession Initialize funkciója előtt kell, hogy beálljanak.
                    XSignSessionEx.ApplyPreInitSettings(xSign, XSignLogFilePath, Logger.GetLogPath());
                }
                catch (XSignException ex)
                {
                    log.Error("Exception during ApplyPreInitSettings. Exception: ", ex);
                    ExceptionHandler.HandleException(null, ExceptionHandler.OperationType.Initialization, ex, loc.pre_init_error, loc.initialization);
                    // Ilyen hiba esetén NEM állunk le.
                }

                // The public registered file is tried first and the default file after it. A
                // failure of the second Initialize reaches the outer catch, which reports it and
                // exits.
                var regFilePath = RegFilePaths.GetPublicRegisteredRegfilePath();
                try
                {
                    log.Info("Trying this reg file: " + regFilePath);
                    xSign.Initialize(Logger.GetLogPath(), regFilePath, SDK_PASSWORD);
                }
                catch (Exception ex)
                {
                    log.Error("Exception occured during registration, fallback: ", ex);
                    regFilePath = RegFilePaths.GetDefaultRegfilePath();
                    log.Info("Trying this reg file: " + regFilePath);
                    xSign.Initialize(Logger.GetLogPath(), regFilePath, SDK_PASSWORD);
                }

                // Jelenlegi regisztráció függvény.
                ClientRegistration.Instance.Initialize(xSign, regFilePath);
                // A registration that is not server mode goes through FallbackAfterFailure before
                // the checks below.
                if (ClientRegistration.Instance.RunMode != RunMode.SERVER_MODE)
                {
                    log.Error("Exception occured during registration, fallback...");
                    FallbackAfterFailure(xSign);
                }
                // Azok a kliensek, amik a 2.8.1-es verzió feletti SDK-t használnak,
                // de még nem regisztráltak, próbálják ki a régi regisztrációt.
                else if ((!ClientRegistration.Instance.ClientIsRegistered) && (ClientRegistration.Instance.TryOldClientRegistration))
                {
                    try
                    {
                        // Ha volt régi kliens, és még nem regisztráltuk újra, regisztrálunk véle.
                        regFilePath = ClientRegistration.GetOldVersionServerRegistration();
                        // An empty path means no old registration exists, and nothing else happens
                        // here besides clearing the flag at the end.
                        if (regFilePath.Length > 0)
                        {
                            log.Info("Trying to renew old reg file: " + regFilePath);
                            String originalRegVersion = File.ReadAllText(regFilePath);
                            // The old registration text is UTF-8 encoded and then Base64 encoded
                            // before it is handed to Register.
                            String reRegVersion = Convert.ToBase64String(Encoding.UTF8.GetBytes(originalRegVersion));
                            ClientRegistration.Instance.Register(new RegistrationWithGUIOldSubscription(), reRegVersion);
                            regFilePath = RegFilePaths.GetPublicRegisteredRegfilePath();
                            // Register is expected to have written the public file; a missing file
                            // throws into the catch, which deletes it and falls back.
                            if (!File.Exists(regFilePath))
                            {
                                throw new FileNotFoundException();
                            }

                            // Sikerült a kliens regisztráció megújítása.
                            oldClientVersionUsed = true;
                            log.Info("Trying this reg file: " + regFilePath);
                            xSign.Initialize(Logger.GetLogPath(), regFilePath, SDK_PASSWORD);
                            ClientRegistration.Instance.Initialize(xSign, regFilePath);
                            // This branch is empty on purpose: a renewed server-mode registration
                            // is kept as it is.
                            if (ClientRegistration.Instance.ClientIsRegistered &&
                                (ClientRegistration.Instance.RunMode == RunMode.SERVER_MODE))
                            {
                                // Nem az új kliens nevében írjuk alá!
                            }
                            else
                            {
                                // Nem tudtuk megújítani.
                                File.Delete(regFilePath);
                                FallbackAfterFailure(xSign);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("Exception occured during registration, fallback: ", ex);
                        try
                        {
                            // A failing delete is ignored so the fallback still runs.
                            File.Delete(regFilePath);
                        }
                        catch (Exception) { }
                        FallbackAfterFailure(xSign);
                    }
                    // Reached after a successful renewal and after the failures caught above.
                    ClientRegistration.SetIfUseOldRegistration(false);
                }

                // Ezzel a kóddal nem indulhat el.
                if (ClientRegistration.Instance.RunMode != RunMode.SERVER_MODE)
                {
                    log.Error("Invalid runmode in registration.");
                    throw new NotRegisteredException(loc.only_client_reg);
                }

                // Ha nem sikerült regisztráció, akkor figyelmeztetünk.
                if ((!oldClientVersionUsed) &&
                    (System.IO.File.Exists(RegFilePaths.GetPublicRegisteredRegfilePath())) &&
                    (!ClientRegistration.Instance.ClientIsRegistered))
                {
                    string warningMessage = "A regisztrációs fájl érvénytelen.\n" + RegFilePaths.GetPublicRegisteredRegfilePath() + "\nAz e-Szignó szoftver a korábbi teszt regisztrációt használja továbbra is.";
                    log.Warn(warningMessage);
                    MessageBox.Show(warningMessage, "Regisztrálatlan e-Szignó szoftver", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }

            catch (NotRegisteredException ex)
            {
                log.Error("There is a problem with the registration! Please check the validity of the registration!");
                ExceptionHandler.HandleException(null, ExceptionHandler.OperationType.Initialization, ex, loc.check_reg_validity, loc.initialization);
                Environment.Exit(1);
            }
            catch (DllNotFoundException ex)
            {
                // Takes the first run of letters, digits and underscores that ends in ".dll" from
                // the message. For example, "Unable to load DLL 'abc_1.dll'" yields "abc_1.dll";
                // when nothing matches, the unknown text is used.
                Match dllMatch = Regex.Match(ex.Message, @"([0-9a-zA-Z_]*\.dll)");
                string dllName = dllMatch.Success ? dllMatch.Groups[1].Value : loc.unknown;
                string dllMessage = String.Format(loc.dll_load_problem, dllName);

                string message = String.Format("{0}\n{1}", loc.program_load_problem, dllMessage);
                ExceptionHandler.HandleException(null, ExceptionHandler.OperationType.Initialization, ex, message, loc.initialization);
                Environment.Exit(1);
            }
            catch (Exception ex)
            {
                // An IOException as the inner exception is reported as a missing registration
                // file; any other failure gets the general load message.
                if (ex.InnerException is System.IO.IOException)
                {
                    ExceptionHandler.HandleException(null, ExceptionHandler.OperationType.Initialization, ex, loc.reg_file_not_found, loc.initialization);
                }
                else
                {
                    ExceptionHandler.HandleException(null, ExceptionHandler.OperationType.Initialization, ex, loc.program_load_problem, loc.initialization);
                }
                Environment.Exit(1);
            }

            // The log path and silent mode are set only after a run mode was accepted, since every
            // failure above has exited.
            xSign.LogFilePath = XSignLogFilePath;
            xSign.SetWorkSilent(WorkMode.XS_SILENT);

            try
            {
                // Algoritmus-ellenőrzés beállításainak alkalmazása. Ezek a beállítások nem kapcsolhatók ki.
                XSignSessionEx.ApplyAlgoCheckerSettings(xSign, Logger.GetLogPath());
            }
            catch (XSignException ex)
            {
                // In offline work the algorithm-checker error is not shown; either way startup
                // goes on.
                if (!Helper.OfflineWorking)
                {
                    log.Error("Exception during ApplyAlgoCheckerSettings. Exception: ", ex);
                    ExceptionHandler.HandleException(null, ExceptionHandler.OperationType.Initialization, ex, loc.algo_checker_first_apply_error, loc.initialization);
                    // Ilyen hiba esetén NEM állunk le.
                }
            }

            // Általános beállítások.
            XSignSessionEx.ApplySettings(xSign, false);

            return xSign;
        }

        private static void UpdateAsync_CompletedEvent(AsyncWorker<string, ProgressChangedArgsEx, bool> sender, AsyncWorkResult<bool> completedEventArgs)
        {
            // A failed update check shows nothing.
            if (!completedEventArgs.Result)
            {
                return;
            }

            if (mClientVersionControl.NeedRemind)
            {
                Language lastLanguage = LanguageManager.CurrentLanguage;
                // The reminder time is recorded before the dialog, so a declined offer also counts
                // as a reminder.
                mClientVersionControl.SetLastRemind();
                System.Windows.Forms.DialogResult updateDialogResult;
                LocalizedString loc = LocalizedString.Instance;
                
                using (YesNoDialog dialog = new YesNoDialog(String.Format(loc.update_available_info, AboutDialog.AssemblyVersion, mClientVersionControl.NewVersion), loc.update_available, System.Drawing.SystemIcons.Information, lastLanguage))
                {
                    dialog.StartPosition = FormStartPosition.CenterScreen;
                    updateDialogResult = dialog.ShowDialog();
                }
                if (updateDialogResult == System.Windows.Forms.DialogResult.Yes)
                {
                    // The installer is only downloaded here; PreUpdate starts it on the next
                    // launch.
                    using (InstallerDownload w = new InstallerDownload(mClientVersionControl.InstallerUrl, mClientVersionControl.InstallerTempPath))
                    {
                        w.ShowDialog();
                    }
                }
            }
        }

        public static void PreUpdate()
        {
            mClientVersionControl = new ClientVersionControl(AboutDialog.AssemblyVersion);

            try
            {
                // Failures while starting the installer are logged only, and startup continues
                // with the current version.
                if (mClientVersionControl.InstallerDownloaded)
                {
                    mClientVersionControl.ActivateInstaller();
                    Process.Start(mClientVersionControl.InstallerPath);
                    // Exit code 0 ends this start so the installer can replace the running files.
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                LocalizedString loc = LocalizedString.Instance;

                log.Error("Error during the update procedure!", ex);
            }
        }

        public static void SchemaPreUpdate()
        {
            mSchemaVersionControl = new SchemaVersionControl();
        }

        /// <summary>
        /// Returns false on any exception, which makes the completed handler skip the update offer.
        /// </summary>
        private static bool UpdateAsync(string dummy, IAsyncOperation<ProgressChangedArgsEx> asyncOperation)
        {
            try
            {
                mClientVersionControl.UpdateVersion();
            }
            catch (Exception ex)
            {
                LocalizedString loc = LocalizedString.Instance;

                log.Error("Error during the update procedure!", ex);
                return false;
            }
            return true;
        }

        private static bool UpdateSchemaAsync(string dummy, IAsyncOperation<ProgressChangedArgsEx> asyncOperation)
        {
            mSchemaVersionControl = new SchemaVersionControl();
            try
            {
                mSchemaVersionControl.UpdateVersion();
            }
            catch (Exception ex)
            {
                log.Error("Error during schema version update.", ex);
                LocalizedString loc = LocalizedString.Instance;
                // The dialog names the schema from the current version-control instance.
                ExceptionDialog.ShowExceptionDialog(null, "e-Szignó", string.Format(loc.schema_version_unable, mSchemaVersionControl.downloadedSchemaName), ex);

                return false;
            }
            return true;
        }

        public static void SetGlobalCultureInfo()
        {
            using (GeneralSettings generalSettings = new GeneralSettings(false))
            {
                // LanguageManager is initialized with the saved language.
                LanguageManager.Init(generalSettings.Language);
            }
        }

        private static void SyncXAdESSettingsIfNeeded()
        {
            using (GeneralSettings generalSettings = new GeneralSettings(false))
            {
                using (SignatureSettings signatureSettings = new SignatureSettings(true))
                {
                    // The general settings supply the XAdES version that the signature settings
                    // are synced to.
                    signatureSettings.SyncXAdESSettings(generalSettings.XAdESVersion);
                }
            }
        }

        public static void DeleteBackupFiles()
        {
            // Deletes every file directly in the backup folder; subfolders are not searched.
            foreach (var backupFI in Folders.BackupDirectory.GetFiles())
            {
                backupFI.Delete();
            }
        }

        private static void AsyncSchemaUpdate_CompletedEvent(AsyncWorker<string, ProgressChangedArgsEx, bool> sender, AsyncWorkResult<bool> completedEventArgs)
        {
            try
            {
                if (!completedEventArgs.Result)
                {
                    return;
                }

                // Schemas are downloaded when a newer version exists or when none was ever
                // downloaded.
                if (mSchemaVersionControl.SchemaHasUpdate || mSchemaVersionControl.FirstDownloadEver)
                {
                    mSchemaVersionControl.DownloadSchemas();
                }

            }
            catch (Exception ex)
            {
                log.Error("Error during schema download.", ex);
                LocalizedString loc = LocalizedString.Instance;
                // Download failures are shown in a dialog and do not stop the running client.
                ExceptionDialog.ShowExceptionDialog(null, "e-Szignó", string.Format(loc.schema_download_unable, mSchemaVersionControl.downloadedSchemaName), ex);
            }
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            LocalizedString loc = LocalizedString.Instance;
            // The exception dialog uses the localized unexpected-error text; the application keeps
            // running after it closes.
            ExceptionDialog.ShowExceptionDialog(null, "e-Szignó", loc.unexpected_error, e.Exception);
        }
    }
}
