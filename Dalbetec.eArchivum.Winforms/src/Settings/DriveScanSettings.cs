/*
 * A settings panel where the user ticks drives and directories in a tree with three-state
 * checkboxes, filled from DirectoriesDataSource. LoadSettings loads the root nodes, then follows
 * each stored path down the tree one segment at a time, loading children on the way, and checks
 * the node it ends on. SaveSettings walks the tree from every root: a checked node adds its full
 * path and is not descended, and an indeterminate node is searched below. As a result, only the
 * topmost checked nodes are stored.
 */
using Dalbetec.Common.Collections;
using Dalbetec.Windows.Forms.Settings;
using Dalbetec.Windows.Forms.TreeViewExtensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Dalbetec.eArchivum.Winforms.Settings
{
	public partial class DriveScanSettings : UserControl, ISettingsPanel
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(DriveScanSettings));

		/// <summary>
		/// Supplies the tree's root nodes and, on save, maps a node back to its directory's
		/// FullName.
		/// </summary>
		DirectoriesDataSource mDirectoriesDataSource;

		public DriveScanSettings()
		{
			InitializeComponent();
			mDirectoriesDataSource = new DirectoriesDataSource();
		}

		#region ISettingsPanel members

		public int ImageIndex => 6;

		#endregion ISettingsPanel members

		/// <summary>
		/// Matching is by prefix, not equality: the first node in collection order whose text
		/// begins with the segment is returned.
		/// </summary>
		private TreeNode FindNode(TreeNodeCollection nodeCollection, string text)
		{
			foreach (TreeNode node in nodeCollection)
			{
				if (node.Text.StartsWith(text))
					return node;
			}
			return null;
		}

		private void AddDirectory(string path)
		{
			log.DebugFormat("Adding directory to tree {0}", path);
			var nodeCollection = treeView.Nodes;
			TreeNode lastNode = null;
			// Both separator kinds are split on, so "C:\Data\Docs" yields "C:", "Data" and "Docs".
			path.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Each(
				name =>
				{
					if (log.IsDebugEnabled)
						log.DebugFormat("Path part: {0}", name);

					// An empty segment, such as the one after the trailing separator in "D:\", is
					// searched for as the separator string itself.
					if (name == String.Empty)
					{
						name = "" + Path.DirectorySeparatorChar;
					}
					// From the second segment on, the previous node's children are loaded before
					// they are searched; the first segment searches the root nodes.
					if (lastNode != null)
					{
						treeView.LoadChildrenOf(lastNode);
						nodeCollection = lastNode.Nodes;
					}
					else if (log.IsDebugEnabled)
						log.Debug("last Node was null");
					// If a segment is not found, lastNode becomes null, and the next segment is
					// searched in the same collection again.
					lastNode = FindNode(nodeCollection, name);
				});
			// Only the node reached by the final segment is checked here.
			if (lastNode != null)
			{
				lastNode.SetCheckState(CheckState.Checked);
				if (log.IsDebugEnabled)
					log.DebugFormat("Node is checked: {0}", lastNode.Text);
			}
		}

		public void LoadSettings()
		{
			// The root nodes must be loaded before the stored paths, or AddDirectory would have
			// nothing to search.
			treeView.LoadRootNodes(mDirectoriesDataSource);

			using (DriveScanRegistryKeys registryKeys = new DriveScanRegistryKeys(false))
			{
				registryKeys.GetDirectories().Each(
					path =>
					{
						AddDirectory(path);
					});
			}
		}

		private void CollectDirectories(TreeNode node, List<string> paths)
		{
			// An unchecked node is skipped together with its whole subtree.
			switch (node.GetCheckState())
			{
				case CheckState.Checked:
					paths.Add(mDirectoriesDataSource.GetInfoOf(node).FullName);
					break;
				case CheckState.Indeterminate:
					foreach (TreeNode subNode in node.Nodes)
					{
						CollectDirectories(subNode, paths);
					}
					break;
			}
		}

		public Control SaveSettings(ref bool cancel)
		{
			List<string> paths = new List<string>();
			foreach (TreeNode node in treeView.Nodes)
			{
				CollectDirectories(node, paths);
			}

			using (DriveScanRegistryKeys registryKeys = new DriveScanRegistryKeys(true))
			{
				registryKeys.SetDirectories(paths);
			}

			return null;
		}

		public Control ThisControl => this;

		public string Title => "Gyűjtés helye";
	}
}
