using System;
using System.Collections.Generic;
using System.ComponentModel;
using Dalbetec.ArchivesClient;
using Dalbetec.Common;
using Dalbetec.eArchivum.Synchronization;
using log4net;

namespace Dalbetec.eArchivum.Winforms.Synchronization
{
    /// <summary>
    /// Drives a synchronization of the register with the archive in two background steps: the
    /// catalog of the chosen period is downloaded and compared with the register (Differences),
    /// then the files missing from the register are added to it. Events are raised on the thread
    /// that started the step, so the dialogs can update their controls directly.
    /// </summary>
    public class SynchronizationModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SynchronizationModel));

        public delegate void AddMissingsCompletedHandler(SynchronizationModel sender, AsyncWorkResult<int> completedEventArgs);

        private readonly ISynchronizer mSynchronizer;
        private readonly IArchivesClient mArchivesClient;
        private readonly AsyncWorker<Interval<DateTime>, ProgressChangedEventArgs, CollectDiffResult> mCatalogWorker;
        private readonly AsyncWorker<IEnumerable<MissingFile>, AddMissingProgChanged, int> mAddWorker;
        private CollectDiffResult mDifferences;

        public SynchronizationModel(ISynchronizer synchronizer, IArchivesClient archivesClient)
        {
            mSynchronizer = synchronizer;
            mArchivesClient = archivesClient;

            mCatalogWorker = new AsyncWorker<Interval<DateTime>, ProgressChangedEventArgs, CollectDiffResult>(DownloadCatalog);
            mCatalogWorker.ProgressChangedEvent += (sender, e) => { if (CatalogProgressChanged != null) CatalogProgressChanged(this, e); };
            mCatalogWorker.CompletedEvent += mCatalogWorker_CompletedEvent;

            mAddWorker = new AsyncWorker<IEnumerable<MissingFile>, AddMissingProgChanged, int>(mSynchronizer.AddToLocal);
            mAddWorker.ProgressChangedEvent += (sender, e) => { if (AddMissingProgressChanged != null) AddMissingProgressChanged(this, e); };
            mAddWorker.CompletedEvent += (sender, e) => { if (AddMissingsCompleted != null) AddMissingsCompleted(this, e); };
        }

        /// <summary>Raised when the catalog is downloaded and compared, or the step failed or was cancelled.</summary>
        public event CatalogDownloadedHandler CatalogDownloaded;

        public event Action<SynchronizationModel, ProgressChangedEventArgs> CatalogProgressChanged;

        public event Action<SynchronizationModel, AddMissingProgChanged> AddMissingProgressChanged;

        public event AddMissingsCompletedHandler AddMissingsCompleted;

        /// <summary>The result of the last completed comparison; null before it and after a failed one.</summary>
        public CollectDiffResult Differences
        {
            get { return mDifferences; }
        }

        public bool Busy
        {
            get { return mCatalogWorker.Busy || mAddWorker.Busy; }
        }

        public void DownloadCatalogAsync(DateTime from, DateTime to)
        {
            log.DebugFormat("Download catalog from {0} to {1}", from, to);
            mDifferences = null;
            mCatalogWorker.WorkAsynch(new Interval<DateTime>(from, to));
        }

        /// <summary>Adds the given files that the archive holds and the register lacks.</summary>
        public void AddMissingsAsync(IEnumerable<MissingFile> missings)
        {
            mAddWorker.WorkAsynch(missings);
        }

        public void Cancel()
        {
            mCatalogWorker.Cancel();
            mAddWorker.Cancel();
        }

        private CollectDiffResult DownloadCatalog(Interval<DateTime> interval, IAsyncOperation<ProgressChangedEventArgs> asyncOperation)
        {
            DateTime from = interval.Start.Value;
            DateTime to = interval.End.Value;
            IEnumerator<CatalogEntry> catalog = mArchivesClient.GetCatalog(from, to);
            return mSynchronizer.CollectDifferences(catalog, from, to, asyncOperation);
        }

        private void mCatalogWorker_CompletedEvent(AsyncWorker<Interval<DateTime>, ProgressChangedEventArgs, CollectDiffResult> sender, AsyncWorkResult<CollectDiffResult> completedEventArgs)
        {
            if (completedEventArgs.Error == null && !completedEventArgs.Cancelled)
            {
                mDifferences = completedEventArgs.Result;
            }
            else if (completedEventArgs.Error != null)
            {
                log.Error("Error while downloading the catalog.", completedEventArgs.Error);
            }

            if (CatalogDownloaded != null)
            {
                CatalogDownloaded(this, completedEventArgs);
            }
        }
    }
}
