/*
 * Keeps a downloaded set of XML schemas in step with a version number published remotely. The
 * constructor reads the version URL and the last installed version from configuration.
 * UpdateVersion fetches the version file and records the new number, the zip URL and the .xsd
 * relative paths, and SchemaHasUpdate compares the two numbers. DownloadSchemas then clears old
 * files, writes the path list and starts an asynchronous zip download, and the completion handler
 * unpacks the zip and stores the new version, so UpdateVersion must run before DownloadSchemas.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Collections.Generic;

using Microsoft.Win32;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Dalbetec.eSzigno.Client.Shared.Settings;

namespace Dalbetec.eSzigno.Client.Shared.Updater
{
    /// <summary>
    /// Contains implementation to track of the CEG xml-schema version which prevails.
    /// It constructs the schemas path and downloads it.
    /// </summary>
    public class SchemaVersionControl
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Passed as the fallback value when the constructor reads SchemaVersionUrl.
        /// </summary>
        public static string defaultSchemaVersionUrl = "https://mediator.e-cegjegyzek.hu/Ocr_XsdPath_v2.txt";

        /// <summary>
        /// Creates a schema version control instance.
        /// </summary>
        public SchemaVersionControl()
        {
            using (RegistryConfiguration c = new RegistryConfiguration(true))
            {
                mVersionUrl = Convert.ToString(c.GetValueWithHKLMFallback("SchemaVersionUrl", defaultSchemaVersionUrl));
                // Defaults to 0 when nothing was stored, so any positive published version counts
                // as an update on first run.
                mCurrentVersion = Convert.ToInt32(c.GetValue("LastSchemaUpdate", 0));
                mSchemaRelativePaths = new List<string>();
                mCachedSchemas = new List<string>();
                // Stays empty until UpdateVersion fills it, and DownloadSchemas cannot build a Uri
                // from it before then.
                mSchemaZipUrl = "";
                mSchemaDirPath = Path.Combine(Folders.WorkDirectory.FullName, "schemas", downloadedSchemaName);
                // The zip goes to the temp directory, while its contents and the path list live in
                // a subfolder of the work directory's schemas folder.
                mSchemaZipPath = Path.Combine(Folders.TempDirectory.FullName, downloadedSchemaName + ".zip");
                mSchemaTxtPath = Path.Combine(mSchemaDirPath, downloadedSchemaName + ".txt");
            }
        }

        /// <summary>
        /// Charges the <see cref="NewVersion"/> with the new cegkivonat version number that is present
        /// on the website.
        /// </summary>
        public void UpdateVersion()
        {
            HttpDownloader hd = new HttpDownloader();

            if (String.IsNullOrEmpty(mVersionUrl))
                throw new ArgumentException("mVersionUrl null or empty.");

            using (Stream versionStream = hd.Download(new Uri(mVersionUrl), true))
            {
                // The text is split on spaces and newlines: token 0 is the integer version, token
                // 1 the zip URL, and any later token ending in .xsd is a relative schema path. For
                // example, "7 <zip> a.xsd b.txt c.xsd" yields version 7 and the paths a.xsd and
                // c.xsd. Fewer than two tokens, or a non-numeric first token, makes this throw.
                string[] txtSchema = StreamToString(versionStream).Trim().Split(' ', '\n');
                mNewVersion = Convert.ToInt32(txtSchema[0]);
                mSchemaZipUrl = txtSchema[1].Trim();
                // The list is replaced, not appended to, so repeated calls keep only the latest
                // set of paths.
                mSchemaRelativePaths = new List<string>();

                for (int i = 2; i < txtSchema.Count(); i++)
                {
                    if (txtSchema[i].Trim().EndsWith(".xsd"))
                    {
                        mSchemaRelativePaths.Add(txtSchema[i].Trim());
                    }
                }
            }
        }

        private static string StreamToString(Stream stream)
        {
            stream.Position = 0;
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Returns the version number of the current cegkivonat schema.
        /// </summary>
        public int CurrentVersion
        {
            get
            {
                return mCurrentVersion;
            }
        }

        /// <summary>
        /// Returns the url of the cegkivonat schema version identifier.
        /// </summary>
        public string VersionUrl
        {
            get
            {
                return mVersionUrl;
            }
        }

        /// <summary>
        /// Returns version number of the upcoming cegkivonat schema.
        /// </summary>
        public int NewVersion
        {
            get
            {
                return mNewVersion;
            }
        }

        /// <summary>
        /// Tells whether the schema has an update.
        /// </summary>
        public bool SchemaHasUpdate
        {
            get
            {
                return mNewVersion > mCurrentVersion;
            }
        }

        private List<string> GetCachedObsoleteSchemas()
        {
            // The folder is scanned only while the cache is empty, so a filled list is reused on
            // later calls and a scan that found nothing runs again next time.
            if (mCachedSchemas.Count == 0)
            {
                try
                {
                    // The pattern is matched against the full paths of .xsd files found directly
                    // in the work directory, such as the schema name followed by -12.xsd.
                    string p = downloadedSchemaName + "-[0-9]+.xsd";
                    foreach (string f in Directory.GetFiles(Folders.WorkDirectory.FullName, "*.xsd"))
                        if (Regex.Match(f, p).Success)
                            mCachedSchemas.Add(f);
                }
                catch (Exception e)
                {
                    log.Error("Failed to get cached " + downloadedSchemaName + " schemas.", e);
                    // On error an empty list is returned, so the caller deletes nothing from this
                    // source.
                    return new List<string>();
                }
            }
            return mCachedSchemas;
        }

        public readonly String downloadedSchemaName = "cegnyomtatvany";

        /// <summary>
        /// Returns whether the <see cref="downloadedSchemaName"/> xml schema is downloaded first time on this user account or not.
        /// It always returns true, if any error occurres.
        /// </summary>
        public bool FirstDownloadEver
        {
            get
            {
                return !File.Exists(mSchemaTxtPath);
            }
        }

        private void DeletePreviousFiles()
        {
            // delete the previously set currentSchema.xsd
            String p1 = Path.Combine(Folders.WorkDirectory.FullName, "currentSchema.xsd");
            DeleteFileWithRetry(p1);

            // duplicate deletion to delete anthing that could have been left in the workdir
            String p2 = Path.Combine(Folders.WorkDirectory.FullName, "oldSchema.xsd");
            DeleteFileWithRetry(p2);

            foreach (string p in GetCachedObsoleteSchemas())
                DeleteFileWithRetry(p);

            DeleteFileWithRetry(mSchemaZipPath);

            // Delete the directory if it exists
            DirectoryInfo di = new DirectoryInfo(mSchemaDirPath);
            // The schema directory is removed recursively so extraction later starts from an empty
            // folder, because ZipFile.ExtractToDirectory fails when a file it would write already
            // exists.
            if (di.Exists)
                di.Delete(true);
        }

        private void DeleteFileWithRetry(String filePath)
        {
            int i = 0;
            const int RETRYCOUNT = 3;
            bool deleted = false;
            // An IOException, such as a file held open elsewhere, is retried up to three times
            // with a 500 ms pause, about 1.5 s at most. Any other exception is logged and ends the
            // attempts at once, and a file that does not exist counts as deleted.
            while (!deleted && i < RETRYCOUNT)
            {
                try
                {
                    if (File.Exists(filePath))
                        File.Delete(filePath);
                    deleted = true;
                }
                catch (IOException)
                {
                    i++;
                    System.Threading.Thread.Sleep(500);
                }
                catch (Exception e)
                {
                    log.Error("Error deleting file '" + filePath + "'", e);
                    break;
                }
            }
            if (!deleted)
                log.Error(String.Format("Failed to delete file '{0}' after {1} retries.", filePath, RETRYCOUNT));
        }

        /// <summary>
        /// Delete the previously-given files. Then creates file locations for downloading the current xml schema.
        /// </summary>
        public void DownloadSchemas()
        {
            // Cleanup must come first because it deletes the schema directory that the next steps
            // recreate and fill.
            DeletePreviousFiles();

            // We have to ensure that the directory exists
            Directory.CreateDirectory(mSchemaDirPath);

            // Create a txt file with relative paths to schema files
            FileInfo file = new FileInfo(mSchemaTxtPath);
            // The path list is written before the download starts, so FirstDownloadEver turns
            // false as soon as this method runs, whatever the download's outcome.
            using (StreamWriter fileStream = file.CreateText())
            {
                foreach (string relativePath in mSchemaRelativePaths)
                {
                    fileStream.WriteLine(relativePath);
                }
            }

            mWebDownloaderCurrent = new WebDownloader();
            mWebDownloaderCurrent.DownloadFileCompleted += new AsyncCompletedEventHandler(CurrentSchema_DownloadFileCompleted);
            // Returns at once; unzipping and recording the version happen later in
            // CurrentSchema_DownloadFileCompleted.
            mWebDownloaderCurrent.DownloadFileAsync(new Uri(mSchemaZipUrl), mSchemaZipPath);
        }

        private void CurrentSchema_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Extraction, zip removal and the version write run in that order inside one try
            // block, so the stored version only advances after extraction succeeds. Any failure is
            // logged and swallowed, and the caller of DownloadSchemas gets no signal.
            try
            {
                // Unzip the schema
                ZipFile.ExtractToDirectory(mSchemaZipPath, mSchemaDirPath);

                // Delete the zip file. File.Delete deletes only existing files - it doesn't throw exception if the file doesn't exist anymore.
                if (File.Exists(mSchemaZipPath))
                {
                    File.Delete(mSchemaZipPath);
                }

                // Set the new schema version
                using (RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Dalbetec\\e-Szigno\\3.0", true))
                    rk.SetValue("LastSchemaUpdate", mNewVersion);
            }
            catch (Exception ex)
            {
                log.Error("An error occurred while unpacking the " + downloadedSchemaName + " zip file.", ex);
            }
        }

        private int mCurrentVersion;
        private int mNewVersion;
        private string mVersionUrl;
        private WebDownloader mWebDownloaderCurrent;
        private List<string> mSchemaRelativePaths;
        private string mSchemaZipUrl;
        private List<string> mCachedSchemas;
        private string mSchemaDirPath;
        private string mSchemaZipPath;
        private string mSchemaTxtPath;
    }
}
