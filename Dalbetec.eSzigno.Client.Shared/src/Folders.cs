/*
 * Works out the application's folders once and caches each DirectoryInfo in a static field. The
 * per-user work folder, the public work folder and the backup and temp folders are created when
 * missing. Backup and Temp sit inside the work folder, so reading them also creates that folder.
 * The schema, certificate and TSL certificate folders lie beside the executing assembly and are
 * neither created nor checked. Paths are written to the log at debug level when first worked out
 * and when a folder is created.
 */
using System;
using System.IO;
using System.Reflection;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class Folders
    {
        /// <summary>
        /// Logger named after this class.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(
           System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private static DirectoryInfo sExecutableDirectory = null;
        private static DirectoryInfo sWorkDirectory = null;
        private static DirectoryInfo sPublicWorkDirectory = null;
        private static DirectoryInfo sTempDirectory = null;
        private static DirectoryInfo sBackupDirectory = null;
        private static DirectoryInfo sCertsDirectory = null;
        private static DirectoryInfo sTSLCertsDirectory = null;
        private static DirectoryInfo sSchemaDirectory = null;

        /// <summary>
        /// Folder name used under "Dalbetec" in both the per-user and the public work folder.
        /// </summary>
        public const string APPLICATION_SHORTNAME = "eSzigno";

        public const string EN_US = "en-US";
        public const string HU_HU = "hu-HU";

        /// <summary>
        /// Folder names joined to the executable folder by CertsDirectory and
        /// TSLTrustedCertsDirectory.
        /// </summary>
        public const string certs = "certs";
        public const string tsl_trusted_certs = "tsl_trusted_certs";

        public static DirectoryInfo ExecutableDirectory
        {
            get
            {
                if (sExecutableDirectory == null)
                {
                    // GetExecutingAssembly is the assembly holding this class, so this is the
                    // folder of this library's file, which need not be the folder of the program
                    // that was started.
                    sExecutableDirectory = new DirectoryInfo(
                    Path.GetDirectoryName(
                    Assembly.GetExecutingAssembly().Location));

                    log.Debug("Executable directory: " 
                        + sExecutableDirectory?.ToString());
                }

                return sExecutableDirectory;
            }
        }


        // work directory
        public static DirectoryInfo WorkDirectory
        {
            get
            {
                if (sWorkDirectory == null)
                {
                    // Per-user folder, for example %AppData%\Dalbetec\eSzigno.
                    sWorkDirectory = new DirectoryInfo(
                        Path.Combine(
                        Path.Combine(
                            Environment.GetFolderPath(
                            Environment.SpecialFolder.ApplicationData), 
                            "Dalbetec"), 
                            APPLICATION_SHORTNAME));

                    log.Debug("Work directory: " 
                        + sWorkDirectory.FullName);
                }

                // Checked after the path is cached, so the folder is created even when the path
                // was worked out on an earlier read.
                if (!sWorkDirectory.Exists)
                {
                    sWorkDirectory.Create();

                    log.Debug("Directory created: " 
                        + sWorkDirectory.FullName);
                }

                return sWorkDirectory;
            }
        }

        // public work directory
        public static DirectoryInfo PublicWorkDirectory
        {
            get
            {
                if (sPublicWorkDirectory == null)
                {
                    // The parent of the shared Documents folder is used. For example,
                    // C:\Users\Public\Documents gives C:\Users\Public\Dalbetec\eSzigno.
                    string commonDocuments = Environment.GetFolderPath(
                             Environment.SpecialFolder.CommonDocuments);
                    // Mono on Linux has no shared Documents folder (the path is empty): the
                    // user's application data folder takes the parent's place there.
                    if (commonDocuments.Length == 0)
                    {
                        commonDocuments = Path.Combine(Environment.GetFolderPath(
                            Environment.SpecialFolder.ApplicationData), "Documents");
                    }
                    DirectoryInfo commondata = new DirectoryInfo(commonDocuments);

                    // Parent of C:\Users\Public\Documents gives C:\Users\Public\Dalbetec\eSzigno;
                    // with the Mono fallback the parent of ApplicationData/Documents is
                    // ApplicationData itself, so the result is the same path as WorkDirectory.
                    sPublicWorkDirectory = new DirectoryInfo(
                        Path.Combine(
                        Path.Combine(
                            commondata.Parent.FullName, 
                            "Dalbetec"), 
                            APPLICATION_SHORTNAME));

                    log.Debug("Public work directory: " 
                        + sPublicWorkDirectory.FullName);
                }

                if(!sPublicWorkDirectory.Exists)
                {
                    sPublicWorkDirectory.Create();

                    log.Debug("Directory created: " 
                        + sPublicWorkDirectory.FullName);
                }

                return sPublicWorkDirectory;
            }
        }

        public static DirectoryInfo BackupDirectory
        {
            get
            {
                if (sBackupDirectory == null)
                {
                    // CreateSubdirectory creates Backup on first read if absent, and reading
                    // WorkDirectory first makes sure its parent exists too.
                    sBackupDirectory =
                        WorkDirectory.CreateSubdirectory("Backup");

                    log.Debug("Backup directory: " 
                        + sBackupDirectory.FullName);
                }

                if (!sBackupDirectory.Exists)
                {
                    sBackupDirectory.Create();

                    log.Debug("Directory created: " 
                        + sBackupDirectory.FullName);
                }

                return sBackupDirectory;

            }
        }

        public static DirectoryInfo TempDirectory
        {
            get
            {
                if (sTempDirectory == null)
                {
                    // Same pattern as BackupDirectory: the Temp folder is created inside the work
                    // folder on first read.
                    sTempDirectory =
                        WorkDirectory.CreateSubdirectory("Temp");

                    log.Debug("Temp directory: " 
                        + sTempDirectory.FullName);
                }

                if (!sTempDirectory.Exists)
                {
                    sTempDirectory.Create();

                    log.Debug("Directory created: " 
                        + sTempDirectory.FullName);
                }

                return sTempDirectory;

            }
        }

        public static DirectoryInfo SchemaDirectory
        {
            get
            {
                if (sSchemaDirectory == null)
                {
                    // Only builds the path; whether the schema folder exists is left to the
                    // callers.
                    sSchemaDirectory =
                        new DirectoryInfo(Path.Combine(ExecutableDirectory.FullName, "schema"));
                }
                return sSchemaDirectory;
            }
        }

        public static DirectoryInfo CertsDirectory
        {
            get
            {
                if (sCertsDirectory == null)
                {
                    sCertsDirectory =
                        new DirectoryInfo(Path.Combine(ExecutableDirectory.FullName, certs));
                }
                return sCertsDirectory;
            }

        }

        public static DirectoryInfo TSLTrustedCertsDirectory
        {
            get
            {
                if (sTSLCertsDirectory == null)
                {
                    sTSLCertsDirectory =
                        new DirectoryInfo(Path.Combine(ExecutableDirectory.FullName, tsl_trusted_certs));
                }

                return sTSLCertsDirectory;
            }
        }
    }
}
