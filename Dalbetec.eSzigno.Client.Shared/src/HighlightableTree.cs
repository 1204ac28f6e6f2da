using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Tree view that highlights a set of nodes besides the selected one, for example every node
    /// of the same signature. Setting SelectedNodes clears the previous highlight; null clears it.
    /// </summary>
    public class HighlightableTree : TreeView
    {
        private List<TreeNode> mSelectedNodes = new List<TreeNode>();

        public HighlightableTree()
        {
            HideSelection = false;
        }

        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public List<TreeNode> SelectedNodes
        {
            get { return mSelectedNodes; }
            set
            {
                foreach (TreeNode node in mSelectedNodes)
                {
                    node.BackColor = Color.Empty;
                    node.ForeColor = Color.Empty;
                }
                mSelectedNodes = value ?? new List<TreeNode>();
                foreach (TreeNode node in mSelectedNodes)
                {
                    node.BackColor = SystemColors.Highlight;
                    node.ForeColor = SystemColors.HighlightText;
                }
            }
        }
    }
}
