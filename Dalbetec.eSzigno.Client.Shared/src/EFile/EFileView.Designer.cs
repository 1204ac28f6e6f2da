namespace Dalbetec.eSzigno.Client.Shared.EFile
{
    partial class EFileView
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Panel panel1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EFileView));
            this.pbNodeIcon = new System.Windows.Forms.PictureBox();
            this.lblNodeName = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pContent = new System.Windows.Forms.Panel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsmiFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiMetadata = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiEdossierCertEncrypt = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiEdossierSymmEncrypt = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCompany = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiSendAsEmail = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSendToEKapu = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSendOnline = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSendArchive = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiEditDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiExportDoc = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiExportToNewDossier = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiDeleteDoc = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRenameDoc = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiDocumentCertEncrypt = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDocumentSymmEncrypt = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator24 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiInsertDoc = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiScanner = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDocMetadata = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainSign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSignAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMobile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCounterSign = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator25 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiDeleteSignature = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator26 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiSignatureDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiVerify = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiValidateSignature = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiValidateWithXAdESTypeChange = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiValidateWithXAdESTypeChangeToBasic = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiValidateWithXAdESTypeChangeToT = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiValidateWithXAdESTypeChangeToA = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiCertificateDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAcknowledgement = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCreateAck = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCheckAck = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAcknowledgementView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbtnInsertDoc = new System.Windows.Forms.ToolStripButton();
            this.tsbtnExportDoc = new System.Windows.Forms.ToolStripButton();
            this.tsbtnDeleteDoc = new System.Windows.Forms.ToolStripButton();
            this.tsbtnSendAsEmail = new System.Windows.Forms.ToolStripButton();
            this.tsbtnSign = new System.Windows.Forms.ToolStripSplitButton();
            this.tsmiBesSign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTSign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiASign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnMobileSign = new System.Windows.Forms.ToolStripSplitButton();
            this.tsmiMobileBesSign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMobileTSign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMobileASign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnSignAll = new System.Windows.Forms.ToolStripSplitButton();
            this.tsmiMassBesSign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMassTSign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMassASign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnCounterSign = new System.Windows.Forms.ToolStripSplitButton();
            this.tsmiCounterSignBes = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCounterSignT = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCounterSignA = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnValidateSignature = new System.Windows.Forms.ToolStripButton();
            this.tsbtnCreateAck = new System.Windows.Forms.ToolStripSplitButton();
            this.tsmiAckBes = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAckT = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAckA = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnCheckAck = new System.Windows.Forms.ToolStripButton();
            this.tsbtnScanner = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnSchema = new System.Windows.Forms.ToolStripLabel();
            this.ctmsDocument = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctsmiEditDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ctsmiExportDoc = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiExportToNewDossier = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiMetadata = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.ctsmiDocumentCertEncrypt = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiDocumentSymmEncrypt = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.ctsmiDeleteDoc = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiRenameDoc = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.ctsmiSignDoc = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiMobile = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiCounterSign = new System.Windows.Forms.ToolStripMenuItem();
            this.ctmsDossier = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctsmiInsertDoc = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiScanner = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.ctsmiSignDossier = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiSignAll = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiCounterSignDossier = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.ctsmiEFileMetadata = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiEdossierCertEncrypt = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiEdossierSymmEncrypt = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiCompany = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.ctsmiCreateAck = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiSendAsEmail = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiSendOnline = new System.Windows.Forms.ToolStripMenuItem();
            this.ctmsSignature = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctsmiValidateSignature = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.ctsmiCertificateDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiSignatureDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.ctsmiDeleteSignature = new System.Windows.Forms.ToolStripMenuItem();
            this.ctmsAttributeCert = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAttr = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.treeView1 = new HighlightableTree();
            panel1 = new System.Windows.Forms.Panel();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbNodeIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.ctmsDocument.SuspendLayout();
            this.ctmsDossier.SuspendLayout();
            this.ctmsSignature.SuspendLayout();
            this.ctmsAttributeCert.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            panel1.Controls.Add(this.pbNodeIcon);
            panel1.Controls.Add(this.lblNodeName);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // pbNodeIcon
            // 
            resources.ApplyResources(this.pbNodeIcon, "pbNodeIcon");
            this.pbNodeIcon.Name = "pbNodeIcon";
            this.pbNodeIcon.TabStop = false;
            // 
            // lblNodeName
            // 
            resources.ApplyResources(this.lblNodeName, "lblNodeName");
            this.lblNodeName.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblNodeName.Name = "lblNodeName";
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.SystemColors.ControlLight;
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
            this.splitContainer1.Panel2.Controls.Add(panel1);
            // 
            // pContent
            // 
            this.pContent.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.pContent, "pContent");
            this.pContent.Name = "pContent";
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiFile,
            this.tsmiDocument,
            this.tsmiMainSign,
            this.tsmiVerify,
            this.tsmiAcknowledgement});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // tsmiFile
            // 
            this.tsmiFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator7,
            this.tsmiMetadata,
            this.tsmiEdossierCertEncrypt,
            this.tsmiEdossierSymmEncrypt,
            this.tsmiCompany,
            this.toolStripSeparator14,
            this.tsmiSendAsEmail,
            this.tsmiSendToEKapu,
            this.tsmiSendOnline,
            this.tsmiSendArchive});
            this.tsmiFile.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.tsmiFile.Name = "tsmiFile";
            resources.ApplyResources(this.tsmiFile, "tsmiFile");
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparator7.MergeIndex = 6;
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // tsmiMetadata
            // 
            this.tsmiMetadata.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiMetadata.MergeIndex = 7;
            this.tsmiMetadata.Name = "tsmiMetadata";
            resources.ApplyResources(this.tsmiMetadata, "tsmiMetadata");
            this.tsmiMetadata.Click += new System.EventHandler(this.tsmiMetadata_Click);
            // 
            // tsmiEdossierCertEncrypt
            // 
            this.tsmiEdossierCertEncrypt.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiEdossierCertEncrypt.MergeIndex = 8;
            this.tsmiEdossierCertEncrypt.Name = "tsmiEdossierCertEncrypt";
            resources.ApplyResources(this.tsmiEdossierCertEncrypt, "tsmiEdossierCertEncrypt");
            this.tsmiEdossierCertEncrypt.Click += new System.EventHandler(this.EdossierCertEncrypt_Click);
            // 
            // tsmiEdossierSymmEncrypt
            // 
            this.tsmiEdossierSymmEncrypt.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiEdossierSymmEncrypt.MergeIndex = 9;
            this.tsmiEdossierSymmEncrypt.Name = "tsmiEdossierSymmEncrypt";
            resources.ApplyResources(this.tsmiEdossierSymmEncrypt, "tsmiEdossierSymmEncrypt");
            this.tsmiEdossierSymmEncrypt.Click += new System.EventHandler(this.EdossierSymmEncrypt_Click);
            // 
            // tsmiCompany
            // 
            this.tsmiCompany.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiCompany.MergeIndex = 11;
            this.tsmiCompany.Name = "tsmiCompany";
            resources.ApplyResources(this.tsmiCompany, "tsmiCompany");
            this.tsmiCompany.Click += new System.EventHandler(this.menuCompany_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparator14.MergeIndex = 12;
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            resources.ApplyResources(this.toolStripSeparator14, "toolStripSeparator14");
            // 
            // tsmiSendAsEmail
            // 
            this.tsmiSendAsEmail.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiSendAsEmail.MergeIndex = 13;
            this.tsmiSendAsEmail.Name = "tsmiSendAsEmail";
            resources.ApplyResources(this.tsmiSendAsEmail, "tsmiSendAsEmail");
            this.tsmiSendAsEmail.Click += new System.EventHandler(this.sendMail_Click);
            // 
            // tsmiSendToEKapu
            // 
            this.tsmiSendToEKapu.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiSendToEKapu.MergeIndex = 14;
            this.tsmiSendToEKapu.Name = "tsmiSendToEKapu";
            resources.ApplyResources(this.tsmiSendToEKapu, "tsmiSendToEKapu");
            this.tsmiSendToEKapu.Click += new System.EventHandler(this.tsmiSendToEKapu_Click);
            // 
            // tsmiSendOnline
            // 
            this.tsmiSendOnline.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiSendOnline.MergeIndex = 15;
            this.tsmiSendOnline.Name = "tsmiSendOnline";
            resources.ApplyResources(this.tsmiSendOnline, "tsmiSendOnline");
            this.tsmiSendOnline.Click += new System.EventHandler(this.sendOnline_Click);
            // 
            // tsmiSendArchive
            // 
            this.tsmiSendArchive.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiSendArchive.MergeIndex = 16;
            this.tsmiSendArchive.Name = "tsmiSendArchive";
            resources.ApplyResources(this.tsmiSendArchive, "tsmiSendArchive");
            this.tsmiSendArchive.Click += new System.EventHandler(this.tsmiSendArchive_Click);
            // 
            // tsmiDocument
            // 
            this.tsmiDocument.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiEditDocument,
            this.toolStripSeparator21,
            this.tsmiExportDoc,
            this.tsmiExportToNewDossier,
            this.toolStripSeparator22,
            this.tsmiDeleteDoc,
            this.tsmiRenameDoc,
            this.toolStripSeparator11,
            this.tsmiDocumentCertEncrypt,
            this.tsmiDocumentSymmEncrypt,
            this.toolStripSeparator24,
            this.tsmiInsertDoc,
            this.tsmiScanner,
            this.tsmiDocMetadata});
            this.tsmiDocument.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiDocument.MergeIndex = 1;
            this.tsmiDocument.Name = "tsmiDocument";
            resources.ApplyResources(this.tsmiDocument, "tsmiDocument");
            // 
            // tsmiEditDocument
            // 
            this.tsmiEditDocument.Name = "tsmiEditDocument";
            resources.ApplyResources(this.tsmiEditDocument, "tsmiEditDocument");
            this.tsmiEditDocument.Click += new System.EventHandler(this.EditDocument_Click);
            // 
            // toolStripSeparator21
            // 
            this.toolStripSeparator21.Name = "toolStripSeparator21";
            resources.ApplyResources(this.toolStripSeparator21, "toolStripSeparator21");
            // 
            // tsmiExportDoc
            // 
            this.tsmiExportDoc.Name = "tsmiExportDoc";
            resources.ApplyResources(this.tsmiExportDoc, "tsmiExportDoc");
            this.tsmiExportDoc.Click += new System.EventHandler(this.ExportDoc_Click);
            // 
            // tsmiExportToNewDossier
            // 
            this.tsmiExportToNewDossier.Name = "tsmiExportToNewDossier";
            resources.ApplyResources(this.tsmiExportToNewDossier, "tsmiExportToNewDossier");
            this.tsmiExportToNewDossier.Click += new System.EventHandler(this.ExportToNewDossier_Click);
            // 
            // toolStripSeparator22
            // 
            this.toolStripSeparator22.Name = "toolStripSeparator22";
            resources.ApplyResources(this.toolStripSeparator22, "toolStripSeparator22");
            // 
            // tsmiDeleteDoc
            // 
            this.tsmiDeleteDoc.Name = "tsmiDeleteDoc";
            resources.ApplyResources(this.tsmiDeleteDoc, "tsmiDeleteDoc");
            this.tsmiDeleteDoc.Click += new System.EventHandler(this.DeleteDoc_Click);
            // 
            // tsmiRenameDoc
            // 
            this.tsmiRenameDoc.Name = "tsmiRenameDoc";
            resources.ApplyResources(this.tsmiRenameDoc, "tsmiRenameDoc");
            this.tsmiRenameDoc.Click += new System.EventHandler(this.RenameDoc_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            // 
            // tsmiDocumentCertEncrypt
            // 
            this.tsmiDocumentCertEncrypt.Name = "tsmiDocumentCertEncrypt";
            resources.ApplyResources(this.tsmiDocumentCertEncrypt, "tsmiDocumentCertEncrypt");
            this.tsmiDocumentCertEncrypt.Click += new System.EventHandler(this.DocumentCertEncrypt_Click);
            // 
            // tsmiDocumentSymmEncrypt
            // 
            this.tsmiDocumentSymmEncrypt.Name = "tsmiDocumentSymmEncrypt";
            resources.ApplyResources(this.tsmiDocumentSymmEncrypt, "tsmiDocumentSymmEncrypt");
            this.tsmiDocumentSymmEncrypt.Click += new System.EventHandler(this.DocumentSymmEncrypt_Click);
            // 
            // toolStripSeparator24
            // 
            this.toolStripSeparator24.Name = "toolStripSeparator24";
            resources.ApplyResources(this.toolStripSeparator24, "toolStripSeparator24");
            // 
            // tsmiInsertDoc
            // 
            this.tsmiInsertDoc.Name = "tsmiInsertDoc";
            resources.ApplyResources(this.tsmiInsertDoc, "tsmiInsertDoc");
            this.tsmiInsertDoc.Click += new System.EventHandler(this.InsertDoc_Click);
            // 
            // tsmiScanner
            // 
            this.tsmiScanner.Name = "tsmiScanner";
            resources.ApplyResources(this.tsmiScanner, "tsmiScanner");
            this.tsmiScanner.Click += new System.EventHandler(this.InsertFromScanner_Click);
            // 
            // tsmiDocMetadata
            // 
            this.tsmiDocMetadata.Name = "tsmiDocMetadata";
            resources.ApplyResources(this.tsmiDocMetadata, "tsmiDocMetadata");
            this.tsmiDocMetadata.Click += new System.EventHandler(this.dokumentumMetaadataiToolStripMenuItem_Click);
            // 
            // tsmiMainSign
            // 
            this.tsmiMainSign.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSign,
            this.tsmiSignAll,
            this.tsmiMobile,
            this.tsmiCounterSign,
            this.toolStripSeparator25,
            this.tsmiDeleteSignature,
            this.toolStripSeparator26,
            this.tsmiSignatureDetails});
            this.tsmiMainSign.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiMainSign.MergeIndex = 2;
            this.tsmiMainSign.Name = "tsmiMainSign";
            resources.ApplyResources(this.tsmiMainSign, "tsmiMainSign");
            // 
            // tsmiSign
            // 
            this.tsmiSign.Name = "tsmiSign";
            resources.ApplyResources(this.tsmiSign, "tsmiSign");
            this.tsmiSign.Click += new System.EventHandler(this.Sign_Click);
            // 
            // tsmiSignAll
            // 
            this.tsmiSignAll.Name = "tsmiSignAll";
            resources.ApplyResources(this.tsmiSignAll, "tsmiSignAll");
            this.tsmiSignAll.Click += new System.EventHandler(this.SignAll_Click);
            // 
            // tsmiMobile
            // 
            this.tsmiMobile.Name = "tsmiMobile";
            resources.ApplyResources(this.tsmiMobile, "tsmiMobile");
            this.tsmiMobile.Click += new System.EventHandler(this.SignMobile_Click);
            // 
            // tsmiCounterSign
            // 
            this.tsmiCounterSign.Name = "tsmiCounterSign";
            resources.ApplyResources(this.tsmiCounterSign, "tsmiCounterSign");
            this.tsmiCounterSign.Click += new System.EventHandler(this.CounterSign_Click);
            // 
            // toolStripSeparator25
            // 
            this.toolStripSeparator25.Name = "toolStripSeparator25";
            resources.ApplyResources(this.toolStripSeparator25, "toolStripSeparator25");
            // 
            // tsmiDeleteSignature
            // 
            this.tsmiDeleteSignature.Name = "tsmiDeleteSignature";
            resources.ApplyResources(this.tsmiDeleteSignature, "tsmiDeleteSignature");
            this.tsmiDeleteSignature.Click += new System.EventHandler(this.DeleteSignature_Click);
            // 
            // toolStripSeparator26
            // 
            this.toolStripSeparator26.Name = "toolStripSeparator26";
            resources.ApplyResources(this.toolStripSeparator26, "toolStripSeparator26");
            // 
            // tsmiSignatureDetails
            // 
            this.tsmiSignatureDetails.Name = "tsmiSignatureDetails";
            resources.ApplyResources(this.tsmiSignatureDetails, "tsmiSignatureDetails");
            this.tsmiSignatureDetails.Click += new System.EventHandler(this.SignatureDetails_Click);
            // 
            // tsmiVerify
            // 
            this.tsmiVerify.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiValidateSignature,
            this.tsmiValidateWithXAdESTypeChange,
            this.toolStripSeparator6,
            this.tsmiCertificateDetails});
            this.tsmiVerify.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiVerify.MergeIndex = 3;
            this.tsmiVerify.Name = "tsmiVerify";
            resources.ApplyResources(this.tsmiVerify, "tsmiVerify");
            // 
            // tsmiValidateSignature
            // 
            this.tsmiValidateSignature.Name = "tsmiValidateSignature";
            resources.ApplyResources(this.tsmiValidateSignature, "tsmiValidateSignature");
            this.tsmiValidateSignature.Click += new System.EventHandler(this.ValidateSignature_Click);
            // 
            // tsmiValidateWithXAdESTypeChange
            // 
            this.tsmiValidateWithXAdESTypeChange.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiValidateWithXAdESTypeChangeToBasic,
            this.tsmiValidateWithXAdESTypeChangeToT,
            this.tsmiValidateWithXAdESTypeChangeToA});
            this.tsmiValidateWithXAdESTypeChange.Name = "tsmiValidateWithXAdESTypeChange";
            resources.ApplyResources(this.tsmiValidateWithXAdESTypeChange, "tsmiValidateWithXAdESTypeChange");
            // 
            // tsmiValidateWithXAdESTypeChangeToBasic
            // 
            this.tsmiValidateWithXAdESTypeChangeToBasic.Name = "tsmiValidateWithXAdESTypeChangeToBasic";
            resources.ApplyResources(this.tsmiValidateWithXAdESTypeChangeToBasic, "tsmiValidateWithXAdESTypeChangeToBasic");
            this.tsmiValidateWithXAdESTypeChangeToBasic.Click += new System.EventHandler(this.tsmiValidateWithXAdESTypeChangeToBES_Click);
            // 
            // tsmiValidateWithXAdESTypeChangeToT
            // 
            this.tsmiValidateWithXAdESTypeChangeToT.Name = "tsmiValidateWithXAdESTypeChangeToT";
            resources.ApplyResources(this.tsmiValidateWithXAdESTypeChangeToT, "tsmiValidateWithXAdESTypeChangeToT");
            this.tsmiValidateWithXAdESTypeChangeToT.Click += new System.EventHandler(this.tsmiValidateWithXAdESTypeChangeToT_Click);
            // 
            // tsmiValidateWithXAdESTypeChangeToA
            // 
            this.tsmiValidateWithXAdESTypeChangeToA.Name = "tsmiValidateWithXAdESTypeChangeToA";
            resources.ApplyResources(this.tsmiValidateWithXAdESTypeChangeToA, "tsmiValidateWithXAdESTypeChangeToA");
            this.tsmiValidateWithXAdESTypeChangeToA.Click += new System.EventHandler(this.tsmiValidateWithXAdESTypeChangeToA_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // tsmiCertificateDetails
            // 
            this.tsmiCertificateDetails.Name = "tsmiCertificateDetails";
            resources.ApplyResources(this.tsmiCertificateDetails, "tsmiCertificateDetails");
            this.tsmiCertificateDetails.Click += new System.EventHandler(this.CertificateDetails_Click);
            // 
            // tsmiAcknowledgement
            // 
            this.tsmiAcknowledgement.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCreateAck,
            this.tsmiCheckAck,
            this.tsmiAcknowledgementView});
            this.tsmiAcknowledgement.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiAcknowledgement.MergeIndex = 4;
            this.tsmiAcknowledgement.Name = "tsmiAcknowledgement";
            resources.ApplyResources(this.tsmiAcknowledgement, "tsmiAcknowledgement");
            // 
            // tsmiCreateAck
            // 
            this.tsmiCreateAck.Name = "tsmiCreateAck";
            resources.ApplyResources(this.tsmiCreateAck, "tsmiCreateAck");
            this.tsmiCreateAck.Click += new System.EventHandler(this.CreateAck_Click);
            // 
            // tsmiCheckAck
            // 
            resources.ApplyResources(this.tsmiCheckAck, "tsmiCheckAck");
            this.tsmiCheckAck.Name = "tsmiCheckAck";
            this.tsmiCheckAck.Click += new System.EventHandler(this.CheckAck_Click);
            // 
            // tsmiAcknowledgementView
            // 
            resources.ApplyResources(this.tsmiAcknowledgementView, "tsmiAcknowledgementView");
            this.tsmiAcknowledgementView.Name = "tsmiAcknowledgementView";
            this.tsmiAcknowledgementView.Click += new System.EventHandler(this.tsmiAcknowledgementView_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparator2.MergeIndex = 8;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparator3.MergeIndex = 14;
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparator4.MergeIndex = 18;
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(30, 30);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnInsertDoc,
            this.tsbtnExportDoc,
            this.tsbtnDeleteDoc,
            this.tsbtnSendAsEmail,
            this.toolStripSeparator2,
            this.tsbtnSign,
            this.tsbtnMobileSign,
            this.tsbtnSignAll,
            this.tsbtnCounterSign,
            this.tsbtnValidateSignature,
            this.toolStripSeparator3,
            this.tsbtnCreateAck,
            this.tsbtnCheckAck,
            this.toolStripSeparator4,
            this.tsbtnScanner,
            this.toolStripSeparator8,
            this.tsbtnSchema});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tsbtnInsertDoc
            // 
            resources.ApplyResources(this.tsbtnInsertDoc, "tsbtnInsertDoc");
            this.tsbtnInsertDoc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnInsertDoc.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnInsertDoc.MergeIndex = 5;
            this.tsbtnInsertDoc.Name = "tsbtnInsertDoc";
            this.tsbtnInsertDoc.Click += new System.EventHandler(this.InsertDoc_Click);
            // 
            // tsbtnExportDoc
            // 
            this.tsbtnExportDoc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnExportDoc, "tsbtnExportDoc");
            this.tsbtnExportDoc.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnExportDoc.MergeIndex = 6;
            this.tsbtnExportDoc.Name = "tsbtnExportDoc";
            this.tsbtnExportDoc.Click += new System.EventHandler(this.ExportDoc_Click);
            // 
            // tsbtnDeleteDoc
            // 
            this.tsbtnDeleteDoc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnDeleteDoc, "tsbtnDeleteDoc");
            this.tsbtnDeleteDoc.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnDeleteDoc.MergeIndex = 7;
            this.tsbtnDeleteDoc.Name = "tsbtnDeleteDoc";
            this.tsbtnDeleteDoc.Click += new System.EventHandler(this.DeleteDoc_Click);
            // 
            // tsbtnSendAsEmail
            // 
            this.tsbtnSendAsEmail.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnSendAsEmail, "tsbtnSendAsEmail");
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
            // tsbtnSignAll
            // 
            this.tsbtnSignAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnSignAll.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMassBesSign,
            this.tsmiMassTSign,
            this.tsmiMassASign});
            resources.ApplyResources(this.tsbtnSignAll, "tsbtnSignAll");
            this.tsbtnSignAll.Name = "tsbtnSignAll";
            this.tsbtnSignAll.ButtonClick += new System.EventHandler(this.SignAll_Click);
            // 
            // tsmiMassBesSign
            // 
            resources.ApplyResources(this.tsmiMassBesSign, "tsmiMassBesSign");
            this.tsmiMassBesSign.Name = "tsmiMassBesSign";
            this.tsmiMassBesSign.Click += new System.EventHandler(this.tsmiBesSign_Click);
            // 
            // tsmiMassTSign
            // 
            resources.ApplyResources(this.tsmiMassTSign, "tsmiMassTSign");
            this.tsmiMassTSign.Name = "tsmiMassTSign";
            this.tsmiMassTSign.Click += new System.EventHandler(this.tsmiTSign_Click);
            // 
            // tsmiMassASign
            // 
            resources.ApplyResources(this.tsmiMassASign, "tsmiMassASign");
            this.tsmiMassASign.Name = "tsmiMassASign";
            this.tsmiMassASign.Click += new System.EventHandler(this.tsmiASign_Click);
            // 
            // tsbtnCounterSign
            // 
            this.tsbtnCounterSign.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnCounterSign.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCounterSignBes,
            this.tsmiCounterSignT,
            this.tsmiCounterSignA});
            resources.ApplyResources(this.tsbtnCounterSign, "tsbtnCounterSign");
            this.tsbtnCounterSign.Name = "tsbtnCounterSign";
            this.tsbtnCounterSign.ButtonClick += new System.EventHandler(this.CounterSign_Click);
            // 
            // tsmiCounterSignBes
            // 
            resources.ApplyResources(this.tsmiCounterSignBes, "tsmiCounterSignBes");
            this.tsmiCounterSignBes.Name = "tsmiCounterSignBes";
            this.tsmiCounterSignBes.Click += new System.EventHandler(this.tsmiBesSign_Click);
            // 
            // tsmiCounterSignT
            // 
            resources.ApplyResources(this.tsmiCounterSignT, "tsmiCounterSignT");
            this.tsmiCounterSignT.Name = "tsmiCounterSignT";
            this.tsmiCounterSignT.Click += new System.EventHandler(this.tsmiTSign_Click);
            // 
            // tsmiCounterSignA
            // 
            resources.ApplyResources(this.tsmiCounterSignA, "tsmiCounterSignA");
            this.tsmiCounterSignA.Name = "tsmiCounterSignA";
            this.tsmiCounterSignA.Click += new System.EventHandler(this.tsmiASign_Click);
            // 
            // tsbtnValidateSignature
            // 
            this.tsbtnValidateSignature.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnValidateSignature, "tsbtnValidateSignature");
            this.tsbtnValidateSignature.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnValidateSignature.MergeIndex = 13;
            this.tsbtnValidateSignature.Name = "tsbtnValidateSignature";
            this.tsbtnValidateSignature.Click += new System.EventHandler(this.ValidateSignature_Click);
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
            this.tsbtnCreateAck.ButtonClick += new System.EventHandler(this.CreateAck_Click);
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
            // tsbtnCheckAck
            // 
            this.tsbtnCheckAck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnCheckAck, "tsbtnCheckAck");
            this.tsbtnCheckAck.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnCheckAck.MergeIndex = 17;
            this.tsbtnCheckAck.Name = "tsbtnCheckAck";
            this.tsbtnCheckAck.Click += new System.EventHandler(this.CheckAck_Click);
            // 
            // tsbtnScanner
            // 
            this.tsbtnScanner.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnScanner, "tsbtnScanner");
            this.tsbtnScanner.Name = "tsbtnScanner";
            this.tsbtnScanner.Click += new System.EventHandler(this.InsertFromScanner_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // tsbtnSchema
            // 
            resources.ApplyResources(this.tsbtnSchema, "tsbtnSchema");
            this.tsbtnSchema.Name = "tsbtnSchema";
            // 
            // ctmsDocument
            // 
            this.ctmsDocument.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmsDocument.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctsmiEditDocument,
            this.toolStripSeparator1,
            this.ctsmiExportDoc,
            this.ctsmiExportToNewDossier,
            this.ctsmiMetadata,
            this.toolStripSeparator5,
            this.ctsmiDocumentCertEncrypt,
            this.ctsmiDocumentSymmEncrypt,
            this.toolStripSeparator9,
            this.ctsmiDeleteDoc,
            this.ctsmiRenameDoc,
            this.toolStripSeparator10,
            this.ctsmiSignDoc,
            this.ctsmiMobile,
            this.ctsmiCounterSign});
            this.ctmsDocument.Name = "ctmsDocument";
            resources.ApplyResources(this.ctmsDocument, "ctmsDocument");
            // 
            // ctsmiEditDocument
            // 
            this.ctsmiEditDocument.Name = "ctsmiEditDocument";
            resources.ApplyResources(this.ctsmiEditDocument, "ctsmiEditDocument");
            this.ctsmiEditDocument.Click += new System.EventHandler(this.EditDocument_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // ctsmiExportDoc
            // 
            this.ctsmiExportDoc.Name = "ctsmiExportDoc";
            resources.ApplyResources(this.ctsmiExportDoc, "ctsmiExportDoc");
            this.ctsmiExportDoc.Click += new System.EventHandler(this.ExportDoc_Click);
            // 
            // ctsmiExportToNewDossier
            // 
            this.ctsmiExportToNewDossier.Name = "ctsmiExportToNewDossier";
            resources.ApplyResources(this.ctsmiExportToNewDossier, "ctsmiExportToNewDossier");
            this.ctsmiExportToNewDossier.Click += new System.EventHandler(this.ExportToNewDossier_Click);
            // 
            // ctsmiMetadata
            // 
            this.ctsmiMetadata.Name = "ctsmiMetadata";
            resources.ApplyResources(this.ctsmiMetadata, "ctsmiMetadata");
            this.ctsmiMetadata.Click += new System.EventHandler(this.ctsmiMetadata_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // ctsmiDocumentCertEncrypt
            // 
            this.ctsmiDocumentCertEncrypt.Name = "ctsmiDocumentCertEncrypt";
            resources.ApplyResources(this.ctsmiDocumentCertEncrypt, "ctsmiDocumentCertEncrypt");
            this.ctsmiDocumentCertEncrypt.Click += new System.EventHandler(this.DocumentCertEncrypt_Click);
            // 
            // ctsmiDocumentSymmEncrypt
            // 
            this.ctsmiDocumentSymmEncrypt.Name = "ctsmiDocumentSymmEncrypt";
            resources.ApplyResources(this.ctsmiDocumentSymmEncrypt, "ctsmiDocumentSymmEncrypt");
            this.ctsmiDocumentSymmEncrypt.Click += new System.EventHandler(this.DocumentSymmEncrypt_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // ctsmiDeleteDoc
            // 
            this.ctsmiDeleteDoc.Name = "ctsmiDeleteDoc";
            resources.ApplyResources(this.ctsmiDeleteDoc, "ctsmiDeleteDoc");
            this.ctsmiDeleteDoc.Click += new System.EventHandler(this.DeleteDoc_Click);
            // 
            // ctsmiRenameDoc
            // 
            this.ctsmiRenameDoc.Name = "ctsmiRenameDoc";
            resources.ApplyResources(this.ctsmiRenameDoc, "ctsmiRenameDoc");
            this.ctsmiRenameDoc.Click += new System.EventHandler(this.RenameDoc_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // ctsmiSignDoc
            // 
            this.ctsmiSignDoc.Name = "ctsmiSignDoc";
            resources.ApplyResources(this.ctsmiSignDoc, "ctsmiSignDoc");
            this.ctsmiSignDoc.Click += new System.EventHandler(this.Sign_Click);
            // 
            // ctsmiMobile
            // 
            this.ctsmiMobile.Name = "ctsmiMobile";
            resources.ApplyResources(this.ctsmiMobile, "ctsmiMobile");
            this.ctsmiMobile.Click += new System.EventHandler(this.SignMobile_Click);
            // 
            // ctsmiCounterSign
            // 
            this.ctsmiCounterSign.Name = "ctsmiCounterSign";
            resources.ApplyResources(this.ctsmiCounterSign, "ctsmiCounterSign");
            this.ctsmiCounterSign.Click += new System.EventHandler(this.CounterSign_Click);
            // 
            // ctmsDossier
            // 
            this.ctmsDossier.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmsDossier.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctsmiInsertDoc,
            this.ctsmiScanner,
            this.toolStripSeparator12,
            this.ctsmiSignDossier,
            this.ctsmiSignAll,
            this.ctsmiCounterSignDossier,
            this.toolStripSeparator13,
            this.ctsmiEFileMetadata,
            this.ctsmiEdossierCertEncrypt,
            this.ctsmiEdossierSymmEncrypt,
            this.ctsmiCompany,
            this.toolStripSeparator17,
            this.ctsmiCreateAck,
            this.ctsmiSendAsEmail,
            this.ctsmiSendOnline});
            this.ctmsDossier.Name = "ctmsDossier";
            resources.ApplyResources(this.ctmsDossier, "ctmsDossier");
            // 
            // ctsmiInsertDoc
            // 
            this.ctsmiInsertDoc.Name = "ctsmiInsertDoc";
            resources.ApplyResources(this.ctsmiInsertDoc, "ctsmiInsertDoc");
            this.ctsmiInsertDoc.Click += new System.EventHandler(this.InsertDoc_Click);
            // 
            // ctsmiScanner
            // 
            this.ctsmiScanner.Name = "ctsmiScanner";
            resources.ApplyResources(this.ctsmiScanner, "ctsmiScanner");
            this.ctsmiScanner.Click += new System.EventHandler(this.InsertFromScanner_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            // 
            // ctsmiSignDossier
            // 
            this.ctsmiSignDossier.Name = "ctsmiSignDossier";
            resources.ApplyResources(this.ctsmiSignDossier, "ctsmiSignDossier");
            this.ctsmiSignDossier.Click += new System.EventHandler(this.Sign_Click);
            // 
            // ctsmiSignAll
            // 
            this.ctsmiSignAll.Name = "ctsmiSignAll";
            resources.ApplyResources(this.ctsmiSignAll, "ctsmiSignAll");
            this.ctsmiSignAll.Click += new System.EventHandler(this.SignAll_Click);
            // 
            // ctsmiCounterSignDossier
            // 
            this.ctsmiCounterSignDossier.Name = "ctsmiCounterSignDossier";
            resources.ApplyResources(this.ctsmiCounterSignDossier, "ctsmiCounterSignDossier");
            this.ctsmiCounterSignDossier.Click += new System.EventHandler(this.CounterSign_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
            // 
            // ctsmiEFileMetadata
            // 
            this.ctsmiEFileMetadata.Name = "ctsmiEFileMetadata";
            resources.ApplyResources(this.ctsmiEFileMetadata, "ctsmiEFileMetadata");
            this.ctsmiEFileMetadata.Click += new System.EventHandler(this.ctsmiEFileMetadata_Click);
            // 
            // ctsmiEdossierCertEncrypt
            // 
            this.ctsmiEdossierCertEncrypt.Name = "ctsmiEdossierCertEncrypt";
            resources.ApplyResources(this.ctsmiEdossierCertEncrypt, "ctsmiEdossierCertEncrypt");
            this.ctsmiEdossierCertEncrypt.Click += new System.EventHandler(this.EdossierCertEncrypt_Click);
            // 
            // ctsmiEdossierSymmEncrypt
            // 
            this.ctsmiEdossierSymmEncrypt.Name = "ctsmiEdossierSymmEncrypt";
            resources.ApplyResources(this.ctsmiEdossierSymmEncrypt, "ctsmiEdossierSymmEncrypt");
            this.ctsmiEdossierSymmEncrypt.Click += new System.EventHandler(this.EdossierSymmEncrypt_Click);
            // 
            // ctsmiCompany
            // 
            this.ctsmiCompany.Name = "ctsmiCompany";
            resources.ApplyResources(this.ctsmiCompany, "ctsmiCompany");
            this.ctsmiCompany.Click += new System.EventHandler(this.menuCompany_Click);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            resources.ApplyResources(this.toolStripSeparator17, "toolStripSeparator17");
            // 
            // ctsmiCreateAck
            // 
            this.ctsmiCreateAck.Name = "ctsmiCreateAck";
            resources.ApplyResources(this.ctsmiCreateAck, "ctsmiCreateAck");
            this.ctsmiCreateAck.Click += new System.EventHandler(this.CreateAck_Click);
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
            // ctmsSignature
            // 
            this.ctmsSignature.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmsSignature.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctsmiValidateSignature,
            this.toolStripSeparator18,
            this.ctsmiCertificateDetails,
            this.ctsmiSignatureDetails,
            this.toolStripSeparator19,
            this.ctsmiDeleteSignature});
            this.ctmsSignature.Name = "ctmsSignature";
            resources.ApplyResources(this.ctmsSignature, "ctmsSignature");
            // 
            // ctsmiValidateSignature
            // 
            this.ctsmiValidateSignature.Name = "ctsmiValidateSignature";
            resources.ApplyResources(this.ctsmiValidateSignature, "ctsmiValidateSignature");
            this.ctsmiValidateSignature.Click += new System.EventHandler(this.ValidateSignature_Click);
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            resources.ApplyResources(this.toolStripSeparator18, "toolStripSeparator18");
            // 
            // ctsmiCertificateDetails
            // 
            this.ctsmiCertificateDetails.Name = "ctsmiCertificateDetails";
            resources.ApplyResources(this.ctsmiCertificateDetails, "ctsmiCertificateDetails");
            this.ctsmiCertificateDetails.Click += new System.EventHandler(this.CertificateDetails_Click);
            // 
            // ctsmiSignatureDetails
            // 
            this.ctsmiSignatureDetails.Name = "ctsmiSignatureDetails";
            resources.ApplyResources(this.ctsmiSignatureDetails, "ctsmiSignatureDetails");
            this.ctsmiSignatureDetails.Click += new System.EventHandler(this.SignatureDetails_Click);
            // 
            // toolStripSeparator19
            // 
            this.toolStripSeparator19.Name = "toolStripSeparator19";
            resources.ApplyResources(this.toolStripSeparator19, "toolStripSeparator19");
            // 
            // ctsmiDeleteSignature
            // 
            this.ctsmiDeleteSignature.Name = "ctsmiDeleteSignature";
            resources.ApplyResources(this.ctsmiDeleteSignature, "ctsmiDeleteSignature");
            this.ctsmiDeleteSignature.Click += new System.EventHandler(this.DeleteSignature_Click);
            // 
            // ctmsAttributeCert
            // 
            this.ctmsAttributeCert.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmsAttributeCert.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAttr});
            this.ctmsAttributeCert.Name = "ctmsAttributeCert";
            resources.ApplyResources(this.ctmsAttributeCert, "ctmsAttributeCert");
            // 
            // tsmiAttr
            // 
            this.tsmiAttr.Name = "tsmiAttr";
            resources.ApplyResources(this.tsmiAttr, "tsmiAttr");
            this.tsmiAttr.Click += new System.EventHandler(this.tsmiAttr_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // treeView1
            // 
            this.treeView1.AllowDrop = true;
            this.treeView1.BackColor = System.Drawing.SystemColors.Window;
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedNodes = ((System.Collections.Generic.List<System.Windows.Forms.TreeNode>)(resources.GetObject("treeView1.SelectedNodes")));
            this.treeView1.ShowRootLines = false;
            this.treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
            this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
            this.treeView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView1_ItemDrag);
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            this.treeView1.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseDoubleClick);
            this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
            this.treeView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView1_DragEnter);
            this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyDown);
            this.treeView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyUp);
            this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
            // 
            // EFileView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Name = "EFileView";
            panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbNodeIcon)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ctmsDocument.ResumeLayout(false);
            this.ctmsDossier.ResumeLayout(false);
            this.ctmsSignature.ResumeLayout(false);
            this.ctmsAttributeCert.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
