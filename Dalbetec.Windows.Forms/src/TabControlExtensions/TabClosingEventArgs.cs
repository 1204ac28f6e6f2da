/*
 * Gives TabClosing handlers the tab about to close and a Cancel flag, which TabStrip reads back to
 * stop the removal.
 */
using System.ComponentModel;

namespace Dalbetec.Windows.Forms.TabControlExtensions
{
    public class TabClosingEventArgs : CancelEventArgs
    {
        private ClosableTab mTabToClose;

        public TabClosingEventArgs(ClosableTab tabToClose, bool cancel)
            : base(cancel)
        {
            mTabToClose = tabToClose;
        }

        public ClosableTab TabToClose
        {
            get { return mTabToClose; }
        }
    }
}
