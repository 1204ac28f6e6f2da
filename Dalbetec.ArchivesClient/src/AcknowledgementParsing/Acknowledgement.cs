using System.IO;
using Dalbetec.Security.Cryptography;

namespace Dalbetec.ArchivesClient.AcknowledgementParsing
{
    /// <summary>
    /// Egy feldolgozott archiválási visszaigazolás: a fájl, és az általa hivatkozott irat hash-e.
    /// </summary>
    public class Acknowledgement
    {
        private FileInfo mFile;
        private HashAlgorithms mHashAlgorithm;
        private byte[] mReferencedFileHash;
        private bool mPositive;
        private bool mRetryNotice;
        private AcknowledgementType mType;

        /// <param name="file">A visszaigazolás fájlja.</param>
        /// <param name="hashAlgorithm">A hivatkozott irat hash algoritmusa.</param>
        /// <param name="referencedFileHash">A hivatkozott irat hash értéke.</param>
        /// <param name="positive">Az archívum aláírásával ellátott (pozitív) visszaigazolás-e.</param>
        /// <param name="retryNotice">Ismételt archiválási kérelemről szóló értesítés-e.</param>
        /// <param name="type">A visszaigazolás típusa.</param>
        public Acknowledgement(FileInfo file, HashAlgorithms hashAlgorithm, byte[] referencedFileHash, bool positive, bool retryNotice, AcknowledgementType type)
        {
            mFile = file;
            mHashAlgorithm = hashAlgorithm;
            mReferencedFileHash = referencedFileHash;
            mPositive = positive;
            mRetryNotice = retryNotice;
            mType = type;
        }

        public FileInfo File
        {
            get { return mFile; }
        }

        public HashAlgorithms HashAlgorithm
        {
            get { return mHashAlgorithm; }
        }

        public byte[] ReferencedFileHash
        {
            get { return mReferencedFileHash; }
        }

        public bool Positive
        {
            get { return mPositive; }
        }

        public bool RetryNotice
        {
            get { return mRetryNotice; }
        }

        public AcknowledgementType Type
        {
            get { return mType; }
        }
    }
}
