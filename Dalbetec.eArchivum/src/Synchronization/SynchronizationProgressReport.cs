/*
 * Progress data for a synchronization run. Each of the three constructors fixes one phase:
 * per-file download progress, download completion with the failed downloads, or ParseFile while
 * missing catalogue entries are added. Fields that do not apply to the chosen phase stay null.
 * Percentages pass to the base report; the completion phase reports 0.
 */
using System.Collections.Generic;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.ArchivesClient;

namespace Dalbetec.eArchivum.Synchronization
{
    /// <summary>
    /// Aszinkron operacioban hasznalando valtozo.
    /// </summary>
    public class SynchronizationProgressReport : FileDownloadProgressReport
    {
        private SynchronizationPhase mPhase;
        /// <summary>
        /// Only the completion constructor sets this, from its argument; the other phases leave it
        /// null.
        /// </summary>
        private IEnumerable<FileDownloadParameters> mUnableToDownload;
        /// <summary>
        /// Only the ParseFile constructor sets this; in the other phases it stays null.
        /// </summary>
        private CatalogEntry mCurrentMissingFile;


        public SynchronizationProgressReport(int totalProgressPercentage, string currentFile, int currentFilePercentage) :
            base(totalProgressPercentage, currentFile, currentFilePercentage)
        {
            mPhase = SynchronizationPhase.DownloadingFiles;
            mUnableToDownload = null;
        }

        public SynchronizationProgressReport(IEnumerable<FileDownloadParameters> unableToDownload)
            : base(0, null, 0)
        {
            mPhase = SynchronizationPhase.DownloadFilesCompleted;
            mUnableToDownload = unableToDownload;
        }

        /// <summary>
        /// Create report for "adding missing" (ParseFile) phase.
        /// </summary>
        /// <param name="percent"></param>
        /// <param name="currentMissingFile"></param>
        public SynchronizationProgressReport(int percent, CatalogEntry currentMissingFile)
            : base(percent, null, 0)
        {
            // In this phase the base current-file name is null; the entry being added is exposed
            // through CurrentMissingFile instead.
            mPhase = SynchronizationPhase.ParseFile;
            mUnableToDownload = null;
            mCurrentMissingFile = currentMissingFile;
        }

        public IEnumerable<FileDownloadParameters> UnableToDownload
        {
            get { return mUnableToDownload; }
        }

        public SynchronizationPhase Phase
        {
            get { return mPhase; }
        }

        public CatalogEntry CurrentMissingFile
        {
            get { return mCurrentMissingFile; }
        }
    }
}
