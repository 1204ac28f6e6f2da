using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dalbetec.Windows.Forms.X509;
using Dalbetec.XSign4Net;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Linq;

namespace Dalbetec.eSzigno.Client.Shared.Signatures {
    public class SignatureDetailsDialog : Form {
        private LocalizedString mLoc;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Windows.Forms.Panel panel2;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignatureDetailsDialog));
            this.lblSigTitle = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnDetails = new System.Windows.Forms.Button();
            this.lvSigDetails = new System.Windows.Forms.ListView();
            this.colDescription = new System.Windows.Forms.ColumnHeader();
            this.pbSigIcon = new System.Windows.Forms.PictureBox();
            panel2 = new System.Windows.Forms.Panel();
            panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSigIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            resources.ApplyResources(panel2, "panel2");
            panel2.Controls.Add(this.lblSigTitle);
            panel2.Controls.Add(this.pbSigIcon);
            panel2.Name = "panel2";
            // 
            // lblSigTitle
            // 
            resources.ApplyResources(this.lblSigTitle, "lblSigTitle");
            this.lblSigTitle.Name = "lblSigTitle";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnDetails);
            this.panel1.Name = "panel1";
            // 
            // btnDetails
            // 
            resources.ApplyResources(this.btnDetails, "btnDetails");
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.UseVisualStyleBackColor = true;
            this.btnDetails.Click += new System.EventHandler(ShowDetails);
            // 
            // lvSigDetails
            // 
            resources.ApplyResources(this.lvSigDetails, "lvSigDetails");
            this.lvSigDetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDescription});
            this.lvSigDetails.MultiSelect = false;
            this.lvSigDetails.Name = "lvSigDetails";
            this.lvSigDetails.UseCompatibleStateImageBehavior = false;
            this.lvSigDetails.View = System.Windows.Forms.View.Details;
            this.lvSigDetails.DoubleClick += new System.EventHandler(this.ShowDetails);
            // 
            // colDescription
            // 
            resources.ApplyResources(this.colDescription, "colDescription");
            // 
            // pbSigIcon
            // 
            resources.ApplyResources(this.pbSigIcon, "pbSigIcon");
            this.pbSigIcon.Name = "pbSigIcon";
            this.pbSigIcon.TabStop = false;
            // 
            // SignatureDetailsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnOk;
            this.Controls.Add(this.lvSigDetails);
            this.Controls.Add(panel2);
            this.Controls.Add(this.panel1);
            this.Name = "SignatureDetailsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbSigIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private Button btnOk;
        private Panel panel1;
        private Button btnDetails;
        private PictureBox pbSigIcon;
        private Label lblSigTitle;
        private ListView lvSigDetails;
        private ColumnHeader colDescription;

        public SignatureDetailsDialog() {
            InitializeComponent();
            mLoc = LocalizedString.Instance;
        }
        
        public Image SignatureImage {
            get { return pbSigIcon.Image; }
            set { pbSigIcon.Image = value; }
        }
		
        public string SignatureTitle {
            get { return lblSigTitle.Text; }
            set { lblSigTitle.Text = value; }
        }
        public void SetData(IEnumerable<AttachedCertificate> attachedCertificates,
                                 IEnumerable<AttachedCRL> attachedCRLs,
                                 IEnumerable<AttachedOCSP> attachedOCSPs,
                                 IEnumerable<AttachedTS> attachedTSs,
                                 IEnumerable<AttachedAttributeCert> attachedAttributeCerts) {
            if (attachedCertificates != null) {
                foreach (AttachedCertificate attCert in attachedCertificates) {
                    ListViewItem item = new ListViewItem();
                    try {
                        var cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(attCert.CertificateInDER);
                        item.Text = String.Format(mLoc.cert_owner, cert.GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.SimpleName, false));
                        item.Tag = cert;
                    } catch {
                        item.Text = String.Format(mLoc.data_read_fail, mLoc.certificate);
                    }
                    lvSigDetails.Items.Add(item);
                }
            }

            if (attachedCRLs != null) {
                foreach (AttachedCRL attCRL in attachedCRLs) {
                    ListViewItem item = new ListViewItem();
                    try {
                        item.Text = String.Format(mLoc.crl_issuer, attCRL.IssuerDN);
                        item.Tag = attCRL;
                    } catch {
                        item.Text = String.Format(mLoc.data_read_fail, "CRL");
                    }
                    lvSigDetails.Items.Add(item);
                }
            }

            if (attachedOCSPs != null) {
                foreach (AttachedOCSP attOCSP in attachedOCSPs) {
                    ListViewItem item = new ListViewItem();
                    try {
                        item.Text = String.Format(mLoc.ocsp_response, attOCSP.ResponderIdentifier);
                        item.Tag = attOCSP;
                    } catch {
                        item.Text = String.Format(mLoc.data_read_fail, "OCSP");

                    }
                    lvSigDetails.Items.Add(item);
                }
                
            }

            if (attachedTSs != null) {
                foreach (AttachedTS attTS in attachedTSs) {
                    ListViewItem item = new ListViewItem();
                    try {
                        string tsProvider;
                        try {
                            tsProvider = attTS.TSACertificate.Subject;
                        } catch {
                            tsProvider = String.Format(mLoc.data_read_fail, mLoc.timestamp_cert);
                        }
                        item.Text = String.Format(mLoc.timestamp_tsa, attTS.ItemName, tsProvider);
                        item.Tag = attTS;
                    } catch {
                        item.Text = String.Format(mLoc.data_read_fail, mLoc.timestamp);
                    }
                    lvSigDetails.Items.Add(item);
                }
            }

            if (attachedAttributeCerts != null) {
                foreach (AttachedAttributeCert attachedCert in attachedAttributeCerts) {
                    ListViewItem item = new ListViewItem();
                    item.Text = String.Format(mLoc.attribute_certificate + ": {0:s}", attachedCert.IssuerName);
                    item.Tag = attachedCert;
                    lvSigDetails.Items.Add(item);
                }
            }
            colDescription.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
        }


        private void ShowDetails(object sender, System.EventArgs e) {
            ListView.SelectedListViewItemCollection sel = lvSigDetails.SelectedItems;
            if (sel.Count != 1) {
                    MessageBox.Show(this, mLoc.no_element_chosen, mLoc.details, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            var cert = sel[0].Tag as System.Security.Cryptography.X509Certificates.X509Certificate2;
            if (cert != null) {
                X509UI.DisplayCertificate(this, cert);
                return;
            }
            AttachedCRL attCRL = sel[0].Tag as AttachedCRL;
            if (attCRL != null) {
                ShowCRL(attCRL);
                return;
            }

            AttachedOCSP attOCSP = sel[0].Tag as AttachedOCSP;
            if (attOCSP != null) {
                ShowOCSP(attOCSP);
                return;
            }

            AttachedTS attTS = sel[0].Tag as AttachedTS;
            if (attTS != null) {
                ShowTimestamp(attTS, this);
                return;
            }

            AttachedAttributeCert attCert = sel[0].Tag as AttachedAttributeCert;
            if (attCert != null) {
                ShowAttributeCert(attCert);
                return;
            }

        }
        private void ShowAttributeCert(AttachedAttributeCert attrCert) {
            using (AttributeCertDialog dlg = new AttributeCertDialog(attrCert)) {
                dlg.ShowDialog(this);
            }
        }

        private void ShowCRL(AttachedCRL crl) {
            using (CrlDetailsDialog dlg = new CrlDetailsDialog(crl)) {
                dlg.Show(this.Handle);
            }
        }

        private void ShowOCSP(AttachedOCSP ocsp) {
            using (PKIElementDialog dlg = new PKIElementDialog()) {
                dlg.Text = "OCSP";
                dlg.AddPKIItemProperty(mLoc.ocsp_response_state, ocsp.ResponseStatus, 0);
                dlg.AddPKIItemProperty(mLoc.ocsp_response_type, ocsp.ResponseType, 0);
                dlg.AddPKIItemProperty(mLoc.version, ocsp.Version.ToString(), 0);
                System.Security.Cryptography.X509Certificates.X509Certificate2 ocspCert = null;
                try {
                    ocspCert = new System.Security.Cryptography.X509Certificates.X509Certificate2(ocsp.CertificateInDER);
                }catch {
                }
                dlg.AddPKIItemProperty(mLoc.responser_id, ocsp.ResponderIdentifier, 0, ocspCert);
                dlg.AddPKIItemProperty(mLoc.produced_at, ocsp.ProducedAt, 0);

                ListViewItem responsesItem = new ListViewItem(mLoc.responses, 0);
                responsesItem.SubItems.Add(ocsp.SingleResponses.Count().ToString());
                List<TreeNode> lvChildren = new List<TreeNode>();
                int i = 1;
                foreach (OCSPSingleResponse singleResponse in ocsp.SingleResponses) {
                    TreeNode responseItem = new TreeNode(string.Format(mLoc.cert_serialnumber, singleResponse.SerialNumber), (int)PKIElementDialog.TreeViewImageKeys.Response, (int)PKIElementDialog.TreeViewImageKeys.Response);
                    responseItem.Nodes.Add(new TreeNode(string.Format(mLoc.hash_algorithm + ": {0}", singleResponse.HashAlgorithm), (int)PKIElementDialog.TreeViewImageKeys.ItemValue, (int)PKIElementDialog.TreeViewImageKeys.ItemValue));
                    responseItem.Nodes.Add(new TreeNode(string.Format(mLoc.issuer_name_hash, singleResponse.IssuerName), (int)PKIElementDialog.TreeViewImageKeys.ItemValue, (int)PKIElementDialog.TreeViewImageKeys.ItemValue));
                    responseItem.Nodes.Add(new TreeNode(string.Format(mLoc.issuer_key_hash, singleResponse.IssuerKey), (int)PKIElementDialog.TreeViewImageKeys.ItemValue, (int)PKIElementDialog.TreeViewImageKeys.ItemValue));
                    responseItem.Nodes.Add(new TreeNode(string.Format(mLoc.current_update, singleResponse.CurrentUpdate), (int)PKIElementDialog.TreeViewImageKeys.ItemValueName, (int)PKIElementDialog.TreeViewImageKeys.ItemValueName));
                    if (!string.IsNullOrEmpty(singleResponse.NextUpdate)) {
                        responseItem.Nodes.Add(new TreeNode(string.Format(mLoc.next_update, singleResponse.NextUpdate), (int)PKIElementDialog.TreeViewImageKeys.ItemValueName, (int)PKIElementDialog.TreeViewImageKeys.ItemValueName));
                    }
                    int cetStatusImageKey = singleResponse.NotGood ? (int)PKIElementDialog.TreeViewImageKeys.NotOK : (int)PKIElementDialog.TreeViewImageKeys.OK;
                    TreeNode certStatusItem = new TreeNode(string.Format(mLoc.certificate_status + ": {0}", singleResponse.CertificateStatus), cetStatusImageKey, cetStatusImageKey);
                    responseItem.Nodes.Add(certStatusItem);
                    if (singleResponse.NotGood) {
                        certStatusItem.Nodes.Add(new TreeNode(string.Format(mLoc.revocation_time + ": {0}", singleResponse.RevocationTime), (int)PKIElementDialog.TreeViewImageKeys.ItemValueName, (int)PKIElementDialog.TreeViewImageKeys.ItemValueName));
                        certStatusItem.Nodes.Add(new TreeNode(string.Format(mLoc.revocation_reason + ": {0}", singleResponse.RevocationReason), (int)PKIElementDialog.TreeViewImageKeys.ItemValue, (int)PKIElementDialog.TreeViewImageKeys.ItemValue));
                    }
                    foreach (OCSPExtension extension in singleResponse.Extensions) {
                        TreeNode extensionItem = new TreeNode(mLoc.extension, (int)PKIElementDialog.TreeViewImageKeys.ItemName, (int)PKIElementDialog.TreeViewImageKeys.ItemName);
                        if (!string.IsNullOrEmpty(extension.Name)) {
                            extensionItem.Nodes.Add(new TreeNode(extension.Name, (int)PKIElementDialog.TreeViewImageKeys.ItemValue, (int)PKIElementDialog.TreeViewImageKeys.ItemValue));
                        } else if (!string.IsNullOrEmpty(extension.OID)) {
                            extensionItem.Nodes.Add(new TreeNode(string.Format("OID: ({0})", extension.OID), (int)PKIElementDialog.TreeViewImageKeys.ItemValue, (int)PKIElementDialog.TreeViewImageKeys.ItemValue));
                        } else {
                            extensionItem.Nodes.Add(new TreeNode(mLoc.unknown_extension, (int)PKIElementDialog.TreeViewImageKeys.ItemValue, (int)PKIElementDialog.TreeViewImageKeys.ItemValue));
                        }
                        if (!string.IsNullOrEmpty(extension.Value)) {
                            extensionItem.Nodes.Add(new TreeNode(extension.Value, (int)PKIElementDialog.TreeViewImageKeys.ItemValue, (int)PKIElementDialog.TreeViewImageKeys.ItemValue));
                        }
                        responseItem.Nodes.Add(extensionItem);
                    }
                    TreeNode lvChild = new TreeNode(string.Format(mLoc.responses + ": No. {0}", i), (int)PKIElementDialog.TreeViewImageKeys.ItemGroup, (int)PKIElementDialog.TreeViewImageKeys.ItemGroup);
                    lvChild.Nodes.Add(responseItem);
                    lvChildren.Add(lvChild);
                    i++;
                }
                dlg.PKIItemProperties.Add(responsesItem, lvChildren);
                dlg.AddPKIItemProperty(mLoc.signature, ocsp.Signature, 0);
                dlg.ShowDialog(this);
            }
        }
        public static void ShowTimestamp(AttachedTS timestamp, IWin32Window owner) {
            LocalizedString loc = LocalizedString.Instance;
            using(PKIElementDialog dlg = new PKIElementDialog()) {
                dlg.Text = loc.timestamp_uppercase;
                dlg.AddPKIItemProperty(loc.rfc_3161_compliant, timestamp.RFC3161Compliant ? loc.yes : loc.no, 1);
                dlg.AddPKIItemProperty(loc.version, timestamp.Version.ToString(), 1);
                dlg.AddPKIItemProperty(loc.serial_number, timestamp.SerialNumber, 1);
                dlg.AddPKIItemProperty(loc.status, timestamp.StatusText, 1);
                dlg.AddPKIItemProperty(@"Nonce", timestamp.Nonce, 1);
                dlg.AddPKIItemProperty(loc.policy_id, timestamp.PolicyIdentifier, 1);
                try {
                    dlg.AddPKIItemProperty(loc.ts_provider, timestamp.TSACertificate.Subject, 1, timestamp.TSACertificate);
                } catch {
                    dlg.AddPKIItemProperty(loc.ts_provider, String.Format(loc.data_read_fail, loc.timestamp_cert), 1);
                }
                dlg.AddPKIItemProperty(loc.hash_algorithm, timestamp.HashAlgorithm, 1);
                dlg.AddPKIItemProperty(loc.message_imprint, timestamp.MessageImprint, 1);
                dlg.AddPKIItemProperty(loc.timestamp_uppercase, timestamp.TimeString, 1);
                ListViewItem accuracyItem = new ListViewItem(loc.accuracy, 1);
                accuracyItem.SubItems.Add($"{timestamp.AccuracyS} {timestamp.AccuracyMS} {timestamp.AccuracyUS}");
                TreeNode accuracyItem2 = new TreeNode(loc.accuracy,1,1);
                accuracyItem2.Nodes.Add(new TreeNode(loc.seconds+$": {timestamp.AccuracyS}", 2, 2));
                accuracyItem2.Nodes.Add(new TreeNode(loc.millisecond + $": {timestamp.AccuracyMS}", 2, 2));
                accuracyItem2.Nodes.Add(new TreeNode(loc.dalbetecond + $": {timestamp.AccuracyUS}", 2, 2));
                var lis = new List<TreeNode>(new[]{accuracyItem2});
                dlg.PKIItemProperties.Add(accuracyItem, lis);
                dlg.AddPKIItemProperty(loc.timestamp_uppercase + " " + loc.sign_algorithm, timestamp.SignAlgorithm, 1);
                dlg.AddPKIItemProperty(loc.timestamp_uppercase + " " + loc.sign_key, timestamp.SignKeyDescription, 1);
                dlg.AddPKIItemProperty(loc.ca_algorithm, timestamp.CertSignAlgorithm, 1);
                if (timestamp.QCResult.Qualification == Qualification.QUALIFICATION_QUALIFIED) {
                    string strQualification = Dalbetec.XSign4Net.QCResult.GetQualification(timestamp.QCResult.Qualification, TypeOfHolder.TYPE_TS_TOKEN, timestamp.QCResult.QualificationSource, true);
                    dlg.AddPKIItemProperty(loc.ResourceManager.GetString("qc_result"), strQualification, 1);
                }

                dlg.ShowDialog(owner);
            }
        }
    }
}
