using System;
using System.Collections.Generic;
using System.Linq;
using Dalbetec.ArchivesClient;
using System.ComponentModel;
using Dalbetec.Common;

namespace Dalbetec.eArchivum.Synchronization
{
    /// <summary>
    /// Reconciles the server catalogue with the local file register.
    /// </summary>
    public interface ISynchronizer
    {
        /// <summary>
        /// Collect differences from catalog and local filrepository.
        /// </summary>
        /// <param name="catalog">Archives catalog.</param>
        /// <param name="from">Start of the synchronization period.</param>
        /// <param name="to">End of the synchronization period.</param>
        /// <param name="asyncOperation">Async operation.</param>
        /// <returns>Eredmenystruktura.</returns>
        CollectDiffResult CollectDifferences(IEnumerator<CatalogEntry> catalog, DateTime from, DateTime to, IAsyncOperation<ProgressChangedEventArgs> asyncOperation);

        /// <summary>
        /// Add missing file to local filerepository.
        /// </summary>
        /// <param name="missings">Missing file list</param>
        /// <param name="asyncOperation">Async operation</param>
        /// <returns>Number of added files.</returns>
        int AddToLocal(IEnumerable<MissingFile> missings, IAsyncOperation<AddMissingProgChanged> asyncOperation);
    }
}
