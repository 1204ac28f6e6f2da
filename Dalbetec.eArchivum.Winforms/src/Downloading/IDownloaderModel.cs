/*
 * Contract for a download: callers subscribe to progress and completion events and may request
 * cancellation through Cancel.
 */
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.eArchivum.Winforms.Downloading;

namespace Dalbetec.eArchivum.Winforms.Downloading
{
    public interface IDownloaderModel
    {
        void Cancel();
        event DownloadProgressChangedHandler DownloadProgressChanged;
        event DownloadCompletedHandler DownloadCompleted;
    }
}
