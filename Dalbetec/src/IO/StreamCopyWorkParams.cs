using System.IO;

namespace Dalbetec.IO
{
    /// <summary>
    /// Stream másolás paraméterei
    /// </summary>
    public struct StreamCopyWorkParams
    {
        private Stream mSource;
        private long mSourceLength;
        private Stream mDestination;

        /// <summary>
        /// StreamCopyWorkParams példányosítása
        /// </summary>
        /// <param name="source">Olvasható stream</param>
        /// <param name="destination">Írható stream</param>
        public StreamCopyWorkParams(Stream source, Stream destination)
            : this(source, -1, destination)
        {
        }

        /// <summary>
        /// StreamCopyWorkParams példányosítása
        /// </summary>
        /// <param name="source">Olvasható stream</param>
        /// <param name="sourceLength">Az olvasandó stream mérete</param>
        /// <param name="destination">Írható stream</param>
        public StreamCopyWorkParams(Stream source, long sourceLength, Stream destination)
        {
            mSource = source;
            // StreamCopier divides by this value for its percent, so it should be positive
            // whenever progress is reported.
            mSourceLength = sourceLength;
            mDestination = destination;
        }

        /// <summary>
        /// Olvasandó stream
        /// </summary>
        public Stream Source
        {
            get { return mSource; }
        }

        /// <summary>
        /// Olvasandó stream mérete
        /// </summary>
        public long SourceLength
        {
            get { return mSourceLength; }
        }

        /// <summary>
        /// Írható stream
        /// </summary>
        public Stream Destination
        {
            get { return mDestination; }
        }
    }
}
