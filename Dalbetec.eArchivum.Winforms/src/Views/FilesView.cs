using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalbetec.Windows.Forms;
using log4net;

namespace Dalbetec.eArchivum.Winforms.Views
{
    /// <summary>
    /// A dokumentumok, fájlok listázását szolgáló nézet.
    /// </summary>
    public partial class FilesView : UserControl
    {
        static private readonly ILog log = LogManager.GetLogger(typeof(FilesView));

        /// <summary>
        /// A megjelenítendõ dokumentumok listáját tartalmazó modell.
        /// </summary>
        private ITabbedListViewModel mModel;

        /// <summary>
        /// Segédváltozó a szálak közötti szinkronizáláshoz.
        /// </summary>
        private bool mTabPageUpdate;


        /// <summary>
        /// Az oldalanként listázandó dokumentumok száma.
        /// </summary>
        private int mFilesPerPage;

        /// <summary>
        /// Az oldalanként aktuálisan listázandó dokumentumok száma.
        /// </summary>
        public int FilesPerPage
        {
            get { return mFilesPerPage; }
            set { mFilesPerPage = value; }
        }

        private System.Windows.Forms.View mView;

        /// <summary>
        /// Visszaadja, vagy beállítja, hogy milyen megjelenítési módot használjon a lista.
        /// </summary>
        public System.Windows.Forms.View View
        {
            get { return mView; }
            set 
            {
                mView = value;
                if (SelectedListView != null)
                {
                    SelectedListView.View = value;
                }
            }
        }

        private List<ColumnHeader> mColumns;

        /// <summary>
        /// Visszaadja a listanézetben megjelenítendõ fejléc elemek listáját.
        /// </summary>
        public IList<ColumnHeader> Columns
        {
            get { return mColumns; }
        }

        /// <summary>
        /// Kiválasztja az aktív esetleges ListView minden elemét.
        /// </summary>
        public void SelectAll()
        {
            ListView lv = SelectedListView;
            if (lv == null)
            {
                return;
            }
            foreach (ListViewItem lvi in lv.Items)
            {
                lvi.Selected = true;
            }
        }

        /// <summary>
        /// Visszaadja a tab control-ban aktuálisan kiválasztott ListView-t.
        /// </summary>
        private ListView SelectedListView
        {
            get
            {
                // Each tab holds at most one ListView, which is added lazily when the tab is first
                // shown.
                TabPage tb = tabControl1.SelectedTab;
                if (tb == null) return null;
                if (tb.Controls.Count == 0) return null;
                return tb.Controls[0] as ListView;
            }
        }

        /// <summary>
        /// Egyetlen elem kijelölése esetén visszaadja annak DSFileMeta elemét, ha más kiválasztása van visszaadja, hogy nincs, ha nincs kiválasztás akkor meg Null-lal tér vissza.
        /// </summary>
        public DSFileMeta.FileMetaRow SelectedFileMeta
        {
            get
            {
                ListView lv = SelectedListView;
                // Returns null both when nothing is selected and when more than one item is
                // selected.
                if (lv == null || lv.SelectedItems.Count != 1) return null;
                return lv.SelectedItems[0].Tag as DSFileMeta.FileMetaRow;
            }
        }

        /// <summary>
        /// Visszaadja, hogy milyen bejegyzéseket jelöltünk ki. Nincs kijelölés esetén NULL-t ad vissza.
        /// </summary>
        public ListView.SelectedListViewItemCollection SelectedItems
        {
            get
            {
                ListView lv = SelectedListView;
                if (lv == null)
                {
                    return null;
                }
                return lv.SelectedItems;
            }
        }

        /// <summary>
        /// Visszaadja, hogy melyik indexû bejegyzéseket jelöltük meg. Nincs kijelölés esetén NULL-t ad vissza.
        /// </summary>
        public ListView.SelectedIndexCollection SelectedIndices
        {
            get
            {
                ListView lv = SelectedListView;
                if (lv == null)
                {
                    return null;
                }
                return lv.SelectedIndices;
            }
        }

