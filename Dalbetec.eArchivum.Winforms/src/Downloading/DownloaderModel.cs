/*
 * Queues files for download, runs the queue on an AsyncWorker and re-raises the worker's progress
 * and completion as this model's own events. AddDownloadable renumbers each entry's destination
 * until it clashes with neither another queued entry nor an existing file. On completion the
 * worker's result is stored for UnableToDownload, and DownloadCompleted gets a DownloadResult
 * built from it. Both constructors call Init before the queue is used, and DownloadAsync starts a
 * run only while the worker is idle.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Dalbetec.ArchivesClient.CertificateManagement;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.Common;
using Dalbetec.OperatingSystem;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;
using Dalbetec.Security;
using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.X509;
using log4net;

namespace Dalbetec.eArchivum.Winforms.Downloading
{
    public partial class DownloaderModel : IDownloaderModel
    {
        static private readonly ILog log = LogManager.GetLogger(typeof(DownloaderModel));
        private AsyncWorker<IEnumerable<FileDownloadParameters>, FileDownloadProgressReport, IEnumerable<FileDownloadParameters>> mWorker;
        private IArchivesDownloader mDownloader;
        /// <summary>
        /// Handed to the worker as the work input, and also the set of paths that CheckPathExists
        /// treats as taken.
        /// </summary>
        private List<FileDownloadParameters> mDownloadables;
        /// <summary>
        /// Null until a run completes and reset by each new DownloadAsync; UnableToDownload reads
        /// its Result.
        /// </summary>
        private AsyncWorkResult<IEnumerable<FileDownloadParameters>> mResult;

        public DownloaderModel(IArchivesDownloader downloader)
        {
            Init(downloader);
        }

        public DownloaderModel(IArchivesDownloader downloader,
            FileDownloadParameters downloadParameters)
        {
            Init(downloader);

            // This entry does not go through SetDestinationPath, so its destination is kept
            // exactly as given.
            mDownloadables.Add(downloadParameters);
            log.DebugFormat("File to download added: {0}",
                downloadParameters.DestinationPath);
        }

        public FileDownloadParameters AddDownloadable(DSFileMeta.FileMetaRow file, string destinationDir,
            bool markAsCopy)
        {
            string destFileName;
            // Only the file name part of the archived name is used. For example, FileName
            // dir\report.pdf with markAsCopy gives report_archived_copy.pdf, which is then
            // combined with destinationDir.
            string archivedFileName = Path.GetFileName(file.FileName);
            if (markAsCopy)
            {
                destFileName =
                    Path.GetFileNameWithoutExtension(archivedFileName) + "_archived_copy" +
                    Path.GetExtension(archivedFileName);
            }
            else
            {
                destFileName = archivedFileName;
            }
            FileDownloadParameters fileDownloadParameters = new FileDownloadParameters(file.CreateFileMeta(),
                Path.Combine(destinationDir, destFileName));
            // The same object is queued and returned, so the caller can read the destination as
            // adjusted by SetDestinationPath.
            AddDownloadable(fileDownloadParameters);
            return fileDownloadParameters;
        }

        public void AddDownloadable(FileDownloadParameters downloadParameters)
        {
            SetDestinationPath(downloadParameters);

            mDownloadables.Add(downloadParameters);
            log.DebugFormat("File to download added: {0}",
                downloadParameters.DestinationPath);
        }

        public void DownloadAsync()
        {
            // A call while the worker is busy is ignored. Clearing mResult first keeps
            // UnableToDownload from reporting an earlier run.
            if (!mWorker.Busy)
            {
                mResult = null;
                mWorker.WorkAsynch(mDownloadables);
            }
        }

        public int Total
        {
            get { return mDownloadables.Count; }
        }

        public IEnumerable<FileDownloadParameters> UnableToDownload
        {
            get { return mResult.Result; }
        }

        private void mWorker_ProgressChangedEvent(
            AsyncWorker<IEnumerable<FileDownloadParameters>, FileDownloadProgressReport, IEnumerable<FileDownloadParameters>>
                sender, FileDownloadProgressReport progressChangedEventArgs)
        {
            // Re-raises the worker's report unchanged with this model as sender; with no
            // subscriber nothing happens.
            if (DownloadProgressChanged != null)
            {
                DownloadProgressChanged(this, progressChangedEventArgs);
            }
        }

        private void mWorker_CompletedEvent(
            AsyncWorker<IEnumerable<FileDownloadParameters>, FileDownloadProgressReport, IEnumerable<FileDownloadParameters>>
                sender, AsyncWorkResult<IEnumerable<FileDownloadParameters>> completedEventArgs)
        {
            // Set before DownloadCompleted is raised, so handlers of that event see this result
            // through UnableToDownload.
            mResult = completedEventArgs;
            // DownloadResult leaves UnableToDownload null when the run failed or was cancelled.
            if (DownloadCompleted != null)
            {
                DownloadCompleted(this, new DownloadResult(completedEventArgs));
            }
        }

        public event DownloadProgressChangedHandler DownloadProgressChanged;

        public event DownloadCompletedHandler DownloadCompleted;

        public void Cancel()
        {
            mWorker.Cancel();
        }

        private void SetDestinationPath(FileDownloadParameters fileDownloadParameters)
        {
            // Loops until the path is free, applying NumberedFileName to the previous result each
            // time, so repeated clashes keep renumbering.
            while (CheckPathExists(fileDownloadParameters.DestinationPath))
            {
                fileDownloadParameters.DestinationPath =
                    FileInfoEx.NumberedFileName(fileDownloadParameters.DestinationPath);
            }
        }

        private bool CheckPathExists(string path)
        {
            // Queued paths are compared with ordinal, case-sensitive string equality, so two paths
            // that differ only in letter case count as distinct here; the disk is checked
            // separately with File.Exists.
            foreach (FileDownloadParameters fileDownloadParameters in mDownloadables)
            {
                if (fileDownloadParameters.DestinationPath == path)
                {
                    return true;
                }
            }
            if (File.Exists(path))
            {
                return true;
            }
            return false;
        }
    }
}
