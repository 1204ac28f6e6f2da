using System;
using System.IO;
using Dalbetec.Common;

namespace Dalbetec.IO
{
    /// <summary>
    /// Stream-ek közötti adatmásolás
    /// </summary>
    public class StreamCopier
    {
        /// <summary>
        /// This is the default buffer size. The constructor that takes a size does not check that
        /// it is positive.
        /// </summary>
        private const int DEFAULT_BUFFERSIZE = 12250;
        /// <summary>
        /// Adatmásoláshoz használt puffer mérete.
        /// </summary>
        private int mBufferSize;
        
        /// <summary>
        /// StreamCopier példányosítása
        /// </summary>
        public StreamCopier()
        {
            mBufferSize = DEFAULT_BUFFERSIZE;
        }

        /// <summary>
        /// StreamCopier példányosítása
        /// </summary>
        /// <param name="bufferSize">Puffer mérete</param>
        public StreamCopier(int bufferSize)
        {
            mBufferSize = bufferSize;
        }

        /// <summary>
        /// Adatmásoláshoz használt puffer mérete.
        /// </summary>
        public int BufferSize
        {
            get { return mBufferSize; }
        }

        /// <summary>
        /// Stream-ek közötti adatmásolás
        /// </summary>
        /// <param name="workParams">Stream paraméterek.</param>
        /// <param name="asyncOperation">Aszinkron működés kezelési felülete.</param>
        /// <returns>Másolt adat mérete byteokban mérve.</returns>
        public long Copy(StreamCopyWorkParams workParams, IAsyncOperation<StreamCopyProgressEventArgs> asyncOperation)
        {
            byte[] buffer = new byte[mBufferSize];
            int readLength = 0;
            long copiedLength = 0;

            // Copies until Read returns 0. Neither stream is closed here; the caller owns both.
            while ((readLength = workParams.Source.Read(buffer, 0, mBufferSize)) > 0)
            {
                workParams.Destination.Write(buffer, 0, readLength);

                copiedLength += readLength;

                if (asyncOperation != null)
                {
                    // Cancellation is checked only after a write, so the chunk just written is
                    // counted in the returned length.
                    if (asyncOperation.Cancelled)
                        return copiedLength;
                    // Progress needs a real SourceLength. The default of -1 yields negative
                    // percents, and 0 divides by zero.
                    asyncOperation.PostProgressChanged(new StreamCopyProgressEventArgs(readLength, copiedLength, Convert.ToInt32(copiedLength * 100 / workParams.SourceLength)));
                }
            }

            return copiedLength;
        }
    }
}