        /// <summary>
        /// Visszaadja aktív lista item készletét.
        /// </summary>
        public ListView.ListViewItemCollection Items
        {
            get
            {
                ListView lv = SelectedListView;
                if (lv == null)
                {
                    return null;
                }
                return lv.Items;
            }
        }

        /// <summary>
        /// Üres konstruktor. Meghívása hibát okoz.
        /// </summary>
        private FilesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Kreál egy dokumentumok (fájlok, e-aktok stb.) megjelenítésére szolgáló GUI nézetet.
        /// </summary>
        /// <param name="model">Az a modell, amely a megjelenítendõ dokumentum listát szolgáltatja.</param>
        public FilesView(ITabbedListViewModel model)
        {
            // The model must already hold items before a tab is shown, because CreateTabPages
            // reads ItemCount.
            InitializeComponent();
            mTabPageUpdate = false;
            mModel = model;
            // Every SetItems on the model rebuilds the tab pages through this subscription.
            mModel.ItemsChanged += new EventHandler(mModel_ItemsChanged);
            mColumns = new List<ColumnHeader>();
            LVMouseDown = false;
        }

        void mModel_ItemsChanged(object sender, EventArgs e)
        {
            CreateTabPages();
        }

        private void CreateTabPages()
        {
            int fileIndex = 0;
            try
            {
                // The flag stops RefreshTabControl while Clear and Add raise SelectedIndexChanged;
                // the single refresh happens in finally once every tab exists.
                mTabPageUpdate = true;
                tabControl1.SuspendLayout();
                // The active (focused) list must not leave with its page: Mono would then move the
                // focus to the tab control while it still selects the removed page, and throw.
                if (tabControl1.Contains(ActiveControl)) tabControl1.Focus();
                TabPage[] oldPages = new TabPage[tabControl1.TabPages.Count];
                ((System.Collections.ICollection)tabControl1.TabPages).CopyTo(oldPages, 0);
                tabControl1.TabPages.Clear();
                foreach (TabPage oldPage in oldPages)
                {
                    oldPage.Dispose();
                }
                // FilesPerPage must be positive before items arrive; with zero the loop index
                // never advances. Example: 25 items at 10 per page give tabs "1 - 10", "11 - 20"
                // and "21 - 25".
                for (fileIndex = 0; fileIndex < mModel.ItemCount; fileIndex += mFilesPerPage)
                {
                    int itemCount = mFilesPerPage;
                    if (fileIndex + itemCount > mModel.ItemCount)
                    {
                        itemCount = mModel.ItemCount - fileIndex;
                    }
                    TabPage tp = new TabPage(String.Format("{0} - {1}", fileIndex + 1, fileIndex + itemCount));
                    tabControl1.TabPages.Add(tp);
                }
                // With no items, a single tab titled "0" is added, so a tab is always selected.
                if (tabControl1.TabPages.Count == 0)
                {
                    TabPage tp = new TabPage("0");
                    tp.Tag = new List<ListViewItem>(0);
                    tabControl1.TabPages.Add(tp);
                }
            }
            finally
            {
                tabControl1.ResumeLayout();
                mTabPageUpdate = false;
                // Called by hand so the first visible page is filled even if the selected index
                // did not change during the rebuild.
                tabControl1_SelectedIndexChanged(tabControl1, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Létrehozza a listanézetet.
        /// </summary>
        /// <returns></returns>
        private ListView CreateListView()
        {
            ListView ts = new ListView();
            ts.View = View;
            foreach (ColumnHeader ch in mColumns)
            {
                // Each ListView gets clones, because one ColumnHeader instance cannot belong to
                // two ListViews.
                ColumnHeader cp = ch.Clone() as ColumnHeader;
                if (cp != null)
                {
                    ts.Columns.Add(cp);
                }
            }
            ts.Dock = DockStyle.Fill;
            ts.ContextMenuStrip = this.ItemContextMenu;
            ts.SmallImageList = Program.FileIconCache16x16.Images;
            ts.LargeImageList = Program.FileIconCache32x32.Images;
            ts.DoubleClick += new EventHandler(listView_DoubleClick);
            ts.SelectedIndexChanged += new EventHandler(listView_SelectedIndexChanged);
            ts.MouseDown += new MouseEventHandler(listView_MouseDown);
            ts.MouseMove += new MouseEventHandler(listView_MouseMove);
            ts.MouseUp += new MouseEventHandler(listView_MouseUp);
            return ts;
        }

        void listView_MouseUp(object sender, MouseEventArgs e)
        {
            LVMouseDown = false;
            if (ItemMouseUp != null)
                ItemMouseUp(sender, e);

        }

        void listView_MouseMove(object sender, MouseEventArgs e)
        {
            if (ItemMouseMove != null)
                ItemMouseMove(sender, e);
        }

        void listView_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a single click sets the flag; a double click leaves it as it was.
            if (e.Clicks == 1)
            {
                LVMouseDown = true;
            }
        }

        void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!(sender is ListView))
            {
                return;
            }
            if (ItemSelectedIndexChanged != null)
            {
                ItemSelectedIndexChanged(sender, e);
            }
        }

