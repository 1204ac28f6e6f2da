/*
 * Hashes a file's whole content with the algorithm named by a HashAlgorithms member. The FileInfo
 * overload passes its full path to the string overload. The file is opened read-only with
 * FileShare.Read, so the open fails while another handle holds it for writing.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Dalbetec.Security.Cryptography
{
    /// <summary>
    /// Hashes of a file's content.
    /// </summary>
    public static class FileInfoEx
    {
        public static byte[] Hash(this string path, HashAlgorithms hashAlgorithm)
        {
            using (HashAlgorithm algorithm = HashAlgorithm.Create(hashAlgorithm.ToString()))
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return algorithm.ComputeHash(stream);
            }
        }

        public static byte[] Hash(this FileInfo file, HashAlgorithms hashAlgorithm)
        {
            return Hash(file.FullName, hashAlgorithm);
        }
    }
}
