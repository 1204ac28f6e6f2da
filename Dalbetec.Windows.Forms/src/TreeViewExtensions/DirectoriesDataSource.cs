using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms.TreeViewExtensions
{
    /// <summary>
    /// The directory tree of the machine for TreeViewEx: the fixed drives (on Unix the root
    /// directory) at the top, the subdirectories below. Each node keeps its DirectoryInfo in Tag.
    /// </summary>
    public class DirectoriesDataSource : ILazyLoadTreeDataSource
    {
        public IEnumerable<TreeNode> GetInitialNodes()
        {
            List<TreeNode> nodes = new List<TreeNode>();
            if (Path.DirectorySeparatorChar == '/')
            {
                nodes.Add(CreateNode(Path.DirectorySeparatorChar.ToString(), new DirectoryInfo(Path.DirectorySeparatorChar.ToString())));
                return nodes;
            }
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.DriveType == DriveType.Fixed && drive.IsReady)
                {
                    nodes.Add(CreateNode(drive.Name, drive.RootDirectory));
                }
            }
            return nodes;
        }

        /// <summary>
        /// Subdirectories sorted by name. A directory that cannot be read has no children.
        /// </summary>
        public IEnumerable<TreeNode> GetChildrenOf(TreeNode node)
        {
            List<TreeNode> nodes = new List<TreeNode>();
            DirectoryInfo[] directories;
            try
            {
                directories = GetInfoOf(node).GetDirectories();
            }
            catch (UnauthorizedAccessException)
            {
                return nodes;
            }
            catch (IOException)
            {
                return nodes;
            }
            Array.Sort(directories, (a, b) => string.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase));
            foreach (DirectoryInfo directory in directories)
            {
                nodes.Add(CreateNode(directory.Name, directory));
            }
            return nodes;
        }

        /// <summary>
        /// The directory of a node this data source made.
        /// </summary>
        public DirectoryInfo GetInfoOf(TreeNode node)
        {
            return (DirectoryInfo)node.Tag;
        }

        private static TreeNode CreateNode(string text, DirectoryInfo directory)
        {
            TreeNode node = new TreeNode(text);
            node.Tag = directory;
            return node;
        }
    }
}