        void listView_DoubleClick(object sender, EventArgs e)
        {
            if (ItemDoubleClick != null)
            {
                ItemDoubleClick(sender, e);
            }
        }

        /// <summary>
        /// A listát tartalmazó ContextMenuStrip.
        /// </summary>
        public ContextMenuStrip ItemContextMenu { get; set; }

        /// <summary>
        /// Az elemet tartalmazó nézeteket tartalmazó control frissítése.
        /// </summary>
        private void RefreshTabControl()
        {
            // Skipped while CreateTabPages is rebuilding; it calls this method itself at the end.
            if (mTabPageUpdate)
            {
                return;
            }
            Cursor currCursor = Cursor;
            try
            {
                Cursor = Cursors.WaitCursor;
                TabPage tb = tabControl1.SelectedTab;
                if (tb == null) return;
                // A page is filled only once, when it is first opened; after that the existing
                // list is reused until the tabs are rebuilt.
                if (tb.Controls.Count == 0)
                {
                    ListView ts = CreateListView();
                    tb.Controls.Add(ts);
                    ts.BeginUpdate();
                    try
                    {
                        // The page start is SelectedIndex times FilesPerPage, matching the ranges
                        // in the tab titles; for example tab 2 at 10 per page starts at item 20.
                        foreach (ListViewItem item in mModel.CreateListViewItems((tabControl1.SelectedIndex * mFilesPerPage), mFilesPerPage))
                        {
                            ts.Items.Add(item);
                        }
                    }
                    finally
                    {
                        ts.EndUpdate();
                    }
                }
                // Applied on every switch so a View change made while another tab was active also
                // reaches this page.
                SelectedListView.View = mView;
            }
            finally
            {
                Cursor = currCursor;
            }
        }

        public event EventHandler ItemSelectedIndexChanged;
        public event EventHandler ItemDoubleClick;
        public event MouseEventHandler ItemMouseMove;
        public event MouseEventHandler ItemMouseUp;

        /// <summary>
        /// True, ha a listában lenyomták az egér gombját.
        /// </summary>
        public bool LVMouseDown { get; set; }

        /// <summary>
        /// Igaz értéket ad vissza, ha a tárgytalan, vagy elkülönített állományokat tartalmazó csomópont van kiválasztva.
        /// </summary>
        public bool TrashNodeSelected { get; set; }

        /// <summary>
        /// A fülre kattintással aktuálissá váló oldalak listaelemeit váltja.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Errors are shown in a dialog rather than thrown, because this runs as an event
            // handler and from CreateTabPages.
            try
            {
                this.RefreshTabControl();
            }
            catch (Exception ex)
            {
                log.Error("Refresh data error.", ex);
                ExceptionDialog.ShowExceptionDialog(
                    this, "Képernyő frissítés", "Hiba a képernyő frissítése közben!", ex);
            }
        }
    }


}
