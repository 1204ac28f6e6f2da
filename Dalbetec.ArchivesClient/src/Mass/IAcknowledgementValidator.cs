using Dalbetec.ArchivesClient.AcknowledgementParsing;

namespace Dalbetec.ArchivesClient.Mass
{
/// <summary>
/// Acknowledgement validator (used by confirm input handler).
/// </summary>
public interface IAcknowledgementValidator
{
/// <summary>
/// Validate an asknowledgement.
/// </summary>
/// <param name="acknowledgement">Acknowledgement</param>
/// <param name="fileMeta">Referenced file.</param>
/// <exception cref="StoreException">Referenced file is not archived.</exception>
/// <exception cref="StoreException">Referenced file not found.</exception>
/// <exception cref="StoreException">Duplicated validation time.</exception>
void ValidateAcknowledgement(Acknowledgement acknowledgement, FileMeta fileMeta);
}
}
