/*
 * Read-only pairing of a hash value with the algorithm that produced it; the array is stored by
 * reference, so the caller's array is the one HashValue returns.
 */
using Dalbetec.Security.Cryptography;

namespace Dalbetec.ArchivesClient
{
    /// <summary>
    /// Egy irat hash értéke a kiszámítás algoritmusával.
    /// </summary>
    public class Hash
    {
        private HashAlgorithms mHashAlgorithm;
        private byte[] mHashValue;

        public Hash(HashAlgorithms hashAlgorithm, byte[] hashValue)
        {
            mHashAlgorithm = hashAlgorithm;
            mHashValue = hashValue;
        }

        public HashAlgorithms HashAlgorithm
        {
            get { return mHashAlgorithm; }
        }

        public byte[] HashValue
        {
            get { return mHashValue; }
        }
    }
}
