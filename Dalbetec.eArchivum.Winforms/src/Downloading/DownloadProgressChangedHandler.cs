/*
 * Delegate signature for the DownloadProgressChanged event, passing the raising model and a
 * FileDownloadProgressReport.
 */
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.eArchivum.Winforms.Downloading;

namespace Dalbetec.eArchivum.Winforms.Downloading
{
    public delegate void DownloadProgressChangedHandler(IDownloaderModel sender, FileDownloadProgressReport progressReport);
}
