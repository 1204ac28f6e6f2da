/*
 * A settings form with a tree of panels on the left and, on the right, the selected panel's
 * control under a title bar with its icon and title. Callers register panels with
 * AddSettingsPanel, which records them in SettingPanels in the order they were added. On load the
 * start node is selected and every panel loads its settings. On closing with OK, panels save in
 * registration order. The first panel that sets cancel stops the saving, its page is shown with
 * its returned control focused, and the close is called off.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dalbetec.Windows.Forms.Settings
{
    public class SettingsDialog : Form
    {
        /// <summary>
        /// Icon indexes of pages in the settings dialog's ilSettingsPanelIcons, for pages that name
        /// their icon by kind.
        /// </summary>
        public enum ItemType
        {
            AttributeCertificateSettings = 12,
            Archive = 14,
            AdvancedSettings = 15
        }

        /// <summary>
        /// Registration order, used for loading, saving and GetSelectedSettingPanelIndex; tree
        /// position plays no part.
        /// </summary>
        private IList<ISettingsPanel> mSettingPanels;
        /// <summary>
        /// Node selected in OnLoad: the first node added, unless SetSelectedSettingPanel has
        /// replaced it.
        /// </summary>
        private TreeNode mFirstNode;

        public IList<ISettingsPanel> SettingPanels
        {
            get
            {
                return this.mSettingPanels;
            }
        }
        #region コンポーネント デザイナで生成されたコード

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pSettingPanelTitle;
        private System.Windows.Forms.PictureBox pbSettingsPanelIcon;
        private System.Windows.Forms.Label lSettingsPanelTitle;
        protected System.Windows.Forms.ImageList ilSettingsPanelIcons;
        protected System.Windows.Forms.TreeView tvSettingPanels;
        protected System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Panel pContent;
        private System.Windows.Forms.Panel pButtons;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

        public SettingsDialog()
        {
            // Windows フォーム デザイナ サポートに必要です。
            InitializeComponent();
            this.mSettingPanels = new List<ISettingsPanel>();

        }
        #endregion

        public TreeNode AddSettingsPanel(TreeNode parentNode, ISettingsPanel panel)
        {

            TreeNode treeNode = new TreeNode();
            // 名前
            treeNode.Text = panel.Title;
            // 設定画面固有のイメージ
            treeNode.ImageIndex = panel.ImageIndex;
            // Same index for the selected state, so a node's icon does not change when it is
            // selected.
            treeNode.SelectedImageIndex = panel.ImageIndex;

            // The Tag links the node to its panel; AfterSelect and GetNodeOfSettingPanel both read
            // it.
            treeNode.Tag = panel;
            // この設定画面を最上位に置く
            if (parentNode == null)
            {
                this.tvSettingPanels.Nodes.Add(treeNode);
            }
            else
            {
                parentNode.Nodes.Add(treeNode);
            }

            // 設定画面の配列に加えておく
            SettingPanels.Add(panel);

            // Only the first panel added becomes the start node.
            if (mFirstNode == null)
            {
                mFirstNode = treeNode;
            }

            return treeNode;
        }

        /// <summary>
        /// Returns the panel's position in SettingPanels, not in the tree, or -1 when nothing is
        /// selected or the node has no panel. Example: A at top level and B under A, selecting B
        /// returns 1.
        /// </summary>
        public int GetSelectedSettingPanelIndex()
        {
            TreeNode node = this.tvSettingPanels.SelectedNode;
            if (node == null)
            {
                return -1;
            }

            ISettingsPanel panel = node.Tag as ISettingsPanel;
            if (panel == null)
            {
                return -1;
            }
            return this.SettingPanels.IndexOf(panel);
        }

        /// <summary>
        /// Depth-first search that checks each node before its children and compares Tags by
        /// reference; returns the first match, or null.
        /// </summary>
        private TreeNode GetNodeOfSettingPanel(TreeNodeCollection nodes, ISettingsPanel sp)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == sp)
                {
                    return node;
                }
                TreeNode found = this.GetNodeOfSettingPanel(node.Nodes, sp);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        protected TreeNode GetNodeOfSettingPanel(ISettingsPanel sp)
        {
            return this.GetNodeOfSettingPanel(this.tvSettingPanels.Nodes, sp);
        }

        public void SetSelectedSettingPanel(ISettingsPanel panel)
        {
            TreeNode node = this.GetNodeOfSettingPanel(panel);
            if (node != null)
            {
                // Also updating mFirstNode means a call made before the dialog is shown still
                // decides the page OnLoad opens on.
                this.mFirstNode = node;
                this.tvSettingPanels.SelectedNode = node;
            }
        }

        private void tvSettingPanels_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            TreeNode selectedNode = tvSettingPanels.SelectedNode;
            if (selectedNode != null)
            {
                ISettingsPanel ctl = selectedNode.Tag as ISettingsPanel;
                if (ctl != null)
                {                    
                    // The panel's ImageIndex must exist in ilSettingsPanelIcons.
                    pbSettingsPanelIcon.Image = ilSettingsPanelIcons.Images[ctl.ImageIndex];
                    lSettingsPanelTitle.Text = ctl.Title;
                    // Clear detaches the previous panel's control without disposing it, so the
                    // same control can be shown again later.
                    pContent.Controls.Clear();
                    pContent.Controls.Add(ctl.ThisControl);
                }
                else
                {
                    // Nodes without a panel act as group headings; selecting one toggles it open
                    // or closed.
                    if (selectedNode.IsExpanded)
                        selectedNode.Collapse();
                    else
                        selectedNode.Expand();
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // With no panels registered, mFirstNode is null and nothing is selected.
            tvSettingPanels.SelectedNode = mFirstNode;
            foreach (ISettingsPanel ctl in mSettingPanels)
            {
                // Every registered panel loads, not just the one on show.
                ctl.LoadSettings();
            }

        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancel, or any close without OK, skips saving entirely.
            if (this.DialogResult == DialogResult.OK)
            {
                bool cancel = false;
                ISettingsPanel focusPanel = null;
                Control focusControl = null;
                
                foreach (ISettingsPanel panel in mSettingPanels)
                {
                    // Panels before the cancelling one have already saved and those after it are
                    // not saved; because of the break, focusControl keeps the cancelling panel's
                    // value.
                    focusControl = panel.SaveSettings(ref cancel);
                    if (cancel) {
                        focusPanel = panel;
                        break;
                    }
                }
                if (focusPanel != null) {
                    this.SetSelectedSettingPanel(focusPanel);
                    if (focusControl != null)
                    {
                        focusControl.Focus();
                    }
                }
                // True keeps the dialog open on the failing page.
                e.Cancel = cancel;
            }

            base.OnClosing(e);
        }
        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsDialog));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.tvSettingPanels = new System.Windows.Forms.TreeView();
            this.ilSettingsPanelIcons = new System.Windows.Forms.ImageList(this.components);
            this.pContent = new System.Windows.Forms.Panel();
            this.pSettingPanelTitle = new System.Windows.Forms.Panel();
            this.pbSettingsPanelIcon = new System.Windows.Forms.PictureBox();
            this.lSettingsPanelTitle = new System.Windows.Forms.Label();
            this.pButtons = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.pSettingPanelTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSettingsPanelIcon)).BeginInit();
            this.pButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            resources.ApplyResources(this.splitContainer.Panel1, "splitContainer.Panel1");
            this.splitContainer.Panel1.Controls.Add(this.tvSettingPanels);
            // 
            // splitContainer.Panel2
            // 
            resources.ApplyResources(this.splitContainer.Panel2, "splitContainer.Panel2");
            this.splitContainer.Panel2.Controls.Add(this.pContent);
            this.splitContainer.Panel2.Controls.Add(this.pSettingPanelTitle);
            // 
            // tvSettingPanels
            // 
            resources.ApplyResources(this.tvSettingPanels, "tvSettingPanels");
            this.tvSettingPanels.HotTracking = true;
            this.tvSettingPanels.ImageList = this.ilSettingsPanelIcons;
            this.tvSettingPanels.Name = "tvSettingPanels";
            this.tvSettingPanels.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSettingPanels_AfterSelect);
            // 
            // ilSettingsPanelIcons
            // 
            this.ilSettingsPanelIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ilSettingsPanelIcons, "ilSettingsPanelIcons");
            this.ilSettingsPanelIcons.TransparentColor = System.Drawing.Color.White;
            // 
            // pContent
            // 
            resources.ApplyResources(this.pContent, "pContent");
            this.pContent.Name = "pContent";
            // 
            // pSettingPanelTitle
            // 
            resources.ApplyResources(this.pSettingPanelTitle, "pSettingPanelTitle");
            this.pSettingPanelTitle.BackColor = System.Drawing.SystemColors.Highlight;
            this.pSettingPanelTitle.Controls.Add(this.pbSettingsPanelIcon);
            this.pSettingPanelTitle.Controls.Add(this.lSettingsPanelTitle);
            this.pSettingPanelTitle.Name = "pSettingPanelTitle";
            // 
            // pbSettingsPanelIcon
            // 
            resources.ApplyResources(this.pbSettingsPanelIcon, "pbSettingsPanelIcon");
            this.pbSettingsPanelIcon.Name = "pbSettingsPanelIcon";
            this.pbSettingsPanelIcon.TabStop = false;
            // 
            // lSettingsPanelTitle
            // 
            resources.ApplyResources(this.lSettingsPanelTitle, "lSettingsPanelTitle");
            this.lSettingsPanelTitle.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lSettingsPanelTitle.Name = "lSettingsPanelTitle";
            // 
            // pButtons
            // 
            resources.ApplyResources(this.pButtons, "pButtons");
            this.pButtons.Controls.Add(this.btnCancel);
            this.pButtons.Controls.Add(this.btnOK);
            this.pButtons.Name = "pButtons";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // SettingsDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.pButtons);
            this.Name = "SettingsDialog";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.pSettingPanelTitle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbSettingsPanelIcon)).EndInit();
            this.pButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }

    
}
