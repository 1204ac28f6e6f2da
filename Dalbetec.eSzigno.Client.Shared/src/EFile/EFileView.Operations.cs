/*
 * Carries out what the user starts on an open dossier (ES3Dossier): tree selection, signing,
 * validation, acknowledgements and sending. Selecting a node goes through SelectNode. It resets
 * and sets the four selection fields (mSelectedDocument, mSelectedSignature, mSelectedCommentDoc,
 * mSelectedAttrCert), fills the details panel and sets the menu states through SetMenuItemStates;
 * every click handler reads those fields. Operations that change the dossier run on the shared
 * Session inside LongProcessWithStatus, then raise ModelChangedEvent and call RefreshView.
 * Operations on the file first call CheckSaved, which asks the container through FileChangedEvent
 * and reads mFileChangedEventArgs. Session settings changed for one operation, such as role
 * certificate callbacks, revocation mode and silent mode, are restored in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.eSzigno.Client.Shared.Signatures;
using Dalbetec.eSzigno.Client.Shared.Validation;
using Dalbetec.Sdk.Commons;
using Dalbetec.Shared;
using Dalbetec.Windows.Forms.X509;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.XSign4Net.ET3;
using Dalbetec.XSign4Net.XAdES;
using SignatureValidationResult = Dalbetec.eSzigno.Client.Shared.Validation.SignatureValidationResult;

namespace Dalbetec.eSzigno.Client.Shared.EFile
{
    /// <summary>
    /// The selection, signing, validation, acknowledgement and sending part of the e-dossier
    /// view: what the menus, buttons and tree of the designer start.
    /// </summary>
    public partial class EFileView : UserControl
    {
        #region Events raised to the schema view

        /// <summary>
        /// Raised after each successful change made here: signing, deleting a signature, raising
        /// the signature level and editing company data. With no handler attached nothing happens.
        /// </summary>
        private void OnModelChanged()
        {
            ModelChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Asks the container whether the dossier has unsaved changes and where it is saved; the
        /// answer is left in mFileChangedEventArgs.
        /// </summary>
        private void OnFileChange()
        {
            FileChangedEvent?.Invoke(this, mFileChangedEventArgs);
        }

        /// <summary>
        /// Passes the new acknowledgement's path, which CreateAck_Click left in
        /// mAcknowledgementCreateEventArgs.FilePath, to the container. It is raised only after the
        /// file was written.
        /// </summary>
        private void OnAcknowledgementCreate()
        {
            AcknowledgementCreateEvent?.Invoke(this, mAcknowledgementCreateEventArgs);
        }

        /// <summary>
        /// The container may cancel inserting the file at path or change its title; both come back
        /// through the ref parameters. Unlike the rename and metadata events, a missing handler
        /// does not by itself mean cancelled here.
        /// </summary>
        private void OnInsertingDoc(ref bool cancelled, string path, ref string title)
        {
            var args = new InsertDocumentEventArgs(path, title);
            InsertingDoc?.Invoke(this, args);
            cancelled = args.Cancel;
            title = args.Title;
        }

        private void OnRenamingDoc(ref bool cancelled, ref string title)
        {
            var args = new RenameDocumentEventArgs(title);
            RenamingDocument?.Invoke(this, args);
            // Without a handler nobody asked for the new name, so nothing is renamed.
            cancelled = RenamingDocument == null || args.Cancel;
            title = args.Title;
        }

        /// <summary>
        /// The second constructor argument is always false here. Only the title and the cancel flag
        /// are read back from the args, and a missing handler counts as cancelled.
        /// </summary>
        private void OnEditDossierMetaData(bool readOnly, ref bool cancelled, ref string title, IDictionary<string, MetaDataValue> metadata)
        {
            var args = new MetaDataEventArgs(readOnly, false, title, metadata, MetaDataEventArgs.OType.dossier);
            EditingDossierMetaData?.Invoke(this, args);
            cancelled = EditingDossierMetaData == null || args.Cancel;
            title = args.Title;
        }

        /// <summary>
        /// Same as the dossier variant, but for one document, with its objectId added to the args.
        /// </summary>
        private void OnEditDocumentMetaData(bool readOnly, ref bool cancelled, ref string title, IDictionary<string, MetaDataValue> metadata, string objectId)
        {
            var args = new MetaDataEventArgs(readOnly, false, title, metadata, MetaDataEventArgs.OType.document, objectId);
            EditingDocumentMetaData?.Invoke(this, args);
            cancelled = EditingDocumentMetaData == null || args.Cancel;
            title = args.Title;
        }

        #endregion

        /// <summary>
        /// Brings the main window back from the task bar and to the front, for example after a
        /// file was handed over from another instance or the scanner.
        /// </summary>
        public static void RestoreAndSetForeGround()
        {
            // Looked up by form name; when no open form is named MainForm, nothing happens.
            Form mainForm = Application.OpenForms["MainForm"];
            if (mainForm == null)
            {
                return;
            }
            // A minimized window is set back to Normal before Activate brings it to the front.
            if (mainForm.WindowState == FormWindowState.Minimized)
            {
                mainForm.WindowState = FormWindowState.Normal;
            }
            mainForm.Activate();
        }

        /// <summary>
        /// An acknowledgement opens like a dossier. SetMenuItemStates turns signing and
        /// acknowledgement creation off for it, and enables checking and viewing only for it.
        /// </summary>
        private bool IsAck()
        {
            return ES3Dossier != null && ES3Dossier.IsAcknowledgement;
        }

        /// <summary>
        /// True when the dossier is saved and unchanged; otherwise tells the user to save it first.
        /// </summary>
        private bool CheckSaved(string caption)
        {
            // OnFileChange fills mFileChangedEventArgs: a null FilePath means the dossier was
            // never saved, and HasChange means it differs from the file. Callers read FilePath
            // from the same args afterwards, so this check must run before them.
            OnFileChange();
            if (mFileChangedEventArgs.HasChange || mFileChangedEventArgs.FilePath == null)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.document_must_be_saved, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        #region Tree

        /// <summary>
        /// The signature node is tagged with the signature so that SelectNode can tell its kind.
        /// Below it come its comment document, if any, and each attached attribute certificate. A
        /// null signature adds nothing.
        /// </summary>
        private void AddSignatureNode(TreeNode node, ES3Signature sig)
        {
            if (sig == null)
            {
                return;
            }
            TreeNode sigNode = new TreeNode(sig.Title);
            string imgKey = IconCache.GetSigImgKey(sig.AdesType);
            sigNode.ImageKey = imgKey;
            sigNode.SelectedImageKey = imgKey;
            sigNode.Tag = sig;
            node.Nodes.Add(sigNode);

            SignatureComment comment = sig.CommentDocument as SignatureComment;
            if (comment != null)
            {
                TreeNode commentNode = new TreeNode(comment.Title);
                // The icon key is the extension worked out from the comment's extension and MIME
                // type. The icon is loaded into the 16x16 cache before the key is used.
                string ext = FileUtils.CalculateExtension(comment.Extension, comment.MIMEType);
                this.FileIconCache16x16.LoadIcon(ext);
                commentNode.ImageKey = ext;
                commentNode.SelectedImageKey = ext;
                commentNode.Tag = comment;
                sigNode.Nodes.Add(commentNode);
            }

            foreach (AttachedAttributeCert attrCert in sig.GetAttachedAttributeCertificates())
            {
                TreeNode attrNode = new TreeNode(AttributeCertHelper.createTitle(attrCert));
                // The same "crt" key gives the attribute certificate its icon in the details
                // header as well.
                attrNode.ImageKey = "crt";
                attrNode.SelectedImageKey = "crt";
                attrNode.Tag = attrCert;
                sigNode.Nodes.Add(attrNode);
            }
        }

        /// <summary>
        /// Time stamps get the fixed IMAGE_KEY_TS icon and, unlike signatures, no child nodes.
        /// </summary>
        private void AddTimeStampNode(TreeNode node, ES3TimeStamp timeStamp)
        {
            if (timeStamp == null)
            {
                return;
            }
            TreeNode tsNode = new TreeNode(timeStamp.Title);
            tsNode.ImageKey = IMAGE_KEY_TS;
            tsNode.SelectedImageKey = IMAGE_KEY_TS;
            tsNode.Tag = timeStamp;
            node.Nodes.Add(tsNode);
        }

        /// <summary>
        /// Each flag enables the same command in the main menu (tsmi), the tool bar (tsbtn) and the
        /// context menus (ctsmi) at once, so they never disagree.
        /// </summary>
        private void SetMenuItemStates(SelectionType selType)
        {
            bool hasDossier = ES3Dossier != null;
            bool doc = selType == SelectionType.DOCUMENT;
            bool sig = selType == SelectionType.SIGNATURE;
            bool comment = selType == SelectionType.COMMENT_SIGNATURE;
            bool root = selType == SelectionType.ROOT;
            bool hasDocuments = hasDossier && ES3Dossier.GetDocuments().Count > 0;
            // hasSignatures counts the dossier's own signatures and those on any document;
            // dossierSigned below counts only the dossier's own.
            bool hasSignatures = hasDossier && (ES3Dossier.GetSignatures().Count > 0 || ES3Dossier.GetDocuments().Any(d => d.GetSignatures().Count > 0));
            bool ack = IsAck();
            // A signed dossier is closed: documents can no longer be added or removed.
            bool dossierSigned = hasDossier && ES3Dossier.GetSignatures().Count > 0;

            // For example, with one frame signature on the dossier and the root selected,
            // inserting, scanning, deleting and renaming are off, while signing and countersigning
            // stay on.
            tsmiInsertDoc.Enabled = tsbtnInsertDoc.Enabled = ctsmiInsertDoc.Enabled = !dossierSigned && !ack;
            tsmiScanner.Enabled = tsbtnScanner.Enabled = ctsmiScanner.Enabled = !dossierSigned && !ack;
            tsmiEditDocument.Enabled = ctsmiEditDocument.Enabled = doc || comment;
            tsmiExportDoc.Enabled = tsbtnExportDoc.Enabled = ctsmiExportDoc.Enabled = doc || comment;
            tsmiExportToNewDossier.Enabled = ctsmiExportToNewDossier.Enabled = doc;
            tsmiDeleteDoc.Enabled = tsbtnDeleteDoc.Enabled = ctsmiDeleteDoc.Enabled = doc && !dossierSigned;
            tsmiRenameDoc.Enabled = ctsmiRenameDoc.Enabled = doc && !dossierSigned;
            tsmiDocMetadata.Enabled = ctsmiMetadata.Enabled = doc;

            // Signing needs the root or a document to be selected, never a signature; on an
            // acknowledgement nothing can be signed.
            tsmiSign.Enabled = tsbtnSign.Enabled = ctsmiSignDoc.Enabled = ctsmiSignDossier.Enabled = (root || doc) && !ack;
            tsmiMobile.Enabled = tsbtnMobileSign.Enabled = ctsmiMobile.Enabled = (root || doc) && !ack;
            tsmiSignAll.Enabled = tsbtnSignAll.Enabled = ctsmiSignAll.Enabled = hasDocuments && !ack;
            tsmiCounterSign.Enabled = tsbtnCounterSign.Enabled = ctsmiCounterSign.Enabled = ctsmiCounterSignDossier.Enabled = hasSignatures && !ack;

            // Validation runs on one selected signature or time stamp, or, from the root, on all
            // of them, which is what ValidateSignature does with the selection.
            tsmiValidateSignature.Enabled = tsbtnValidateSignature.Enabled = ctsmiValidateSignature.Enabled = sig || (root && hasSignatures);
            tsmiValidateWithXAdESTypeChange.Enabled = hasSignatures;
            tsmiSignatureDetails.Enabled = ctsmiSignatureDetails.Enabled = sig;
            tsmiCertificateDetails.Enabled = ctsmiCertificateDetails.Enabled = sig;
            tsmiDeleteSignature.Enabled = ctsmiDeleteSignature.Enabled = sig;

            // Any dossier except an acknowledgement can get an acknowledgement; checking and
            // viewing one are available only on an acknowledgement.
            tsmiCreateAck.Enabled = tsbtnCreateAck.Enabled = ctsmiCreateAck.Enabled = !ack;
            tsmiCheckAck.Enabled = tsbtnCheckAck.Enabled = ack;
            tsmiAcknowledgementView.Enabled = ack;
            tsmiAttr.Enabled = selType == SelectionType.ATTRIBUTE_CERT;
        }

        /// <summary>
        /// The panel's control is replaced only when view is not already its single child, so
        /// selecting another node of the same kind keeps the control in place and only its contents
        /// change.
        /// </summary>
        private void ShowDetails(Control view)
        {
            if (pContent.Controls.Count != 1 || pContent.Controls[0] != view)
            {
                pContent.Controls.Clear();
                pContent.Controls.Add(view);
            }
        }

        private void OnRootSelected()
        {
            lblNodeName.Text = mRoot != null ? mRoot.Text : "";
            // The dossier icon is taken under the key "of"; without a 32x32 cache no icon is
            // shown.
            pbNodeIcon.Image = FileIconCache32x32 != null ? FileIconCache32x32.Images.Images["of"] : null;
            mDetailsView.ClearList();
            // The localized title caption is shown without its trailing colon; every row here is
            // built the same way, with metadata rows after the counts.
            mDetailsView.AddListViewitem(mLoc.title.TrimEnd(':'), ES3Dossier.Title, false, true, "");
            mDetailsView.AddListViewitem(mLoc.number_of_documents, ES3Dossier.GetDocuments().Count.ToString(), false, true, "");
            mDetailsView.AddListViewitem(mLoc.number_of_signatures, ES3Dossier.GetSignatures().Count.ToString(), false, true, "");
            foreach (var entry in ES3Dossier.MetaData)
            {
                mDetailsView.AddListViewitem(entry.Key, entry.Value != null ? entry.Value.Value : "", false, true, "");
            }
            treeView1.ContextMenuStrip = ctmsDossier;
            ShowDetails(mDetailsView);
        }

        private void OnDocSelected(ES3Document doc)
        {
            lblNodeName.Text = doc.Title;
            if (FileIconCache32x32 != null)
            {
                // The icon is loaded under the document's extension before it is looked up by that
                // key.
                FileIconCache32x32.LoadIcon(doc.Extension);
                pbNodeIcon.Image = FileIconCache32x32.Images.Images[doc.Extension];
            }
            mDocumentView.DetailsView.ClearList();
            mDocumentView.DetailsView.AddListViewitem(mLoc.title.TrimEnd(':'), doc.Title, false, true, "");
            mDocumentView.DetailsView.AddListViewitem(mLoc.document_format, doc.MIMEType, false, true, "");
            mDocumentView.DetailsView.AddListViewitem(mLoc.number_of_signatures, doc.GetSignatures().Count.ToString(), false, true, "");
            foreach (var entry in doc.MetaData)
            {
                mDocumentView.DetailsView.AddListViewitem(entry.Key, entry.Value != null ? entry.Value.Value : "", false, true, "");
            }
            // The streams are rebuilt only when a different document is selected, so selecting the
            // same one again keeps its loaded view. The wrapper stream is cleared first so that
            // the previous document's XML preview is not shown for this one.
            if (mDocumentView.Tag != doc)
            {
                mDocumentView.Tag = doc;
                mDocumentView.DocumentWrapperStream = null;
                mDocumentView.DocumentStream = new XSignDocumentStream(doc);
                // Only an XML document whose transform succeeded gets the HTML file as its wrapper
                // view.
                if (CreateXmlPreview(doc))
                {
                    mDocumentView.DocumentWrapperStream = new FileDocumentStream(mXmlWrapperFile.HtmlPath);
                }
            }
            mDocumentView.InitDefaultTab();
            treeView1.ContextMenuStrip = ctmsDocument;
            ShowDetails(mDocumentView);
        }

        /// <summary>
        /// An XML document is previewed as the HTML its style sheet (named in the document, else
        /// the default one of the settings) makes of it; without a style sheet it is shown as it is.
        /// </summary>
        private bool CreateXmlPreview(ES3Document doc)
        {
            // The extension is compared without leading dots and ignoring case, so ".XML", "xml"
            // and ".xml" all qualify; a null extension counts as empty.
            if (!"xml".Equals((doc.Extension ?? "").TrimStart('.'), StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            // Each XML selection gets new temporary XML and HTML paths, and both are added to
            // mPreviewTempDocs.
            mXmlWrapperFile = new XmlWrapperFile();
            doc.Save(mXmlWrapperFile.XmlPath);
            mPreviewTempDocs.Add(mXmlWrapperFile.XmlPath);
            mPreviewTempDocs.Add(mXmlWrapperFile.HtmlPath);
            var xsltSettings = new XsltSettings();
            // The two-argument transform is tried first. If it throws, the same XML is transformed
            // again with the settings' DefaultXsltFileName. If that also throws, false leaves the
            // wrapper stream null and only the document itself is shown.
            try
            {
                new XmlToHtmlTransform(mXmlWrapperFile.XmlPath, xsltSettings.WorkDir).ToHtmlFile(mXmlWrapperFile.HtmlPath);
                return true;
            }
            catch (Exception)
            {
                try
                {
                    new XmlToHtmlTransform(mXmlWrapperFile.XmlPath, xsltSettings.WorkDir, xsltSettings.DefaultXsltFileName).ToHtmlFile(mXmlWrapperFile.HtmlPath);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Like OnDocSelected, but for a signature's comment: no icon lookup, no metadata rows and
        /// no XML preview.
        /// </summary>
        private void OnCommentDocSelected(SignatureComment comment)
        {
            lblNodeName.Text = comment.Title;
            mDocumentView.DetailsView.ClearList();
            mDocumentView.DetailsView.AddListViewitem(mLoc.title.TrimEnd(':'), comment.Title, false, true, "");
            mDocumentView.DetailsView.AddListViewitem(mLoc.document_format, comment.MIMEType, false, true, "");
            if (mDocumentView.Tag != comment)
            {
                mDocumentView.Tag = comment;
                mDocumentView.DocumentWrapperStream = null;
                mDocumentView.DocumentStream = new CommentDocumentStream(comment);
            }
            mDocumentView.InitDefaultTab();
            treeView1.ContextMenuStrip = ctmsDocument;
            ShowDetails(mDocumentView);
        }

        private void OnSigSelected(ES3Signature sig)
        {
            lblNodeName.Text = sig.Title;
            // A null key from GetSigImgKey is replaced by the empty string before the lookup.
            pbNodeIcon.Image = FileIconCache32x32 != null ? FileIconCache32x32.Images.Images[IconCache.GetSigImgKey(sig.AdesType) ?? ""] : null;
            mDetailsView.ClearList();
            foreach (KeyValuePair<string, string> info in sig.GetInfo(Session))
            {
                // Only the row keyed by the localized signature caption gets true as its third
                // argument, as the time stamp's title row does below.
                mDetailsView.AddListViewitem(info.Key, info.Value, info.Key == mLoc.signature, true, "");
            }
            treeView1.ContextMenuStrip = ctmsSignature;
            ShowDetails(mDetailsView);
        }

        private void OnTimeStampSelected(ES3TimeStamp timeStamp)
        {
            lblNodeName.Text = timeStamp.Title;
            pbNodeIcon.Image = FileIconCache32x32 != null ? FileIconCache32x32.Images.Images[IMAGE_KEY_TS] : null;
            mDetailsView.ClearList();
            mDetailsView.AddListViewitem(mLoc.timestamp, timeStamp.Title, true, true, "");
            if (timeStamp.SigningTime.HasValue)
            {
                // Shown converted to local time; a time stamp without a signing time gets no row
                // here.
                mDetailsView.AddListViewitem(mLoc.produced_at, timeStamp.SigningTime.Value.ToLocalTime().ToString(), false, true, "");
            }
            mDetailsView.AddListViewitem(mLoc.ts_provider, timeStamp.SignerDN, false, true, "");
            treeView1.ContextMenuStrip = ctmsSignature;
            ShowDetails(mDetailsView);
        }

        private void OnAttributeCertSelected(AttachedAttributeCert attrCert)
        {
            lblNodeName.Text = AttributeCertHelper.createTitle(attrCert);
            pbNodeIcon.Image = FileIconCache32x32 != null ? FileIconCache32x32.Images.Images["crt"] : null;
            mDetailsView.ClearList();
            // Each tuple becomes one row, and its third item is passed as the row's last argument;
            // the issuer row comes after all of them.
            foreach (Tuple<string, string, string, int> nameValue in attrCert.NameValuePairs)
            {
                mDetailsView.AddListViewitem(nameValue.Item1, nameValue.Item2, false, false, nameValue.Item3);
            }
            mDetailsView.AddListViewitem(mLoc.verification_issued, AttributeCertHelper.getIssuerString(attrCert), false, true, "");
            treeView1.ContextMenuStrip = ctmsAttributeCert;
            ShowDetails(mDetailsView);
        }

        /// <summary>
        /// Shows the node's details and sets the menus for it; also keeps the selection fields
        /// the handlers read.
        /// </summary>
        private void SelectNode(TreeNode node)
        {
            // All four selection fields are cleared first, so at most one of them is set
            // afterwards and handlers testing them see only the current node. A null node leaves
            // them all null and the view unchanged.
            mSelectedDocument = null;
            mSelectedSignature = null;
            mSelectedCommentDoc = null;
            mSelectedAttrCert = null;
            if (node == null)
            {
                return;
            }
            if (node == mRoot)
            {
                OnRootSelected();
                SetMenuItemStates(SelectionType.ROOT);
            }
            else if (node.Tag is ES3Document)
            {
                mSelectedDocument = (ES3Document)node.Tag;
                OnDocSelected(mSelectedDocument);
                SetMenuItemStates(SelectionType.DOCUMENT);
            }
            else if (node.Tag is ES3TimeStamp)
            {
                // A time stamp is also kept in mSelectedSignature, so deleting, certificate
                // details and validation of a single signature work on it as well.
                mSelectedSignature = (ISignatureBase)node.Tag;
                OnTimeStampSelected((ES3TimeStamp)node.Tag);
                SetMenuItemStates(SelectionType.SIGNATURE);
            }
            else if (node.Tag is ES3Signature)
            {
                mSelectedSignature = (ISignatureBase)node.Tag;
                OnSigSelected((ES3Signature)node.Tag);
                SetMenuItemStates(SelectionType.SIGNATURE);
            }
            else if (node.Tag is SignatureComment)
            {
                mSelectedCommentDoc = (SignatureComment)node.Tag;
                OnCommentDocSelected(mSelectedCommentDoc);
                SetMenuItemStates(SelectionType.COMMENT_SIGNATURE);
            }
            else if (node.Tag is AttachedAttributeCert)
            {
                mSelectedAttrCert = (AttachedAttributeCert)node.Tag;
                OnAttributeCertSelected(mSelectedAttrCert);
                SetMenuItemStates(SelectionType.ATTRIBUTE_CERT);
            }
            // Updated only for a non-null node; the click and key handlers compare against it to
            // skip showing the same node again.
            mLastSelected = node;
        }

        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A right click does not by itself change the TreeView selection, so the clicked node
            // is selected here, before the context menu acts on it.
            treeView1.SelectedNode = e.Node;
            // The same signature may stand under several documents: all its nodes are marked.
            ISignatureBase sig = e.Node.Tag as ISignatureBase;
            // Any node that is not a signature clears the multiple selection with null.
            treeView1.SelectedNodes = sig != null ? FindNodes(mRoot, n => n.Tag == sig).ToList() : null;
            // A repeated left click on the node already shown does nothing; a right click always
            // reselects, so the menu states match the clicked node.
            if (e.Button == MouseButtons.Left && mLastSelected == e.Node)
            {
                return;
            }
            SelectNode(e.Node);
        }

        /// <summary>
        /// Depth-first, parent before children. For a signature under two documents it yields both
        /// of its nodes; a null root yields nothing.
        /// </summary>
        private static IEnumerable<TreeNode> FindNodes(TreeNode root, Func<TreeNode, bool> match)
        {
            if (root == null)
            {
                yield break;
            }
            if (match(root))
            {
                yield return root;
            }
            foreach (TreeNode child in root.Nodes)
            {
                foreach (TreeNode found in FindNodes(child, match))
                {
                    yield return found;
                }
            }
        }

        private void treeView1_KeyUp(object sender, KeyEventArgs e)
        {
            // Moving with the arrow keys changes the selection without a click.
            if (treeView1.SelectedNode != mLastSelected)
            {
                SelectNode(treeView1.SelectedNode);
            }
        }

        private void treeView1_KeyDown(object sender, KeyEventArgs e)
        {
            // ModifierKeys must be exactly Ctrl, or exactly Ctrl+Shift, so Ctrl+Alt+E, for
            // example, starts nothing.
            bool ctrl = Control.ModifierKeys == Keys.Control;
            bool ctrlShift = Control.ModifierKeys == (Keys.Control | Keys.Shift);
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    // Delete removes a document only while its delete command is enabled, which is
                    // not the case in a signed dossier. Otherwise a selected signature or time
                    // stamp is offered for deletion, which asks for confirmation first.
                    if (mSelectedDocument != null && tsmiDeleteDoc.Enabled)
                    {
                        DeleteDoc_Click(treeView1, e);
                    }
                    else if (mSelectedSignature != null)
                    {
                        DeleteSignature_Click(treeView1, e);
                    }
                    break;
                case Keys.Enter:
                    // Ctrl+Enter signs the current selection; plain Enter opens a document or
                    // comment, or shows an attribute certificate.
                    if (ctrl)
                    {
                        Statistic.IncrementCounter(Statistic.CounterName.ES3_SignFromHotKey);
                        Sign_Click(treeView1, e);
                    }
                    else if (mSelectedDocument != null || mSelectedCommentDoc != null)
                    {
                        EditDocument_Click(treeView1, e);
                    }
                    else if (mSelectedAttrCert != null)
                    {
                        tsmiAttr_Click(treeView1, e);
                    }
                    break;
                case Keys.V:
                    // Ctrl+V inserts a file drop list from the clipboard, but only while inserting
                    // is allowed and every path passes CheckAllovedExtension.
                    if (ctrl && Clipboard.ContainsFileDropList() && tsbtnInsertDoc.Enabled)
                    {
                        string[] paths = Clipboard.GetFileDropList().Cast<string>().ToArray();
                        if (CheckAllovedExtension(paths))
                        {
                            InsertDoc(paths, new string[] { });
                        }
                    }
                    break;
                case Keys.E:
                    if (ctrl && tsbtnExportDoc.Enabled)
                    {
                        Statistic.IncrementCounter(Statistic.CounterName.ES3_ExportDocumentFromHotKey);
                        ExportDoc_Click(treeView1, e);
                    }
                    break;
                case Keys.I:
                    if (ctrl && tsbtnInsertDoc.Enabled)
                    {
                        Statistic.IncrementCounter(Statistic.CounterName.ES3_InsertDocumentFromHotKey);
                        InsertDoc_Click(treeView1, e);
                    }
                    break;
                case Keys.B:
                    // Ctrl+Shift+B is gated by the insert button, since SetMenuItemStates enables
                    // the scanner and insert commands under the same condition.
                    if (ctrlShift && tsbtnInsertDoc.Enabled)
                    {
                        Statistic.IncrementCounter(Statistic.CounterName.ES3_ScannerFromHotKey);
                        InsertFromScanner_Click(treeView1, e);
                    }
                    break;
            }
        }

        private void treeView1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Records the node under a left press, or null when the press is on empty space.
                mLastSelectedNode = treeView1.GetNodeAt(e.X, e.Y);
            }
            // A double click opens the node; it must not also fold the tree.
            mPreventCollapse = e.Clicks > 1;
        }

        /// <summary>
        /// The root (level 0) never collapses. Any other node stays open when the collapse comes
        /// from a double click. The flag is cleared after one use, so later collapses work.
        /// </summary>
        private void treeView1_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            if (mPreventCollapse || e.Node.Level == 0)
            {
                e.Cancel = true;
            }
            mPreventCollapse = false;
        }

        /// <summary>
        /// A double click likewise cannot expand a node below the root; the root is never blocked
        /// here, and the flag is cleared after one use.
        /// </summary>
        private void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (mPreventCollapse && e.Node.Level != 0)
            {
                e.Cancel = true;
            }
            mPreventCollapse = false;
        }

        /// <summary>
        /// Dragging a document out of the tree hands a copy of it to the drop target.
        /// </summary>
        private void treeView1_ItemDrag(object sender, ItemDragEventArgs e)
        {
            ES3Document doc = (e.Item as TreeNode)?.Tag as ES3Document;
            if (e.Button != MouseButtons.Left || doc == null)
            {
                return;
            }
            // Path.GetFileName keeps only the last part of the title, so the file lands directly
            // in the temp directory. Dragging two documents with the same title reuses the same
            // path.
            string tempPath = Path.Combine(Folders.TempDirectory.FullName, Path.GetFileName(doc.Title));
            doc.Save(tempPath);
            mPreviewTempDocs.Add(tempPath);
            // The drop target gets the temporary path as a file drop with Copy, and the path is
            // added to mPreviewTempDocs.
            DoDragDrop(new DataObject(DataFormats.FileDrop, new string[] { tempPath }), DragDropEffects.Copy);
        }

        private void treeView1_DragEnter(object sender, DragEventArgs e)
        {
            // Files are accepted only while inserting is allowed; any other data, or a signed
            // dossier, gives DragDropEffects.None.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop, false) && tsbtnInsertDoc.Enabled ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void treeView1_DragDrop(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                return;
            }
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // Unless mIsMultiDragFiles is set, only the first of several dropped files is kept:
            // dropping three files inserts just files[0].
            if (!mIsMultiDragFiles && files.Length > 1)
            {
                files = new string[] { files[0] };
            }
            if (CheckAllovedExtension(files))
            {
                InsertDoc(files, new string[] { });
            }
        }

        #endregion

        #region Signing

        /// <summary>
        /// Runs a signing operation with the signing dialog's properties under the role
        /// certificate callbacks; true when it ended.
        /// </summary>
        private bool RunSigning(string caption, Action<SignProperties, SignatureComment> sign)
        {
            // No signing happens, and false is returned, when the client may not use the AdES type
            // or the user cancels the signing dialog.
            if (!ClientRegistration.Instance.CheckIfAdESTypeIsAllowed())
            {
                return false;
            }
            // Statistic.Sign is counted before the signing dialog, so a cancelled dialog is still
            // counted.
            Statistic.Sign();
            SignProperties signProperties;
            SignatureComment signatureComment;
            if (!GetSignatureProperties(out signProperties, out signatureComment))
            {
                return false;
            }
            var roleCerts = new RoleCertDefaultCallbacks(this, Session);
            try
            {
                // The role certificate callbacks are set on the shared Session only for this
                // operation. The finally block resets them whether signing ended, was cancelled or
                // threw.
                Session.SetRoleCertCallbacksEx(roleCerts.SelectRoleCallback, roleCerts.StoreUpdatedDataEx, roleCerts.HandleRoleCertError, roleCerts.ClearCache);
                // sign runs inside the progress window with the properties and comment captured
                // above. Any result other than OK returns false without raising OnModelChanged.
                using (var process = new LongProcessWithStatus(Session, () => sign(signProperties, signatureComment)))
                {
                    if (process.ShowLongProcess(Application.OpenForms["MainForm"], caption, roleCerts) != DialogResult.OK)
                    {
                        return false;
                    }
                }
                OnModelChanged();
                return true;
            }
            catch (CertNotRegisteredException ex)
            {
                // For an unregistered certificate, a registered client shows the exception's
                // message and an unregistered client shows the general not-registered text.
                MessageBox.Show(this, ClientRegistration.Instance.ClientIsRegistered ? ex.Message : mLoc.cert_not_registered,
                    caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            catch (Exception ex)
            {
                // The error names the selected document, or the dossier when no document is
                // selected.
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Signature, ex,
                    mSelectedDocument != null ? mSelectedDocument.Title : ES3Dossier.Title);
                return false;
            }
            finally
            {
                Session.ResetRoleCertCallbacks();
                // RefreshView runs in every case, so the tree is rebuilt after success,
                // cancellation or an exception.
                RefreshView();
            }
        }

        /// <summary>
        /// Signs the selected document, or the whole dossier (a frame signature) when the root is
        /// selected.
        /// </summary>
        private void Sign_Click(object sender, EventArgs e)
        {
            if (ES3Dossier == null)
            {
                return;
            }
            // The sender only chooses the usage counter; all senders sign in the same way.
            if (sender == tsbtnSign || sender == tsmiBesSign || sender == tsmiTSign || sender == tsmiASign)
            {
                Statistic.IncrementCounter(mSelectedDocument != null ? Statistic.CounterName.ES3_SignDocumentFromButton : Statistic.CounterName.ES3_SignDossierFromButton);
            }
            else if (sender == tsmiSign)
            {
                Statistic.IncrementCounter(mSelectedDocument != null ? Statistic.CounterName.ES3_SignDocumentFromMenu : Statistic.CounterName.ES3_SignDossierFromMenu);
            }
            else if (sender == ctsmiSignDoc)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_SignDocumentFromContextMenu);
            }
            else if (sender == ctsmiSignDossier)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_SignDossierFromContextMenu);
            }

            // The dossier's context menu signs the dossier even while a document is selected.
            // Every other sender signs the selected document, or the dossier when there is none.
            ES3Document doc = sender == ctsmiSignDossier ? null : mSelectedDocument;
            // doc is captured before any dialog opens, so the document signed is the one selected
            // when the command was started.
            RunSigning(mLoc.signature, (properties, comment) =>
            {
                if (doc != null)
                {
                    ES3Dossier.Sign(new List<ES3Document> { doc }, properties, comment);
                }
                else
                {
                    ES3Dossier.Sign(properties, comment);
                }
            });
        }

        /// <summary>
        /// Signs every document of the dossier, each with its own signature.
        /// </summary>
        private void SignAll_Click(object sender, EventArgs e)
        {
            // An empty dossier returns before any counter is incremented.
            if (ES3Dossier == null || ES3Dossier.GetDocuments().Count == 0)
            {
                return;
            }
            if (sender == tsbtnSignAll || sender == tsmiMassBesSign || sender == tsmiMassTSign || sender == tsmiMassASign)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_SignAllDocumentsFromButton);
            }
            else if (sender == tsmiSignAll)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_SignAllDocumentsFromMenu);
            }
            else if (sender == ctsmiSignAll)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_SignAllDocumentsFromContextMenu);
            }
            RunSigning(mLoc.signature, (properties, comment) => ES3Dossier.Sign(ES3Dossier.GetDocuments(), properties, comment));
        }

        /// <summary>
        /// Adds a countersignature over the signatures of the dossier.
        /// </summary>
        private void CounterSign_Click(object sender, EventArgs e)
        {
            if (ES3Dossier == null)
            {
                return;
            }
            // tsbtnCounterSign counts as a menu use. The selected document only chooses the
            // counter, since AddCounterSignature is always called on the dossier.
            if (sender == tsmiCounterSign || sender == tsbtnCounterSign)
            {
                Statistic.IncrementCounter(mSelectedDocument != null ? Statistic.CounterName.ES3_CounterSignDocumentFromMenu : Statistic.CounterName.ES3_CounterSignDossierFromMenu);
            }
            else if (sender == ctsmiCounterSign)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_CounterSignDocumentContextMenu);
            }
            else if (sender == ctsmiCounterSignDossier)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_CounterSignDossierContextMenu);
            }
            RunSigning(mLoc.countersig, (properties, comment) => ES3Dossier.AddCounterSignature(properties, comment));
        }

        /// <summary>
        /// Signs the selected document (or the dossier) with the mobile application: the engine
        /// makes the signature to be, the phone signs its hash.
        /// </summary>
        private void SignMobile_Click(object sender, EventArgs e)
        {
            // Unlike RunSigning, this method does its own checks and counting and sets no role
            // certificate callbacks.
            if (ES3Dossier == null || !ClientRegistration.Instance.CheckIfAdESTypeIsAllowed())
            {
                return;
            }
            if (sender == tsbtnMobileSign || sender == tsmiMobileBesSign || sender == tsmiMobileTSign || sender == tsmiMobileASign)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_ESignFromButton);
            }
            else if (sender == tsmiMobile)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_ESignFromMenu);
            }
            else if (sender == ctsmiMobile)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_ESignFromContextMenu);
            }
            Statistic.Sign();

            // The information dialog is skipped when the user's REG_KEY_DONTASKAGAIN key holds a
            // REG_KEY_MOBILE_SIGN value; Cancel in that dialog stops signing. Both the key and the
            // dialog are disposed before signing starts.
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REG_KEY_DONTASKAGAIN))
            using (var infoDlg = new SignMobileInformation())
            {
                if ((key == null || key.GetValue(REG_KEY_MOBILE_SIGN) == null)
                    && infoDlg.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.Cancel)
                {
                    return;
                }
            }

            SignProperties signProperties;
            SignatureComment signatureComment;
            if (!GetSignatureProperties(out signProperties, out signatureComment))
            {
                return;
            }

            // The document and title are fixed before the long process starts. sig and signed are
            // written inside the callbacks and read in finally.
            ES3Document doc = mSelectedDocument;
            string title = doc != null ? doc.Title : ES3Dossier.Title;
            ES3Signature sig = null;
            bool signed = false;
            try
            {
                LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.signature, Session, () =>
                {
                    // The first delegate builds the signature and returns its unsigned hash as
                    // base64; the second receives the hashes back. One title is sent, so one hash
                    // is expected.
                    ESignProtocol.CreateMobileSignature(ParentForm, Session, new List<string> { title }, delegate
                    {
                        // Signed with the phone's certificate, which has no key here: the
                        // engine leaves the signature waiting for its signed hash.
                        Session.SetAdESType(XSignAdesType.XS_ADES_BES);
                        if (doc != null)
                        {
                            ES3Dossier.Sign(new List<ES3Document> { doc }, signProperties, signatureComment);
                            // A document can have several signatures; the one just made is taken
                            // as the last ES3Signature in its list.
                            sig = doc.GetSignatures().OfType<ES3Signature>().Last();
                        }
                        else
                        {
                            sig = ES3Dossier.Sign(signProperties, signatureComment);
                        }
                        // The session's own signing settings are applied again after the forced
                        // BES type.
                        XSignSessionEx.ApplySigningSettings(Session);
                        return new List<string> { sig.GetUnsignedHashBase64() };
                    },
                    delegate (List<string> hashList)
                    {
                        // An empty hash list leaves signed false, so the finally block deletes the
                        // signature created above.
                        if (hashList.Count > 0)
                        {
                            sig.SetSignedHashBase64(hashList[0]);
                            signed = true;
                        }
                    });
                });
                OnModelChanged();
            }
            catch (BadUserPassException)
            {
                // A BadUserPassException gets the text of the bad_user_pass resource instead of
                // going to the general exception handler.
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.ResourceManager.GetString("bad_user_pass"), mLoc.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Signature, ex, title);
            }
            finally
            {
                // A signature the phone did not finish is removed again.
                if (!signed && sig != null)
                {
                    sig.Delete();
                }
                RefreshView();
            }
        }

        private void DeleteSignature_Click(object sender, EventArgs e)
        {
            // Works on a time stamp as well, since SelectNode stores both kinds in
            // mSelectedSignature.
            ISignatureBase sig = mSelectedSignature;
            if (sig == null)
            {
                return;
            }
            if (sender == tsmiDeleteSignature)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_DeleteSignatureFromMenu);
            }
            else if (sender == ctsmiDeleteSignature)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_DeleteSignatureFromContextMenu);
            }
            else if (sender == treeView1)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_DeleteSignatureFromView);
            }
            // Only an explicit Yes deletes; any other answer keeps the signature.
            using (var dlg = new YesNoDialog(mLoc.delete_signature_warning, mLoc.delete_signature, System.Drawing.SystemIcons.Question))
            {
                if (dlg.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.Yes)
                {
                    return;
                }
            }
            try
            {
                sig.Delete();
                // The selection is cleared before the tree is rebuilt, so no handler acts on the
                // deleted object.
                mSelectedSignature = null;
                OnModelChanged();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Signature, ex, ((XSignObject)sig).Title);
            }
            finally
            {
                RefreshView();
            }
        }

        #endregion

        #region Validation

        private void ValidateSignature_Click(object sender, EventArgs e)
        {
            if (sender == tsbtnValidateSignature)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_ValidateSignatureFromButton);
            }
            else if (sender == tsmiValidateSignature)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_ValidateSignatureFromMenu);
            }
            else if (sender == ctsmiValidateSignature)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_ValidateSignatureFromContextMenu);
            }
            ValidateSignature();
        }

        /// <summary>
        /// Validates the selected signature, or every signature of the dossier, and tells the
        /// verdict. The worst result of the signatures counts.
        /// </summary>
        public void ValidateSignature()
        {
            if (ES3Dossier == null)
            {
                return;
            }
            // The revocation mode for validation is set on the session only for this run; finally
            // puts the signing mode back, and the settings object is disposed at the end.
            using (RevocationSettings revSettings = new RevocationSettings(false))
            {
                // The selection is read once. A selected signature or time stamp is validated
                // alone; otherwise every signature of the dossier is validated.
                ISignatureBase selected = mSelectedSignature;
                bool oneSig = selected != null;
                string title = oneSig ? ((XSignObject)selected).Title : "";
                // Starts at OK and can only get worse: OK, then Incomplete, then OK gives
                // Incomplete. A dossier with no signatures at all gets OK.
                XSignSignatureValidationResult result = XSignSignatureValidationResult.OK;
                try
                {
                    Statistic.ValidateSignature(revSettings);
                    Session.SetRevocationCheckingMode(revSettings.RevocationStatusCheck);
                    if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.validate_signatures, Session, () =>
                    {
                        IEnumerable<ISignatureBase> signatures = oneSig ? new[] { selected } : AllSignatures();
                        foreach (ISignatureBase sig in signatures)
                        {
                            // Each Validate result is folded into the running verdict with Worse.
                            result = Worse(result, sig.Validate());
                        }
                    }) != DialogResult.OK)
                    {
                        // Any result other than OK from the progress window shows no verdict, but
                        // finally still restores the session settings.
                        return;
                    }
                    SignatureValidationResultHandler.HandleValidationResult(result, oneSig, title);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.SignatureValidating, ex, oneSig ? title : ES3Dossier.Title);
                }
                finally
                {
                    Session.SetRevocationCheckingMode(revSettings.RevocationStatusCheckSign);
                    XSignSessionEx.ApplySigningSettings(Session);
                    RefreshView();
                }
            }
        }

        private IEnumerable<ISignatureBase> AllSignatures()
        {
            // Document signatures come first, then the dossier's own. A signature object that is
            // in several documents' lists is yielded once for each of those lists.
            foreach (ES3Document doc in ES3Dossier.GetDocuments())
            {
                foreach (ISignatureBase sig in doc.GetSignatures())
                {
                    yield return sig;
                }
            }
            foreach (ISignatureBase sig in ES3Dossier.GetSignatures())
            {
                yield return sig;
            }
        }

        /// <summary>
        /// Invalid is worse than incomplete, incomplete worse than valid.
        /// </summary>
        private static XSignSignatureValidationResult Worse(XSignSignatureValidationResult a, XSignSignatureValidationResult b)
        {
            // (Incomplete, Invalid) gives Invalid and (OK, Incomplete) gives Incomplete. Any value
            // other than Invalid or Incomplete counts as OK.
            if (a == XSignSignatureValidationResult.Invalid || b == XSignSignatureValidationResult.Invalid)
            {
                return XSignSignatureValidationResult.Invalid;
            }
            if (a == XSignSignatureValidationResult.Incomplete || b == XSignSignatureValidationResult.Incomplete)
            {
                return XSignSignatureValidationResult.Incomplete;
            }
            return XSignSignatureValidationResult.OK;
        }

        /// <summary>
        /// Validates the dossier and raises its signatures to the chosen level (adds the missing
        /// time stamps and validation data), then saves nothing: the user saves the dossier.
        /// </summary>
        private void ValidateWithAdESTypeChange(XSignAdesType adesType)
        {
            if (ES3Dossier == null)
            {
                return;
            }
            using (RevocationSettings revSettings = new RevocationSettings(false))
            {
                try
                {
                    Session.SetRevocationCheckingMode(revSettings.RevocationStatusCheck);
                    // adesType is the target level for the signatures, and the time stamp option
                    // passed is ADDTS_NONE.
                    if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.validate_signatures, Session,
                        () => ES3Dossier.Validate(true, true, false, adesType, AddTimeStamp.ADDTS_NONE, false)) != DialogResult.OK)
                    {
                        return;
                    }
                    // The dossier is reported changed as soon as the level raise ran, before the
                    // verdict is shown.
                    OnModelChanged();
                    // The verdict is computed again by validating every signature after the raise,
                    // folded with Worse from OK. This runs outside the progress window, and false
                    // means the verdict covers all signatures, as in ValidateSignature.
                    SignatureValidationResultHandler.HandleValidationResult(
                        AllSignatures().Select(s => s.Validate()).Aggregate(XSignSignatureValidationResult.OK, Worse), false, "");
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.SignatureValidating, ex, ES3Dossier.Title);
                }
                finally
                {
                    Session.SetRevocationCheckingMode(revSettings.RevocationStatusCheckSign);
                    XSignSessionEx.ApplySigningSettings(Session);
                    RefreshView();
                }
            }
        }

        /// <summary>
        /// The three menu items differ only in their counter and in the target level: BES, T or A.
        /// </summary>
        private void tsmiValidateWithXAdESTypeChangeToBES_Click(object sender, EventArgs e)
        {
            Statistic.IncrementCounter(Statistic.CounterName.ES3_ValidateSignatureTo_Basic_FromMenu);
            ValidateWithAdESTypeChange(XSignAdesType.XS_ADES_BES);
        }

        private void tsmiValidateWithXAdESTypeChangeToT_Click(object sender, EventArgs e)
        {
            Statistic.IncrementCounter(Statistic.CounterName.ES3_ValidateSignatureTo_T_FromMenu);
            ValidateWithAdESTypeChange(XSignAdesType.XS_ADES_T);
        }

        private void tsmiValidateWithXAdESTypeChangeToA_Click(object sender, EventArgs e)
        {
            Statistic.IncrementCounter(Statistic.CounterName.ES3_ValidateSignatureTo_A_FromMenu);
            ValidateWithAdESTypeChange(XSignAdesType.XS_ADES_A);
        }

        #endregion

        #region Details

        private void SignatureDetails_Click(object sender, EventArgs e)
        {
            // A time stamp that has attached time stamp information gets the time stamp dialog and
            // returns before any counter is incremented.
            ES3TimeStamp timeStamp = mSelectedSignature as ES3TimeStamp;
            if (timeStamp != null && timeStamp.GetAttachedTSInformation() != null)
            {
                SignatureDetailsDialog.ShowTimestamp(timeStamp.GetAttachedTSInformation(), Application.OpenForms["MainForm"]);
                return;
            }
            // Anything other than an XAdESSignature, such as a time stamp without that
            // information, shows nothing.
            XAdESSignature sig = mSelectedSignature as XAdESSignature;
            if (sig == null)
            {
                return;
            }
            if (sender == ctsmiSignatureDetails)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_SignatureDetailsFromContextMenu);
            }
            else if (sender == tsmiSignatureDetails)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_SignatureDetailsFromMenu);
            }
            using (var dlg = new SignatureDetailsDialog())
            {
                dlg.SignatureTitle = sig.Title;
                if (FileIconCache32x32 != null)
                {
                    // When the AdES type has no image key, the time stamp image is used.
                    dlg.SignatureImage = FileIconCache32x32.Images.Images[IconCache.GetSigImgKey(sig.AdesType) ?? IMAGE_KEY_TS];
                }
                dlg.SetData(sig.GetAttachedCertificates(), sig.GetAttachedCRLs(), sig.GetAttachedOCSPs(),
                    sig.GetAttachedTimeStamps(), sig.GetAttachedAttributeCertificates());
                dlg.ShowDialog(Application.OpenForms["MainForm"]);
            }
        }

        private void CertificateDetails_Click(object sender, EventArgs e)
        {
            ISignatureBase sig = mSelectedSignature;
            if (sig == null)
            {
                return;
            }
            if (sender == tsmiCertificateDetails)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_CertificateDetailsFromMenu);
            }
            else if (sender == ctsmiCertificateDetails)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_CertificateDetailsFromContextMenu);
            }
            else if (sender == treeView1)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_CertificateDetailsFromView);
            }
            // A signature without a certificate shows nothing.
            var cert = sig.GetCertificate();
            if (cert != null)
            {
                X509UI.DisplayCertificate(this, cert);
            }
        }

        private void tsmiAttr_Click(object sender, EventArgs e)
        {
            if (mSelectedAttrCert == null)
            {
                return;
            }
            Statistic.IncrementCounter(Statistic.CounterName.ES3_AttributeCertView);
            using (var dlg = new AttributeCertDialog(mSelectedAttrCert))
            {
                dlg.ShowDialog(Application.OpenForms["MainForm"]);
            }
        }

        #endregion

        #region Acknowledgement

        /// <summary>
        /// Creates an acknowledgement of the saved dossier file and writes it beside it.
        /// </summary>
        private void CreateAck_Click(object sender, EventArgs e)
        {
            if (sender == tsbtnCreateAck || sender == tsmiAckBes || sender == tsmiAckT || sender == tsmiAckA)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_CreateAcknowledgementFromButton);
            }
            else if (sender == tsmiCreateAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_CreateAcknowledgementFromMenu);
            }
            else if (sender == ctsmiCreateAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_CreateAcknowledgementFromContextMenu);
            }
            // These checks come after counting, so a refused attempt is still counted. CheckSaved
            // also fills the FilePath read below.
            if (!ClientRegistration.Instance.CheckIfAdESTypeIsAllowed() || !CheckSaved(mLoc.create_ack))
            {
                return;
            }
            // The acknowledgement is made from the saved file, not from the dossier in memory;
            // CheckSaved has just confirmed the two match.
            string dossierPath = mFileChangedEventArgs.FilePath;
            bool created = false;
            Acknowledgement acknowledgement = null;
            var roleCerts = new RoleCertDefaultCallbacks(this, Session);
            try
            {
                Session.SetRoleCertCallbacksEx(roleCerts.SelectRoleCallback, roleCerts.StoreUpdatedDataEx, roleCerts.HandleRoleCertError, roleCerts.ClearCache);
                // The version comes from the advanced settings. The result is left in
                // acknowledgement for the steps after the progress window.
                using (var process = new LongProcessWithStatus(Session, () =>
                    acknowledgement = Session.CreateAcknowledgement(dossierPath, new AdvancedSettings(false).AcknowledgementVersion)))
                {
                    if (process.ShowLongProcess(Application.OpenForms["MainForm"], mLoc.create_ack, roleCerts) != DialogResult.OK)
                    {
                        return;
                    }
                }
                // A process that ended with OK but produced nothing writes no file.
                if (acknowledgement == null)
                {
                    return;
                }
                // By default the file is written beside the dossier with the acknowledgement
                // extension: dir\a.es3 gives dir\a.et3.
                string ackPath = Path.ChangeExtension(dossierPath, DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION);
                if (File.Exists(ackPath))
                {
                    using (var ynd = new YesNoDialog(String.Format(mLoc.ack_overwrite, ackPath), mLoc.create_ack, System.Drawing.SystemIcons.Question))
                    {
                        // Yes overwrites the existing file. Any other answer opens a save dialog
                        // preset to the dossier's name, and cancelling that writes nothing.
                        if (ynd.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.Yes)
                        {
                            using (var sfd = new SaveFileDialog())
                            {
                                sfd.Filter = String.Format("{0} (*{1})|*{1}", mLoc.acknowledgement, DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION);
                                sfd.DefaultExt = DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION;
                                sfd.FileName = Path.GetFileNameWithoutExtension(dossierPath);
                                if (sfd.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK)
                                {
                                    return;
                                }
                                ackPath = sfd.FileName;
                            }
                        }
                    }
                }
                acknowledgement.Save(ackPath);
                // The final path, possibly the one chosen in the save dialog, goes to the
                // container with the event.
                mAcknowledgementCreateEventArgs.FilePath = ackPath;
                created = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.AcknowledgementCreating, ex, Path.GetFileName(dossierPath));
            }
            finally
            {
                Session.ResetRoleCertCallbacks();
                // Disposed on every path, including the early returns inside try, because they all
                // pass through finally.
                if (acknowledgement != null)
                {
                    acknowledgement.Dispose();
                }
            }
            // The event is raised after finally and outside try, so the role certificate callbacks
            // are already reset and an exception from a handler is not caught by the catch above.
            if (created)
            {
                OnAcknowledgementCreate();
            }
        }

        /// <summary>
        /// Checks this acknowledgement against the dossier file it acknowledges, found beside it
        /// under the same name.
        /// </summary>
        private void CheckAck_Click(object sender, EventArgs e)
        {
            if (sender == tsbtnCheckAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_CheckAcknowledgementFromButton);
            }
            else if (sender == tsmiCheckAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_CheckAcknowledgementFromMenu);
            }
            // Works only on an acknowledgement that is saved and unchanged; its saved path is
            // where the search for the acknowledged file starts.
            if (!IsAck() || !CheckSaved(mLoc.check_ack))
            {
                return;
            }
            string ackPath = mFileChangedEventArgs.FilePath;
            try
            {
                // The acknowledged file is looked for beside the acknowledgement: under the name
                // its receipt records, else under the acknowledgement's own name.
                string dossierPath = Path.Combine(Path.GetDirectoryName(ackPath), Path.GetFileName(ReadReceipt().GetAttribute("file")));
                // GetFileName drops any directory the receipt records, so only the
                // acknowledgement's own folder is searched. A missing file attribute gives "" and
                // so the folder itself, which File.Exists rejects.
                if (!File.Exists(dossierPath))
                {
                    // The second guess is the acknowledgement's own name with the dossier
                    // extension: dir\a.et3 gives dir\a.es3.
                    dossierPath = Path.ChangeExtension(ackPath, DocumentType.E_FILE_EXTENSION);
                }
                if (!File.Exists(dossierPath))
                {
                    // Finally the user picks the file from the e-dossier filter or all files;
                    // cancelling ends the check without a message.
                    using (var ofd = new OpenFileDialog { Filter = DocumentType.EFILE.FileFilter + "|" + mLoc.all_files + " (*.*)|*.*" })
                    {
                        if (ofd.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK)
                        {
                            return;
                        }
                        dossierPath = ofd.FileName;
                    }
                }
                // The open acknowledgement is checked against the chosen file, and the OK message
                // appears only when the progress window returned OK.
                if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.check_ack, Session,
                    () => new Acknowledgement(ES3Dossier).CheckAcknowledgement(dossierPath)) != DialogResult.OK)
                {
                    return;
                }
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.check_ack_ok, mLoc.check_ack, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (CorruptSignatureException ex)
            {
                // A CorruptSignatureException gets the invalid-acknowledgement text; every other
                // exception gets the general message.
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.AcknowledgementVerification, ex, Path.GetFileName(ackPath), "", mLoc.check_ack_invalid);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.AcknowledgementVerification, ex, Path.GetFileName(ackPath));
            }
        }

        /// <summary>
        /// The receipt of the acknowledgement: the acknowledgement element of its XML document,
        /// naming the acknowledged file, its digest and the time.
        /// </summary>
        private System.Xml.XmlElement ReadReceipt()
        {
            // The first document with a MIME type of exactly text/xml is taken as the receipt. If
            // there is none, XSignException with the ack_no_receipt text goes to the caller's
            // catch.
            ES3Document receipt = ES3Dossier.GetDocuments().FirstOrDefault(d => d.MIMEType == "text/xml");
            if (receipt == null)
            {
                throw new XSignException(mLoc.ack_no_receipt);
            }
            // With XmlResolver null, the parser fetches no external entities or DTDs.
            var xml = new System.Xml.XmlDocument { XmlResolver = null };
            // The content is decoded as UTF-8 before parsing.
            xml.LoadXml(System.Text.Encoding.UTF8.GetString(receipt.Content));
            return xml.DocumentElement;
        }

        /// <summary>
        /// Shows what the acknowledgement says: the acknowledged file, when, and its digest, as
        /// its receipt document (the acknowledgement element) records them.
        /// </summary>
        private void tsmiAcknowledgementView_Click(object sender, EventArgs e)
        {
            if (!IsAck())
            {
                return;
            }
            Statistic.IncrementCounter(Statistic.CounterName.ES3_ViewAcknowlegementFromMenu);
            try
            {
                System.Xml.XmlElement root = ReadReceipt();
                string time = root.GetAttribute("time");
                DateTime parsed;
                // The time is parsed in the invariant culture, adjusted to UTC and shown in local
                // time; a value that does not parse is shown as it is.
                if (DateTime.TryParse(time, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal, out parsed))
                {
                    time = parsed.ToLocalTime().ToString();
                }
                // A sha256 attribute takes precedence. Otherwise sha1 is shown, and it reads
                // "SHA-1: " with nothing after it when that attribute is missing too.
                string digest = root.HasAttribute("sha256") ? "SHA-256: " + root.GetAttribute("sha256") : "SHA-1: " + root.GetAttribute("sha1");
                using (var dlg = new ViewAcknowledgementData(root.GetAttribute("file"), time, digest))
                {
                    dlg.ShowDialog(Application.OpenForms["MainForm"]);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.AcknowledgementVerification, ex, ES3Dossier.Title);
            }
        }

        #endregion

        #region Sending

        private void sendMail_Click(object sender, EventArgs e)
        {
            if (sender == tsbtnSendAsEmail)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_SendMailFromButton);
            }
            else if (sender == tsmiSendAsEmail)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_SendMailFromMenu);
            }
            else if (sender == ctsmiSendAsEmail)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_SendMailFromContextMenu);
            }
            if (!CheckSaved(mLoc.send))
            {
                return;
            }
            try
            {
                // A company procedure fills in its court's address and the subject first; it
                // may refuse by cancelling.
                FillDataForCegeljaras?.Invoke(this, EventArgs.Empty);
            }
            catch (OperationCanceledException)
            {
                // Only OperationCanceledException stops sending quietly; any other exception from
                // a handler is not caught here.
                return;
            }
            // Sends the saved dossier file. Receiver and subject are whatever a
            // FillDataForCegeljaras handler set, otherwise empty.
            MAPI.SendMailAsync(new MAPIStructure(mFileChangedEventArgs.FilePath, mMailReceiverForCegeljaras ?? "", mMailSubjectForCegeljaras ?? ""));
        }

        private void sendOnline_Click(object sender, EventArgs e)
        {
            if (sender == tsmiSendOnline)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_SendOnlineFromMenu);
            }
            else if (sender == ctsmiSendOnline)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_SendOnlineFromContextMenu);
            }
            if (!CheckSaved(mLoc.send))
            {
                return;
            }
            string path = mFileChangedEventArgs.FilePath;
            // The user gives the URL in SendOnlineDialog, and the saved file is sent to it with no
            // additional data.
            using (var onlineDlg = new SendOnlineDialog())
            {
                if (onlineDlg.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK)
                {
                    return;
                }
                try
                {
                    XSignDataResponse response = null;
                    if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.send, Session,
                        () => response = Session.SendDataOnlineV2(onlineDlg.URL, path, null)) != DialogResult.OK)
                    {
                        return;
                    }
                    MessageBox.Show(Application.OpenForms["MainForm"], mLoc.send_success, mLoc.send, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // A response body is written to a temporary file named by its MIME type and
                    // opened through the shell; no response opens nothing.
                    if (response != null && response.Response != null)
                    {
                        Dalbetec.OperatingSystem.Shell.Open(new TempFileFromMimeType(response.Response, response.MimeType).Path);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Send, ex, Path.GetFileName(path));
                }
            }
        }

        /// <summary>
        /// Validates the dossier, shows the archive check, and sends it to the archive with the
        /// archive metadata the user gave.
        /// </summary>
        private void tsmiSendArchive_Click(object sender, EventArgs e)
        {
            Statistic.IncrementCounter(Statistic.CounterName.ES3_SendToArchiveFromMenu);
            if (!CheckSaved(mLoc.send))
            {
                return;
            }
            string path = mFileChangedEventArgs.FilePath;
            Dictionary<string, string> additionalData;
            // The metadata dialog in archive mode collects the archive fields; only the filled
            // values are sent as additionalData.
            using (var dlgMetaData = new DossierMetaDataDialog(MetaDataEventArgs.OType.archive))
            {
                if (dlgMetaData.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK)
                {
                    return;
                }
                additionalData = dlgMetaData.AdditionalData;
            }
            // SendArchiveDialog gets ValidateForArchive and CollectArchiveElements as callbacks.
            // CollectArchiveElements reads the mValidationString that ValidateForArchive leaves,
            // so a validation must run before the tree is built.
            using (var dlg = new SendArchiveDialog(ValidateForArchive, CollectArchiveElements, FileIconCache16x16, Session))
            {
                if (dlg.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK)
                {
                    return;
                }
                try
                {
                    string answer = null;
                    if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.send, Session, () =>
                    {
                        // The archive settings' default authentication certificate is passed by
                        // its handle, or IntPtr.Zero when there is none, together with the URL
                        // chosen in the dialog.
                        var cert = new ArchiveSettings(false).GetDefaultAuthCert();
                        Session.SetArchiveSettings(new ArchiveSettingsData(dlg.ArchiveURL, cert != null ? cert.Handle : IntPtr.Zero));
                        answer = Session.SendDataOnline(dlg.ArchiveURL, path, additionalData);
                    }) != DialogResult.OK)
                    {
                        return;
                    }
                    // Sent: said before the receipt is opened, which may find no program to open it with.
                    MessageBox.Show(Application.OpenForms["MainForm"], mLoc.send_success, mLoc.send, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    if (!String.IsNullOrEmpty(answer))
                    {
                        // The answer is written to Archive.html in the temp directory, replacing
                        // an earlier one, and the path is added to mPreviewTempDocs.
                        string answerPath = Path.Combine(Folders.TempDirectory.FullName, "Archive.html");
                        File.WriteAllText(answerPath, answer);
                        mPreviewTempDocs.Add(answerPath);
                        Dalbetec.OperatingSystem.Shell.Open(answerPath);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Send, ex, Path.GetFileName(path));
                }
            }
        }

        /// <summary>
        /// Validation for the archive check: the whole dossier with its documents' formats,
        /// silently; the validation XML is kept for the tree.
        /// </summary>
        private bool ValidateForArchive()
        {
            try
            {
                // Silent mode is set only for this validation. finally restores non-silent mode
                // and applies the signing settings again, even when Validate throws.
                Session.SetWorkSilent(WorkMode.XS_SILENT);
                mValidationString = ES3Dossier.Validate(true, true, true, true);
                // A null or empty validation XML counts as failure.
                return !String.IsNullOrEmpty(mValidationString);
            }
            finally
            {
                Session.SetWorkSilent(WorkMode.XS_NON_SILENT);
                XSignSessionEx.ApplySigningSettings(Session);
            }
        }

        private ViewOfValidated CollectArchiveElements(TreeView tree)
        {
            // The tree uses the 16x16 file icons. BuildValidationTree fills its nodes and the
            // error list from the parsed mValidationString, starting at the top dossier node.
            tree.ImageList = FileIconCache16x16.Images;
            var view = new ViewOfValidated();
            view.mValidationResult = new List<ArchiveErrorElement>();
            view.mViewOfArchive = tree;
            var dossierResult = new DossierValidationResult(mValidationString);
            // The last argument tells whether the dossier itself carries signatures; signatures on
            // its documents do not count.
            ArchiveData.BuildValidationTree(tree.Nodes, view.mValidationResult, dossierResult,
                ArchiveNodeType.ARCHIVE_NODE_TOP_DOSSIER, FileIconCache16x16, ES3Dossier.GetSignatures().Count > 0);
            return view;
        }

        #endregion

        #region Other

        /// <summary>
        /// Starts the scanner program; it hands the scanned file back to the main window, which
        /// inserts it through InsertDocFromScanner.
        /// </summary>
        private void InsertFromScanner_Click(object sender, EventArgs e)
        {
            if (sender == tsbtnScanner)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_ScannerFromButton);
            }
            else if (sender == tsmiScanner)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_ScannerFromMenu);
            }
            else if (sender == ctsmiScanner)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ES3_ScannerFromContextMenu);
            }
            try
            {
                // Started from the program's own directory and not waited for; a missing program
                // or a failure to start is reported as an insert error.
                Process.Start(Path.Combine(Folders.ExecutableDirectory.FullName, "EszignoScanner.exe"));
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Insert, ex, "EszignoScanner.exe");
            }
        }

        /// <summary>
        /// Lets the company procedure edit the company data of the dossier.
        /// </summary>
        private void menuCompany_Click(object sender, EventArgs e)
        {
            if (ES3Dossier == null)
            {
                return;
            }
            // ctsmiCompany counts as the context menu; every other sender counts as the main menu.
            Statistic.IncrementCounter(sender == ctsmiCompany ? Statistic.CounterName.ES3_CompanyDataFromContextMenu : Statistic.CounterName.ES3_CompanyDataFromMenu);
            // Without a handler nothing changes and the view is not refreshed. With one, the
            // dossier is reported changed and the view rebuilt after the handler returns.
            if (ModifyDataForCegeljaras != null)
            {
                ModifyDataForCegeljaras(this, new CegeljarasEventArgs(ES3Dossier));
                OnModelChanged();
                RefreshView();
            }
        }

        #endregion
    }
}
