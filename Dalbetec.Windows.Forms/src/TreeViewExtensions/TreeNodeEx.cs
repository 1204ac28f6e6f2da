using System.Windows.Forms;

namespace Dalbetec.Windows.Forms.TreeViewExtensions
{
    /// <summary>
    /// A tree node that can opt out of the mouse-over highlight of TreeViewEx.
    /// </summary>
    public class TreeNodeEx : TreeNode
    {
        private bool mHighlightable = true;

        public TreeNodeEx(string text, int imageIndex, int selectedImageIndex)
            : base(text, imageIndex, selectedImageIndex)
        {
        }

        public TreeNodeEx(string text, TreeNode[] children)
            : base(text, children)
        {
        }

        /// <summary>
        /// False keeps TreeViewEx from highlighting this node (default true).
        /// </summary>
        public bool Highlightable
        {
            get { return mHighlightable; }
            set { mHighlightable = value; }
        }
    }
}
