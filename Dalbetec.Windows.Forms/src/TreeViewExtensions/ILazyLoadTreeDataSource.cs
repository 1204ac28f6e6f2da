using System.Collections.Generic;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms.TreeViewExtensions
{
    /// <summary>
    /// Supplies the nodes of a TreeViewEx level by level: the roots when the tree is loaded and
    /// the children of a node when it is first expanded.
    /// </summary>
    public interface ILazyLoadTreeDataSource
    {
        IEnumerable<TreeNode> GetInitialNodes();

        IEnumerable<TreeNode> GetChildrenOf(TreeNode node);
    }
}
