using System.Windows.Forms;

namespace Dalbetec.Windows.Forms.TreeViewExtensions
{
    /// <summary>
    /// Three-state checks of TreeViewEx, kept in StateImageIndex: 0 unchecked, 1 checked,
    /// 2 mixed (the order of the images TreeViewEx builds).
    /// </summary>
    public static class TreeNodeCheckStateExtensions
    {
        public static CheckState GetCheckState(this TreeNode node)
        {
            switch (node.StateImageIndex)
            {
                case 1:
                    return CheckState.Checked;
                case 2:
                    return CheckState.Indeterminate;
                default:
                    return CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Sets the state of the node and of all its loaded descendants, then recomputes its
        /// ancestors: a parent is checked or unchecked when all its children agree, mixed
        /// otherwise.
        /// </summary>
        public static void SetCheckState(this TreeNode node, CheckState state)
        {
            SetSubtree(node, ToIndex(state));
            for (TreeNode parent = node.Parent; parent != null; parent = parent.Parent)
            {
                int index = -1;
                foreach (TreeNode child in parent.Nodes)
                {
                    int childIndex = ToIndex(child.GetCheckState());
                    index = (index == -1 || index == childIndex) ? childIndex : 2;
                }
                parent.StateImageIndex = index;
            }
        }

        private static int ToIndex(CheckState state)
        {
            switch (state)
            {
                case CheckState.Checked:
                    return 1;
                case CheckState.Indeterminate:
                    return 2;
                default:
                    return 0;
            }
        }

        private static void SetSubtree(TreeNode node, int index)
        {
            node.StateImageIndex = index;
            foreach (TreeNode child in node.Nodes)
            {
                SetSubtree(child, index);
            }
        }
    }
}
