using Dalbetec.Security.Cryptography;

namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    /// Confirm sender data adapter
    /// </summary>
    public interface IUploadDataAdapter : IFileDataAdapter
    {
        /// <summary>
        /// Get file metadata by file ID.
        /// </summary>
        /// <param name="fileId">File ID.</param>
        /// <returns>File metadata with the requested ID.</returns>
        /// <exception cref="DataAdapterNullException">Not found.</exception>
        FileMeta GetFileMeta(int fileId);
    }
}
