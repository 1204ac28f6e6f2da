using System;
using System.ComponentModel;
using System.Threading;

namespace Dalbetec.Common
{
    /// <summary>
    /// Runs a user method either synchronously or on a pool thread. It passes itself to the method
    /// as IAsyncOperation, so the method can check Cancelled and post progress.
    /// </summary>
    public sealed class AsyncWorker<TWorkParams, TProgressChangedEventArgs, TResult> : IAsyncOperation<TProgressChangedEventArgs>
        where TProgressChangedEventArgs : ProgressChangedEventArgs
    {
        /// <summary>
        /// Felhasználói metódushoz
        /// </summary>
        public delegate TResult UserMethodHandler(TWorkParams workParams, IAsyncOperation<TProgressChangedEventArgs> asyncOperation);

        /// <summary>
        /// ProgressChanged esemény kezelő típusa
        /// </summary>
        public delegate void ProgressChangedHandler(AsyncWorker<TWorkParams, TProgressChangedEventArgs, TResult> sender, TProgressChangedEventArgs progressChangedEventArgs);

        /// <summary>
        /// Completed esemény kezelő típusa
        /// </summary>
        public delegate void CompletedHandler(AsyncWorker<TWorkParams, TProgressChangedEventArgs, TResult> sender, AsyncWorkResult<TResult> completedEventArgs);       

        /// <summary>
        /// Privát tipus
        /// </summary>
        private delegate void DoWorkHandler(TWorkParams workParams, ThreadPriority priority);
        
        private UserMethodHandler mUserMethod;
        private IAsyncResult mResult;
        private volatile bool mCancelRequested = false;
        private AsyncOperation mAsyncOperation;

        /// <summary>
        /// ProgressChanged esemény
        /// </summary>
        /// <remarks>Ez az esemény a felhasználó felület szálon történik.</remarks>
        public event ProgressChangedHandler ProgressChangedEvent;

        /// <summary>
        /// Completed esemény
        /// </summary>
        /// <remarks>Ez az esemény a felhasználó felület szálon történik.</remarks>
        public event CompletedHandler CompletedEvent;

        public AsyncWorker(UserMethodHandler userMethod)
        {
            mUserMethod = userMethod;
        }

        /// <summary>
        /// Megadja, hogy fut-e aszinkron működés.
        /// </summary>
        public bool Busy
        {
            // The worker is busy only between BeginInvoke and its completion.
            get { return (mResult == null || mResult.IsCompleted) ? false : true; }
        }

        /// <summary>
        /// Szinkron munka
        /// </summary>
        public TResult Work(TWorkParams workParams, ref bool cancelled)
        {
            // Clearing the operation makes PostProgressChanged do nothing, so a synchronous run
            // raises no events. The cancelled parameter is never written.
            mAsyncOperation = null;
            mResult = null;
            mCancelRequested = false;

            return mUserMethod(workParams, this);
        }

        /// <summary>
        /// Aszinkron munka indítása.
        /// </summary>
        public bool WorkAsynch(TWorkParams workParams)
        {
            return WorkAsynch(workParams, ThreadPriority.Normal);
        }

        /// <summary>
        /// Aszinkron munka indítása.
        /// </summary>
        /// <param name="workParams">A művelethez szükséges paraméterek.</param>
        /// <param name="priority">Prioritás.</param>
        public bool WorkAsynch(TWorkParams workParams, ThreadPriority priority)
        {
            if (!this.Busy)
            {
                // Captures the caller's context, so ProgressChangedEvent and CompletedEvent run on
                // the starting thread.
                mAsyncOperation = AsyncOperationManager.CreateOperation(null);

                DoWorkHandler work = new DoWorkHandler(_DoWork);
                mResult = work.BeginInvoke(workParams, priority, null, null);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Művelet megszakítása
        /// </summary>
        public void Cancel()
        {
            // Cancellation is cooperative: the flag is only read by the user method through
            // Cancelled.
            if (this.Busy)
                mCancelRequested = true;
        }

        /// <summary>
        /// Művelet megszakítása
        /// </summary>
        public void CancelAndWait()
        {
            // A timeout of -1 waits without limit.
            CancelAndWait(-1);
        }

        /// <summary>
        /// Művelet megszakítása
        /// </summary>
        /// <param name="millisecondsTimeout">Megszakításra váró időtartam milliszekundumokban.</param>
        /// <returns>True, ha a művelet a várakozási időn belül befejeződött, egyébként false.</returns>
        public bool CancelAndWait(int millisecondsTimeout)
        {
            // The completion report may clear mResult on another thread while this waits.
            IAsyncResult result = mResult;
            if (result != null && !result.IsCompleted)
            {
                try
                {
                    mCancelRequested = true;
                    return result.AsyncWaitHandle.WaitOne(millisecondsTimeout);
                }
                finally
                {
                    // The wait handle is closed once the work has ended; after a timeout it stays
                    // open for the next wait.
                    if (result.IsCompleted)
                        result.AsyncWaitHandle.Close();
                }
            }

            return true; //Aszinkron munka igazából nem fut
        }

        private void _DoWork(TWorkParams workParams, ThreadPriority priority)
        {
            try
            {
                // The flag is reset on the worker thread before the user method starts.
                mCancelRequested = false;
                // The priority is set on a pool thread, and the code here never restores it.
                Thread.CurrentThread.Priority = priority;

                TResult eventArgs = mUserMethod(workParams, this);

                // The result records whether cancellation was requested, even if the method ran to
                // the end.
                this.PostProgressCompleted(new AsyncWorkResult<TResult>(eventArgs, mCancelRequested));
            }
            catch (Exception ex)
            {
                // Exceptions from the user method are not rethrown. They reach the caller only in
                // the CompletedEvent result's Error.
                this.PostProgressCompleted(new AsyncWorkResult<TResult>(ex, mCancelRequested));
            }
        }

        /// <summary>
        /// True, ha visszavonásra került a művelet aszinkron futtatása.
        /// </summary>
        public bool Cancelled
        {
            get { return mCancelRequested; }
        }

        /// <summary>
        /// Eseményjelzése az esemény forráshelyétől eltérő szálból
        /// </summary>
        /// <param name="eventArgs">Esemény argumentuma</param>
        public void PostProgressChanged(TProgressChangedEventArgs eventArgs)
        {
            if (mAsyncOperation != null)
                mAsyncOperation.Post(new SendOrPostCallback(_PostProgressChanged), eventArgs);
        }

        /// <summary>
        /// Jelezi a művelet befejeződését
        /// </summary>
        private void PostProgressCompleted(AsyncWorkResult<TResult> eventArgs)
        {
            if (mAsyncOperation != null)
                mAsyncOperation.PostOperationCompleted(new SendOrPostCallback(_PostProgressCompleted), eventArgs);
        }

        /// <summary>
        /// ProgressChanged esemény visszahívó metódusa
        /// </summary>
        /// <param name="eventArgs">Esemény adat.</param>
        private void _PostProgressChanged(object eventArgs)
        {
            OnProgressChanged((TProgressChangedEventArgs)eventArgs);
        }

        /// <summary>
        /// ProgressChanged esemény
        /// </summary>
        /// <param name="eventArgs">Esemény adat.</param>
        private void OnProgressChanged(TProgressChangedEventArgs eventArgs)
        {
            if (ProgressChangedEvent != null)
                ProgressChangedEvent(this, eventArgs);
        }

        /// <summary>
        /// Completed visszahívó metódus
        /// </summary>
        /// <param name="eventArgs">Esemény adat.</param>
        private void _PostProgressCompleted(object eventArgs)
        {
            // The work is over once its completion is reported, even before the pool thread returns.
            mResult = null;
            OnProgressCompleted((AsyncWorkResult<TResult>)eventArgs);
        }

        /// <summary>
        /// Completed esemény
        /// </summary>
        /// <param name="eventArgs">Esemény adat.</param>
        private void OnProgressCompleted(AsyncWorkResult<TResult> eventArgs)
        {
            if (CompletedEvent != null)
                CompletedEvent(this, eventArgs);
        }
    }

    /// <summary>
    /// Aszinkron munka eredménye
    /// </summary>
    public class AsyncWorkResult<TResult> : AsyncCompletedEventArgs
    {
        private TResult mResult;

        /// <summary>
        /// Carries an error; Result stays at default(TResult).
        /// </summary>
        internal AsyncWorkResult(Exception error, bool cancelled)
            : base(error, cancelled, null)
        {
        }

        internal AsyncWorkResult(TResult result, bool cancelled)
            : base(null, cancelled, null)
        {
            mResult = result;
        }


        /// <summary>
        /// Művelet eredménye
        /// </summary>
        public TResult Result
        {
            get { return mResult; }
        }
    }
}
