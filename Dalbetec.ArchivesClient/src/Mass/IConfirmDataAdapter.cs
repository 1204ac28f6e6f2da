using System.Security;

using Dalbetec.Security.Cryptography;
using Dalbetec.ArchivesClient.AcknowledgementParsing;

namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    ///   Confirm receiver data adapter
    /// </summary>
    public interface IConfirmDataAdapter : ICheckDataAdapter, IFileDataAdapter, IAcknowledgementPersister
    {
        /// <summary>
        ///   Get file metadata by hash.
        /// </summary>
        /// <param name="hashAlg">
        ///   Requested hash algorithm.
        /// </param>
        /// <param name="hashValue">
        ///   Requested hash value.
        /// </param>
        /// <returns>
        ///   File metadata with the requested hash.
        /// </returns>
        /// <exception cref="DataAdapterNullException">
        ///   Not found.
        /// </exception>
        FileMeta GetFileMeta(HashAlgorithms hashAlg, byte[] hashValue);
    }
}
