/*
 * Restores documents from the archives in bulk. For each requested entry, it tries the entry's
 * hashes in turn until the archives return a stream, copies that stream to a temporary file, and
 * hands it to the document exporter. It then fetches the matching acknowledgement next to the
 * exported file. A second entry point downloads only acknowledgements, which are found through the
 * catalog entry of a hash. Both share one loop that reports overall progress and returns the
 * entries that could not be downloaded. The counters mTotal, mCurrent and mCurrentFile are
 * instance state shared between that loop and the nested progress adapter, so concurrent calls on
 * one instance would share them.
 */
using Dalbetec.ArchivesClient.Protocol;
using Dalbetec.Common;
using Dalbetec.IO;
using Dalbetec.XSign4Net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;

namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    /// De iratokat az archívumból visszatöltő osztály. Egyben felelős a
    /// kibontásukért, azaz a dókumentum exportálásáért is.
    /// </summary>
    public class ArchivesDownloader : IArchivesDownloader
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ArchivesDownloader));

        /// <summary>
        /// Adapts the per-file stream copy progress into a FileDownloadProgressReport on the
        /// caller's operation, combining the downloader's overall position with the copier's
        /// percentage for the current file.
        /// </summary>
        private class StreamCopierAsyncOperation : IAsyncOperation<StreamCopyProgressEventArgs>
        {
            private IAsyncOperation<FileDownloadProgressReport> mAsyncOperation;
            private ArchivesDownloader mDownloader;
            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="asyncOperation"></param>
            public StreamCopierAsyncOperation(ArchivesDownloader downloader, IAsyncOperation<FileDownloadProgressReport> asyncOperation)
            {
                mDownloader = downloader;
                mAsyncOperation = asyncOperation;
            }
            #region IAsyncOperation Members

            /// <summary>
            /// Cancellation is read from the wrapped operation, so the copier stops when the caller
            /// cancels the whole download.
            /// </summary>
            public bool Cancelled
            {
                get { return mAsyncOperation.Cancelled; }
            }

            /// <summary>
            /// The overall percentage is integer division of the downloader's counters: with
            /// mCurrent 2 of mTotal 5 it reports 40. The copy's own percentage goes in as the file
            /// percentage.
            /// </summary>
            public void PostProgressChanged(StreamCopyProgressEventArgs progressChangedEventArgs)
            {
                mAsyncOperation.PostProgressChanged(new FileDownloadProgressReport(
                    mDownloader.mCurrent * 100 / mDownloader.mTotal,
                    mDownloader.mCurrentFile, 
                    progressChangedEventArgs.ProgressPercentage
                ));
            }

            #endregion
        }

        private IArchivesClient mArchivesClient;
        private IDocumentExporter mDocumentExporter;
        private TempFileManager mTempFileManager;

        /// <summary>
        /// Progress counters are set up by the shared Download loop and read by
        /// StreamCopierAsyncOperation. mCurrentFile is the display name, and it is replaced with an
        /// acknowledgement caption while that part is fetched.
        /// </summary>
        private int mTotal;
        private int mCurrent;
        private string mCurrentFile;

        /// <summary>
        /// Per-entry strategy used by the shared loop; it returns true only when the entry was
        /// fully written.
        /// </summary>
        private delegate bool DownloadAFileHanle(FileDownloadParameters downloadParameters, IAsyncOperation<FileDownloadProgressReport> asyncOperation, StreamCopierAsyncOperation streamCopierAsyncOperation);
        /// <summary>
        /// Opens a stream for one hex hash string, or returns null when the archives have nothing
        /// for it.
        /// </summary>
        private delegate Stream DownloadAFileByHashHanle(string hashValue);

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="archivesClient"></param>
        /// <param name="documentExporter"></param>
        public ArchivesDownloader(IArchivesClient archivesClient, IDocumentExporter documentExporter, TempFileManager tempFileManager)
        {
            mDocumentExporter = documentExporter;
            mArchivesClient = archivesClient;
            mTempFileManager = tempFileManager;
        }

        /// <summary>
        /// Iratok visszatöltése
        /// </summary>
        /// <param name="filesToDownload">Visszatöltendő iratok</param>
        /// <returns>Azon iratok, amelyeket nem sikerült visszatölteni</returns>
        public IEnumerable<FileDownloadParameters> Download(
            IEnumerable<FileDownloadParameters> filesToDownload,
            IAsyncOperation<FileDownloadProgressReport> asyncOperation)
        {
            // Full document restore: each entry is exported and then gets its acknowledgement.
            return Download(filesToDownload, DownloadAnEFile, asyncOperation);
        }

        /// <summary>
        /// Iratok visszatöltése
        /// </summary>
        /// <param name="filesToDownload">Visszatöltendő iratok</param>
        /// <returns>Azon iratok, amelyeket nem sikerült visszatölteni</returns>
        public IEnumerable<FileDownloadParameters> DownloadAcknowledgement(
            IEnumerable<FileDownloadParameters> filesToDownload,
            IAsyncOperation<FileDownloadProgressReport> asyncOperation)
        {
            // Acknowledgements only, written straight to each entry's DestinationPath.
            return Download(filesToDownload, DownloadAnAcknowledgement, asyncOperation);
        }

        /// <summary>
        /// Runs downloadHanle for each entry in order and returns the entries still pending. On
        /// cancellation, all entries not yet downloaded are returned, including those never
        /// attempted.
        /// </summary>
        private IEnumerable<FileDownloadParameters> Download(
            IEnumerable<FileDownloadParameters> filesToDownload, 
            DownloadAFileHanle downloadHanle, 
            IAsyncOperation<FileDownloadProgressReport> asyncOperation)
        {
            log.Debug("Begin: Download()");

            // The list starts with every entry and successes are removed, so whatever remains at
            // return is the failed or skipped set. For an empty input it returns an empty list
            // without posting progress, so mTotal being zero is never divided by.
            List<FileDownloadParameters> resultList = new List<FileDownloadParameters>(filesToDownload);

            mTotal = resultList.Count;
            mCurrentFile = "";
            mCurrent = 0;

            try
            {
                // The adapter is created only when the caller supplies an operation; otherwise
                // null is passed down to the copier and no progress is posted.
                StreamCopierAsyncOperation streamCopierAsyncOperation = null;
                if (asyncOperation != null)
                {
                    streamCopierAsyncOperation = new StreamCopierAsyncOperation(this, asyncOperation);
                }

                foreach (FileDownloadParameters downloadParameter in filesToDownload)
                {
                    log.DebugFormat("File to download: {0}", downloadParameter.DestinationPath);

                    mCurrentFile = Path.GetFileName(downloadParameter.DestinationPath);

                    if (asyncOperation != null)
                    {
                        // Cancellation is checked before each entry, so an entry that has already
                        // started finishes or fails before the loop stops.
                        if (asyncOperation.Cancelled)
                        {
                            return resultList;
                        }
                        else
                        {
                            // Posts the start of each entry with 0% for the file; with 3 entries,
                            // the second one starts at 1 * 100 / 3 = 33.
                            asyncOperation.PostProgressChanged(new FileDownloadProgressReport(
                                mCurrent * 100 / mTotal, 
                                mCurrentFile, 
                                0));
                        }
                    }

                    if (downloadHanle(downloadParameter, asyncOperation, streamCopierAsyncOperation)) {
                        // List.Remove compares with FileDownloadParameters.Equals, which matches
                        // on any shared hash, so the first entry sharing a hash with this one is
                        // removed.
                        resultList.Remove(downloadParameter);

                        log.DebugFormat("File downloaded: {0}", downloadParameter.DestinationPath);
                    }
                    else
                    {
                        log.DebugFormat("Unable to download file: {0}", downloadParameter.DestinationPath);
                    }
                    // The counter advances whether or not the entry succeeded, so overall progress
                    // also moves on after failures.
                    mCurrent++;
                }

                return resultList;
            }
            catch (Exception ex)
            {
                log.Error("Error: Download()", ex);
                throw ex;
            }
            finally
            {
                log.Debug("End: Download()");
            }
        }

        /// <summary>
        /// Tries the hashes in their enumeration order, converted to hex strings, and returns the
        /// first non-null stream; null means no hash matched. For entries built from a FileMeta,
        /// the order is highest algorithm first.
        /// </summary>
        private Stream DownloadAFile(FileDownloadParameters downloadParameters, DownloadAFileByHashHanle downloadHandle)
        {
            foreach (Hash hash in downloadParameters.HashValues)
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Trying to download file {0} by hash {1}, {2}",
                        downloadParameters.DestinationPath,
                        hash.HashAlgorithm.ToString(),
                        hash.HashValue.ByteArrayToHexString());
                }

                Stream stream = downloadHandle(hash.HashValue.ByteArrayToHexString());
                if (stream != null) // a fájl tartalmával válaszoltak
                {
                    return stream;
                }
            }

            return null;
        }

        private Stream DownloadAnEFile(string hashValue)
        {
            try
            {
                // Any failure of the archives call is logged as not found and turned into null, so
                // DownloadAFile moves on to the next hash.
                return mArchivesClient.GetFile(hashValue);
            }
            catch (Exception ex)
            {
                log.Warn(string.Format("File not found in arhcives! hash={0}", hashValue), ex);
            }

            return null;
        }

        /// <summary>
        /// Restores one document in three steps: archive stream to a temp file, export to
        /// DestinationPath, then the acknowledgement to DestinationPath plus ".et3". The result is
        /// the acknowledgement's outcome, so an exported document whose acknowledgement is missing
        /// still counts as failed.
        /// </summary>
        private bool DownloadAnEFile(FileDownloadParameters downloadParameters, IAsyncOperation<FileDownloadProgressReport> asyncOperation, StreamCopierAsyncOperation streamCopierAsyncOperation)
        {
            // try to open file from archives using each hash value
            Stream stream = DownloadAFile(downloadParameters, DownloadAnEFile);

            if (stream == null)
            {
                return false;
            }

            log.DebugFormat("Download stream opened for file: {0}", downloadParameters.DestinationPath);

            using (stream)
            {
                // The temp file name is obtained before the try, so the finally block deletes it
                // whether the export succeeds, throws or is cancelled.
                string tempFileName = mTempFileManager.NewRandomFile();
                try
                {
                    using (FileStream fileStream = new FileStream(tempFileName, FileMode.Create))
                    {
                        StreamCopier copier = new StreamCopier();

                        log.DebugFormat("Saving file {0} to temp {1}", downloadParameters.DestinationPath, tempFileName);
                        // Copies stream.Length bytes into the temp file, reporting through the
                        // adapter when one exists.
                        copier.Copy(
                            new StreamCopyWorkParams(stream, stream.Length, fileStream),
                            streamCopierAsyncOperation);

                        // After cancellation the partial temp file is not exported, and returning
                        // false keeps the entry in the result list.
                        if (asyncOperation != null && asyncOperation.Cancelled)
                        {
                            return false;
                        }
                    }

                    log.DebugFormat("Decrypting and exporting file {0}", downloadParameters.DestinationPath);
                    // Export receives the first hash of the entry, which for FileMeta-built
                    // parameters is the one with the highest algorithm.
                    mDocumentExporter.SaveDoc(tempFileName, downloadParameters.DestinationPath, downloadParameters.HashValues.First());

                    // tértivevény fájl-lehívás
                    FileDownloadParameters acknowledgementParams = new FileDownloadParameters(downloadParameters.HashValues, downloadParameters.DestinationPath + ".et3");
                    // The acknowledgement reuses the same hashes, and the progress label switches
                    // to an acknowledgement caption for the duration of its copy.
                    mCurrentFile = string.Format("Tértivevény a(z) {0} aktáról", Path.GetFileName(downloadParameters.DestinationPath));

                    return DownloadAnAcknowledgement(acknowledgementParams, asyncOperation, streamCopierAsyncOperation);
                }
                catch (Exception ex)
                {
                    log.Error("Unable to download file: " + downloadParameters.DestinationPath, ex);
                    // Export or acknowledgement errors mark only this entry as failed; the loop
                    // then continues with the next entry.
                    return false;
                }
                finally
                {
                    // delete temp file
                    try
                    {
                        // A failed delete only logs a warning, so cleanup never changes the
                        // entry's result.
                        File.Delete(tempFileName);
                    }
                    catch (Exception ex)
                    {
                        log.Warn("Temp file could not be deleted: " + tempFileName, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Acknowledgements are found in two steps: the hash yields a catalog entry, whose Es3Azon
        /// is then used to fetch the acknowledgement stream. A missing catalog entry or any
        /// exception gives null.
        /// </summary>
        private Stream DownloadAnAcknowledgement(string hashValue)
        {
            try
            {
                CatalogEntry catalogEntry = mArchivesClient.GetCatalogEntry(hashValue);
                if (catalogEntry == null)
                {
                    return null;
                }

                return mArchivesClient.GetAcknowledgement(catalogEntry.Es3Azon);
            }
            catch (Exception ex)
            {
                log.Warn(string.Format("File not found in arhcives! hash={0}", hashValue), ex);
            }

            return null;
        }

        /// <summary>
        /// Writes the acknowledgement directly to DestinationPath, creating or overwriting it, with
        /// no temp file or export step.
        /// </summary>
        private bool DownloadAnAcknowledgement(FileDownloadParameters downloadParameters, IAsyncOperation<FileDownloadProgressReport> asyncOperation, StreamCopierAsyncOperation streamCopierAsyncOperation)
        {
            // try to open file from archives using each hash value
            Stream stream = DownloadAFile(downloadParameters, DownloadAnAcknowledgement);
            if (stream == null)
            {
                return false;
            }

            log.DebugFormat("Download stream opened for file: {0}", downloadParameters.DestinationPath);

            using (stream)
            {
                try
                {
                    using (FileStream fileStream = new FileStream(downloadParameters.DestinationPath, FileMode.Create))
                    {
                        StreamCopier copier = new StreamCopier();

                        log.DebugFormat("Saving file {0}", downloadParameters.DestinationPath);
                        copier.Copy(
                            new StreamCopyWorkParams(stream, stream.Length, fileStream),
                            streamCopierAsyncOperation);

                        // On cancellation, the file at DestinationPath keeps whatever was copied
                        // so far, but the entry is reported as failed.
                        if (asyncOperation != null && asyncOperation.Cancelled)
                        {
                            return false;
                        }
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    log.Error("Unable to download file: " + downloadParameters.DestinationPath, ex);
                    return false;
                }
            }
        }
    }
}
