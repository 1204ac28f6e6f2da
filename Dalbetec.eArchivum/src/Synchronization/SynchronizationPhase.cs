/*
 * Phases a SynchronizationProgressReport can be in; each of its constructors sets one.
 */
using Dalbetec.ArchivesClient.Mass;

namespace Dalbetec.eArchivum.Synchronization
{
    public enum SynchronizationPhase
    {
        DownloadingFiles,
        DownloadFilesCompleted,
        ParseFile
    }
}
