using System.Drawing;
using System.Windows.Forms;
using Dalbetec.Common.Collections;

namespace Dalbetec.Windows.Forms.TreeViewExtensions
{
    /// <summary>
    /// TreeView with three additions: the node under the mouse can be highlighted, children are
    /// loaded only when a branch is first expanded (a "*" placeholder child stands in until then),
    /// and checkboxes have three states drawn through the state image list.
    /// </summary>
    public class TreeViewEx : TreeView
    {
        /// <summary>
        /// Never assigned, so it keeps the default Color. Assigning it to a node's BackColor
        /// removes the node's own color, and the node falls back to the tree's color.
        /// </summary>
        private Color mNullColor;
        private TreeNode mHighlighted = null;
        private bool mHighlightTracking;
        private TreeNode mPrevSelected = null;
        private ILazyLoadTreeDataSource mLazyLoadDataSource = null;
        private bool mThreeStateCheckboxes = false;
        private ImageList mThreeStateImageList;

        /// <summary>
        /// This property sets weather you want the TreeView to follow mouse movements and
        /// highlight the item under mouse
        /// </summary>
        public bool HighlightTracking
        {
            get { return mHighlightTracking; }
            set
            {
                mHighlightTracking = value;
                if (!mHighlightTracking)
                {
                    //the HighlightTracking is turned off now, so we have to
                    //clean up the current highlight if any.
                    if (mHighlighted != null)
                    {
                        // ClearHighLight works on mHighlighted rather than its argument, so it
                        // must run before the field is set to null.
                        ClearHighLight(mHighlighted);
                        mHighlighted = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the highlighted TreeNode which is usually the one under
        /// the mouse
        /// </summary>
        public TreeNode HighLightedNode
        {
            get { return mHighlighted; }
        }

        /// <summary>
        /// Restores the colors of the currently highlighted node. This expects mHighlighted to be
        /// non-null.
        /// </summary>
        public void ClearHighLight(TreeNode node)
        {
            if (mHighlighted == SelectedNode && !Focused)
            {
                // If the control does not have focus, we must highlight the selected node
                // via its BackColor because BackColor/ForeColor will not be used to signal
                // selection.
                mHighlighted.BackColor = SystemColors.Control;
            }
            else
            {
                // If this control has focus, then we must clear the  highlight otherwise
                // things don't look right. The selection will be indicated with BackColor/ForeColor
                mHighlighted.BackColor = mNullColor;
            }
            // ForeColor always returns to ControlText, whichever BackColor was chosen above.
            mHighlighted.ForeColor = SystemColors.ControlText;
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            // Remembered so OnAfterSelect can remove the synthesized selection color from the node
            // that loses selection.
            mPrevSelected = this.SelectedNode;
            base.OnBeforeSelect(e);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);

            // If the control does not have focus, then we must synthesize the appearance
            // of selection. BackColor/ForeColor are not used to signal selection in this case.
            if (!Focused)
            {
                if (mPrevSelected != null)
                {
                    // Drops the synthesized selection background from the node that was selected
                    // before.
                    mPrevSelected.BackColor = mNullColor;
                }

                if (SelectedNode != null)
                {
                    SelectedNode.BackColor = SystemColors.Control;
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Highlight(e.Location);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            // DragEventArgs gives screen coordinates, unlike MouseEventArgs, so the point is
            // converted before hit-testing.
            Point p = new Point(drgevent.X, drgevent.Y);
            Highlight(PointToClient(p));
        }

        /// <summary>
        /// Does nothing while HighlightTracking is off. A null node (empty area under the mouse)
        /// clears the current highlight.
        /// </summary>
        private void Highlight(Point p)
        {
            if (HighlightTracking)
            {
                //we want to know what node is under the mouse now.
                TreeNode node = GetNodeAt(p);
                TreeNodeEx highlightable = node as TreeNodeEx;
                // A TreeNodeEx that opts out of highlighting leaves the highlight on the previous
                // node unchanged.
                if ((highlightable != null) && !highlightable.Highlightable) return;

                // Colors change only when the mouse crosses onto a different node, so moving
                // within one node repaints nothing.
                if (node != mHighlighted) //the mouse is on another node than the prev. time
                {
                    if (mHighlighted != null)
                        ClearHighLight(mHighlighted);
                    if (node != null)
                    {
                        node.BackColor = SystemColors.Highlight;
                        node.ForeColor = SystemColors.HighlightText;
                    }
                    mHighlighted = node;
                }
            }
        }

        #region Support for lazy loading
        /// <summary>
        /// Replaces all existing nodes. A null data source leaves the tree empty, and later
        /// expansions then load nothing.
        /// </summary>
        public void LoadRootNodes(ILazyLoadTreeDataSource dataSource)
        {
            Nodes.Clear();
            mLazyLoadDataSource = dataSource;
            if (mLazyLoadDataSource == null)
                return;

            // Just load top-level nodes. Add a placeholder child to each
            // top-level node.
            mLazyLoadDataSource.GetInitialNodes().Each(node =>
                {
                    // The placeholder gives the node an expand button and marks its children as
                    // not yet loaded. LoadChildrenOf looks for exactly this text.
                    node.Nodes.Add("*");
                    Nodes.Add(node);

                    // Index 0 is the unchecked image in the list built by
                    // CreateThreeStateImageList.
                    if (mThreeStateCheckboxes)
                        node.StateImageIndex = 0;
                }
            );
        }

        /// <summary>
        /// Loads children only once. A node is treated as unloaded only when its sole child has the
        /// text "*", so a real lone child with that text would be taken for the placeholder.
        /// </summary>
        public void LoadChildrenOf(TreeNode node)
        {
            if (node.Nodes.Count != 1)
                return;
            if (node.Nodes[0].Text != "*")
                return;     // If the placeholder is not there, then the children are already loaded.

            // Remove the placeholder
            node.Nodes.Clear();

            // The placeholder is already gone here. Without a data source the node ends with no
            // children, and expanding it again loads nothing.
            if (mLazyLoadDataSource == null)
                return;

            // Load all the children
            mLazyLoadDataSource.GetChildrenOf(node).Each(child =>
                {
                    // Add a placeholder to each child
                    child.Nodes.Add("*");
                    node.Nodes.Add(child);

                    // A new child copies its parent's state image, so children of a checked node
                    // load as checked.
                    if (mThreeStateCheckboxes)
                        child.StateImageIndex = node.StateImageIndex;
                }
            );
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            // Children are loaded during BeforeExpand, so they are in place before the branch is
            // shown open.
            LoadChildrenOf(e.Node);
        }
        #endregion Support for lazy loading

        #region Support for three-state checkboxes
        /// <summary>
        /// Show checkboxes and allow three states for each individual node
        ///     status: (default false)
        /// </summary>
        public bool ThreeStateCheckboxes
        {
            get
            {
                return mThreeStateCheckboxes;
            }
            set
            {
                mThreeStateCheckboxes = value;
                // Turning the option off leaves whatever StateImageList is currently set.
                SetSystemCheckBoxImages();
            }
        }

        /// <summary>
        /// Image order sets the StateImageIndex values: 0 unchecked, 1 checked, 2 mixed. If the
        /// list already exists, each call appends three more images, and indexes 0–2 keep the first
        /// set.
        /// </summary>
        private void CreateThreeStateImageList()
        {
            if (mThreeStateImageList == null)
            {
                mThreeStateImageList = new ImageList();
            }

            // Unchecked
            var image = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(image))
            {
                CheckBoxRenderer.DrawCheckBox(g, new Point(0, 0), System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
            }
            mThreeStateImageList.Images.Add(image);

            // Checked
            image = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(image))
            {
                CheckBoxRenderer.DrawCheckBox(g, new Point(0, 0), System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
            }
            mThreeStateImageList.Images.Add(image);

            // Mixed (Indeterminate in Windows forms and Mixed in Win32 talk).
            image = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(image))
            {
                CheckBoxRenderer.DrawCheckBox(g, new Point(0, 0), System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal);
            }
            mThreeStateImageList.Images.Add(image);
        }

        private void SetSystemCheckBoxImages()
        {
            if (!mThreeStateCheckboxes)
                return;

            // A caller-supplied list with at least three images is kept as it is.
            if (StateImageList != null && StateImageList.Images.Count >= 3)
                return;      // User defined imagelist supports 3 states

            CreateThreeStateImageList();
            StateImageList = mThreeStateImageList;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the list built here is disposed. A StateImageList supplied by the caller is
                // left to its owner.
                if (mThreeStateImageList != null)
                    mThreeStateImageList.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Clicks and Space never produce Indeterminate: the cycle only moves between Unchecked and
        /// Checked.
        /// </summary>
        private void ChangeState(TreeNode node)
        {
            // Checked -> Unchecked
            // Indeterminate -> Unchecked
            // Unchecked -> Checked
            CheckState state = node.GetCheckState();
            switch (state)
            {
                case CheckState.Unchecked:
                    node.SetCheckState(CheckState.Checked);
                    break;
                case CheckState.Checked:
                case CheckState.Indeterminate:
                    node.SetCheckState(CheckState.Unchecked);
                    break;
            }
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);

            // Only a click on the state image toggles the check. A click on the label just selects
            // the node.
            var info = HitTest(e.Location);
            if (info.Location == TreeViewHitTestLocations.StateImage)
            {
                ChangeState(info.Node);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Space with no modifiers is handled here and not passed to the base TreeView. All
            // other keys go to the base as usual.
            if (e.Modifiers == Keys.None && e.KeyCode == Keys.Space)
            {
                ChangeState(SelectedNode);
            }
            else
            {
                base.OnKeyDown(e);
            }
        }
        #endregion Support for three-state checkboxes
    }
}
