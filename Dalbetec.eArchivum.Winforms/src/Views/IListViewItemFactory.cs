/*
 * Builds one WinForms ListViewItem from a single element of type TElement.
 */
using System.Windows.Forms;

namespace Dalbetec.eArchivum.Winforms.Views
{
    public interface IListViewItemFactory<TElement>
    {
        ListViewItem CreateListViewItem(TElement item);
    }
}
