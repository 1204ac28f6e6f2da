using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Threading;

namespace Dalbetec.IO
{
    /// <summary>
    /// Szinkron és aszinkron fájlmásolás
    /// </summary>
    public class FileCopier
    {
        /// <summary>
        /// Default puffer méret
        /// </summary>
        private const int DEFAULT_BUFFER_SIZE = 1024;

        /// <summary>
        /// Aszinhron metódus meghívásához
        /// </summary>
        private delegate void AsynchCopierHandler(IEnumerable<string> sourcePaths, IEnumerable<string> destinationPaths, int bufferSize);
        
        private AsyncOperation mAsyncOperation;
        private AsynchCopierHandler mCopier;
        private IAsyncResult mCopyResult;

        int mBufferSize = DEFAULT_BUFFER_SIZE;

        /// <summary>
        /// Másolás esetén előforduló esemény.
        /// </summary>
        public event CopyFinishedEventHandler CopyFinishedEvent;

        /// <summary>
        /// Másolás előrehalaladásánál előforduló esemény.
        /// </summary>
        public event CopyProgressChangedEventHandler CopyProgressChangedEvent;

        /// <summary>
        /// FileCopier példányosítása
        /// </summary>
        public FileCopier()
        {
        }

        /// <summary>
        /// True, ha másolás aszinkron módon zajlik.
        /// </summary>
        public bool Copying
        {
            // No copy has started yet, or the last BeginInvoke has finished.
            get { return (mCopyResult == null || mCopyResult.IsCompleted) ? false : true; }
        }

        /// <summary>
        /// Egyetlen fájl aszinkron másolásának indítása.
        /// </summary>
        /// <param name="sourcePath">Forrás fájl teljes elérési útja.</param>
        /// <param name="destinationPath">Cél fájl teljes elérési útja.</param>
        /// <returns>True, ha a háttérben a másolás elindult.</returns>
        public bool CopyAsynch(string sourcePath, string destinationPath)
        {
            return CopyAsynch(new string[] { sourcePath }, new string[] { destinationPath });
        }
        /// <summary>
        /// Fájlok aszinkron másolásának indítása.
        /// </summary>
        /// <param name="sourcePaths">Forrás fájlok teljes elérési útvonala.</param>
        /// <param name="destinationPaths">Cél fájlok teljes elérési útvonala.</param>
        /// <returns>True, ha a háttérben a másolás elindult.</returns>
        public bool CopyAsynch(IEnumerable<string> sourcePaths, IEnumerable<string> destinationPaths)
        {
            // Only one background copy runs at a time. A second call while copying returns false
            // and starts nothing.
            if (!this.Copying)
            {
                // Captures the caller's synchronization context, so progress and completion
                // callbacks run on the thread that started the copy.
                mAsyncOperation = AsyncOperationManager.CreateOperation(null);

                mCopier = new AsynchCopierHandler(_DoCopy);
                mCopyResult = mCopier.BeginInvoke(sourcePaths, destinationPaths, this.mBufferSize, null, null);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Fájlok másolása
        /// </summary>
        protected virtual void DoCopy(IEnumerable<string> sourcePaths, IEnumerable<string> destinationPaths, int bufferSize)
        {
            //Összes fájlhossz lekérdezése
            long allSize = 0, size = 0;
            // The total size is read first because every progress percent is computed against it.
            // If all sources are empty, nothing is read and no division takes place.
            foreach (string sourcePath in sourcePaths)
                allSize += new FileInfo(sourcePath).Length;

            //Forrás fájlok végigpörgetése, másolása
            using (IEnumerator<string> ite = destinationPaths.GetEnumerator())
            {
                foreach (string sourcePath in sourcePaths)
                {
                    // Destinations are paired with sources by position, so both sequences must
                    // have the same order and count.
                    ite.MoveNext();
                    using (FileStream sourceStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read))
                    using (FileStream destinationStream = new FileStream(ite.Current, FileMode.CreateNew))
                    {
                        byte[] buffer = new byte[bufferSize];
                        int readerLength;

                        while ((readerLength = sourceStream.Read(buffer, 0, bufferSize)) > 0)
                        {
                            destinationStream.Write(buffer, 0, readerLength);

                            size += readerLength;
                            // The percent is cumulative over all files, not per file. Example: 512
                            // of 2048 total bytes gives 25.
                            mAsyncOperation.Post(new SendOrPostCallback(OnCopyProgressChanged), new object[] { sourcePath, size * 100 / allSize });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Aszinkron másolás esetén előforduló esemény.
        /// </summary>
        /// <param name="arg">Az OnCopyFinished eseménykezelő argumentuma.</param>
        protected virtual void OnCopyFinished(object arg)
        {
            if (this.CopyFinishedEvent != null)
                this.CopyFinishedEvent(this, arg as Exception);
        }

        /// <summary>
        /// Aszinkron másolás előrehaladásánál előforduló esemény.
        /// </summary>
        /// <param name="arg">Az OnCopyProgressChanged eseménykezelő argumentuma.</param>
        protected virtual void OnCopyProgressChanged(object arg)
        {
            object[] argCollection = arg as object[];
            string file = argCollection[0] as string;
            int percent = Convert.ToInt32(argCollection[1]);

            if (this.CopyProgressChangedEvent != null)
                this.CopyProgressChangedEvent(this, file, percent);
        }

        /// <summary>
        /// Runs on the worker thread. Any exception is caught and handed to the finished event, and
        /// completion is always posted, which also ends the AsyncOperation.
        /// </summary>
        private void _DoCopy(IEnumerable<string> sourcePaths, IEnumerable<string> destinationPaths, int bufferSize)
        {
            Exception error = null;

            try
            {
                DoCopy(sourcePaths, destinationPaths, bufferSize);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            finally
            {
                // PostOperationCompleted ends mAsyncOperation, so no Post may follow it.
                mAsyncOperation.PostOperationCompleted(new SendOrPostCallback(OnCopyFinished), error);
            }
        }
    }
}
