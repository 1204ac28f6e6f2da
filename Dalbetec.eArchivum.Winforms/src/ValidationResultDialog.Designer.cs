namespace Dalbetec.eArchivum.Winforms
{
    partial class ValidationResultDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.treeViewDossier = new Dalbetec.Windows.Forms.TreeViewExtensions.TreeViewEx();
            System.Windows.Forms.SplitContainer splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.listViewErrorlist = new System.Windows.Forms.ListView();
            this.colErrorDetails = new System.Windows.Forms.ColumnHeader();
            this.ilErrorDetails = new System.Windows.Forms.ImageList(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidationResultDialog));
            this.ilSignatures = new Dalbetec.Windows.Forms.Icons.FileIconCache(this.components);
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(10, 10);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(this.treeViewDossier);
            splitContainer1.Panel1.Controls.Add(label2);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(this.listViewErrorlist);
            splitContainer1.Panel2.Controls.Add(label1);
            splitContainer1.Size = new System.Drawing.Size(362, 348);
            splitContainer1.SplitterDistance = 159;
            splitContainer1.SplitterWidth = 20;
            splitContainer1.TabIndex = 1;
            // 
            // treeViewDossier
            // 
            this.treeViewDossier.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewDossier.HighlightTracking = false;
            this.treeViewDossier.Location = new System.Drawing.Point(0, 23);
            this.treeViewDossier.Name = "treeViewDossier";
            this.treeViewDossier.Size = new System.Drawing.Size(362, 136);
            this.treeViewDossier.TabIndex = 2;
            this.treeViewDossier.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewDossier_BeforeSelect);
            // 
            // label2
            // 
            label2.Dock = System.Windows.Forms.DockStyle.Top;
            label2.Location = new System.Drawing.Point(0, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(362, 23);
            label2.TabIndex = 1;
            label2.Text = "Az archiválandó e-akta rekurzívan kibontott fa struktúrája";
            // 
            // listViewErrorlist
            // 
            this.listViewErrorlist.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colErrorDetails});
            this.listViewErrorlist.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewErrorlist.Location = new System.Drawing.Point(0, 30);
            this.listViewErrorlist.MultiSelect = false;
            this.listViewErrorlist.Name = "listViewErrorlist";
            this.listViewErrorlist.ShowItemToolTips = true;
            this.listViewErrorlist.Size = new System.Drawing.Size(362, 139);
            this.listViewErrorlist.SmallImageList = this.ilErrorDetails;
            this.listViewErrorlist.TabIndex = 0;
            this.listViewErrorlist.UseCompatibleStateImageBehavior = false;
            this.listViewErrorlist.View = System.Windows.Forms.View.Details;
            this.listViewErrorlist.Click += new System.EventHandler(this.listViewErrorlist_Click);
            // 
            // colErrorDetails
            // 
            this.colErrorDetails.Text = "Hibaleírás";
            this.colErrorDetails.Width = 355;
            // 
            // ilErrorDetails
            // 
            this.ilErrorDetails.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilErrorDetails.ImageStream")));
            this.ilErrorDetails.TransparentColor = System.Drawing.Color.Transparent;
            this.ilErrorDetails.Images.SetKeyName(0, "Warning16x16.ico");
            this.ilErrorDetails.Images.SetKeyName(1, "error16x16.png");
            // 
            // label1
            // 
            label1.Dock = System.Windows.Forms.DockStyle.Top;
            label1.Location = new System.Drawing.Point(0, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(362, 30);
            label1.TabIndex = 1;
            label1.Text = "Archiválandó e-aktában található hibák listája. Lista elemére kattintva, a hibás e" +
                "lemet kijelöli az alkalmazás a fa struktúrában.";
            // 
            // panel1
            // 
            panel1.Controls.Add(this.btnOK);
            panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(10, 358);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(362, 56);
            panel1.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(275, 21);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // ilSignatures
            // 
            this.ilSignatures.SmallIcons = true;
            // 
            // ValidationResultDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(382, 424);
            this.Controls.Add(splitContainer1);
            this.Controls.Add(panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(340, 200);
            this.Name = "ValidationResultDialog";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Akta ellenőrzésének eredménye";
            this.Load += new System.EventHandler(this.ValidationResultDialog_Load);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    	#endregion

    	private Dalbetec.Windows.Forms.Icons.FileIconCache ilSignatures;

        private Dalbetec.Windows.Forms.TreeViewExtensions.TreeViewEx treeViewDossier;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ListView listViewErrorlist;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ColumnHeader colErrorDetails;
        private System.Windows.Forms.ImageList ilErrorDetails;
    }
}
