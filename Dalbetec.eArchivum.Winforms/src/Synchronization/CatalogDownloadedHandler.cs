/*
 * Callback signature carrying a SynchronizationModel and the AsyncWorkResult wrapping its
 * CollectDiffResult.
 */
namespace Dalbetec.eArchivum.Winforms.Synchronization
{
    public delegate void CatalogDownloadedHandler(SynchronizationModel sender, Dalbetec.Common.AsyncWorkResult<CollectDiffResult> completedEventArgs);
}
