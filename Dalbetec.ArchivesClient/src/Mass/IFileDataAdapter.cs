namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    /// Shared base for the upload and confirm data adapters, both of which write file metadata.
    /// </summary>
    public interface IFileDataAdapter
    {
        /// <summary>
        /// File metaadatok adatbázisba írása.
        /// </summary>
        /// <param name="fileMeta">A beírandó fájl.</param>
        /// <returns>Az új adatbázis rekord azonoítója.</returns>
        int Save(FileMeta fileMeta);
    }
}
