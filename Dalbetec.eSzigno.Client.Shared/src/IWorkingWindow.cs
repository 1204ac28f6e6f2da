/*
 * The contract for a window that runs work of type T on an AsyncWorker. DoWork performs the work
 * and returns a bool, OnCompleted receives that result, and StatusHandler shows progress text.
 */
using System;
using System.ComponentModel;
using Dalbetec.Common;

namespace Dalbetec.eSzigno.Client.Shared
{
    public interface IWorkingWindow<T>
    {
        AsyncWorker<T, ProgressChangedEventArgs, bool> Worker { get; set; }
        Boolean ActionCancelled { get; set; }

        void OnCompleted(AsyncWorker<T, ProgressChangedEventArgs, bool> sender, AsyncWorkResult<bool> completedEventArgs);
        bool DoWork(T userObject, IAsyncOperation<ProgressChangedEventArgs> asyncOperation);
        void StatusHandler(string message);

        void CancelWork();
    }
}
