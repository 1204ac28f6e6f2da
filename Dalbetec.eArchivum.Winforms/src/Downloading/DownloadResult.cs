using System;
using System.Security.Cryptography;
using System.Collections.Generic;

using Dalbetec.Common;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.ArchivesClient.CertificateManagement;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.eArchivum.Winforms.Downloading
{
    /// <summary>
    /// Letöltés eredményét tartalmazó osztály.
    /// </summary>
    public class DownloadResult
    {
        private IEnumerable<FileDownloadParameters> mUnableToDownload;
        private bool mCancelled = false;
        private Exception mError = null;

        /// <summary>
        /// Befejeződött letöltés.
        /// </summary>
        /// <param name="unableToDownload"></param>
        public DownloadResult(IEnumerable<FileDownloadParameters> unableToDownload)
        {
            mUnableToDownload = unableToDownload;
        }

        /// <summary>
        /// Megszakított (mCancelled) illetve sikertelen (mError) letöltés.
        /// </summary>
        /// <param name="cancelled"></param>
        /// <param name="error"></param>
        public DownloadResult(bool cancelled, Exception error)
        {
            mCancelled = cancelled;
            mError = error;
            mUnableToDownload = null;
        }

        /// <summary>
        /// Befejeződött letöltés.
        /// </summary>
        /// <param name="result"></param>
        public DownloadResult(AsyncWorkResult<IEnumerable<FileDownloadParameters>> result)
        {
            mCancelled = result.Cancelled;
            mError = result.Error;
            // The result list is read only on success; reading Result after an error or
            // cancellation could throw, so null is stored instead.
            if (result.Error != null ||
                result.Cancelled)
            {
                mUnableToDownload = null;
            }
            else
            {
                mUnableToDownload = result.Result;
            }
        }

        /// <summary>
        /// A letöltésből kimaradt fájlok felsorolói.
        /// </summary>
        public IEnumerable<FileDownloadParameters> UnableToDownload
        {
            // Null after an error or cancellation; check Error and Cancelled first.
            get { return mUnableToDownload; }
        }

        /// <summary>
        /// Ha a letöltés megszakítva befejeződött akkor true.
        /// </summary>
        public bool Cancelled
        {
            get { return mCancelled; }
        }

        /// <summary>
        /// Ha hiba történt a letöltés során, akkor a feléjük kivételre mutató hivetkozás.
        /// </summary>
        public Exception Error
        {
            get { return mError; }
        }
    }
}
