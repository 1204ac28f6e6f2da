/*
 * Wraps the designer's two-column list view; callers clear it and then add one row per key/value
 * pair.
 */
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Shows key/value pairs in a two-column list view.
    /// </summary>
    public partial class PropertiesView : UserControl
    {
        public PropertiesView()
        {
            InitializeComponent();
        }

        public void ClearList()
        {
            lvNodeDetails.Items.Clear();
        }
        public void AddListViewitem(string key, string value)
        {
            // The key fills the first column and the value is added as a subitem, which the list
            // shows in the second column.
            ListViewItem newItem = new ListViewItem(key);
            ListViewItem.ListViewSubItem newSubItem = new ListViewItem.ListViewSubItem(newItem, value);
            newItem.SubItems.Add(newSubItem);
            this.lvNodeDetails.Items.Add(newItem);
        }
    }
}
