/*
 * Carries the tab that TabStrip has just removed to TabClosed handlers, which use it to drop that
 * tab's page.
 */
using System;

namespace Dalbetec.Windows.Forms.TabControlExtensions
{
    public class TabClosedEventArgs : EventArgs
    {
        private ClosableTab mClosedTab;

        public TabClosedEventArgs(ClosableTab closedTab)
        {
            mClosedTab = closedTab;
        }

        public ClosableTab ClosedTab
        {
            get { return mClosedTab; }
        }
    }
}
