namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    /// Data access of the archive check: saving a file's data and moving its acknowledgement.
    /// </summary>
    public interface ICheckDataAdapter : IFileDataAdapter, IAcknowledgementPersister
    {
    }
}
