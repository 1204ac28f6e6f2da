using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Dalbetec.Windows.Forms.TabControlExtensions;
using Dalbetec.eSzigno.Client.OperatingSystem.FileSystem;

namespace Dalbetec.eSzigno.Client
{
    /// <summary>
    /// The open views of the container, one tab each, in the order they were added. It is the
    /// tab control's page collection, so the selected tab shows its view and a closed tab leaves
    /// the list.
    /// </summary>
    public class ViewTabs : ITabPageCollection, IEnumerable<IView>
    {
        private class Entry
        {
            public ClosableTab Tab;
            public IView View;
            public string Path;
        }

        private readonly ClosableTabControl mTabControl;
        private readonly List<Entry> mEntries = new List<Entry>();

        public ViewTabs(ClosableTabControl tabControl)
        {
            mTabControl = tabControl;
            mTabControl.TabPages = this;
        }

        public int Count
        {
            get { return mEntries.Count; }
        }

        /// <summary>
        /// A copy, so callers may close tabs while they walk it.
        /// </summary>
        public IEnumerable<ClosableTab> Tabs
        {
            get { return mEntries.ConvertAll(e => e.Tab); }
        }

        /// <summary>
        /// The view of the selected tab, null when no tab is selected. Setting it selects the
        /// view's tab; a view that has no tab is ignored.
        /// </summary>
        public IView SelectedView
        {
            get { return GetViewOfTab(mTabControl.TabStrip.SelectedTab); }
            set
            {
                ClosableTab tab = GetTabOfView(value);
                if (tab != null)
                {
                    mTabControl.TabStrip.SelectedTab = tab;
                }
            }
        }

        public Control this[ClosableTab tab]
        {
            get { return GetViewOfTab(tab) as Control; }
        }

        /// <summary>
        /// Adds a tab with the title and the view's icon; path is the file the view shows, or null
        /// for a new document.
        /// </summary>
        public void AddView(string title, string path, IView view, bool select)
        {
            var tab = new ClosableTab();
            tab.Text = title;
            tab.ImageKey = view.Info.IconKey;
            mEntries.Add(new Entry { Tab = tab, View = view, Path = path });
            mTabControl.TabStrip.Tabs.Add(tab);
            if (select)
            {
                mTabControl.TabStrip.SelectedTab = tab;
            }
            mTabControl.TabStrip.Invalidate();
        }

        public IView GetViewOfTab(ClosableTab tab)
        {
            Entry entry = mEntries.Find(e => e.Tab == tab);
            return entry != null ? entry.View : null;
        }

        public ClosableTab GetTabOfView(IView view)
        {
            Entry entry = mEntries.Find(e => e.View == view);
            return entry != null ? entry.Tab : null;
        }

        /// <summary>
        /// The tab after the given one; after the last tab comes the first.
        /// </summary>
        public ClosableTab GetNextTab(ClosableTab tab)
        {
            int index = mEntries.FindIndex(e => e.Tab == tab);
            if (index < 0)
            {
                return null;
            }
            return mEntries[(index + 1) % mEntries.Count].Tab;
        }

        /// <summary>
        /// The view that shows the file at path, compared as the platform compares paths.
        /// </summary>
        public IView GetViewForPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            var file = new FileInfo(path);
            Entry entry = mEntries.Find(e => e.Path != null && FileInfoEqualityComparer.Instance.Equals(new FileInfo(e.Path), file));
            return entry != null ? entry.View : null;
        }

        /// <summary>
        /// After Save As: the view's tab and title take the new file's name and path.
        /// </summary>
        public void SetTitleAndPathOfView(FileInfo newFile, FileInfo oldFile, IView view)
        {
            Entry entry = mEntries.Find(e => e.View == view);
            if (entry == null)
            {
                return;
            }
            entry.Path = newFile.FullName;
            entry.Tab.Text = newFile.Name;
            view.Info.Title = newFile.Name;
            mTabControl.TabStrip.Invalidate();
        }

        /// <summary>
        /// Called by the tab control after the tab strip closed the tab.
        /// </summary>
        public void Remove(ClosableTab tab)
        {
            mEntries.RemoveAll(e => e.Tab == tab);
        }

        public void Clear()
        {
            mEntries.Clear();
            mTabControl.TabStrip.Tabs.Clear();
        }

        public IEnumerator<IView> GetEnumerator()
        {
            return mEntries.ConvertAll(e => e.View).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
