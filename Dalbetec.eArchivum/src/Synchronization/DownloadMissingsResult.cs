/*
 * Pairs two sets of catalogue entries: those missing locally and those that could not be
 * downloaded. Both sequences are kept exactly as passed in.
 */
using System.Collections.Generic;
using Dalbetec.ArchivesClient;

namespace Dalbetec.eArchivum.Synchronization
{
    public class DownloadMissingsResult
    {
        private IEnumerable<CatalogEntry> mMissings;
        private IEnumerable<CatalogEntry> mUnableToDownload;

        public DownloadMissingsResult(IEnumerable<CatalogEntry> missings, IEnumerable<CatalogEntry> unableToDownload)
        {
            mMissings = missings;
            mUnableToDownload = unableToDownload;
        }

        public IEnumerable<CatalogEntry> Missings { get { return mMissings; } }

        public IEnumerable<CatalogEntry> UnableToDownload { get { return mUnableToDownload; } }
    }
}
