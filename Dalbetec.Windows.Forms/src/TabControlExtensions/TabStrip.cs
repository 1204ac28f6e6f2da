/*
 * Draws a row of closable tab headers, shows spin buttons when they overflow, and turns mouse
 * input into selecting, scrolling and closing tabs. OnPaint lays out tabs from mFirstVisibleTab
 * onward, writing each tab's Bounds and CloseButtonBounds and counting mVisibleTabCount. The mouse
 * handlers hit-test only that painted range, so they act on the layout from the latest paint.
 * Selection goes through SelectedTab, which notifies the collection and raises
 * SelectedIndexChanged. Closing goes through CloseTab, which raises a cancellable TabClosing,
 * removes the tab and raises TabClosed. mHovered decides which tab shows its close image and
 * tooltip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dalbetec.Common.Collections;
using Dalbetec.Windows.Forms.Properties;

namespace Dalbetec.Windows.Forms.TabControlExtensions
{
    public class TabStrip : Control
    {
        /// <summary>
        /// This gap separates the tab edge, image, text and close image, and pads the spin buttons.
        /// </summary>
        private const int TAB_PADDING = 4;
        private const int DEFAULT_MAX_ITEM_WIDTH = 100;

        private Brush mTextBrush;
        private Brush mSelectedBackGroundBrush;
        private Brush mBackGroundBrush;
        private TabStripItemCollection mTabs;
        private ClosableTab mSelectedTab;
        private Image mInactiveCloseImage;
        private Image mActiveCloseImage;
        private Button mLeftSpinButton;
        private Button mRightSpinButton;
        private ClosableTab mHovered;
        /// <summary>
        /// This is the index in mTabs of the leftmost painted tab. The spin buttons move it by one.
        /// </summary>
        private int mFirstVisibleTab;
        /// <summary>
        /// This counts the tabs that fitted in the last paint. The mouse loops cover only
        /// mFirstVisibleTab up to this count, so after CloseTab sets it to zero no tab reacts until
        /// the next paint.
        /// </summary>
        private int mVisibleTabCount;
        private int mMaxItemWidth;
        /// <summary>
        /// This is the text box a tab may use, recomputed from mMaxItemWidth and the control
        /// height.
        /// </summary>
        private SizeF mMaxItemClientArea;
        private ImageList mImageList = null;
        /// <summary>
        /// This is the space reserved left of the text for an image. It is nonzero only while an
        /// ImageList is set.
        /// </summary>
        private int mTextOffset;
        private ToolTip mToolTip;
        private bool mShowToolTips;

        public event EventHandler SelectedIndexChanged;
        public event EventHandler<TabClosingEventArgs> TabClosing;
        public event EventHandler<TabClosedEventArgs> TabClosed;

        public Pen BorderPen { get; set; }

        public TabStrip()
        {
            mTabs = new TabStripItemCollection(this);
            BorderPen = new Pen(new SolidBrush(SystemColors.ButtonShadow));
            mTextBrush = new SolidBrush(SystemColors.ControlText);
            mBackGroundBrush = new SolidBrush(SystemColors.ControlLight);
            mSelectedBackGroundBrush = new SolidBrush(SystemColors.Control);
            // A hovered tab shows the inactive image, and switches to the active one while the
            // mouse is inside its close rectangle.
            mInactiveCloseImage = Resources.close_inactive8x8;
            mActiveCloseImage = Resources.close8x8;
            mHovered = null;
            mFirstVisibleTab = 0;
            mVisibleTabCount = 0;
            mMaxItemWidth = DEFAULT_MAX_ITEM_WIDTH;
            mTextOffset = 0;

            // The spin buttons are hidden child controls until OnPaint finds more tabs than fit.
            // OnClientSizeChanged sizes and places them.
            mLeftSpinButton = new Button();
            mLeftSpinButton.BackgroundImage = Resources.left8x8;
            mLeftSpinButton.BackgroundImageLayout = ImageLayout.Center;
            mLeftSpinButton.ImageAlign = ContentAlignment.MiddleCenter;
            mLeftSpinButton.Visible = false;
            mLeftSpinButton.FlatStyle = FlatStyle.Flat;
            mLeftSpinButton.FlatAppearance.BorderColor = BorderPen.Color;
            mLeftSpinButton.TabStop = false;
            mLeftSpinButton.Click += new EventHandler(mLeftSpinButton_Click);
            this.Controls.Add(mLeftSpinButton);

            mRightSpinButton = new Button();
            mRightSpinButton.BackgroundImage = Resources.right8x8;
            mRightSpinButton.BackgroundImageLayout = ImageLayout.Center;
            mRightSpinButton.ImageAlign = ContentAlignment.MiddleCenter;
            mRightSpinButton.Visible = false;
            mRightSpinButton.FlatStyle = FlatStyle.Flat;
            mRightSpinButton.FlatAppearance.BorderColor = BorderPen.Color;
            mRightSpinButton.TabStop = false;
            mRightSpinButton.Click += new EventHandler(mRightSpinButton_Click);
            this.Controls.Add(mRightSpinButton);

            mToolTip = new ToolTip();
            mShowToolTips = false;

            // Double buffering matters because every mouse move over a tab triggers a full
            // repaint.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        public IList<ClosableTab> Tabs
        {
            get { return mTabs; }
        }

        public ClosableTab SelectedTab
        {
            get { return mSelectedTab; }
            set
            {
                // The reference is compared before assigning, so setting the current tab again
                // raises nothing.
                bool changed = (mSelectedTab != value);
                mSelectedTab = value;
                if (changed)
                {
                    // The collection is notified before SelectedIndexChanged subscribers run.
                    mTabs.OnSelected(mSelectedTab);
                    OnSelectedIndexChanged();
                }
            }
        }

        public int MaxItemWidth
        {
            get { return mMaxItemWidth; }
            set
            {
                mMaxItemWidth = value;
                // The new width is used from the next paint on, because nothing here calls
                // Invalidate.
                CalculateTextLayoutArea();
            }
        }

        public ImageList ImageList
        {
            get { return mImageList; }
            set
            {
                mImageList = value;
                if (mImageList != null)
                {
                    // For example, 16-pixel-wide images give an offset of 16 + 4 = 20 pixels
                    // before the text.
                    mTextOffset = mImageList.ImageSize.Width + TAB_PADDING;
                }
                else
                {
                    mTextOffset = 0;
                }

            }
        }

        public bool ShowToolTips
        {
            get
            {
                return mShowToolTips;
            }
            set
            {
                mShowToolTips = value;
                if (mShowToolTips)
                {
                    // When tooltips are turned on over a hovered tab, its text is shown at once
                    // instead of waiting for the next mouse move.
                    if (mHovered != null)
                    {
                        mToolTip.SetToolTip(this, mHovered.Text);
                    }
                }
                else
                {
                    mToolTip.RemoveAll();
                }
            }
        }

        private void CalculateTextLayoutArea()
        {
            // The 8-pixel margins leave room for padding. For example, a width of 100 and a height
            // of 23 give a 92 x 15 text box.
            mMaxItemClientArea = new SizeF(
                    mMaxItemWidth - 8,
                    ClientRectangle.Height - 8);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int leftOffset = this.ClientRectangle.Left;
            bool maximumTabReached = false;
            bool selectedTabFound = false;
            // The count is rebuilt on every paint, one per tab actually drawn.
            mVisibleTabCount = 0;

            for (int i = mFirstVisibleTab; i < mTabs.Count; i++)
            {
                ClosableTab tab = mTabs[i];

                //Do not exceed MaxItemWidth
                //MaxItemWidth - LeftTextOffset - [0 or RightCloseImageOffset]
                float mouseOverOffset = 0;
                // Only the hovered tab reserves room for its close image, so its text area shrinks
                // while the mouse is over it.
                if (tab == mHovered) mouseOverOffset = mActiveCloseImage.Width + TAB_PADDING;

                SizeF layoutArea = new SizeF(
                    mMaxItemClientArea.Width - mTextOffset - mouseOverOffset,
                    mMaxItemClientArea.Height);

                //Now probe the size of this text in the available layout area
                int charactersFitted;
                int linesFilled;
                // MeasureString clips to layoutArea and reports how many characters fit. That
                // count decides truncation.
                SizeF itemClientArea = e.Graphics.MeasureString(
                    tab.Text, this.Font, layoutArea, StringFormat.GenericDefault, out charactersFitted, out linesFilled);

                tab.TextTruncated = (charactersFitted != tab.Text.Length); //did not fit

                //calculate item size (client area plus margin plus padding)
                int itemWidth;
                // A truncated tab takes the full maximum width.
                if (tab.TextTruncated)
                {
                    itemWidth = mMaxItemWidth;
                }
                else
                {
                    // An untruncated tab is sized to its text plus three paddings, the close image
                    // and any image offset. With 50-pixel text, no image and an 8-pixel close
                    // image, the width is 50 + 12 + 8 = 70.
                    itemWidth = (int)itemClientArea.Width + 3 * TAB_PADDING +
                        mInactiveCloseImage.Width + mTextOffset;
                    if (itemWidth > mMaxItemWidth)
                    {
                        itemWidth = mMaxItemWidth;
                    }
                }

                /********************************/

                //calculate bounds for the tab header
                int startTop = this.ClientRectangle.Top + 2;
                int height = this.ClientRectangle.Height;
                // Other tabs start 2 pixels down. The selected one starts at the top and is 2
                // pixels taller, so it covers the bottom border line.
                if (tab == mSelectedTab)
                {
                    //selected tab is 2 pixels higher and overlaps bottom border by 1 pixel
                    startTop -= 2;
                    height += 2;
                }

                tab.Bounds = new Rectangle(this.ClientRectangle.Left + leftOffset, startTop, itemWidth, height);

                //use just 1 arrow to indicate that more tabs exist
                if (tab.Bounds.Right > ClientRectangle.Right)
                {
                    // The tab that crosses the right edge is neither drawn nor counted, and the
                    // loop stops there even if later tabs are narrower.
                    maximumTabReached = true;
                    break;
                }

                /********************************/

                //now draw the header
                Brush backGround = mBackGroundBrush;
                if (tab == mSelectedTab)
                {
                    selectedTabFound = true;
                    backGround = mSelectedBackGroundBrush;
                }

                // The bottom edge gets no border, so the selected tab blends into the content
                // below it.
                e.Graphics.FillRectangle(backGround, tab.Bounds);
                //draw borders around tab rectangle, no border on bottom
                e.Graphics.DrawLine(BorderPen,
                    tab.Bounds.Left, tab.Bounds.Top,
                    tab.Bounds.Left, tab.Bounds.Bottom); //left
                e.Graphics.DrawLine(BorderPen,
                    tab.Bounds.Left, tab.Bounds.Top,
                    tab.Bounds.Right, tab.Bounds.Top); //top
                e.Graphics.DrawLine(BorderPen,
                            tab.Bounds.Right, tab.Bounds.Top,
                            tab.Bounds.Right, tab.Bounds.Bottom); //right

                //draw image if any
                if (mTextOffset > 0)
                {
                    // An ImageKey match wins over ImageIndex. If neither matches, no image is
                    // drawn. mImageList is non-null here because mTextOffset is nonzero only while
                    // a list is set.
                    Image image = null;
                    if (mImageList.Images.ContainsKey(tab.ImageKey))
                    {
                        image = mImageList.Images[tab.ImageKey];
                    }
                    else if (mImageList.Images.Count > tab.ImageIndex)
                    {
                        image = mImageList.Images[tab.ImageIndex];
                    }

                    if (image != null)
                    {
                        // The image is centred vertically in the tab.
                        e.Graphics.DrawImage(image,
                            tab.Bounds.Left + TAB_PADDING,
                            tab.Bounds.Top + (tab.Bounds.Height - mImageList.ImageSize.Height) / 2);
                    }
                }

                //draw the text
                string textToDraw;
                // The last three fitted characters are replaced by "...", so the shown text keeps
                // the fitted length. With 12 characters fitted, 9 are kept plus the dots. With 3
                // or fewer fitted, the whole text is passed and clipped by textBounds.
                if (tab.TextTruncated && charactersFitted > 3)//3 extra characters for '...' sign
                {
                    textToDraw = String.Format("{0}...", tab.Text.Substring(0, charactersFitted - 3));
                }
                else
                {
                    textToDraw = tab.Text;
                }

                // The measured text block is centred vertically, and the text begins after the
                // padding and any image offset.
                RectangleF textBounds = new RectangleF(
                    tab.Bounds.Left + TAB_PADDING + mTextOffset,
                    tab.Bounds.Top + (tab.Bounds.Height - itemClientArea.Height) / 2,
                    itemClientArea.Width,
                    layoutArea.Height);

                e.Graphics.DrawString(textToDraw, Font, mTextBrush, textBounds);

                //draw close image
                tab.CloseButtonBounds = new Rectangle(
                        tab.Bounds.Right - mActiveCloseImage.Width - TAB_PADDING,
                        tab.Bounds.Top + Convert.ToInt32((tab.Bounds.Height - mActiveCloseImage.Height) / 2.0),
                        mInactiveCloseImage.Width,
                        mInactiveCloseImage.Height);
                // CloseButtonBounds is set for every drawn tab, but only the hovered tab draws a
                // close image.
                if (tab == mHovered)
                {
                    //determine which close image to draw based upon whether or not the mouse is hovering over it
                    Image cimg = tab.CloseButtonMouseHover ? mActiveCloseImage : mInactiveCloseImage;

                    //draw close button into the tab
                    e.Graphics.DrawImage(cimg, tab.CloseButtonBounds.Location);
                }

                // Tabs sit edge to edge. Each one starts where the previous one's width ends.
                leftOffset += tab.Bounds.Width;
                mVisibleTabCount += 1;
            }

            // The spin buttons stay visible while scrolled, even when the remaining tabs fit, so
            // the user can scroll back left.
            maximumTabReached = maximumTabReached || mFirstVisibleTab != 0;

            mLeftSpinButton.Visible = maximumTabReached;
            mRightSpinButton.Visible = maximumTabReached;

            // Draw Bottom Border and across client area, taking into account
            // that the selected tab background color must touch
            if (selectedTabFound)
            {
                // When the selected tab was drawn, the bottom line skips the span under it,
                // leaving the tab open toward the content.
                e.Graphics.DrawLine(BorderPen,
                    ClientRectangle.Left, ClientRectangle.Bottom - 1,
                    SelectedTab.Bounds.Left, ClientRectangle.Bottom - 1);
                e.Graphics.DrawLine(BorderPen,
                    SelectedTab.Bounds.Right, ClientRectangle.Bottom - 1,
                    ClientRectangle.Right, ClientRectangle.Bottom - 1);
            }
            else
            {
                e.Graphics.DrawLine(BorderPen,
                    ClientRectangle.Left, ClientRectangle.Bottom - 1,
                    ClientRectangle.Right - 1, ClientRectangle.Bottom - 1);
            }

            base.OnPaint(e);
        }

        protected override void OnClientSizeChanged(System.EventArgs e)
        {
            base.OnClientSizeChanged(e);
            // The text box depends on the height, so it is refreshed before the buttons are sized.
            CalculateTextLayoutArea();

            mLeftSpinButton.Size = new Size(
                2 * TAB_PADDING + Resources.left8x8.Width,
                ClientRectangle.Height);
            mRightSpinButton.Size = new Size(
                2 * TAB_PADDING + Resources.right8x8.Width,
                ClientRectangle.Height);

            // Both buttons share the control's height and sit at the right edge, left then right,
            // with a 2-pixel margin.
            mLeftSpinButton.Location = new Point(
                ClientRectangle.Right - mLeftSpinButton.Width - mRightSpinButton.Width - 2,
                ClientRectangle.Top);
            mRightSpinButton.Location = new Point(
                ClientRectangle.Right - mRightSpinButton.Width - 2,
                ClientRectangle.Top);

            Invalidate(ClientRectangle);
        }

        private void mLeftSpinButton_Click(object sender, EventArgs e)
        {
            // Left scrolling stops at the first tab.
            if (mFirstVisibleTab > 0)
            {
                mFirstVisibleTab -= 1;
                Invalidate();
            }
        }

        private void mRightSpinButton_Click(object sender, EventArgs e)
        {
            // Right scrolling can advance until only the last tab is first, whatever fits.
            if (mFirstVisibleTab < mTabs.Count - 1)
            {
                mFirstVisibleTab += 1;
                Invalidate();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // If we've clicked on a bottom-right/top-right arrow, do not attempt
            // to change the selected tab in this control. clicking on the spin buttons
            // should result in spinning the tabs only.
            if (mLeftSpinButton.Visible && mLeftSpinButton.Bounds.Contains(e.Location))
                    return;
            if (mRightSpinButton.Visible && mRightSpinButton.Bounds.Contains(e.Location))
                    return;

            // Only tabs drawn in the last paint are hit-tested.
            for (int i = mFirstVisibleTab; i < mFirstVisibleTab + mVisibleTabCount; i++)
            {
                ClosableTab tab = mTabs[i];
                // A press on the already-selected tab, or inside a close rectangle, leaves the
                // selection unchanged. Closing happens on mouse up.
                if (tab.Bounds.Contains(e.Location))
                {
                    //this tab was clicked

                    //already selected
                    if (SelectedTab == tab) break;

                    //about to close this tab, don't bother changing the selected tab
                    if (tab.CloseButtonBounds.Contains(e.Location)) break;

                    //select the tab
                    ChangeSelectedTab(tab);
                    break;
                }
            }
        }

        /// <summary>
        /// Null is ignored. SelectedIndexChanged fires exactly once either way: through the setter
        /// when the tab changes, or directly below when it is already selected.
        /// </summary>
        public void ChangeSelectedTab(ClosableTab tabToChangeTo)
        {
            if (tabToChangeTo != null)
            {
                bool changed = (mSelectedTab != tabToChangeTo);
                SelectedTab = tabToChangeTo;
                Invalidate();
                if (!changed)
                {
                    OnSelectedIndexChanged();
                }
            }
        }

        /// <summary>
        /// TabClosing handlers may cancel the close. Otherwise the tab is removed and TabClosed
        /// follows. Both events receive the same tab object.
        /// </summary>
        public void CloseTab(ClosableTab tab)
        {
            bool cancel = false;
            OnTabClosing(tab, ref cancel);
            if (cancel)
                return;

            //tabs will shift to the right if tabs exist to the left of the tab being removed
            //shift tabs to the left so as to not leave a gap when the tab is removed
            if (mVisibleTabCount == 1 && mFirstVisibleTab > 0)
            {
                // When the only painted tab is closed while scrolled, the view steps back one. For
                // example, with mFirstVisibleTab at 3 it becomes 2, so the next paint does not
                // start on an empty range.
                mFirstVisibleTab -= 1;
            }

            mTabs.Remove(tab);

            //Makes the control repaint the new set of tabs on OnPaint
            //If the number of tabs have reduced after removal, don't display non-existent tabs any longer
            mVisibleTabCount = 0;

            // TabClosed comes after removal, so handlers see the collection without the tab.
            OnTabClosed(tab);
        }

        /// <summary>
        /// Any mouse button can close a tab through its close rectangle, but a middle click closes
        /// it anywhere in the header.
        /// </summary>
        protected bool ShouldCloseTab(ClosableTab tab, MouseEventArgs e)
        {
            bool closeClicked = tab.CloseButtonBounds.Contains(e.Location);
            bool middleClicked = e.Button == MouseButtons.Middle &&
                tab.Bounds.Contains(e.Location);

            return closeClicked || middleClicked;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // If we've clicked on a bottom-right/top-right arrow, do not attempt
            // to click the close button in this control. clicking on the spin buttons
            // should result in spinning the tabs only.
            if (mLeftSpinButton.Visible && mLeftSpinButton.Bounds.Contains(e.Location))
                return;

            if (mRightSpinButton.Visible && mRightSpinButton.Bounds.Contains(e.Location))
                return;

            // The first matching painted tab is closed and the loop stops.
            for (int i = mFirstVisibleTab; i < mFirstVisibleTab + mVisibleTabCount; i++)
            {
                ClosableTab tab = mTabs[i];
                if (ShouldCloseTab(tab, e))
                {
                    CloseTab(tab);
                    break;
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Each move over a tab updates hover state and repaints, so the close image follows
            // the mouse.
            for (int i = mFirstVisibleTab; i < mFirstVisibleTab + mVisibleTabCount; i++)
            {
                ClosableTab tab = mTabs[i];
                if (tab.Bounds.Contains(e.Location))
                {
                    mHovered = tab;

                    tab.CloseButtonMouseHover = tab.CloseButtonBounds.Contains(e.Location);

                    // The tooltip is reset only when its text differs, which avoids resetting it
                    // on every move.
                    if (mShowToolTips && mToolTip.GetToolTip(this) != mHovered.Text)
                    {
                        mToolTip.SetToolTip(this, mHovered.Text);
                    }

                    Invalidate();

                    return;
                }
            }

            // Leaving all tabs clears hover once, and repaints only if something was hovered.
            if (mHovered != null)
            {
                mHovered = null;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // A repaint is skipped when nothing was hovered.
            if (mHovered == null)
            {
                return;
            }

            mHovered = null;
            Invalidate();
        }


        #region Events
        protected void OnSelectedIndexChanged()
        {
            if (null != SelectedIndexChanged)
            {
                SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        protected void OnTabClosing(ClosableTab tab, ref bool cancel)
        {
            // The flag starts false regardless of the caller's value, so with no TabClosing
            // handlers the close always proceeds.
            cancel = false;

            if (null != TabClosing)
            {
                TabClosingEventArgs args = new TabClosingEventArgs(tab, cancel);
                TabClosing(this, args);
                // Whatever Cancel the last handler left is returned to CloseTab.
                cancel = args.Cancel;
            }
        }

        protected void OnTabClosed(ClosableTab tab)
        {
            // TabClosed is raised only when someone subscribes to it.
            if (null != TabClosed)
            {
                TabClosedEventArgs args = new TabClosedEventArgs(tab);
                TabClosed(this, args);
            }
        }
        #endregion
    }
}
