/*
 * Pairs a TabStrip header row with a content panel. Assigning TabPages copies its tabs into the
 * strip and selects the first one. Each selection change replaces the panel's child with the
 * control that TabPages maps to the selected tab. A tab closed in the strip is removed from
 * TabPages.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Dalbetec.Common.Collections;

namespace Dalbetec.Windows.Forms.TabControlExtensions
{
    public partial class ClosableTabControl : UserControl
    {
        private ITabPageCollection mTabPages;

        public ClosableTabControl()
        {
            InitializeComponent();
        }

        public ITabPageCollection TabPages
        {
            get { return mTabPages; }
            set
            {
                mTabPages = value;

                // The strip is emptied even when null is assigned, so tabs from a previous
                // collection never linger.
                tabStrip1.Tabs.Clear();

                if (mTabPages != null)
                {
                    //populate tabstrip from new TabPages
                    foreach (ClosableTab tab in value.Tabs)
                    {
                        tabStrip1.Tabs.Add(tab);
                    }

                    if (tabStrip1.Tabs.Count > 0)
                    {
                        // This raises SelectedIndexChanged only if the tab differs from the
                        // current selection, and that handler then fills the content panel.
                        tabStrip1.SelectedTab = tabStrip1.Tabs[0];
                    }
                }
            }
        }

        public TabStrip TabStrip
        {
            get { return tabStrip1; }
        }

        public Padding ContentPadding
        {
            get { return tabControlContent1.Padding; }
            set { tabControlContent1.Padding = value; }
        }
        
        private void tabStrip1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing first keeps at most one page in the panel, and leaves it empty when there
            // is no selection or no mapped control.
            tabControlContent1.Controls.Clear();

            if (tabStrip1.SelectedTab != null && mTabPages != null)
            {
                Control content = mTabPages[tabStrip1.SelectedTab];
                if (content != null)
                {
                    tabControlContent1.Controls.Add(content);
                }
            }
        }

        private void tabStrip1_TabClosed(object sender, TabClosedEventArgs e)
        {
            if (mTabPages != null)
            {
                mTabPages.Remove(e.ClosedTab);
            }
        }
    }
}
