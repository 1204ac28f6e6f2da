/*
 * Lets a long operation poll for cancellation and post typed progress events to its caller.
 */
using System.ComponentModel;

namespace Dalbetec.Common
{
    public interface IAsyncOperation<TProgressChangedEventArgs> where TProgressChangedEventArgs : ProgressChangedEventArgs
    {
        bool Cancelled { get; }

        void PostProgressChanged(TProgressChangedEventArgs eventArgs);
    }
}
