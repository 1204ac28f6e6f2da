/*
 * Starts the desktop client. It reads command-line options, optionally attaches log4net console
 * and rolling-file appenders, and exits early in favour of an already running instance. It then
 * opens an XSign session that lasts for the whole run. Inside that session it rebuilds the
 * per-user trusted certificate store when its version marker differs from the assembly version,
 * loads the local file repository (offering a backup restore if its XML is unreadable), clears
 * temporary files and builds two overlay icon caches. Command-line options may then add files or
 * stop before the UI; otherwise MainForm runs with the session, repository and helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.ArchivesClient.Mass.Misc;
using Dalbetec.Common;
using Dalbetec.eArchivum.Winforms.Settings;
using Dalbetec.IO;
using Dalbetec.OperatingSystem;
using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.XSign4Net;
using log4net;
using log4net.Appender;
using log4net.Layout;
using Dalbetec.ArchivesClient.Mass.Misc;


namespace Dalbetec.eArchivum.Winforms
{
    static class Program
    {

        public const string APPLICATION_SHORTNAME = "eArhivum";
        public const string LOG_FILENAME = "eArchivum_debug.log";
        public const string USER_MANUAL = "eArchivum_help.pdf";
        public const string XSIGN_LOG_FILENAME = "xsign.log";
        public const string XSIGN_REG_FILENAME = "server_reg.xml";

        /// <summary>
        /// Evaluates to 5,242,880; the shell dossier limit below evaluates to 104,857,600. Both are
        /// long constants computed at compile time.
        /// </summary>
        public const long OVERSIZE_LIMIT = 5 * 1024 * 1024;
        public const long SHELL_DOSSIER_SIZE_LIMIT = 100 * 1024 * 1024;

        public const string DEFAULT_ARCHIVES_UPLOAD_URL = @"https://archivmail.archive.example/submit";
        public const string DEFAULT_ARCHIVES_SERVER_URL = @"https://archivum.archive.example";

        public static readonly Uri CERT_UPDATE_URI = new Uri(@"https://www.archive.example");

        /// <summary>
        /// Relative paths: DirectoryInfo resolves them against the process's current directory when
        /// these static fields are initialized, not against ExecutableDirectory. The trusted
        /// directory is only the source that Main copies into TrustedCertDir, while the
        /// intermediate directory is passed to XSign as is.
        /// </summary>
        private static readonly DirectoryInfo INSTALLED_TRUSTED_CERT_DIR = new DirectoryInfo(".\\trusted_certs");
        public static readonly DirectoryInfo INSTALLED_INTERMEDIATE_CERT_DIR = new DirectoryInfo(".\\intermediate_certs");

        public const string CERT_UPDATE_FILE_META = @"expired_netlock_tsa_certs/expired_tsa_list.html";


        /// <summary>
        /// Static initializers run in textual order, so this logger exists before the DEFAULT_*
        /// fields below call WorkDirectory, whose getter logs through it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof (Program));
        private static string mExecutableDirectory = null;

        public static string ExecutableDirectory
        {
            get
            {
                // Computed once from the executing assembly's location and then cached; the
                // null-or-empty test also retries if the lookup produced an empty string.
                if (string.IsNullOrEmpty(mExecutableDirectory))
                {
                    mExecutableDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    log.DebugFormat("Executable directory: {0}", mExecutableDirectory);
                }

                return mExecutableDirectory;
            }
        }

        /// <summary>
        /// These three initializers read WorkDirectory during type initialization, which also
        /// creates the folder. mWorkDirectory's own initializer comes later in the text, so it runs
        /// afterwards and sets the field back to null, and the next read of WorkDirectory builds
        /// the same path again.
        /// </summary>
        public static readonly FileInfo DEFAULT_DATAFILE_PATH = new FileInfo(Path.Combine(WorkDirectory.FullName,
                                                                                          "filemeta.xml"));
        public static readonly FileInfo DEFAULT_BACKUPFILE_PATH = new FileInfo(Path.Combine(WorkDirectory.FullName,
                                                                                            "filemeta.bak"));
        public static readonly FileInfo DEFAULT_SCAN_RESULT_PATH = new FileInfo(Path.Combine(WorkDirectory.FullName,
                                                                                             "scanresult.txt"));

        private static DirectoryInfo mWorkDirectory = null;

        /// <summary>
        /// Path is ApplicationData\Dalbetec\eArhivum. The existence check runs on every read, so
        /// the folder is recreated if it was deleted while the program runs.
        /// </summary>
        public static DirectoryInfo WorkDirectory
        {
            get
            {
                if (mWorkDirectory == null)
                {
                    mWorkDirectory = new DirectoryInfo(Path.Combine(Path.Combine(
                            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                                , "Dalbetec"), APPLICATION_SHORTNAME));
                    log.DebugFormat("Work directory: {0}", mWorkDirectory.FullName);
                }

                if (!mWorkDirectory.Exists)
                {
                    mWorkDirectory.Create();
                    log.DebugFormat("Directory created: {0}", mWorkDirectory.FullName);
                }

                return mWorkDirectory;
            }
        }

        private static DirectoryInfo mTrustedCertDir = null;

        public static DirectoryInfo TrustedCertDir
        {
            get
            {
                if (mTrustedCertDir == null)
                {
                    // CreateSubdirectory creates the folder under the work directory on the first
                    // read; the Exists check below recreates it on later reads if it has gone.
                    mTrustedCertDir = WorkDirectory.CreateSubdirectory("trusted_certs");
                    log.DebugFormat("Trusted certificate directory: {0}", mTrustedCertDir.FullName);
                }

                if (!mTrustedCertDir.Exists)
                {
                    mTrustedCertDir.Create();
                    log.DebugFormat("Directory created: {0}", mTrustedCertDir.FullName);
                }
                return mTrustedCertDir;
            }
        }

        public const string CERT_STORE_VERSION_FILE = "cert_store_version";

        private static DirectoryInfo mLoggignDirectory = null;
        public static DirectoryInfo LoggingDirectory
        {
            get
            {
                if (mLoggignDirectory == null)
                {
                    // Same lazy pattern under the work directory; Main puts both the debug log
                    // file and XSign's log file here.
                    mLoggignDirectory = WorkDirectory.CreateSubdirectory("Log");
                    log.DebugFormat("Logging directory: {0}", mLoggignDirectory.FullName);
                }

                if (!mLoggignDirectory.Exists)
                {
                    mLoggignDirectory.Create();
                    log.DebugFormat("Directory created: {0}", mLoggignDirectory.FullName);
                }

                return mLoggignDirectory;
            }
        }

        private static DirectoryInfo mAckTempDirectory = null;
        public static DirectoryInfo AckTempDir
        {
            get
            {
                if (mAckTempDirectory == null)
                {
                    // Same lazy pattern, with the folder named acktmp under the work directory.
                    mAckTempDirectory = WorkDirectory.CreateSubdirectory("acktmp");
                    log.DebugFormat("Trusted certificate directory: {0}", mAckTempDirectory.FullName);
                }

                if (!mAckTempDirectory.Exists)
                {
                    mAckTempDirectory.Create();
                    log.DebugFormat("Directory created: {0}", mAckTempDirectory.FullName);
                }
                return mAckTempDirectory;
            }
        }

        /// <summary>
        /// Both caches stay null until Main builds them, and the properties return whatever Main
        /// assigned, so any read before that point gets null.
        /// </summary>
        private static Dalbetec.Windows.Forms.Icons.OverLaidFileIconCache mFileIconCache16x16;
        public static OverLaidFileIconCache FileIconCache16x16
        {
            get
            {
                return Program.mFileIconCache16x16;
            }
        }
        private static Dalbetec.Windows.Forms.Icons.OverLaidFileIconCache mFileIconCache32x32;
        public static OverLaidFileIconCache FileIconCache32x32
        {
            get
            {
                return Program.mFileIconCache32x32;
            }
        }

        /// <summary>
        /// The second log line only records that Shell.Open returned, not that the file was
        /// actually shown.
        /// </summary>
        public static void OpenFile(string path)
        {
            log.DebugFormat("Opening file: {0}", path);
            Shell.Open(path);
            log.DebugFormat("Opening file process started. File: {0}", path);
        }

        [STAThread]
        static void Main(string[] args)
        {
            CommandLineParser cmdArgs = null;
            // Without arguments cmdArgs stays null, and every later option check is guarded by
            // that null test.
            if (args.Length > 0)
            {
                log.Debug("Parse command line arguments.");
                try
                {
                    // An ArgumentException from parsing ends the program after its message is
                    // written to the console, before any appender setup, instance check or window.
                    cmdArgs = new CommandLineParser(args);
                }
                catch (ArgumentException ex)
                {
                    log.ErrorFormat("Error while processing command line arguments.", ex);
                    Console.WriteLine(ex.Message);
                    return;
                }
            }

            //~  temporarily turn on the logging of important events of the application  ~//
            if (cmdArgs != null && cmdArgs.Debug)
            {
                // The Debug switch attaches a console appender to the root logger and lowers the
                // root level to All. Setting Configured marks the repository as configured in
                // code, so log4net uses this appender.
                ConsoleAppender ca = new ConsoleAppender();

                PatternLayout layout = new PatternLayout(@"%date [%thread] %-5level %logger - %message%newline%exception");
                layout.ActivateOptions();

                ca.Layout = layout;
                ca.ActivateOptions();

                Hierarchy h = log4net.LogManager.GetRepository() as Hierarchy;
                h.Root.AddAppender(ca);

                h.Root.Level = Level.All;
                h.Configured = true;
            }


            try
            {
                // Independently of the switch, a registry debug flag adds a size-based rolling
                // file in LoggingDirectory. With 100KB per file and 10 backups, up to 11 files of
                // about 1.1 MB in total are kept. Both appenders can be active at once.
                using (var debug = new DebugRegistryKey(true))
                {
                    if (debug.Debug)
                    {
                        log.Debug("Logging level: debug");
                        RollingFileAppender ra = new RollingFileAppender();
                        ra.File = Path.Combine(LoggingDirectory.FullName, LOG_FILENAME);
                        ra.AppendToFile = true;
                        ra.RollingStyle = RollingFileAppender.RollingMode.Size;
                        ra.MaxSizeRollBackups = 10;
                        ra.MaximumFileSize = @"100KB";
                        ra.StaticLogFileName = true;

                        PatternLayout layout = new PatternLayout(@"%date [%thread] %-5level %logger - %message%newline%exception");
                        layout.ActivateOptions();

                        ra.Layout = layout;
                        ra.ActivateOptions();

                        Hierarchy h = log4net.LogManager.GetRepository() as Hierarchy;
                        h.Root.AddAppender(ra);

                        h.Root.Level = Level.All;
                        h.Configured = true;
                        }
                    }
                // The single-instance check comes after logging setup but before XSign starts, so
                // a second launch only activates the existing instance and leaves the certificate
                // store and repository untouched.
                if (ApplicationEx.IsAlreadyRunning())
                {
                    log.Debug("Switching to already running instance!");
                    ApplicationEx.SwitchToCurrentInstance();
                    return;
                }
                // The session is disposed when Main leaves this block: after Application.Run
                // returns, on the early returns below, and when an exception reaches the outer
                // catches.
                using (XSignSession xSign = new XSignSession(null))
                {
                    xSign.SetLogFilePath(Path.Combine(LoggingDirectory.FullName, string.Format("xsign_{0}",
                                                                                               LOG_FILENAME)));
                    // Initialize XSign
                    log.Debug("Start");

                    log.Debug("Initialize xSign.");
                    // Initialization uses the per-user work directory and the registration file in
                    // the executable's folder; the setter calls that follow configure the same
                    // initialized session.
                    xSign.Initialize(WorkDirectory.FullName, Path.Combine(ExecutableDirectory, XSIGN_REG_FILENAME), "");
                    xSign.SetUseWindowsCertStore(false);
                    xSign.SetWorkSilent(WorkMode.XS_NON_SILENT);
                    xSign.SetOutputEncoding(OutputEncoding.XS_ENCODING_UTF8);


                    FileInfo certStoreVersionFile = new FileInfo(Path.Combine(TrustedCertDir.FullName, CERT_STORE_VERSION_FILE));
                    log.DebugFormat("Searching for certificate store version file: {0}", certStoreVersionFile.FullName);
                    if (certStoreVersionFile.Exists)
                    {
                        string val = null;
                        using (StreamReader r = certStoreVersionFile.OpenText())
                        {
                            val = r.ReadLine();
                        }

                        log.DebugFormat("certificate store version is: {0}", val);
                        if (val != AboutDialog.AssemblyVersion.ToString())
                        {
                            log.DebugFormat("certificate store is old. Delete it.");
                            certStoreVersionFile.Delete();
                            // FileInfo caches Exists. Without Refresh, the check below would still
                            // see the deleted marker and skip the rebuild.
                            certStoreVersionFile.Refresh();
                        }
                    }

                    if (!certStoreVersionFile.Exists)
                    {
                        // Deletes every file in the store, including a stale marker. The new marker
                        // is written after the copy, so a copy that fails is tried again next time.
                        foreach (FileInfo f in TrustedCertDir.GetFiles())
                        {
                            log.DebugFormat("Delete the old certificate store. file: {0}", f);
                            f.Delete();
                        }

                        // CopyTo is called without overwrite. It only succeeds because the loop
                        // above has already emptied the store.
                        foreach (FileInfo f in INSTALLED_TRUSTED_CERT_DIR.GetFiles())
                        {
                            string newpath = Path.Combine(TrustedCertDir.FullName, f.Name);
                            log.DebugFormat("Copy file to new store {0} = {1}", f.FullName, newpath);
                            f.CopyTo(newpath);
                        }

                        using (StreamWriter w = new StreamWriter(certStoreVersionFile.FullName))
                        {
                            log.DebugFormat("Create new certificate store version file: {0} version={1}", certStoreVersionFile.FullName, AboutDialog.AssemblyVersion.ToString());
                            w.WriteLine(AboutDialog.AssemblyVersion.ToString());
                        }
                    }

                    log.DebugFormat("Trusted certificates directory: {0}", TrustedCertDir.FullName);
                    xSign.SetTrustedCertDirs(new string[] {TrustedCertDir.FullName});

                    log.DebugFormat("Intermediate certificates directory: {0}",
                                    INSTALLED_INTERMEDIATE_CERT_DIR.FullName);
                    xSign.SetIntermediateCertDirs(new string[] {INSTALLED_INTERMEDIATE_CERT_DIR.FullName});

                    log.Debug(@"Load local repository data.");
                    FileManager repo = null;
                    FileNameGenerator fileNameGenerator = new FileNameGenerator();

                    // The registry keys are read here only for the acknowledgement destination. An
                    // empty value leaves the directory null when it is passed to FileManager.
                    using (Pop3ServerRegistryKeys root =
                            new Pop3ServerRegistryKeys(false, System.Security.Cryptography.DataProtectionScope.CurrentUser))
                    {
                        DirectoryInfo acknowledgementDestinationDir = null;

                        if (!string.IsNullOrEmpty(root.AcknowledgementDestinationDirectory))
                        {
                            acknowledgementDestinationDir = new DirectoryInfo(root.AcknowledgementDestinationDirectory);
                        }

                        // Only an XmlException, meaning an unreadable data file, leads to the
                        // restore prompt; other failures go to the outer catch blocks.
                        try
                        {
                            repo = new FileManager(DEFAULT_DATAFILE_PATH, DEFAULT_BACKUPFILE_PATH, acknowledgementDestinationDir, fileNameGenerator);
                        }
                        catch (XmlException ex)
                        {
                            log.Error(string.Format("Error while opening data file: {0}", DEFAULT_DATAFILE_PATH), ex);

                            if (MessageBox.Show(null, string.Format("A nyilvántartást tároló fájl megsérült. Lehetséges, hogy elvesztek adatok.{0}{0}Kívánja visszaállítani a korábbi állapot biztonsági mentését?", Environment.NewLine), @"Betöltési hiba", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                            {
                                log.InfoFormat("Trying to restore from last backup: {0}", DEFAULT_BACKUPFILE_PATH);
                                // Yes overwrites the data file with the backup and loads again.
                                // This second attempt is outside the try, so an unreadable backup
                                // ends in the generic startup error dialog. No ends the program.
                                DEFAULT_BACKUPFILE_PATH.CopyTo(DEFAULT_DATAFILE_PATH.FullName, true);
                                repo = new FileManager(DEFAULT_DATAFILE_PATH, DEFAULT_BACKUPFILE_PATH, acknowledgementDestinationDir, fileNameGenerator);
                            }
                            else
                            {
                                return;
                            }
                        }
                    }

                    string tmpDirName = Path.Combine(WorkDirectory.FullName, "tmp");
                    log.DebugFormat("Initialize temporary files manager: {0}", tmpDirName);
                    TempFileManager tempMgr = new TempFileManager(tmpDirName);


                    log.Debug("Remove temporary files.");
                    // Temporary files left from earlier runs are removed at every start, before
                    // any dialog or form can create new ones.
                    tempMgr.ClearAll();

                    // The collector is only wrapped here and handed to MainForm for later use.
                    var fileCollector = new AsyncWorker<FileCollector.Parameters, FileCollector.ProgressChangedArgs, IEnumerable<string>>(new FileCollector().Collect);
                    log.Debug(@"Load icon resources.");
                    // Both caches add the four overlays in the same order, so indexes 0 to 3 name
                    // the same overlay at either size. The small cache keeps the ImageList default
                    // size of 16x16, while the large cache sets 32x32 explicitly.
                    mFileIconCache16x16 = new Dalbetec.Windows.Forms.Icons.OverLaidFileIconCache();
                    mFileIconCache16x16.SmallIcons = true;
                    mFileIconCache16x16.Images.ColorDepth = ColorDepth.Depth32Bit;
                    mFileIconCache16x16.OverlayImages.ColorDepth = ColorDepth.Depth32Bit;
                    mFileIconCache16x16.OverlayImages.Images.Add(eArchivum.Winforms.Properties.Resources.Up_ol16x16);
                    mFileIconCache16x16.OverlayImages.Images.Add(eArchivum.Winforms.Properties.Resources.OK_ol16x16);
                    mFileIconCache16x16.OverlayImages.Images.Add(eArchivum.Winforms.Properties.Resources.Warning_ol16x16);
                    mFileIconCache16x16.OverlayImages.Images.Add(eArchivum.Winforms.Properties.Resources.Archived_ol16x16);

                    mFileIconCache32x32 = new Dalbetec.Windows.Forms.Icons.OverLaidFileIconCache();
                    mFileIconCache32x32.SmallIcons = false;
                    mFileIconCache32x32.Images.ColorDepth = ColorDepth.Depth32Bit;
                    mFileIconCache32x32.OverlayImages.ColorDepth = ColorDepth.Depth32Bit;
                    mFileIconCache32x32.OverlayImages.ImageSize = new System.Drawing.Size(32, 32);
                    mFileIconCache32x32.OverlayImages.Images.Add(eArchivum.Winforms.Properties.Resources.Up_ol32x32);
                    mFileIconCache32x32.OverlayImages.Images.Add(eArchivum.Winforms.Properties.Resources.OK_ol32x32);
                    mFileIconCache32x32.OverlayImages.Images.Add(eArchivum.Winforms.Properties.Resources.Warning_ol32x32);
                    mFileIconCache32x32.OverlayImages.Images.Add(eArchivum.Winforms.Properties.Resources.Archived_ol32x32);

                    // These calls must run before the first window is created, so they come before
                    // the command-line dialog as well as MainForm. CatchException routes UI-thread
                    // exceptions to Application_ThreadException, and the AppDomain handler covers
                    // other threads.
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
                    Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                    AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                    if (cmdArgs != null)
                    {
                        // Help is handled only after the full startup above, so printing it still
                        // needs a working XSign session and a loaded repository.
                        if (cmdArgs.Help)
                        {
                            log.Debug("Write help to console. Exit.");
                            Console.WriteLine(CommandLineParser.GetHelp());
                            return;
                        }

                        // Files named on the command line go through the add dialog. The
                        // repository is saved at once, so the additions persist even if NoUI
                        // returns next.
                        if (cmdArgs.Files.Count() > 0)
                        {
                            // Add files
                            log.Debug("Adding files to local repository.");
                            using (AddFile2SendableDialog dlg = new AddFile2SendableDialog(repo))
                            {
                                dlg.StartPosition = FormStartPosition.CenterScreen;
                                dlg.ShowDialog(null, cmdArgs.Files);
                            }
                            repo.Save();   
                        }


                        // NoUI ends the run without MainForm; any file additions above were
                        // already saved.
                        if (cmdArgs.NoUI)
                            {
                            log.Debug("Command line mode was selected. Exit.");
                            return;
                        }

                    }

                    // The wrapper shares the open session and the work directory. MainForm
                    // receives both the raw session and this wrapper.
                    XSign archivesXSign = new XSign(xSign, WorkDirectory);
                    log.Debug("Let's start UI.");
                    Application.Run(new MainForm(xSign, archivesXSign, repo, tempMgr, fileCollector, fileNameGenerator));
                }
            }
            catch (Dalbetec.XSign4Net.NotRegisteredException e)
            {
                // This catch comes before the general one, so an expired or missing registration
                // gets its own message. Every other startup failure falls through to the generic
                // dialog below.
                log.Error("Error while startup. XSign not registered, or registration expired", e);
                ExceptionDialog.ShowExceptionDialog(null, @"DALBETEC eArchívum kliens", string.Format("Hiba a program indítása közben.{0}{0}Az e-Szignó regisztrációja lejárt.", Environment.NewLine), e);
                return;
            }
            catch (Exception ex)
            {
                log.Error("Error while startup.", ex);
                ExceptionDialog.ShowExceptionDialog(null, @"DALBETEC eArchívum kliens", @"Hiba a program indítása közben.", ex);
                return;
            }
            finally
            {
                // Runs on every exit path, including the early returns for a second instance, a
                // declined restore, help and NoUI.
                log.Debug("End");
            }
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Reached for UI-thread exceptions because of CatchException mode. After the dialog,
            // ExitThread ends the message loop, so Application.Run returns and Main disposes the
            // XSign session.
            log.Error(@"Unhandled exception.", e.Exception);
            ExceptionDialog.ShowExceptionDialog(null, @"Kezeletlen kivétel", @"A program futása során váratlan hiba következett be. A program futása megszakad.", e.Exception);
            Application.ExitThread();
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // This handler only logs. An ExceptionObject that is not an Exception is logged with a
            // null exception, and no dialog is shown.
            log.Error(@"Unhandled exception occured.", e.ExceptionObject as Exception);
        }


        public static void OpenAcknowledgement(IWin32Window owner, DSFileMeta.FileMetaRow fm)
        {
            try
            {
                // A non-empty comment takes priority: the validation result dialog is shown and
                // the acknowledgement file is not opened. The Is...Null checks come first because
                // reading a null column of a typed DataRow throws. When both fields are null or
                // empty, nothing happens.
                if (!fm.IsCommentNull() && !string.IsNullOrEmpty(fm.Comment))
                {
                    log.DebugFormat("Showing error page of file: {0}", fm.Path);
                    using (ValidationResultDialog dlg = new ValidationResultDialog())
                    {
                        dlg.FileMeta = fm;
                        dlg.ShowDialog(owner);
                    }
                }
                else if (!fm.IsAcknowledgementPathNull() && !string.IsNullOrEmpty(fm.AcknowledgementPath))
                {
                    log.DebugFormat("Showing acknowledgement/error message of file: {0}", fm.Path);
                    Program.OpenFile(fm.AcknowledgementPath);
                }
            }
            catch (Exception ex)
            {
                // Any failure from the dialog or from opening the file is logged and shown to the
                // user, and does not reach the caller.
                log.Error(@"Error while opening acknowledgement/error message.", ex);
                ExceptionDialog.ShowExceptionDialog(owner, "Fájl megnyitása", "Hiba a átvételi elismervény vagy hibaüzenet megnyitása közben!", ex);
            }
        }
    }
}
