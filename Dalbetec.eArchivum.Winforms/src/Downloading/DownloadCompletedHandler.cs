/*
 * Delegate signature for the DownloadCompleted event, passing the model and its DownloadResult.
 */
using Dalbetec.eArchivum.Winforms.Downloading;

namespace Dalbetec.eArchivum.Winforms.Downloading
{
    public delegate void DownloadCompletedHandler(IDownloaderModel sender, DownloadResult completedEventArgs);
}
