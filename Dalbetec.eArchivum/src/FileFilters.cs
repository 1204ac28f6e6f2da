/*
 * Builds path predicates for choosing files to archive. One matches a fixed extension list; the
 * other also hashes the file with SHA-256 and accepts it only when the file manager has no row
 * with that hash, deleted rows included.
 */
using Dalbetec.ArchivesClient;
using Dalbetec.Security.Cryptography;
using System;
using System.IO;

namespace Dalbetec.eArchivum
{
    public static class FileFilters
    {
        public static readonly string[] ARCHIVABLE_FILE_EXTENSIONS = new string[] { ".es3", ".dossie", ".dosszie", ".dossier", ".et3", ".nsack" };

        public static readonly ExtensionFilterPredicate ByExtension = (extensions) => {
            return path => {
                string ext = Path.GetExtension(path);
                // Path.GetExtension keeps the dot, and IndexOf needs an exact, case-sensitive
                // match, so "x.ES3" or a file with no extension is rejected.
                return Array.IndexOf(extensions, ext) != -1;
            };
        };

        /// <summary>
        /// Static initializers run in textual order, so the array and ByExtension above must stay
        /// declared before this field, or it would capture null.
        /// </summary>
        public static readonly Predicate<string> ByArchivable = ByExtension(ARCHIVABLE_FILE_EXTENSIONS);

        public static Predicate<String> ByExtensionAndNotContained(IFileManager fileManager)
        {
            return path =>
            {
                // The cheap extension test runs first, so only archivable files are read and
                // hashed.
                if (!ByArchivable(path)) {
                    return false;
                }
                Hash hash = new Hash(HashAlgorithms.SHA256, FileInfoEx.Hash(path, HashAlgorithms.SHA256));
                return fileManager.GetFile(hash, true) == null;
            };
        }
    }
}
