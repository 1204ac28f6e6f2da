using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Security.Cryptography.X509Certificates;

using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ET3;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.XSign4Net.ASiC;

using Dalbetec.Shared;
using Dalbetec.Localization;

using Dalbetec.Common;
using Dalbetec.Windows.Forms;
using Dalbetec.IO;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.Signatures;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.eSzigno.Client.Shared.Validation;

using Dalbetec.Windows.Forms.X509;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.Sdk.Commons;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.eSzigno.Client.Properties;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;
namespace Dalbetec.eSzigno.Client.ASiC
{
    partial class ASiCView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	this.components = new System.ComponentModel.Container();
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ASiCView));
        	this.splitContainer1 = new System.Windows.Forms.SplitContainer();
        	this.highlightableTree = new Dalbetec.eSzigno.Client.Shared.HighlightableTree();
        	this.pContent = new System.Windows.Forms.Panel();
        	this.panel1 = new System.Windows.Forms.Panel();
        	this.lblNodeName = new System.Windows.Forms.Label();
        	this.pbNodeIcon = new System.Windows.Forms.PictureBox();
        	this.toolStrip1 = new System.Windows.Forms.ToolStrip();
        	this.tsbtnInsertDoc = new System.Windows.Forms.ToolStripButton();
        	this.tsbtnExportDoc = new System.Windows.Forms.ToolStripButton();
        	this.tsbtnDeleteDoc = new System.Windows.Forms.ToolStripButton();
        	this.tsbtnSendAsEmail = new System.Windows.Forms.ToolStripButton();
        	this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        	this.tsbtnValidateSignature = new System.Windows.Forms.ToolStripButton();
        	this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        	this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
        	this.tsbtnScanner = new System.Windows.Forms.ToolStripButton();
        	this.menuStrip1 = new System.Windows.Forms.MenuStrip();
        	this.tsmiFile = new System.Windows.Forms.ToolStripMenuItem();
        	this.tsmiSendAsEmail = new System.Windows.Forms.ToolStripMenuItem();
        	this.tsmiSendOnline = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
        	this.tsmiSendToArchive = new System.Windows.Forms.ToolStripMenuItem();
        	this.tsmiDocument = new System.Windows.Forms.ToolStripMenuItem();
        	this.tsmiEditDocument = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
        	this.tsmiExportDoc = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
        	this.tsmiDeleteDoc = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
        	this.tsmiInsertDoc = new System.Windows.Forms.ToolStripMenuItem();
        	this.tsmiScanner = new System.Windows.Forms.ToolStripMenuItem();
        	this.tsmiMainSign = new System.Windows.Forms.ToolStripMenuItem();
        	this.tsmiSign = new System.Windows.Forms.ToolStripMenuItem();
        	this.tsmiSignAll = new System.Windows.Forms.ToolStripMenuItem();
        	this.tsmiMobile = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
        	this.tsmiDeleteSignature = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
        	this.tsmiSignatureDetails = new System.Windows.Forms.ToolStripMenuItem();
        	this.tsmiVerify = new System.Windows.Forms.ToolStripMenuItem();
        	this.tsmiValidateSignature = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
        	this.tsmiCertificateDetails = new System.Windows.Forms.ToolStripMenuItem();
        	this.tsmiAcknowledgement = new System.Windows.Forms.ToolStripMenuItem();
        	this.tsmiCreateAck = new System.Windows.Forms.ToolStripMenuItem();
        	this.ctmsDossier = new System.Windows.Forms.ContextMenuStrip(this.components);
        	this.ctsmiInsertDoc = new System.Windows.Forms.ToolStripMenuItem();
        	this.ctsmiScanner = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
        	this.ctsmiSignAll = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
        	this.ctsmiCreateAck = new System.Windows.Forms.ToolStripMenuItem();
        	this.ctsmiSendAsEmail = new System.Windows.Forms.ToolStripMenuItem();
        	this.ctsmiSendOnline = new System.Windows.Forms.ToolStripMenuItem();
        	this.ctmsDocument = new System.Windows.Forms.ContextMenuStrip(this.components);
        	this.ctsmiEditDocument = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
        	this.ctsmiExportDocument = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
        	this.ctsmiDeleteDocument = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
        	this.ctsmiSign = new System.Windows.Forms.ToolStripMenuItem();
        	this.ctsmiMobile = new System.Windows.Forms.ToolStripMenuItem();
        	this.ctmsSignature = new System.Windows.Forms.ContextMenuStrip(this.components);
        	this.ctsmiValidateSignature = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
        	this.ctsmiCertificateDetails = new System.Windows.Forms.ToolStripMenuItem();
        	this.ctsmiSignatureDetails = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
        	this.ctsmiDeleteSignature = new System.Windows.Forms.ToolStripMenuItem();
        	this.ctmsAttributeCert = new System.Windows.Forms.ContextMenuStrip(this.components);
        	this.tsmiAttr = new System.Windows.Forms.ToolStripMenuItem();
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
        	this.tsbtnCreateAck = new System.Windows.Forms.ToolStripSplitButton();
        	this.tsmiAckBes = new System.Windows.Forms.ToolStripMenuItem();
        	this.tsmiAckT = new System.Windows.Forms.ToolStripMenuItem();
        	this.tsmiAckA = new System.Windows.Forms.ToolStripMenuItem();
        	((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
        	this.splitContainer1.Panel1.SuspendLayout();
        	this.splitContainer1.Panel2.SuspendLayout();
        	this.splitContainer1.SuspendLayout();
        	this.panel1.SuspendLayout();
        	((System.ComponentModel.ISupportInitialize)(this.pbNodeIcon)).BeginInit();
        	this.toolStrip1.SuspendLayout();
        	this.menuStrip1.SuspendLayout();
        	this.ctmsDossier.SuspendLayout();
        	this.ctmsDocument.SuspendLayout();
        	this.ctmsSignature.SuspendLayout();
        	this.ctmsAttributeCert.SuspendLayout();
        	this.SuspendLayout();
        	// 
        	// splitContainer1
        	// 
        	resources.ApplyResources(this.splitContainer1, "splitContainer1");
        	this.splitContainer1.BackColor = System.Drawing.SystemColors.ControlLight;
        	this.splitContainer1.Name = "splitContainer1";
        	// 
        	// splitContainer1.Panel1
        	// 
        	this.splitContainer1.Panel1.Controls.Add(this.highlightableTree);
        	// 
        	// splitContainer1.Panel2
        	// 
        	this.splitContainer1.Panel2.Controls.Add(this.pContent);
        	this.splitContainer1.Panel2.Controls.Add(this.panel1);
        	// 
        	// highlightableTree
        	// 
        	resources.ApplyResources(this.highlightableTree, "highlightableTree");
        	this.highlightableTree.AllowDrop = true;
        	this.highlightableTree.BackColor = System.Drawing.SystemColors.Window;
        	this.highlightableTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
        	this.highlightableTree.Name = "highlightableTree";
        	this.highlightableTree.SelectedNodes = ((System.Collections.Generic.List<System.Windows.Forms.TreeNode>)(resources.GetObject("highlightableTree.SelectedNodes")));
        	this.highlightableTree.ShowRootLines = false;
        	this.highlightableTree.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.highlightableTree_BeforeCollapse);
        	this.highlightableTree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.highlightableTree_BeforeExpand);
        	this.highlightableTree.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.highlightableTree_ItemDrag);
        	this.highlightableTree.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.highlightableTree_BeforeSelect);
        	this.highlightableTree.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.highlightableTree_NodeMouseClick);
        	this.highlightableTree.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.highlightableTree_NodeMouseDoubleClick);
        	this.highlightableTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.highlightableTree_DragDrop);
        	this.highlightableTree.DragEnter += new System.Windows.Forms.DragEventHandler(this.highlightableTree_DragEnter);
        	this.highlightableTree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.highlightableTree_KeyDown);
        	this.highlightableTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this.highlightableTree_KeyUp);
        	this.highlightableTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.highlightableTree_MouseDown);
        	// 
        	// pContent
        	// 
        	resources.ApplyResources(this.pContent, "pContent");
        	this.pContent.BackColor = System.Drawing.SystemColors.Control;
        	this.pContent.Name = "pContent";
        	// 
        	// panel1
        	// 
        	resources.ApplyResources(this.panel1, "panel1");
        	this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
        	this.panel1.Controls.Add(this.lblNodeName);
        	this.panel1.Controls.Add(this.pbNodeIcon);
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
        	// toolStrip1
        	// 
        	resources.ApplyResources(this.toolStrip1, "toolStrip1");
        	this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
        	this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        	        	        	this.tsbtnInsertDoc,
        	        	        	this.tsbtnExportDoc,
        	        	        	this.tsbtnDeleteDoc,
        	        	        	this.tsbtnSendAsEmail,
        	        	        	this.toolStripSeparator2,
        	        	        	this.tsbtnSign,
        	        	        	this.tsbtnMobileSign,
        	        	        	this.tsbtnSignAll,
        	        	        	this.tsbtnValidateSignature,
        	        	        	this.toolStripSeparator1,
        	        	        	this.tsbtnCreateAck,
        	        	        	this.toolStripSeparator16,
        	        	        	this.tsbtnScanner});
        	this.toolStrip1.Name = "toolStrip1";
        	// 
        	// tsbtnInsertDoc
        	// 
        	this.tsbtnInsertDoc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        	this.tsbtnInsertDoc.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.tb6;
        	resources.ApplyResources(this.tsbtnInsertDoc, "tsbtnInsertDoc");
        	this.tsbtnInsertDoc.MergeAction = System.Windows.Forms.MergeAction.Insert;
        	this.tsbtnInsertDoc.MergeIndex = 5;
        	this.tsbtnInsertDoc.Name = "tsbtnInsertDoc";
        	this.tsbtnInsertDoc.Click += new System.EventHandler(this.InsertDoc_Click);
        	// 
        	// tsbtnExportDoc
        	// 
        	this.tsbtnExportDoc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        	this.tsbtnExportDoc.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.tb7;
        	resources.ApplyResources(this.tsbtnExportDoc, "tsbtnExportDoc");
        	this.tsbtnExportDoc.MergeAction = System.Windows.Forms.MergeAction.Insert;
        	this.tsbtnExportDoc.MergeIndex = 6;
        	this.tsbtnExportDoc.Name = "tsbtnExportDoc";
        	this.tsbtnExportDoc.Click += new System.EventHandler(this.ExportDoc_Click);
        	// 
        	// tsbtnDeleteDoc
        	// 
        	this.tsbtnDeleteDoc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        	this.tsbtnDeleteDoc.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.tb8;
        	resources.ApplyResources(this.tsbtnDeleteDoc, "tsbtnDeleteDoc");
        	this.tsbtnDeleteDoc.MergeAction = System.Windows.Forms.MergeAction.Insert;
        	this.tsbtnDeleteDoc.MergeIndex = 7;
        	this.tsbtnDeleteDoc.Name = "tsbtnDeleteDoc";
        	this.tsbtnDeleteDoc.Click += new System.EventHandler(this.DeleteDoc_Click);
        	// 
        	// tsbtnSendAsEmail
        	// 
        	this.tsbtnSendAsEmail.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        	this.tsbtnSendAsEmail.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.tb5;
        	resources.ApplyResources(this.tsbtnSendAsEmail, "tsbtnSendAsEmail");
        	this.tsbtnSendAsEmail.Name = "tsbtnSendAsEmail";
        	this.tsbtnSendAsEmail.Click += new System.EventHandler(this.sendMail_Click);
        	// 
        	// toolStripSeparator2
        	// 
        	this.toolStripSeparator2.MergeAction = System.Windows.Forms.MergeAction.Insert;
        	this.toolStripSeparator2.MergeIndex = 8;
        	this.toolStripSeparator2.Name = "toolStripSeparator2";
        	resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
        	// 
        	// tsbtnValidateSignature
        	// 
        	this.tsbtnValidateSignature.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        	this.tsbtnValidateSignature.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.tb13;
        	resources.ApplyResources(this.tsbtnValidateSignature, "tsbtnValidateSignature");
        	this.tsbtnValidateSignature.MergeAction = System.Windows.Forms.MergeAction.Insert;
        	this.tsbtnValidateSignature.MergeIndex = 11;
        	this.tsbtnValidateSignature.Name = "tsbtnValidateSignature";
        	this.tsbtnValidateSignature.Click += new System.EventHandler(this.ValidateSignature_Click);
        	// 
        	// toolStripSeparator1
        	// 
        	this.toolStripSeparator1.Name = "toolStripSeparator1";
        	resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
        	// 
        	// toolStripSeparator16
        	// 
        	this.toolStripSeparator16.Name = "toolStripSeparator16";
        	resources.ApplyResources(this.toolStripSeparator16, "toolStripSeparator16");
        	// 
        	// tsbtnScanner
        	// 
        	resources.ApplyResources(this.tsbtnScanner, "tsbtnScanner");
        	this.tsbtnScanner.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        	this.tsbtnScanner.Name = "tsbtnScanner";
        	this.tsbtnScanner.Click += new System.EventHandler(this.InsertFromScanner_Click);
        	// 
        	// menuStrip1
        	// 
        	resources.ApplyResources(this.menuStrip1, "menuStrip1");
        	this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
        	this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        	        	        	this.tsmiFile,
        	        	        	this.tsmiDocument,
        	        	        	this.tsmiMainSign,
        	        	        	this.tsmiVerify,
        	        	        	this.tsmiAcknowledgement});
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
        	// tsmiDocument
        	// 
        	this.tsmiDocument.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        	        	        	this.tsmiEditDocument,
        	        	        	this.toolStripSeparator4,
        	        	        	this.tsmiExportDoc,
        	        	        	this.toolStripSeparator5,
        	        	        	this.tsmiDeleteDoc,
        	        	        	this.toolStripSeparator6,
        	        	        	this.tsmiInsertDoc,
        	        	        	this.tsmiScanner});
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
        	// toolStripSeparator4
        	// 
        	this.toolStripSeparator4.Name = "toolStripSeparator4";
        	resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
        	// 
        	// tsmiExportDoc
        	// 
        	this.tsmiExportDoc.Name = "tsmiExportDoc";
        	resources.ApplyResources(this.tsmiExportDoc, "tsmiExportDoc");
        	this.tsmiExportDoc.Click += new System.EventHandler(this.ExportDoc_Click);
        	// 
        	// toolStripSeparator5
        	// 
        	this.toolStripSeparator5.Name = "toolStripSeparator5";
        	resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
        	// 
        	// tsmiDeleteDoc
        	// 
        	this.tsmiDeleteDoc.Name = "tsmiDeleteDoc";
        	resources.ApplyResources(this.tsmiDeleteDoc, "tsmiDeleteDoc");
        	this.tsmiDeleteDoc.Click += new System.EventHandler(this.DeleteDoc_Click);
        	// 
        	// toolStripSeparator6
        	// 
        	this.toolStripSeparator6.Name = "toolStripSeparator6";
        	resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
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
        	// tsmiMainSign
        	// 
        	this.tsmiMainSign.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        	        	        	this.tsmiSign,
        	        	        	this.tsmiSignAll,
        	        	        	this.tsmiMobile,
        	        	        	this.toolStripSeparator7,
        	        	        	this.tsmiDeleteSignature,
        	        	        	this.toolStripSeparator9,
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
        	// toolStripSeparator7
        	// 
        	this.toolStripSeparator7.Name = "toolStripSeparator7";
        	resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
        	// 
        	// tsmiDeleteSignature
        	// 
        	this.tsmiDeleteSignature.Name = "tsmiDeleteSignature";
        	resources.ApplyResources(this.tsmiDeleteSignature, "tsmiDeleteSignature");
        	this.tsmiDeleteSignature.Click += new System.EventHandler(this.DeleteSignature_Click);
        	// 
        	// toolStripSeparator9
        	// 
        	this.toolStripSeparator9.Name = "toolStripSeparator9";
        	resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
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
        	        	        	this.toolStripSeparator10,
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
        	// toolStripSeparator10
        	// 
        	this.toolStripSeparator10.Name = "toolStripSeparator10";
        	resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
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
        	        	        	this.tsmiCreateAck});
        	this.tsmiAcknowledgement.MergeAction = System.Windows.Forms.MergeAction.Insert;
        	this.tsmiAcknowledgement.MergeIndex = 4;
        	this.tsmiAcknowledgement.Name = "tsmiAcknowledgement";
        	resources.ApplyResources(this.tsmiAcknowledgement, "tsmiAcknowledgement");
        	// 
        	// tsmiCreateAck
        	// 
        	this.tsmiCreateAck.Name = "tsmiCreateAck";
        	resources.ApplyResources(this.tsmiCreateAck, "tsmiCreateAck");
        	this.tsmiCreateAck.Click += new System.EventHandler(this.tsmiCreateAck_Click);
        	// 
        	// ctmsDossier
        	// 
        	resources.ApplyResources(this.ctmsDossier, "ctmsDossier");
        	this.ctmsDossier.ImageScalingSize = new System.Drawing.Size(20, 20);
        	this.ctmsDossier.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        	        	        	this.ctsmiInsertDoc,
        	        	        	this.ctsmiScanner,
        	        	        	this.toolStripSeparator11,
        	        	        	this.ctsmiSignAll,
        	        	        	this.toolStripSeparator12,
        	        	        	this.ctsmiCreateAck,
        	        	        	this.ctsmiSendAsEmail,
        	        	        	this.ctsmiSendOnline});
        	this.ctmsDossier.Name = "ctmsDossier";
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
        	// toolStripSeparator11
        	// 
        	this.toolStripSeparator11.Name = "toolStripSeparator11";
        	resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
        	// 
        	// ctsmiSignAll
        	// 
        	this.ctsmiSignAll.Name = "ctsmiSignAll";
        	resources.ApplyResources(this.ctsmiSignAll, "ctsmiSignAll");
        	this.ctsmiSignAll.Click += new System.EventHandler(this.SignAll_Click);
        	// 
        	// toolStripSeparator12
        	// 
        	this.toolStripSeparator12.Name = "toolStripSeparator12";
        	resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
        	// 
        	// ctsmiCreateAck
        	// 
        	this.ctsmiCreateAck.Name = "ctsmiCreateAck";
        	resources.ApplyResources(this.ctsmiCreateAck, "ctsmiCreateAck");
        	this.ctsmiCreateAck.Click += new System.EventHandler(this.tsmiCreateAck_Click);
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
        	// ctmsDocument
        	// 
        	resources.ApplyResources(this.ctmsDocument, "ctmsDocument");
        	this.ctmsDocument.ImageScalingSize = new System.Drawing.Size(20, 20);
        	this.ctmsDocument.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        	        	        	this.ctsmiEditDocument,
        	        	        	this.toolStripSeparator13,
        	        	        	this.ctsmiExportDocument,
        	        	        	this.toolStripSeparator14,
        	        	        	this.ctsmiDeleteDocument,
        	        	        	this.toolStripSeparator15,
        	        	        	this.ctsmiSign,
        	        	        	this.ctsmiMobile});
        	this.ctmsDocument.Name = "ctmsDocument";
        	// 
        	// ctsmiEditDocument
        	// 
        	this.ctsmiEditDocument.Name = "ctsmiEditDocument";
        	resources.ApplyResources(this.ctsmiEditDocument, "ctsmiEditDocument");
        	this.ctsmiEditDocument.Click += new System.EventHandler(this.EditDocument_Click);
        	// 
        	// toolStripSeparator13
        	// 
        	this.toolStripSeparator13.Name = "toolStripSeparator13";
        	resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
        	// 
        	// ctsmiExportDocument
        	// 
        	this.ctsmiExportDocument.Name = "ctsmiExportDocument";
        	resources.ApplyResources(this.ctsmiExportDocument, "ctsmiExportDocument");
        	this.ctsmiExportDocument.Click += new System.EventHandler(this.ExportDoc_Click);
        	// 
        	// toolStripSeparator14
        	// 
        	this.toolStripSeparator14.Name = "toolStripSeparator14";
        	resources.ApplyResources(this.toolStripSeparator14, "toolStripSeparator14");
        	// 
        	// ctsmiDeleteDocument
        	// 
        	this.ctsmiDeleteDocument.Name = "ctsmiDeleteDocument";
        	resources.ApplyResources(this.ctsmiDeleteDocument, "ctsmiDeleteDocument");
        	this.ctsmiDeleteDocument.Click += new System.EventHandler(this.DeleteDoc_Click);
        	// 
        	// toolStripSeparator15
        	// 
        	this.toolStripSeparator15.Name = "toolStripSeparator15";
        	resources.ApplyResources(this.toolStripSeparator15, "toolStripSeparator15");
        	// 
        	// ctsmiSign
        	// 
        	this.ctsmiSign.Name = "ctsmiSign";
        	resources.ApplyResources(this.ctsmiSign, "ctsmiSign");
        	this.ctsmiSign.Click += new System.EventHandler(this.Sign_Click);
        	// 
        	// ctsmiMobile
        	// 
        	this.ctsmiMobile.Name = "ctsmiMobile";
        	resources.ApplyResources(this.ctsmiMobile, "ctsmiMobile");
        	this.ctsmiMobile.Click += new System.EventHandler(this.SignMobile_Click);
        	// 
        	// ctmsSignature
        	// 
        	resources.ApplyResources(this.ctmsSignature, "ctmsSignature");
        	this.ctmsSignature.ImageScalingSize = new System.Drawing.Size(20, 20);
        	this.ctmsSignature.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        	        	        	this.ctsmiValidateSignature,
        	        	        	this.toolStripSeparator3,
        	        	        	this.ctsmiCertificateDetails,
        	        	        	this.ctsmiSignatureDetails,
        	        	        	this.toolStripSeparator8,
        	        	        	this.ctsmiDeleteSignature});
        	this.ctmsSignature.Name = "ctmsSignature";
        	// 
        	// ctsmiValidateSignature
        	// 
        	this.ctsmiValidateSignature.Name = "ctsmiValidateSignature";
        	resources.ApplyResources(this.ctsmiValidateSignature, "ctsmiValidateSignature");
        	this.ctsmiValidateSignature.Click += new System.EventHandler(this.ValidateSignature_Click);
        	// 
        	// toolStripSeparator3
        	// 
        	this.toolStripSeparator3.Name = "toolStripSeparator3";
        	resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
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
        	// toolStripSeparator8
        	// 
        	this.toolStripSeparator8.Name = "toolStripSeparator8";
        	resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
        	// 
        	// ctsmiDeleteSignature
        	// 
        	this.ctsmiDeleteSignature.Name = "ctsmiDeleteSignature";
        	resources.ApplyResources(this.ctsmiDeleteSignature, "ctsmiDeleteSignature");
        	this.ctsmiDeleteSignature.Click += new System.EventHandler(this.DeleteSignature_Click);
        	// 
        	// ctmsAttributeCert
        	// 
        	resources.ApplyResources(this.ctmsAttributeCert, "ctmsAttributeCert");
        	this.ctmsAttributeCert.ImageScalingSize = new System.Drawing.Size(20, 20);
        	this.ctmsAttributeCert.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        	        	        	this.tsmiAttr});
        	this.ctmsAttributeCert.Name = "ctmsAttributeCert";
        	// 
        	// tsmiAttr
        	// 
        	this.tsmiAttr.Name = "tsmiAttr";
        	resources.ApplyResources(this.tsmiAttr, "tsmiAttr");
        	this.tsmiAttr.Click += new System.EventHandler(this.tsmiAttr_Click);
        	// 
        	// tsbtnSign
        	// 
        	resources.ApplyResources(this.tsbtnSign, "tsbtnSign");
        	this.tsbtnSign.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        	this.tsbtnSign.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        	        	        	this.tsmiBesSign,
        	        	        	this.tsmiTSign,
        	        	        	this.tsmiASign});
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
        	resources.ApplyResources(this.tsbtnMobileSign, "tsbtnMobileSign");
        	this.tsbtnMobileSign.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        	this.tsbtnMobileSign.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        	        	        	this.tsmiMobileBesSign,
        	        	        	this.tsmiMobileTSign,
        	        	        	this.tsmiMobileASign});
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
        	resources.ApplyResources(this.tsbtnSignAll, "tsbtnSignAll");
        	this.tsbtnSignAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        	this.tsbtnSignAll.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        	        	        	this.tsmiMassBesSign,
        	        	        	this.tsmiMassTSign,
        	        	        	this.tsmiMassASign});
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
        	// tsbtnCreateAck
        	// 
        	resources.ApplyResources(this.tsbtnCreateAck, "tsbtnCreateAck");
        	this.tsbtnCreateAck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        	this.tsbtnCreateAck.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        	        	        	this.tsmiAckBes,
        	        	        	this.tsmiAckT,
        	        	        	this.tsmiAckA});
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
        	// ASiCView
        	// 
        	resources.ApplyResources(this, "$this");
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.Controls.Add(this.splitContainer1);
        	this.Controls.Add(this.toolStrip1);
        	this.Controls.Add(this.menuStrip1);
        	this.Name = "ASiCView";
        	this.splitContainer1.Panel1.ResumeLayout(false);
        	this.splitContainer1.Panel2.ResumeLayout(false);
        	((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
        	this.splitContainer1.ResumeLayout(false);
        	this.panel1.ResumeLayout(false);
        	((System.ComponentModel.ISupportInitialize)(this.pbNodeIcon)).EndInit();
        	this.toolStrip1.ResumeLayout(false);
        	this.toolStrip1.PerformLayout();
        	this.menuStrip1.ResumeLayout(false);
        	this.menuStrip1.PerformLayout();
        	this.ctmsDossier.ResumeLayout(false);
        	this.ctmsDocument.ResumeLayout(false);
        	this.ctmsSignature.ResumeLayout(false);
        	this.ctmsAttributeCert.ResumeLayout(false);
        	this.ResumeLayout(false);
        	this.PerformLayout();
        }

        #endregion

        private SplitContainer splitContainer1;
        private ToolStrip toolStrip1;
        private ToolStripButton tsbtnInsertDoc;
        private ToolStripButton tsbtnExportDoc;
        private ToolStripButton tsbtnDeleteDoc;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton tsbtnValidateSignature;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem tsmiDocument;
        private ToolStripMenuItem tsmiMainSign;
        private ToolStripMenuItem tsmiVerify;
        private ToolStripMenuItem tsmiExportDoc;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem tsmiDeleteDoc;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem tsmiInsertDoc;
        private ToolStripMenuItem tsmiSign;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem tsmiDeleteSignature;
        private ToolStripMenuItem tsmiSignAll;
        private ToolStripMenuItem tsmiValidateSignature;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem tsmiCertificateDetails;
        private ToolStripMenuItem tsmiEditDocument;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem tsmiAcknowledgement;
        private ToolStripMenuItem tsmiCreateAck;
        private ToolStripSeparator toolStripSeparator1;
        private ContextMenuStrip ctmsDossier;
        private ToolStripMenuItem ctsmiCreateAck;
        private ContextMenuStrip ctmsDocument;
        private ContextMenuStrip ctmsSignature;
        private ToolStripMenuItem ctsmiValidateSignature;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem ctsmiCertificateDetails;
        private ToolStripMenuItem ctsmiSignatureDetails;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem ctsmiDeleteSignature;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem tsmiSignatureDetails;
        private ToolStripMenuItem ctsmiSign;
        private ToolStripMenuItem ctsmiInsertDoc;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem ctsmiSignAll;
        private ToolStripMenuItem ctsmiEditDocument;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem ctsmiExportDocument;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripMenuItem ctsmiDeleteDocument;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem ctsmiSendAsEmail;
        private ToolStripButton tsbtnSendAsEmail;
        private PictureBox pbNodeIcon;
        private Label lblNodeName;
        private Panel pContent;
        private Panel panel1;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripButton tsbtnScanner;
        private ToolStripMenuItem tsmiScanner;
        private ToolStripMenuItem ctsmiScanner;
        private ContextMenuStrip ctmsAttributeCert;
        private ToolStripMenuItem tsmiAttr;
        private ToolStripMenuItem tsmiFile;
        private ToolStripMenuItem tsmiSendAsEmail;
        private ToolStripMenuItem tsmiSendOnline;
        private ToolStripMenuItem ctsmiSendOnline;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripMenuItem tsmiMobile;
        private ToolStripMenuItem ctsmiMobile;
        private ToolStripMenuItem tsmiSendToArchive;
        private ToolStripSplitButton tsbtnSign;
        private ToolStripMenuItem tsmiBesSign;
        private ToolStripMenuItem tsmiTSign;
        private ToolStripMenuItem tsmiASign;
        private ToolStripSplitButton tsbtnMobileSign;
        private ToolStripMenuItem tsmiMobileBesSign;
        private ToolStripMenuItem tsmiMobileTSign;
        private ToolStripMenuItem tsmiMobileASign;
        private ToolStripSplitButton tsbtnSignAll;
        private ToolStripMenuItem tsmiMassBesSign;
        private ToolStripMenuItem tsmiMassTSign;
        private ToolStripMenuItem tsmiMassASign;
        private ToolStripSplitButton tsbtnCreateAck;
        private ToolStripMenuItem tsmiAckBes;
        private ToolStripMenuItem tsmiAckT;
        private ToolStripMenuItem tsmiAckA;
        private HighlightableTree highlightableTree;
    }
}
