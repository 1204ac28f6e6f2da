/*
 * Sends local files to the pre-archives one by one and records each outcome in the file's metadata
 * through the data adapter. For each file, UploadAFile validates signatures, posts the file, then
 * re-reads the stored metadata. Only if the stored status is unchanged is the file marked Sent,
 * rehashed with every configured algorithm and saved. Known validation and parsing failures mark
 * the file as Error with a comment. Other exceptions reach UploadAll, which logs them, stores a
 * generic comment and moves on to the next file.
 */
using Dalbetec.ArchivesClient.Metadata.Mireg;
using Dalbetec.ArchivesClient.Protocol;
using Dalbetec.Common;
using Dalbetec.XSign4Net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using log4net;
using Dalbetec.Security.Cryptography;

namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    /// Az elõarchívumba továbbítandó fájlokat továbbító osztály.
    /// </summary>
    public class ArchivesUploader
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ArchivesUploader));

        IPreArchivesClient mArchivesClient;
        IFileValidator mFileValidator;
        IUploadDataAdapter mDataAdapter;
        IEnumerable<HashAlgorithms> mUsedHashAlgorithms;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="archivesClient">Elõarchívum ügyfél.</param>
        /// <param name="fileValidator">Fájlok ellenõrzéséért felelõs osztály.</param>
        /// <param name="dataAdapter">Adatelérésért felelõs osztály.</param>
        public ArchivesUploader(IPreArchivesClient archivesClient, IFileValidator fileValidator, IUploadDataAdapter dataAdapter, IEnumerable<HashAlgorithms> usedHashAlgorithms)
        {
            mArchivesClient = archivesClient;
            mFileValidator = fileValidator;
            mDataAdapter = dataAdapter;
            mUsedHashAlgorithms = usedHashAlgorithms;
        }

        /// <summary>
        /// Returns true only when the file was posted and its stored status still matched the
        /// status it had when the upload started. Refresh reloads the FileInfo so its properties
        /// reflect the file on disk now.
        /// </summary>
        private bool UploadAFile(FileMeta file, IAsyncOperation<ProgressChangedEventArgs> asyncOperation)
        {
            file.FileInfo.Refresh();
            string fileName = file.FileInfo.FullName;
            string result = string.Empty;
            DateTime dt = DateTime.MinValue;
            try
            {
                log.DebugFormat("Validating signatures. File {0}", file.FileInfo.FullName);
                mFileValidator.ValidateFile(file);

                log.DebugFormat("Posting file: {0}", file.FileInfo.FullName);
                // The start time is taken just before posting; a dt other than MinValue later
                // tells the finally block that a send was attempted.
                dt = DateTime.Now;
                mArchivesClient.PostFile(file.FileInfo, asyncOperation);

                log.DebugFormat("Check if file changed since the start of the upload process: {0}", file.FileInfo.FullName);
                // The status is compared with a fresh copy from the store to detect changes made
                // while the post ran. If the status differs, the file is left unsaved and false is
                // returned.
                FileMeta currentFileMeta = mDataAdapter.GetFileMeta(file.FileId);
                if (currentFileMeta.Status == file.Status)
                {
                    log.DebugFormat("File not changed: {0}", file.FileInfo.FullName);
                    file.Status = FileStatus.Sent;
                    file.Comment = string.Empty;
                    file.SentDate = DateTime.Now;

                    log.DebugFormat("Hashing file: {0}", file.FileInfo.FullName);
                    // Old hashes are cleared first, so the list ends up holding one hash per
                    // configured algorithm, in configuration order.
                    file.Hash.Clear();
                    foreach (HashAlgorithms hashAlgorithm in mUsedHashAlgorithms)
                    {
                        log.DebugFormat("Create hash using algorithm: {0}", hashAlgorithm);
                        file.Hash.Add(new Hash(hashAlgorithm, file.FileInfo.Hash(hashAlgorithm)));
                    }

                    mDataAdapter.Save(file);
                    log.DebugFormat("File sent, status changed, hash saved: {0}", file.FileInfo.FullName);

                    return true;
                }
                else
                {
                    log.WarnFormat("Document status has been changed during upload: file.id={0}; file.OldStatus={1}; file.NewStatus={2}",
                        file.FileId,
                        file.Status,
                        currentFileMeta.Status);

                    return false;
                }
            }
            catch (XSignException ex)
            {
                // A dossier that cannot be opened gets a message that depends on whether the
                // extension is exactly ".es3"; the comparison is case-sensitive.
                log.ErrorFormat("Error: xsign dossier validation error: {0}", ex);
                file.Status = FileStatus.Error;
                result = string.Empty;
                if (file.FileInfo.Extension == ".es3")
                {
                    SaveComment(
                        file,
                        string.Format("A(z) {0} állomány nem dosszié vagy valószínűleg sérült, ezért nem sikerült megnyitni e-aktaként.",
                            file.FileInfo.Name));
                }
                else
                {
                    SaveComment(
                        file,
                        string.Format("A(z) {0} állomány nem e-akta dosszié formátumú, vagy sérült.",
                            file.FileInfo.Name));
                }
            }
            catch (FileValidationException ex)
            {
                file.Status = FileStatus.Error;
                log.DebugFormat("Extracting validation result xml. {0}", file.FileInfo.FullName);
                // The validator's result XML is stored as the comment, prefixed with "VXML=".
                result = string.Format("VXML={0}", ex.RawXml);
                SaveComment(file, result);
            }
            catch (MetadataParseException mpe)
            {
                file.Status = FileStatus.Error;
                log.Debug(string.Format("Unable to parse metadata of file {0}", file.FileInfo.Name), mpe);
                result = string.Format("A(z) {0} állomány metaadatai hibás formátumúak.",
                    file.FileInfo.Name);
                SaveComment(file, result);
            }
            finally
            {
                // Send time is logged whenever posting was reached, even if it then failed, unless
                // the operation was cancelled.
                if (dt != DateTime.MinValue &&
                        (asyncOperation == null || !asyncOperation.Cancelled)) // ha lett volna küldés
                {
                    log.InfoFormat("SendTime: {0}", DateTime.Now.Subtract(dt));
                }
            }

            // Reached only after one of the three handled exceptions, each of which has already
            // set Error and saved a comment.
            return false;
        }

        /// <summary>
        /// Összes fájl továbbítása.
        /// </summary>
        /// <param name="sendables">That meta data of the files to send.</param>
        /// <returns>Amount of files sent to the pre-archives.</returns>
        public int UploadAll(IEnumerable<FileMeta> sendables, IAsyncOperation<ProgressChangedEventArgs> asyncOperation)
        {
            // result counts files processed, and success counts files for which UploadAFile
            // returned true.
            int result = 0, success = 0;
            foreach (FileMeta file in sendables)
            {
                // A cancellation seen before a file returns the processed count so far, while one
                // seen right after an upload returns the success count.
                if (asyncOperation != null && asyncOperation.Cancelled)
                {
                    return result;
                }

                log.DebugFormat("Begin: SendAFile(file.FileId={0})", file.FileId);
                try
                {
                    if (UploadAFile(file, asyncOperation))
                    {
                        success++;
                    }

                    if (asyncOperation != null && asyncOperation.Cancelled)
                    {
                        return success;
                    }
                }
                catch (Exception ex)
                {
                    log.Error(string.Format("Error: SendAFile(file.FileId={0})", file.FileId), ex);
                    // Unhandled failures store only this comment; the status is left as it was.
                    SaveComment(file, "Sikertelen továbbítás.");
                }
                finally
                {
                    log.DebugFormat("End: SendAFile(file.id={0})", file.FileId);
                }

                result++;

                if (asyncOperation != null)
                {
                    // Progress is processed files over the total, and sendables is enumerated
                    // again on each step; with 4 files, the second reports 2 * 100 / 4 = 50.
                    asyncOperation.PostProgressChanged(new ProgressChangedEventArgs(result * 100 / sendables.Count(), null));
                }
            }

            return success;
        }

        /// <summary>
        /// Sets the comment and saves the whole metadata, including any status the caller has set.
        /// A failed save is only logged as a warning, so the caller never sees it.
        /// </summary>
        private void SaveComment(FileMeta file, string comment)
        {
            file.Comment = comment;
            try
            {
                mDataAdapter.Save(file);
                log.DebugFormat("File meta data saved: {0}", file.FileInfo.FullName);
            }
            catch (Exception ex)
            {
                log.Warn(string.Format("Error: Update(file.FileId={0})", file.FileId), ex);
            }
        }
    }
}
