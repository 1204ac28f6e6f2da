/*
 * Keeps a TabStrip's tabs in display order in a list, plus a separate selection-order list that
 * Peek feeds whenever a tab is added, inserted, replaced or selected. When the selected tab is
 * removed, the first tab the selection-order list yields becomes the new selection, or none if the
 * list is empty. Add, Insert and Remove ask the owner strip to repaint, while Clear resets
 * SelectedTab. Enumeration, IndexOf, Contains and CopyTo use display order only.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Dalbetec.Common.Collections;

namespace Dalbetec.Windows.Forms.TabControlExtensions
{
    // タブアイテムのコレクション
    public class TabStripItemCollection : IList<ClosableTab>
    {
        #region Fields

        private List<ClosableTab> mTabPages;
        /// <summary>
        /// Kept in step with mTabPages: every tab that enters the display list is put in here, and
        /// every removal takes it out.
        /// </summary>
        private MRUList<ClosableTab> mSelectionOrder;
        private TabStrip mOwnerTabStrip;
        #endregion

        #region Constructor

        public TabStripItemCollection(TabStrip ownerTabStrip)
        {
            this.mOwnerTabStrip = ownerTabStrip;
            this.mTabPages = new List<ClosableTab>();
            this.mSelectionOrder = new MRUList<ClosableTab>();
        }
        #endregion

        #region IList<ClosableTab> Members

        public int IndexOf(ClosableTab item)
        {
            return mTabPages.IndexOf(item);
        }

        public void Insert(int index, ClosableTab item)
        {
            mTabPages.Insert(index, item);
            // HACK: 本来ならShow()のタイミングでOnSelected(ここで呼ばれるのと同じメソッド)を呼ぶべきだが、ClosableTabにShow()が存在しない。
            // 明示的に呼び出すのも気持ち悪い(BringToFront()はFormsのメソッドなので必要ないから呼んでない)のでこのIF構造で
            this.mSelectionOrder.Peek(item);
            mOwnerTabStrip.Invalidate();
        }

        public void RemoveAt(int index)
        {
            // Indexes at or past Count are ignored; a negative index still reaches the list
            // indexer.
            if (index < mTabPages.Count)
                Remove(mTabPages[index]);
        }

        public ClosableTab this[int index]
        {
            get
            {
                return mTabPages[index];
            }
            set
            {
                // The outgoing tab leaves the selection order before the incoming one enters it,
                // so a removed tab is never chosen as a later selection.
                this.mSelectionOrder.Remove(mTabPages[index]);
                mTabPages[index] = value;
                this.mSelectionOrder.Peek(value);
            }
        }
        #endregion

        #region ICollection<ClosableTab> Members

        public void Add(ClosableTab item)
        {
            mTabPages.Add(item);
            // HACK: 本来ならShow()のタイミングでOnSelected(ここで呼ばれるのと同じメソッド)を呼ぶべきだが、ClosableTabにShow()が存在しない。
            // 明示的に呼び出すのも気持ち悪い(BringToFront()はFormsのメソッドなので必要ないから呼んでない)のでこのIF構造で
            this.mSelectionOrder.Peek(item);
            mOwnerTabStrip.Invalidate();
        }

        public void Clear()
        {
            mTabPages.Clear();
            mSelectionOrder.Clear();
            // No tab remains, so nothing can stay selected.
            mOwnerTabStrip.SelectedTab = null;
        }

        public bool Contains(ClosableTab item)
        {
            return mTabPages.Contains(item);
        }

        public void CopyTo(ClosableTab[] array, int arrayIndex)
        {
            mTabPages.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return mTabPages.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool Remove(ClosableTab item)
        {
            // A tab that is not present returns false without touching the selection or
            // repainting.
            if (!mTabPages.Remove(item)){
                return false;
            }
            // Removed first so the closing tab cannot be chosen as its own replacement.
            this.mSelectionOrder.Remove(item);
            if (mOwnerTabStrip.SelectedTab == item)
            {
                // Only the first element is used: whatever the selection-order list yields first
                // becomes the new selection.
                using (IEnumerator<ClosableTab> e = this.mSelectionOrder.GetEnumerator())
                {
                    if (e.MoveNext())
                    {
                        this.mOwnerTabStrip.SelectedTab = e.Current;
                    }
                    else
                    {
                        this.mOwnerTabStrip.SelectedTab = null;
                    }
                }
            }
            this.mOwnerTabStrip.Invalidate();
            return true;
        }

        #endregion

        #region IEnumerable<ClosableTab> Members

        public IEnumerator<ClosableTab> GetEnumerator()
        {
            return mTabPages.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mTabPages.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Records a selection through the same Peek call that Add and Insert make, so tab
        /// selection and removal use one ordering.
        /// </summary>
        public void OnSelected(ClosableTab tab)
        {
            this.mSelectionOrder.Peek(tab);
        }
    }

}
