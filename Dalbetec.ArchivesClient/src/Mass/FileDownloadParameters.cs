using System;
using System.Collections.Generic;
using System.Linq;
using Dalbetec.Security.Cryptography;

namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    /// Letöltési jellemzõk
    /// </summary>
    public class FileDownloadParameters
    {
        /// <summary>
        /// A file célját jelenti. Ide fogja lementeni a letöltött dokumentumot.
        /// </summary>
        private string mDestinationPath;

        /// <summary>
        /// A file un. hash-e.
        /// </summary>
        private IEnumerable<Hash> mHashValues;

        /// <summary>
        /// Needs at least one hash; hashes are ordered by descending algorithm value, so the first
        /// one, used for export, is the highest.
        /// </summary>
        public FileDownloadParameters(FileMeta fileMeta, string destinationPath)
        {
            if (fileMeta == null)
            {
                throw new ArgumentNullException("fileMeta");
            }

            if (destinationPath == null)
            {
                throw new ArgumentNullException("destinationPath");
            }

            if (fileMeta.Hash.Count == 0)
            {
                throw new ArgumentException("fileMeta has no hash info");
            }

            // highest hash has to be the first element
            var orderedHashList = fileMeta.Hash.OrderByDescending(hash => hash.HashAlgorithm);
            // The ordering is lazy, so the order is taken from the FileMeta hash list each time
            // HashValues is enumerated.
            mHashValues = orderedHashList.Cast<Hash>();

            mDestinationPath = destinationPath;
        }

        public FileDownloadParameters(Hash hash, string destinationPath)
            : this(new Hash[] { hash }, destinationPath)
        {
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="hashValues">File hash value. To download by hash.</param>
        /// <param name="destinationPath">The file location to save locally</param>
        public FileDownloadParameters(IEnumerable<Hash> hashValues, string destinationPath)
        {
            if (hashValues == null)
            {
                throw new ArgumentNullException("hashValues");
            }

            foreach (Hash hash in hashValues)
            {
                if (hash == null)
                {
                    throw new ArgumentNullException("element of hashValues");
                }

                if (hash.HashValue == null)
                {
                    throw new ArgumentNullException("value of element of hashValues");
                }
            }

            if (destinationPath == null)
            {
                throw new ArgumentNullException("destinationPath");
            }

            mHashValues = hashValues;
            mDestinationPath = destinationPath;
        }

        /// <summary>
        /// Gets hash
        /// </summary>
        public IEnumerable<Hash> HashValues
        {
            get { return mHashValues; }
        }

        /// <summary>
        /// Gets or sets file destination location
        /// </summary>
        public string DestinationPath
        {
            get { return mDestinationPath; }
            set { mDestinationPath = value; }
        }

        /// <summary>
        /// Two parameter sets are equal if they share at least one hash, whatever their destination
        /// paths; this relation is not transitive.
        /// </summary>
        public override bool Equals(object obj)
        {
            FileDownloadParameters other = obj as FileDownloadParameters;
            if (other == null)
            {
                return false;
            }

            foreach (Hash hash in mHashValues)
            {
                foreach (Hash otherHash in other.mHashValues)
                {
                    // == on Hash is reference equality unless Hash overloads it, so equal values
                    // held in different objects do not match.
                    if (hash == otherHash)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Two items can be Equal through any one of their hashes, so a single shared hash code is
        /// returned to keep Equal items together.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
