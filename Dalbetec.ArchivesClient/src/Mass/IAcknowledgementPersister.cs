using Dalbetec.ArchivesClient.AcknowledgementParsing;

namespace Dalbetec.ArchivesClient.Mass
{
/// <summary>
/// Acknowledgemnt persister (used by confirm input handler).
/// </summary>
/// <remarks>
/// The calling object is responsible for the client database transaction,
/// so implementing classes don't have it.
/// </remarks>
public interface IAcknowledgementPersister
{
/// <summary>
/// Move acknowledgement to the storage directory and save meta data to database.
/// </summary>
/// <param name="acknowledgement">Acknowledgement.</param>
/// <param name="file">File meta.</param>
void MoveAcknowledgement(Acknowledgement acknowledgement, FileMeta file);
}
}
