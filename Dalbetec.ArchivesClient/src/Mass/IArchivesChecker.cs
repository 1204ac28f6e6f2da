namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    /// Interface for checking many archives archives (eg. by CKBOX service).
    /// </summary>
    public interface IArchivesChecker
    {
        /// <summary>
        /// Check a file (using FileMeta CheckedHash property).
        /// </summary>
        /// <param name="file">File meta.</param>
        /// <returns><c>true</c> if the file has been archived.</returns>
        bool CheckAFile(FileMeta file);
    }
}
