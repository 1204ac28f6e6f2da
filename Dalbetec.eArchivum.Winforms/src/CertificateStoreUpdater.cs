/*
 * Downloads a certificate list page and then each certificate file it links to, on a background
 * AsyncWorker whose events this class forwards as its own. Update builds the list URI and starts
 * the worker. DownloadAll collects the distinct links that carry a certificate extension, then
 * downloads them one by one, checking for cancellation before each file and posting progress. The
 * worker's result is the number of files saved; only the exception, or null, reaches
 * FinishedEvent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Dalbetec.Common;
using log4net;

namespace Dalbetec.eArchivum.Winforms
{
    /// <summary>
    /// Brings the trusted certificate folder up to date from the archive's web site: it downloads
    /// the HTML list page, then every certificate file (.cer, .crt, .der, .pem) the page links to,
    /// into the destination folder. The work runs in the background; the events are raised on the
    /// thread that called Update.
    /// </summary>
    public class CertificateStoreUpdater
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CertificateStoreUpdater));

        public delegate void UpdateFinishedEventHandler(CertificateStoreUpdater sender, Exception ex);
        public delegate void UpdateProgressChangedEventHandler(CertificateStoreUpdater sender, string certFilename, int percentage);

        /// <summary>
        /// Captures an href value, quoted or not, up to a quote, whitespace or '&gt;': for
        /// href="certs/root.cer" the group is certs/root.cer.
        /// </summary>
        private static readonly Regex LINK = new Regex("href\\s*=\\s*[\"']?([^\"'\\s>]+)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Compared against lower-cased extensions, so .CER matches too.
        /// </summary>
        private static readonly string[] CERT_EXTENSIONS = { ".cer", ".crt", ".der", ".pem" };

        private class Parameters
        {
            public Uri ListUri;
            public string DestinationDirectory;
        }

        /// <summary>
        /// The file name travels as the base class's UserState and is read back with a cast.
        /// </summary>
        private class ProgressArgs : ProgressChangedEventArgs
        {
            public ProgressArgs(int percentage, string certFileName) : base(percentage, certFileName) { }
            public string CertFileName { get { return (string)UserState; } }
        }

        private readonly AsyncWorker<Parameters, ProgressArgs, int> mWorker;

        public event UpdateFinishedEventHandler FinishedEvent;
        public event UpdateProgressChangedEventHandler ProgressChangedEvent;

        public CertificateStoreUpdater()
        {
            mWorker = new AsyncWorker<Parameters, ProgressArgs, int>(DownloadAll);
            // Both handlers forward with this object as sender and check for subscribers first, so
            // raising with no subscriber is a no-op.
            mWorker.ProgressChangedEvent += (sender, e) =>
            {
                if (ProgressChangedEvent != null)
                    ProgressChangedEvent(this, e.CertFileName, e.ProgressPercentage);
            };
            mWorker.CompletedEvent += (sender, e) =>
            {
                if (FinishedEvent != null)
                    FinishedEvent(this, e.Error);
            };
        }

        /// <summary>
        /// Starts the update: listPath is relative to baseUri. A second call while one runs is
        /// ignored.
        /// </summary>
        public void Update(Uri baseUri, string listPath, string destDir)
        {
            mWorker.WorkAsynch(new Parameters { ListUri = new Uri(baseUri, listPath), DestinationDirectory = destDir });
        }

        /// <summary>Returns the number of certificate files downloaded.</summary>
        private int DownloadAll(Parameters parameters, IAsyncOperation<ProgressArgs> asyncOperation)
        {
            log.DebugFormat("Downloading certificate list: {0}", parameters.ListUri);
            List<Uri> certUris = new List<Uri>();
            using (WebClient client = new WebClient())
            {
                string page = client.DownloadString(parameters.ListUri);
                foreach (Match match in LINK.Matches(page))
                {
                    // Entities such as &amp; are decoded first, then the link is resolved against
                    // the list page, so relative links point next to the page and absolute links
                    // are kept.
                    Uri certUri = new Uri(parameters.ListUri, WebUtility.HtmlDecode(match.Groups[1].Value));
                    // Only the path counts, so a query string after the file name does not hide
                    // the extension.
                    string extension = Path.GetExtension(certUri.AbsolutePath).ToLowerInvariant();
                    // Uri equality drops links that resolve to the same address, so each file is
                    // downloaded once.
                    if (Array.IndexOf(CERT_EXTENSIONS, extension) >= 0 && !certUris.Contains(certUri))
                    {
                        certUris.Add(certUri);
                    }
                }

                int downloaded = 0;
                foreach (Uri certUri in certUris)
                {
                    // Cancellation is checked only between files, and the count so far is
                    // returned.
                    if (asyncOperation.Cancelled)
                    {
                        break;
                    }
                    // The escaped path segment is turned back into a file name: my%20root.cer is
                    // saved as "my root.cer".
                    string fileName = Path.GetFileName(Uri.UnescapeDataString(certUri.AbsolutePath));
                    // Progress is posted before each download, so 4 files give 0, 25, 50 and 75.
                    // The loop only runs when the list is not empty, so the division never has a
                    // zero divisor.
                    asyncOperation.PostProgressChanged(new ProgressArgs(downloaded * 100 / certUris.Count, fileName));
                    log.DebugFormat("Downloading certificate: {0}", certUri);
                    // An exception from either download ends DownloadAll, and files already saved
                    // stay in the folder.
                    client.DownloadFile(certUri, Path.Combine(parameters.DestinationDirectory, fileName));
                    downloaded++;
                }
                log.DebugFormat("{0} certificates downloaded into {1}", downloaded, parameters.DestinationDirectory);
                return downloaded;
            }
        }
    }
}
