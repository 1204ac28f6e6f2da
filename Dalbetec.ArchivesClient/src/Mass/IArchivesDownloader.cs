using System.Collections.Generic;
using Dalbetec.Common;

namespace Dalbetec.ArchivesClient.Mass
{
/// <summary>
/// Arikev file downloader.
/// </summary>
public interface IArchivesDownloader
{
/// <summary>
/// Download a bunch of files from an Archives Web Server.
/// </summary>
/// <param name="filesToDownload">File download parameters.</param>
/// <param name="asyncOperation">Asynchronous operation (null or for progress changed events).</param>
/// <returns>Downloaded files.</returns>
IEnumerable<FileDownloadParameters> Download(IEnumerable<FileDownloadParameters> filesToDownload,
IAsyncOperation<FileDownloadProgressReport> asyncOperation);

/// <summary>
/// Download a bunch of acknowledgements.
/// </summary>
/// <param name="filesToDownload">File download parameters.</param>
/// <param name="asyncOperation">Asynchronous operation (null or for progress changed events).</param>
/// <returns>Downloaded files.</returns>
IEnumerable<FileDownloadParameters> DownloadAcknowledgement(IEnumerable<FileDownloadParameters> filesToDownload,
IAsyncOperation<FileDownloadProgressReport> asyncOperation);
}
}
