using System.Security;

using Dalbetec.Security.Cryptography;

namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    ///   File validator interface.
    /// </summary>
    public interface IFileValidator
    {   
        /// <summary>
        /// Validate a file. 
        /// </summary>
        /// <param name="file">File meta.</param>
        /// <exception cref="Dalbetec.ArchivesClient.Mass.StoreException">Hibás vagy hiányzó ellenőrző összeg.</exception>
        /// <exception cref="Dalbetec.ArchivesClient.Mass.UserCanceledException">Felhasználó USB token alkalmazás kulcsának PIN kódját nem adta meg.</exception>
        /// <exception cref="System.Security.SecurityException">Mail service előírások be nem tartása.</exception>
        /// <exception cref="StoreException">Ellenőrzés hiba (pl. invalid hash)</exception>
        void ValidateFile(FileMeta file);
    }
}
