namespace Dalbetec.eSzigno.Client.Pdf
{
    partial class PdfView
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PdfView));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeView1 = new Dalbetec.eSzigno.Client.Shared.HighlightableTree();
            this.pContent = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblNodeName = new System.Windows.Forms.Label();
            this.pbNodeIcon = new System.Windows.Forms.PictureBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsmiFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSendAsEmail = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSendOnline = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiSendToArchive = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainSign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSignMobile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiDeleteSig = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiSignatureDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiVerify = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiValidateSignature = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCertificateDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAcknowledgement = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCreateAck = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbtnSendAsEmail = new System.Windows.Forms.ToolStripButton();
            this.tsbtnSign = new System.Windows.Forms.ToolStripSplitButton();
            this.tsmiBesSign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTSign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiASign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnMobileSign = new System.Windows.Forms.ToolStripSplitButton();
            this.tsmiMobileBesSign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMobileTSign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMobileASign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnValidateSignature = new System.Windows.Forms.ToolStripButton();
            this.tsbtnCreateAck = new System.Windows.Forms.ToolStripSplitButton();
            this.tsmiAckBes = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAckT = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAckA = new System.Windows.Forms.ToolStripMenuItem();
            this.ctmsSignature = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctsmiValidateSignature = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ctsmiCertificateDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiSignatureDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.ctmsPdfDocument = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctsmiSign = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiSignMobile = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiCreateAck = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ctsmiSendAsEmail = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiSendOnline = new System.Windows.Forms.ToolStripMenuItem();
            this.ctmsAttributeCert = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAttrCert = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbNodeIcon)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.ctmsSignature.SuspendLayout();
            this.ctmsPdfDocument.SuspendLayout();
            this.ctmsAttributeCert.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pContent);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            // 
            // treeView1
            // 
            this.treeView1.AllowDrop = true;
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedNodes = ((System.Collections.Generic.List<System.Windows.Forms.TreeNode>)(resources.GetObject("treeView1.SelectedNodes")));
            this.treeView1.ShowRootLines = false;
            this.treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            this.treeView1.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseDoubleClick);
            this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyDown);
            this.treeView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyUp);
            // 
            // pContent
            // 
            resources.ApplyResources(this.pContent, "pContent");
            this.pContent.Name = "pContent";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.panel1.Controls.Add(this.lblNodeName);
            this.panel1.Controls.Add(this.pbNodeIcon);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lblNodeName
            // 
            resources.ApplyResources(this.lblNodeName, "lblNodeName");
            this.lblNodeName.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblNodeName.Name = "lblNodeName";
            // 
            // pbNodeIcon
            // 
            resources.ApplyResources(this.pbNodeIcon, "pbNodeIcon");
            this.pbNodeIcon.Name = "pbNodeIcon";
            this.pbNodeIcon.TabStop = false;
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiFile,
            this.tsmiMainSign,
            this.tsmiVerify,
            this.tsmiAcknowledgement});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // tsmiFile
            // 
            this.tsmiFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSendAsEmail,
            this.tsmiSendOnline,
            this.toolStripSeparator17,
            this.tsmiSendToArchive});
            this.tsmiFile.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.tsmiFile.Name = "tsmiFile";
            resources.ApplyResources(this.tsmiFile, "tsmiFile");
            // 
            // tsmiSendAsEmail
            // 
            this.tsmiSendAsEmail.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiSendAsEmail.MergeIndex = 7;
            this.tsmiSendAsEmail.Name = "tsmiSendAsEmail";
            resources.ApplyResources(this.tsmiSendAsEmail, "tsmiSendAsEmail");
            this.tsmiSendAsEmail.Click += new System.EventHandler(this.sendMail_Click);
            // 
            // tsmiSendOnline
            // 
            this.tsmiSendOnline.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiSendOnline.MergeIndex = 8;
            this.tsmiSendOnline.Name = "tsmiSendOnline";
            resources.ApplyResources(this.tsmiSendOnline, "tsmiSendOnline");
            this.tsmiSendOnline.Click += new System.EventHandler(this.sendOnline_Click);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparator17.MergeIndex = 9;
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            resources.ApplyResources(this.toolStripSeparator17, "toolStripSeparator17");
            // 
            // tsmiSendToArchive
            // 
            this.tsmiSendToArchive.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiSendToArchive.MergeIndex = 9;
            this.tsmiSendToArchive.Name = "tsmiSendToArchive";
            resources.ApplyResources(this.tsmiSendToArchive, "tsmiSendToArchive");
            this.tsmiSendToArchive.Click += new System.EventHandler(this.sendToArchive_Click);
            // 
            // tsmiMainSign
            // 
            this.tsmiMainSign.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSign,
            this.tsmiSignMobile,
            this.toolStripSeparator5,
            this.tsmiDeleteSig,
            this.toolStripSeparator4,
            this.tsmiSignatureDetails});
            this.tsmiMainSign.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiMainSign.MergeIndex = 1;
            this.tsmiMainSign.Name = "tsmiMainSign";
            resources.ApplyResources(this.tsmiMainSign, "tsmiMainSign");
            // 
            // tsmiSign
            // 
            this.tsmiSign.Name = "tsmiSign";
            resources.ApplyResources(this.tsmiSign, "tsmiSign");
            this.tsmiSign.Click += new System.EventHandler(this.Sign_Click);
            // 
            // tsmiSignMobile
            // 
            this.tsmiSignMobile.Name = "tsmiSignMobile";
            resources.ApplyResources(this.tsmiSignMobile, "tsmiSignMobile");
            this.tsmiSignMobile.Click += new System.EventHandler(this.SignMobile_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // tsmiDeleteSig
            // 
            this.tsmiDeleteSig.Name = "tsmiDeleteSig";
            resources.ApplyResources(this.tsmiDeleteSig, "tsmiDeleteSig");
            this.tsmiDeleteSig.Click += new System.EventHandler(this.tsmiSignatureDelete_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // tsmiSignatureDetails
            // 
            this.tsmiSignatureDetails.Name = "tsmiSignatureDetails";
            resources.ApplyResources(this.tsmiSignatureDetails, "tsmiSignatureDetails");
            this.tsmiSignatureDetails.Click += new System.EventHandler(this.tsmiSignatureDetails_Click);
            // 
            // tsmiVerify
            // 
            this.tsmiVerify.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiValidateSignature,
            this.tsmiCertificateDetails});
            this.tsmiVerify.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiVerify.MergeIndex = 2;
            this.tsmiVerify.Name = "tsmiVerify";
            resources.ApplyResources(this.tsmiVerify, "tsmiVerify");
            // 
            // tsmiValidateSignature
            // 
            this.tsmiValidateSignature.Name = "tsmiValidateSignature";
            resources.ApplyResources(this.tsmiValidateSignature, "tsmiValidateSignature");
            this.tsmiValidateSignature.Click += new System.EventHandler(this.tsmiValidateSignature_Click);
            // 
            // tsmiCertificateDetails
            // 
            this.tsmiCertificateDetails.Name = "tsmiCertificateDetails";
            resources.ApplyResources(this.tsmiCertificateDetails, "tsmiCertificateDetails");
            this.tsmiCertificateDetails.Click += new System.EventHandler(this.tsmiCertificateDetails_Click);
            // 
            // tsmiAcknowledgement
            // 
            this.tsmiAcknowledgement.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCreateAck});
            this.tsmiAcknowledgement.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiAcknowledgement.MergeIndex = 3;
            this.tsmiAcknowledgement.Name = "tsmiAcknowledgement";
            resources.ApplyResources(this.tsmiAcknowledgement, "tsmiAcknowledgement");
            // 
            // tsmiCreateAck
            // 
            this.tsmiCreateAck.Name = "tsmiCreateAck";
            resources.ApplyResources(this.tsmiCreateAck, "tsmiCreateAck");
            this.tsmiCreateAck.Click += new System.EventHandler(this.tsmiCreateAck_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnSendAsEmail,
            this.tsbtnSign,
            this.tsbtnMobileSign,
            this.tsbtnValidateSignature,
            this.tsbtnCreateAck});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Stretch = true;
            // 
            // tsbtnSendAsEmail
            // 
            this.tsbtnSendAsEmail.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnSendAsEmail.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.tb5;
            resources.ApplyResources(this.tsbtnSendAsEmail, "tsbtnSendAsEmail");
            this.tsbtnSendAsEmail.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnSendAsEmail.MergeIndex = 5;
            this.tsbtnSendAsEmail.Name = "tsbtnSendAsEmail";
            this.tsbtnSendAsEmail.Click += new System.EventHandler(this.sendMail_Click);
            // 
            // tsbtnSign
            // 
            this.tsbtnSign.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnSign.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiBesSign,
            this.tsmiTSign,
            this.tsmiASign});
            resources.ApplyResources(this.tsbtnSign, "tsbtnSign");
            this.tsbtnSign.Name = "tsbtnSign";
            this.tsbtnSign.ButtonClick += new System.EventHandler(this.Sign_Click);
            // 
            // tsmiBesSign
            // 
            resources.ApplyResources(this.tsmiBesSign, "tsmiBesSign");
            this.tsmiBesSign.Name = "tsmiBesSign";
            this.tsmiBesSign.Click += new System.EventHandler(this.tsmiBesSign_Click);
            // 
            // tsmiTSign
            // 
            resources.ApplyResources(this.tsmiTSign, "tsmiTSign");
            this.tsmiTSign.Name = "tsmiTSign";
            this.tsmiTSign.Click += new System.EventHandler(this.tsmiTSign_Click);
            // 
            // tsmiASign
            // 
            resources.ApplyResources(this.tsmiASign, "tsmiASign");
            this.tsmiASign.Name = "tsmiASign";
            this.tsmiASign.Click += new System.EventHandler(this.tsmiASign_Click);
            // 
            // tsbtnMobileSign
            // 
            this.tsbtnMobileSign.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnMobileSign.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMobileBesSign,
            this.tsmiMobileTSign,
            this.tsmiMobileASign});
            resources.ApplyResources(this.tsbtnMobileSign, "tsbtnMobileSign");
            this.tsbtnMobileSign.Name = "tsbtnMobileSign";
            this.tsbtnMobileSign.ButtonClick += new System.EventHandler(this.SignMobile_Click);
            // 
            // tsmiMobileBesSign
            // 
            resources.ApplyResources(this.tsmiMobileBesSign, "tsmiMobileBesSign");
            this.tsmiMobileBesSign.Name = "tsmiMobileBesSign";
            this.tsmiMobileBesSign.Click += new System.EventHandler(this.tsmiBesSign_Click);
            // 
            // tsmiMobileTSign
            // 
            resources.ApplyResources(this.tsmiMobileTSign, "tsmiMobileTSign");
            this.tsmiMobileTSign.Name = "tsmiMobileTSign";
            this.tsmiMobileTSign.Click += new System.EventHandler(this.tsmiTSign_Click);
            // 
            // tsmiMobileASign
            // 
            resources.ApplyResources(this.tsmiMobileASign, "tsmiMobileASign");
            this.tsmiMobileASign.Name = "tsmiMobileASign";
            this.tsmiMobileASign.Click += new System.EventHandler(this.tsmiASign_Click);
            // 
            // tsbtnValidateSignature
            // 
            this.tsbtnValidateSignature.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnValidateSignature.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.tb13;
            resources.ApplyResources(this.tsbtnValidateSignature, "tsbtnValidateSignature");
            this.tsbtnValidateSignature.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnValidateSignature.MergeIndex = 7;
            this.tsbtnValidateSignature.Name = "tsbtnValidateSignature";
            this.tsbtnValidateSignature.Click += new System.EventHandler(this.tsmiValidateSignature_Click);
            // 
            // tsbtnCreateAck
            // 
            this.tsbtnCreateAck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnCreateAck.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAckBes,
            this.tsmiAckT,
            this.tsmiAckA});
            resources.ApplyResources(this.tsbtnCreateAck, "tsbtnCreateAck");
            this.tsbtnCreateAck.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnCreateAck.MergeIndex = 16;
            this.tsbtnCreateAck.Name = "tsbtnCreateAck";
            this.tsbtnCreateAck.ButtonClick += new System.EventHandler(this.tsmiCreateAck_Click);
            // 
            // tsmiAckBes
            // 
            resources.ApplyResources(this.tsmiAckBes, "tsmiAckBes");
            this.tsmiAckBes.Name = "tsmiAckBes";
            this.tsmiAckBes.Click += new System.EventHandler(this.tsmiBesSign_Click);
            // 
            // tsmiAckT
            // 
            resources.ApplyResources(this.tsmiAckT, "tsmiAckT");
            this.tsmiAckT.Name = "tsmiAckT";
            this.tsmiAckT.Click += new System.EventHandler(this.tsmiTSign_Click);
            // 
            // tsmiAckA
            // 
            resources.ApplyResources(this.tsmiAckA, "tsmiAckA");
            this.tsmiAckA.Name = "tsmiAckA";
            this.tsmiAckA.Click += new System.EventHandler(this.tsmiASign_Click);
            // 
            // ctmsSignature
            // 
            this.ctmsSignature.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmsSignature.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctsmiValidateSignature,
            this.toolStripSeparator1,
            this.ctsmiCertificateDetails,
            this.ctsmiSignatureDetails,
            this.toolStripSeparator3,
            this.tsmiDelete});
            this.ctmsSignature.Name = "ctmsSignature";
            resources.ApplyResources(this.ctmsSignature, "ctmsSignature");
            // 
            // ctsmiValidateSignature
            // 
            this.ctsmiValidateSignature.Name = "ctsmiValidateSignature";
            resources.ApplyResources(this.ctsmiValidateSignature, "ctsmiValidateSignature");
            this.ctsmiValidateSignature.Click += new System.EventHandler(this.tsmiValidateSignature_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // ctsmiCertificateDetails
            // 
            this.ctsmiCertificateDetails.Name = "ctsmiCertificateDetails";
            resources.ApplyResources(this.ctsmiCertificateDetails, "ctsmiCertificateDetails");
            this.ctsmiCertificateDetails.Click += new System.EventHandler(this.tsmiCertificateDetails_Click);
            // 
            // ctsmiSignatureDetails
            // 
            this.ctsmiSignatureDetails.Name = "ctsmiSignatureDetails";
            resources.ApplyResources(this.ctsmiSignatureDetails, "ctsmiSignatureDetails");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // tsmiDelete
            // 
            this.tsmiDelete.Name = "tsmiDelete";
            resources.ApplyResources(this.tsmiDelete, "tsmiDelete");
            this.tsmiDelete.Click += new System.EventHandler(this.tsmiSignatureDelete_Click);
            // 
            // ctmsPdfDocument
            // 
            this.ctmsPdfDocument.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmsPdfDocument.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctsmiSign,
            this.ctsmiSignMobile,
            this.ctsmiCreateAck,
            this.toolStripSeparator2,
            this.ctsmiSendAsEmail,
            this.ctsmiSendOnline});
            this.ctmsPdfDocument.Name = "ctmsPdfDocument";
            resources.ApplyResources(this.ctmsPdfDocument, "ctmsPdfDocument");
            // 
            // ctsmiSign
            // 
            this.ctsmiSign.Name = "ctsmiSign";
            resources.ApplyResources(this.ctsmiSign, "ctsmiSign");
            this.ctsmiSign.Click += new System.EventHandler(this.Sign_Click);
            // 
            // ctsmiSignMobile
            // 
            this.ctsmiSignMobile.Name = "ctsmiSignMobile";
            resources.ApplyResources(this.ctsmiSignMobile, "ctsmiSignMobile");
            this.ctsmiSignMobile.Click += new System.EventHandler(this.SignMobile_Click);
            // 
            // ctsmiCreateAck
            // 
            this.ctsmiCreateAck.Name = "ctsmiCreateAck";
            resources.ApplyResources(this.ctsmiCreateAck, "ctsmiCreateAck");
            this.ctsmiCreateAck.Click += new System.EventHandler(this.tsmiCreateAck_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // ctsmiSendAsEmail
            // 
            this.ctsmiSendAsEmail.Name = "ctsmiSendAsEmail";
            resources.ApplyResources(this.ctsmiSendAsEmail, "ctsmiSendAsEmail");
            this.ctsmiSendAsEmail.Click += new System.EventHandler(this.sendMail_Click);
            // 
            // ctsmiSendOnline
            // 
            this.ctsmiSendOnline.Name = "ctsmiSendOnline";
            resources.ApplyResources(this.ctsmiSendOnline, "ctsmiSendOnline");
            this.ctsmiSendOnline.Click += new System.EventHandler(this.sendOnline_Click);
            // 
            // ctmsAttributeCert
            // 
            this.ctmsAttributeCert.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAttrCert});
            this.ctmsAttributeCert.Name = "ctmsAttributeCert";
            resources.ApplyResources(this.ctmsAttributeCert, "ctmsAttributeCert");
            // 
            // tsmiAttrCert
            // 
            this.tsmiAttrCert.Name = "tsmiAttrCert";
            resources.ApplyResources(this.tsmiAttrCert, "tsmiAttrCert");
            this.tsmiAttrCert.Click += new System.EventHandler(this.tsmiAttr_Click);
            // 
            // PdfView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Name = "PdfView";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbNodeIcon)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ctmsSignature.ResumeLayout(false);
            this.ctmsPdfDocument.ResumeLayout(false);
            this.ctmsAttributeCert.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainSign;
        private System.Windows.Forms.ToolStripMenuItem tsmiSign;
        private System.Windows.Forms.ToolStripMenuItem tsmiVerify;
        private System.Windows.Forms.ToolStripMenuItem tsmiValidateSignature;
        private System.Windows.Forms.ToolStripMenuItem tsmiCertificateDetails;
        private System.Windows.Forms.ToolStripMenuItem tsmiAcknowledgement;
        private System.Windows.Forms.ToolStripMenuItem tsmiCreateAck;
        private System.Windows.Forms.ToolStripButton tsbtnSendAsEmail;
        private System.Windows.Forms.ToolStripButton tsbtnValidateSignature;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pContent;
        private System.Windows.Forms.PictureBox pbNodeIcon;
        private System.Windows.Forms.Label lblNodeName;
        private Dalbetec.eSzigno.Client.Shared.HighlightableTree treeView1;
        private System.Windows.Forms.ContextMenuStrip ctmsSignature;
        private System.Windows.Forms.ContextMenuStrip ctmsPdfDocument;
        private System.Windows.Forms.ToolStripMenuItem ctsmiValidateSignature;
        private System.Windows.Forms.ToolStripMenuItem ctsmiCertificateDetails;
        private System.Windows.Forms.ToolStripMenuItem tsmiSignatureDetails;
        private System.Windows.Forms.ToolStripMenuItem ctsmiSign;
        private System.Windows.Forms.ToolStripMenuItem ctsmiCreateAck;
        private System.Windows.Forms.ToolStripMenuItem ctsmiSignatureDetails;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem ctsmiSendAsEmail;
        private System.Windows.Forms.ToolStripMenuItem tsmiFile;
        private System.Windows.Forms.ToolStripMenuItem tsmiSendAsEmail;
        private System.Windows.Forms.ToolStripMenuItem tsmiSendOnline;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.ToolStripMenuItem ctsmiSendOnline;
        private System.Windows.Forms.ToolStripMenuItem ctsmiSignMobile;
        private System.Windows.Forms.ToolStripMenuItem tsmiSignMobile;
        private System.Windows.Forms.ToolStripMenuItem tsmiSendToArchive;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteSig;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ContextMenuStrip ctmsAttributeCert;
        private System.Windows.Forms.ToolStripMenuItem tsmiAttrCert;
        private System.Windows.Forms.ToolStripSplitButton tsbtnSign;
        private System.Windows.Forms.ToolStripMenuItem tsmiBesSign;
        private System.Windows.Forms.ToolStripMenuItem tsmiTSign;
        private System.Windows.Forms.ToolStripMenuItem tsmiASign;
        private System.Windows.Forms.ToolStripSplitButton tsbtnMobileSign;
        private System.Windows.Forms.ToolStripMenuItem tsmiMobileBesSign;
        private System.Windows.Forms.ToolStripMenuItem tsmiMobileTSign;
        private System.Windows.Forms.ToolStripMenuItem tsmiMobileASign;
        private System.Windows.Forms.ToolStripSplitButton tsbtnCreateAck;
        private System.Windows.Forms.ToolStripMenuItem tsmiAckBes;
        private System.Windows.Forms.ToolStripMenuItem tsmiAckT;
        private System.Windows.Forms.ToolStripMenuItem tsmiAckA;
    }
}
