using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.Windows.Forms.Logging;
using Dalbetec.Windows.Forms.TabControlExtensions;
using Dalbetec.Windows.Forms.TreeViewExtensions;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using Xunit;

namespace Security.Tests.WindowsForms
{
    [Collection("WinForms")]
    public class ControlTests
    {
        private class Pages : ITabPageCollection
        {
            public readonly Dictionary<ClosableTab, Control> Content = new Dictionary<ClosableTab, Control>();
            public IEnumerable<ClosableTab> Tabs { get { return Content.Keys; } }
            public Control this[ClosableTab tab] { get { return Content[tab]; } }
            public void Remove(ClosableTab tab) { Content.Remove(tab); }
        }

        [Fact]
        public void ClosingTheSelectedTabShowsTheTabUsedBeforeUnlessAHandlerCancels()
        {
            Pages pages = new Pages();
            ClosableTab a = new ClosableTab { Text = "a" }, b = new ClosableTab { Text = "b" }, c = new ClosableTab { Text = "c" };
            Label la = new Label(), lb = new Label(), lc = new Label();
            pages.Content.Add(a, la);
            pages.Content.Add(b, lb);
            pages.Content.Add(c, lc);
            using (Form form = new Form())
            {
                ClosableTabControl control = new ClosableTabControl { Dock = DockStyle.Fill };
                form.Controls.Add(control);
                form.Show();
                control.TabPages = pages;
                Assert.Same(a, control.TabStrip.SelectedTab);
                Assert.NotNull(la.Parent);

                int changes = 0;
                control.TabStrip.SelectedIndexChanged += (s, e) => changes++;
                control.TabStrip.ChangeSelectedTab(c);
                Assert.Equal(1, changes);
                Assert.NotNull(lc.Parent);
                Assert.Null(la.Parent);

                control.TabStrip.TabClosing += (s, e) => e.Cancel = e.TabToClose == a;
                control.TabStrip.CloseTab(a);
                Assert.Equal(3, control.TabStrip.Tabs.Count);

                control.TabStrip.CloseTab(c);
                Assert.Equal(new[] { a, b }, control.TabStrip.Tabs);
                Assert.False(pages.Content.ContainsKey(c));
                Assert.Same(a, control.TabStrip.SelectedTab);
                Assert.NotNull(la.Parent);
                Assert.Null(lc.Parent);
            }
        }

