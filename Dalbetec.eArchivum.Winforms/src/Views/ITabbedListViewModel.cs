/*
 * List model that reports its item count, raises ItemsChanged, and builds ListViewItem objects on
 * demand for a range given by start index and count.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dalbetec.eArchivum.Winforms.Views
{
    public interface ITabbedListViewModel
    {
        int ItemCount { get; }
        event EventHandler ItemsChanged;
        IList<ListViewItem> CreateListViewItems(int startIndex, int count);
    }
}
