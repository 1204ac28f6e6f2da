using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Helpers of the tree views: finding a node again after the tree was rebuilt.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The first node under root (root included) with the given text whose tag is the given
        /// object or equals it; null when there is none.
        /// </summary>
        public static TreeNode FindFromData(string text, object tag, TreeNode root)
        {
            if (root == null)
            {
                return null;
            }
            if (root.Text == text && Equals(root.Tag, tag))
            {
                return root;
            }
            foreach (TreeNode child in root.Nodes)
            {
                TreeNode found = FindFromData(text, tag, child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The first node under root (root included) at the given index among its siblings with
        /// the given text; null when there is none.
        /// </summary>
        public static TreeNode FindFromData(int index, string text, TreeNode root)
        {
            if (root == null)
            {
                return null;
            }
            if (root.Index == index && root.Text == text)
            {
                return root;
            }
            foreach (TreeNode child in root.Nodes)
            {
                TreeNode found = FindFromData(index, text, child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
