/*
 * Progress event data for adding one missing file. It carries that file and whether adding it
 * succeeded; the user state is always null.
 */
using System.ComponentModel;

namespace Dalbetec.eArchivum.Synchronization
{
    public class AddMissingProgChanged : ProgressChangedEventArgs
    {
        private MissingFile mCurrent;
        private bool mSuccess;

        public AddMissingProgChanged(MissingFile current, bool success, int percent) : base(percent, null)
        {
            mCurrent = current;
            mSuccess = success;
        }

        public MissingFile Current { get { return mCurrent; } }

        public bool Success { get { return mSuccess; } }
    }
}
