using Dalbetec.ArchivesClient.CertificateManagement;
using Dalbetec.Security.Cryptography;

namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    /// Impport files from the Client database into a dossier.
    /// </summary>
    public interface IDocumentExporter : IDecryptorCertManager
    {
        /// <summary>
        /// Save a docuemnt
        /// </summary>
        /// <param name="dossier">The dossier.</param>
        /// <param name="destinationPath">Path of the file.</param>
        /// <param name="checkHash">Optional file hash on read.</param>
        void SaveDoc(string dossier, string destinationPath, Hash checkHash);
    }
}
