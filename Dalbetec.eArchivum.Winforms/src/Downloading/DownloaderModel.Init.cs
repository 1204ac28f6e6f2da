using System.Collections.Generic;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.Common;

namespace Dalbetec.eArchivum.Winforms.Downloading
{
    /// <summary>
    /// The rest of DownloaderModel: the set-up both constructors call.
    /// </summary>
    public partial class DownloaderModel
    {
        /// <summary>
        /// Creates the empty download list and a background worker over the downloader's
        /// Download, whose result is the list of files it could not download.
        /// </summary>
        private void Init(IArchivesDownloader downloader)
        {
            mDownloader = downloader;
            mDownloadables = new List<FileDownloadParameters>();
            mResult = null;

            mWorker = new AsyncWorker<IEnumerable<FileDownloadParameters>, FileDownloadProgressReport, IEnumerable<FileDownloadParameters>>(mDownloader.Download);
            mWorker.ProgressChangedEvent += mWorker_ProgressChangedEvent;
            mWorker.CompletedEvent += mWorker_CompletedEvent;
        }
    }
}