        [Fact]
        public void DirectoryTreeLoadsBranchesOnDemandAndCheckingADirectoryMarksItsParentsMixed()
        {
            DirectoryInfo top = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            try
            {
                top.CreateSubdirectory("b");
                top.CreateSubdirectory("a").CreateSubdirectory("inner");
                DirectoriesDataSource source = new DirectoriesDataSource();
                using (TreeViewEx tree = new TreeViewEx { ThreeStateCheckboxes = true })
                {
                    tree.LoadRootNodes(source);
                    // The walk of the drive scan settings: one path segment at a time.
                    TreeNode node = null;
                    TreeNodeCollection nodes = tree.Nodes;
                    foreach (string part in top.FullName.Split(Path.DirectorySeparatorChar))
                    {
                        string name = part == string.Empty ? Path.DirectorySeparatorChar.ToString() : part;
                        if (node != null)
                        {
                            Assert.Equal("*", node.Nodes.Cast<TreeNode>().Single().Text);
                            tree.LoadChildrenOf(node);
                            nodes = node.Nodes;
                        }
                        node = nodes.Cast<TreeNode>().First(n => n.Text.StartsWith(name));
                    }
                    Assert.Equal(top.FullName, source.GetInfoOf(node).FullName);

                    tree.LoadChildrenOf(node);
                    Assert.Equal(new[] { "a", "b" }, node.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    tree.LoadChildrenOf(node);
                    Assert.Equal(2, node.Nodes.Count);

                    TreeNode a = node.Nodes[0];
                    a.SetCheckState(CheckState.Checked);
                    Assert.Equal(CheckState.Indeterminate, node.GetCheckState());
                    Assert.Equal(CheckState.Indeterminate, tree.Nodes[0].GetCheckState());

                    tree.LoadChildrenOf(a);
                    Assert.Equal(CheckState.Checked, a.Nodes[0].GetCheckState());

                    node.Nodes[1].SetCheckState(CheckState.Checked);
                    Assert.Equal(CheckState.Checked, node.GetCheckState());
                    a.Nodes[0].SetCheckState(CheckState.Unchecked);
                    Assert.Equal(CheckState.Unchecked, a.GetCheckState());
                    Assert.Equal(CheckState.Indeterminate, node.GetCheckState());
                }
            }
            finally
            {
                top.Delete(true);
            }
        }

        private class MouseTree : TreeViewEx
        {
            public void MoveTo(TreeNode node)
            {
                Point p = new Point(node.Bounds.X + 2, node.Bounds.Y + node.Bounds.Height / 2);
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            }
        }

        [Fact]
        public void HighlightFollowsTheMouseButSkipsNodesThatAreNotHighlightable()
        {
            TreeNodeEx target = new TreeNodeEx("target", 0, 0);
            TreeNodeEx fixedNode = new TreeNodeEx("fixed", 0, 0) { Highlightable = false };
            using (Form form = new Form())
            {
                MouseTree tree = new MouseTree { Dock = DockStyle.Fill, HighlightTracking = true };
                tree.Nodes.Add(new TreeNodeEx("root", new TreeNode[] { target, fixedNode }));
                form.Controls.Add(tree);
                form.Show();
                tree.ExpandAll();
                Application.DoEvents();

                tree.MoveTo(target);
                Assert.Same(target, tree.HighLightedNode);
                Assert.Equal(SystemColors.Highlight, target.BackColor);
                tree.MoveTo(fixedNode);
                Assert.Same(target, tree.HighLightedNode);

                tree.HighlightTracking = false;
                Assert.Null(tree.HighLightedNode);
                Assert.Equal(SystemColors.ControlText, target.ForeColor);
            }
        }

        [Fact]
        public void FileIconCacheKeysIconsByExtensionAndOverlaysAKeyOfTheirOwn()
        {
            using (OverLaidFileIconCache cache = new OverLaidFileIconCache { SmallIcons = false })
            {
                cache.OverlayImages.ImageSize = new Size(32, 32);
                for (int i = 0; i < 4; i++)
                {
                    Bitmap mark = new Bitmap(32, 32);
                    using (Graphics g = Graphics.FromImage(mark))
                        g.FillRectangle(i == (int)FileIconCache.IconOverlay.WARNING ? Brushes.Red : Brushes.Blue, 0, 0, 32, 32);
                    cache.OverlayImages.Images.Add(mark);
                }

                Assert.Equal(".pdf", cache.LoadIcon(".pdf"));
                Assert.Equal(".pdf", cache.LoadIcon(".pdf"));
                string key = cache.LoadIcon(".pdf", FileIconCache.IconOverlay.WARNING);
                Assert.NotEqual(".pdf", key);
                Assert.Equal(key, cache.LoadIcon(".pdf", FileIconCache.IconOverlay.WARNING));
                Assert.NotEqual(key, cache.LoadIcon(".pdf", FileIconCache.IconOverlay.OK));
                Assert.Equal(3, cache.Images.Images.Count);

                Bitmap composed = (Bitmap)cache.Images.Images[key];
                Assert.Equal(new Size(32, 32), composed.Size);
                Assert.Equal(Color.Red.ToArgb(), composed.GetPixel(16, 16).ToArgb());
                Assert.Equal(new Size(32, 32), cache.GetIcon("crt").Size);
            }
        }

        [Fact]
        public void GroupedMenuItemsCheckLikeRadioButtonsWithinTheirGroup()
        {
            ToolStripGroupedMenuItem large = new ToolStripGroupedMenuItem { GroupIndex = 1, CheckOnClick = true, Checked = true };
            ToolStripGroupedMenuItem list = new ToolStripGroupedMenuItem { GroupIndex = 1, CheckOnClick = true };
            ToolStripGroupedMenuItem other = new ToolStripGroupedMenuItem { GroupIndex = 2, CheckOnClick = true, Checked = true };
            using (ContextMenuStrip menu = new ContextMenuStrip())
            {
                menu.Items.AddRange(new ToolStripItem[] { large, list, other });
                list.PerformClick();
                Assert.True(list.Checked);
                Assert.False(large.Checked);
                Assert.True(other.Checked);
                list.PerformClick();
                Assert.True(list.Checked);
            }
        }

        [Fact]
        public void DebugWindowShowsTheFileOfTheLogAppenderOfThatName()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            Hierarchy hierarchy = (Hierarchy)log4net.LogManager.GetRepository();
            FileAppender appender = new FileAppender { File = Path.Combine(dir, "test_debug.log"), Layout = new PatternLayout("%message%newline") };
            appender.ActivateOptions();
            hierarchy.Root.AddAppender(appender);
            hierarchy.Configured = true;
            try
            {
                log4net.LogManager.GetLogger(typeof(ControlTests)).Error("written to the log");
                using (DebugWindow window = new DebugWindow())
                {
                    window.DebugFileName = "test_debug.log";
                    Assert.Contains("written to the log", window.Controls.OfType<TextBox>().Single().Text);
                }
            }
            finally
            {
                hierarchy.Root.RemoveAppender(appender);
                appender.Close();
                Directory.Delete(dir, true);
            }
        }
    }
}
