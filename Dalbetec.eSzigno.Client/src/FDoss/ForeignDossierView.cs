/*
 * Shows a signed foreign dossier as a tree: a root node, one node per signature, and under each
 * signature its signed documents, its comment document and its attached attribute certificates.
 * Selecting a node fills the header label, the icon and the DetailsView on the right, and switches
 * the tree's context menu; SetMenuItemStates then enables the commands that fit that kind of node.
 * Commands validate one signature or all of them, show certificates and signature details, copy a
 * referenced document to a temp file kept by an EditorSynchronizer, create or check an
 * acknowledgement, and send the saved file by e-mail. Commands that need the dossier on disk
 * refuse while ViewInfo reports unsaved changes. Validation and acknowledgement creation change
 * the shared XSignSession and undo those changes in finally blocks, then call RefreshView, which
 * rebuilds the tree and tries to reselect the node that was selected before.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.eSzigno.Client.Shared.Signatures;
using Dalbetec.Sdk.Commons;
using Dalbetec.Shared;
using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.Windows.Forms.X509;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.XSign4Net.ET3;
using Dalbetec.XSign4Net.XAdES;
using Dalbetec.XSign4Net.XML;

namespace Dalbetec.eSzigno.Client.FDoss
{
    public class ForeignDossierView : UserControl, IView
    {
        /// <summary>
        /// Describes this view to its host: the file type, the file it was opened from (null for
        /// the in-memory constructor) and the menu and tool strips. Its HasChanges and File decide
        /// whether the save-dependent commands may run.
        /// </summary>
        private ViewInfo mInfo;
        /// <summary>
        /// Session shared with the rest of the client. Validation and acknowledgement creation
        /// change its revocation mode, AdES type and role-certificate callbacks, and restore them
        /// in finally blocks.
        /// </summary>
        private XSignSession mXSignSession;
        /// <summary>
        /// The dossier shown. RefreshView leaves the tree empty while this is null.
        /// </summary>
        private ForeignDossier mForeignDossier;
        /// <summary>
        /// Its image list is the tree's ImageList, so an extension's icon must be loaded here
        /// before a node uses that extension as its image key.
        /// </summary>
        private FileIconCache mFileIconCache16x16;
        /// <summary>
        /// Supplies the large icon shown beside the header label for the selected node.
        /// </summary>
        private FileIconCache mFileIconCache32x32;
        /// <summary>
        /// Pairs the temp files written by EditDocument_Click with the references they came from.
        /// Dispose clears it.
        /// </summary>
        private EditorSynchronizer<SignatureReference> mEditorSynchronizer;
        /// <summary>
        /// One args object, reused for every raise of AcknowledgementCreateEvent. Its FilePath
        /// holds the most recently saved acknowledgement path.
        /// </summary>
        private AcknowledgementCreateEventArgs mAcknowledgementCreateEventArgs;
        /// <summary>
        /// Rebuilt by each RefreshView. Its Tag is null, so the handlers recognise the root by
        /// reference and not by type.
        /// </summary>
        private TreeNode mRoot;
        /// <summary>
        /// Lets Activate's body run only once. The constructors set it to false, and the first
        /// Activate sets it to true.
        /// </summary>
        private bool mQueryExternalChanges;
        /// <summary>
        /// Attribute certificate last chosen in the tree. The attribute-certificate dialog shows
        /// this one, whatever node is selected now.
        /// </summary>
        private AttachedAttributeCert mSelectedAttrCert;

        /// <summary>
        /// Right-hand list of name and value rows. Each On*Selected method clears it and refills
        /// it.
        /// </summary>
        private DetailsView mDetailsView;
        private LocalizedString mLoc;

        /// <summary>
        /// Last selected tree node. Checked to prevent unnecessary view changes on right click event.
        /// </summary>
        private TreeNode mLastSelected;

        private System.ComponentModel.IContainer components;
        private ToolStripMenuItem tsmiVerify;
        private ToolStripMenuItem tsmiValidateSignature;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem tsmiCertificateDetails;
        private SplitContainer splitContainer1;
        private ToolStrip toolStrip1;
        private ToolStripButton tsbtnValidateSignature;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem tsmiDocument;
        private ToolStripMenuItem tsmiEditDocument;
        private HighlightableTree treeView1;
        private ToolStripMenuItem tsmiAcknowledgement;
        private ToolStripMenuItem tsmiCreateAck;
        private ToolStripMenuItem tsmiCheckAck;
        private ToolStripButton tsbtnCreateAck;
        private ToolStripButton tsbtnCheckAck;
        private ContextMenuStrip ctmsDossier;
        private ToolStripMenuItem ctsmiCheckAck;
        private ContextMenuStrip ctmsSignature;
        private ToolStripMenuItem ctsmiValidateSignature;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem ctsmiCertView;
        private ContextMenuStrip ctmsDocument;
        private ToolStripMenuItem ctsmiEditDocument;
        private ContextMenuStrip ctmsAttributeCert;
        private ToolStripMenuItem ctsmiAttrCert;
        private Panel pContent;
        private Panel panel1;
        private Label lblNodeName;
        private PictureBox pbNodeIcon;
        private ToolStripButton tsbtnSendAsEmail;
        private ToolStripMenuItem tsmiFile;
        private ToolStripMenuItem tsmiSendAsEmail;
        private ToolStripMenuItem ctsmiSendAsEmail;
        private ToolStripMenuItem ctsmiSignatureDetails;
        private ToolStripMenuItem tsmiMainSign;
        private ToolStripMenuItem tsmiSignatureDetails;

        /// <summary>
        /// Raised only after tsmiCreateAck_Click has saved an acknowledgement file.
        /// </summary>
        public event System.EventHandler<AcknowledgementCreateEventArgs> AcknowledgementCreateEvent;

        /// <summary>
        /// Raises AcknowledgementCreateEvent with the shared args object. The null test makes this
        /// a no-op when nothing has subscribed.
        /// </summary>
        protected void OnAcknowledgementCreate()
        {
            if (AcknowledgementCreateEvent != null) AcknowledgementCreateEvent(this, mAcknowledgementCreateEventArgs);
        }
        /// <summary>
        /// Constructor for an already existing foreign dossier.
        /// </summary>
        public ForeignDossierView(XSignSession xSignSession, FileIconCache fileIconCache16x16, FileIconCache fileIconCache32x32, FileInfo file)
        {
            InitializeComponent();
            mLoc = LocalizedString.Instance;
            // Only this constructor gives DetailsView a validation callback. The in-memory
            // constructor passes null.
            DetailsView.ValidationDelegate vd = new DetailsView.ValidationDelegate(ValidateSignature);

            // Records the opened file in ViewInfo. SaveData, the acknowledgement commands and
            // send-as-e-mail later read it.
            mInfo = new ViewInfo(FileTypes.ForeignDossier, file, string.Empty, null, menuStrip1, toolStrip1, this);
            treeView1.ImageList = fileIconCache16x16.Images;
            mXSignSession = xSignSession;
            mQueryExternalChanges = false;
            Dock = DockStyle.Fill;
            // Both strips are hidden and handed to ViewInfo above. Their MergeAction and
            // MergeIndex settings only matter if a host merges them into its own strips.
            menuStrip1.Visible = false;
            toolStrip1.Visible = false;
            mDetailsView = new DetailsView(vd);
            mDetailsView.Dock = DockStyle.Fill;
            pContent.Controls.Add(mDetailsView);
            mFileIconCache16x16 = fileIconCache16x16;
            mFileIconCache32x32 = fileIconCache32x32;
            mEditorSynchronizer = new EditorSynchronizer<SignatureReference>();
            mSelectedAttrCert = null;
            mAcknowledgementCreateEventArgs = new AcknowledgementCreateEventArgs();
            // Opens the dossier inside a progress dialog. A null file throws NotSupportedException
            // inside the operation, before any progress is posted.
            ProgressDialog.ShowProgressDialog(this, mLoc.foreign_dossier,
                          delegate(Dalbetec.Common.IAsyncOperation<Dalbetec.Common.ProgressChangedArgsEx> ao)
                          {
                              if (file == null)
                              {
                                  throw new NotSupportedException(
                                                "New foreign dossier is not supported yet.");
                              }
                              ao.PostProgressChanged(
                                            new Dalbetec.Common.ProgressChangedArgsEx(
                                                                string.Format(
                                                                              mLoc.
                                                                                  open_foreign_dossier,
                                                                              file.
                                                                                  FullName), 0,
                                                                              Dalbetec.Common.
                                                                                  ProgressLength.
                                                                                  Unknown)
                                                );
                              mForeignDossier = mXSignSession.OpenForeignDossier(file.FullName);
                          }

                          );
            // Runs after the dialog returns. If the operation did not assign mForeignDossier, the
            // tree stays empty.
            RefreshView();
        }

        /// <summary>
        /// Wraps a dossier that is already in memory: no file in ViewInfo, no validation callback
        /// for DetailsView and no progress dialog.
        /// </summary>
        public ForeignDossierView(XSignSession xSignSession, FileIconCache fileIconCache16x16, FileIconCache fileIconCache32x32, ForeignDossier foreignDossier)
        {
            InitializeComponent();
            mLoc = LocalizedString.Instance;

            mInfo = new ViewInfo(FileTypes.ForeignDossier, null, string.Empty, null, menuStrip1, toolStrip1, this);
            treeView1.ImageList = fileIconCache16x16.Images;
            mXSignSession = xSignSession;
            mQueryExternalChanges = false;
            Dock = DockStyle.Fill;
            menuStrip1.Visible = false;
            toolStrip1.Visible = false;
            mDetailsView = new DetailsView(null);
            mDetailsView.Dock = DockStyle.Fill;
            pContent.Controls.Add(mDetailsView);
            mFileIconCache16x16 = fileIconCache16x16;
            mFileIconCache32x32 = fileIconCache32x32;
            mEditorSynchronizer = new EditorSynchronizer<SignatureReference>();
            mSelectedAttrCert = null;
            mAcknowledgementCreateEventArgs = new AcknowledgementCreateEventArgs();
            mForeignDossier = foreignDossier;
            // Marks the view as unsaved. While this flag stays set, create ack, check ack and
            // send-as-e-mail show doc_must_be_saved. The HasChanges test comes before the File
            // test, and File is null here.
            mInfo.HasChanges = true;
            RefreshView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clears the temp-file pairs before the designer components are released.
                mEditorSynchronizer.Clear();
                if (components != null) { components.Dispose(); }
            }
            base.Dispose(disposing);
        }

        private void RefreshView()
        {
            // Kept before the clear. The old node leaves the tree, but its Text and Tag can still
            // be read for matching below.
            TreeNode oldSelection = treeView1.SelectedNode;
            treeView1.Nodes.Clear();
            // Without a dossier the tree stays empty and mRoot keeps its earlier value.
            if (mForeignDossier == null)
            {
                return;
            }
            if (IsAck())
            {
                mRoot = new TreeNode(mLoc.acknowledgement_msg);
            }
            else
            {
                mRoot = new TreeNode(mLoc.foreign_dossier);
            }
            // The "of" key must exist in both icon caches, because OnRootSelected reads the same
            // key from the 32x32 cache.
            mRoot.ImageKey = "of";
            mRoot.SelectedImageKey = "of";

            treeView1.Nodes.Add(mRoot);

            foreach (ForeignSignature foreignSignature in mForeignDossier.GetSignatures())
            {
                AddSignatureNode(mRoot, foreignSignature);
            }
            

            // Each rebuild first expands everything, selects the root and shows the root's menu
            // state and details. A match for the old selection below replaces that state.
            treeView1.ExpandAll();
            treeView1.SelectedNode = mRoot;
            SetMenuItemStates(SelectionType.ROOT);
            OnRootSelected();

            if (oldSelection != null)
            {
                // Looks up a node with the old Text and Tag under the new root. A match with the
                // root itself is skipped, so the root state set above stays in place.
                TreeNode selectedNode = Utils.FindFromData(oldSelection.Text, oldSelection.Tag, mRoot);
                if (selectedNode != null && selectedNode != mRoot)
                {
                    treeView1.SelectedNode = selectedNode;
                    // Updating mLastSelected makes a following left click on this node count as a
                    // repeat click in treeView1_NodeMouseClick.
                    mLastSelected = selectedNode;

                    SignatureReference doc = selectedNode.Tag as SignatureReference;
                    if (doc != null)
                    {
                        OnDocSelected(doc);
                        SetMenuItemStates(SelectionType.DOCUMENT);
                        return;
                    }

                    ForeignSignature sig = selectedNode.Tag as ForeignSignature;
                    if (sig != null)
                    {
                        OnSigSelected(sig);
                        SetMenuItemStates(SelectionType.SIGNATURE);
                        return;
                    }

                    AttachedAttributeCert attrCert = selectedNode.Tag as AttachedAttributeCert;
                    if (attrCert != null)
                    {
                        // Stored so that the attribute-certificate dialog opens this certificate
                        // after the refresh.
                        mSelectedAttrCert = attrCert;
                        OnAttributeCertSelected(attrCert);
                        SetMenuItemStates(SelectionType.ATTRIBUTE_CERT);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a node tagged with the signature. Its children are added in this order: one node
        /// per signed reference, a node for the comment document if there is one, then one node per
        /// attached attribute certificate.
        /// </summary>
        private void AddSignatureNode(TreeNode node, ForeignSignature sig)
        {
            {
                TreeNode sigNode = new TreeNode(sig.Title);

                // The signature's icon key depends on its AdES type. OnSigSelected and
                // SignatureDetails_Click use the same key in the 32x32 cache.
                string imgKey = IconCache.GetSigImgKey(sig.AdesType);
                sigNode.ImageKey = imgKey;
                sigNode.SelectedImageKey = imgKey;

                sigNode.Tag = sig;
                node.Nodes.Add(sigNode);

                foreach (SignatureReference doc in sig.GetReferences())
                {
                    string docTitle = doc.getTitle();
                    // The icon key comes from the reference's Extension. When that yields an empty
                    // key, it comes from the title, so a reference with no stored extension but a
                    // titled file name still gets a file-type icon.
                    string docExtension = FileUtils.CalculateExtension(doc.Extension);

                    if (string.IsNullOrEmpty(docExtension))
                    {
                        docExtension = FileUtils.CalculateExtension(docTitle);
                    }

                    // Loads the icon before the key is assigned, because the tree resolves
                    // ImageKey against this cache's image list.
                    mFileIconCache16x16.LoadIcon(docExtension);
                    TreeNode docNode = new TreeNode(docTitle);
                    docNode.ImageKey = docExtension;
                    docNode.SelectedImageKey = docExtension;

                    docNode.Tag = doc;
                    sigNode.Nodes.Add(docNode);
                }

                if (sig.CommentDocument != null)
                {
                    TreeNode docNode = new TreeNode(sig.CommentDocument.Title);
                    // The comment document's key comes only from its Extension; its title is not
                    // used as a fallback.
                    string docExtension = FileUtils.CalculateExtension(sig.CommentDocument.Extension);

                    mFileIconCache16x16.LoadIcon(docExtension);
                    docNode.ImageKey = docExtension;
                    docNode.SelectedImageKey = docExtension;

                    docNode.Tag = sig.CommentDocument;
                    sigNode.Nodes.Add(docNode);
                }

                foreach (AttachedAttributeCert attrCert in sig.GetAttachedAttributeCertificates())
                {
                    // The title comes from AttributeCertHelper. Every attribute-certificate node
                    // uses the fixed "crt" icon.
                    TreeNode aac = new TreeNode(AttributeCertHelper.createTitle(attrCert));
                    aac.Tag = attrCert;
                    aac.ImageKey = "crt";
                    aac.SelectedImageKey = "crt";
                    sigNode.Nodes.Add(aac);
                }
            }
        }
    

        public ViewInfo Info
        {
            get { return mInfo; }
        }

        public string FirstDocumentsTitle
        {
            // This view always reports no first-document title.
            get { return null; }
        }

        /// <summary>
        /// Not implemented in foreign dossier.
        /// </summary>
        /// <param name="path">Path of the inserted document</param>
        public void InsertDocFromScanner(string path)
        {
            throw new NotImplementedException("This function is not implemented in foreign dossier.");
        }

      

        /// <summary>
        /// Runs its body only on the first call. For an acknowledgement dossier it disables create
        /// and enables check. SetMenuItemStates recomputes these same items on each later
        /// selection.
        /// </summary>
        public void Activate()
        {
            if (mQueryExternalChanges)
            {
                return;
            }
            if (IsAck())
            {
                tsmiCreateAck.Enabled = false;
                tsbtnCreateAck.Enabled = false;
                ctsmiCheckAck.Enabled = true;
                tsmiCheckAck.Enabled = true;
                tsbtnCheckAck.Enabled = true;
            }
            mQueryExternalChanges = true;
        }

        /// <summary>
        /// Posts a single progress message with the root's label and the target path, then writes
        /// the dossier there. mRoot must already be built by RefreshView.
        /// </summary>
        public void SaveData(FileInfo file, Dalbetec.Common.IAsyncOperation<Dalbetec.Common.ProgressChangedArgsEx> asyncOperation)
        {
            asyncOperation.PostProgressChanged(
                new Dalbetec.Common.ProgressChangedArgsEx(
                    string.Format(mLoc.save_document_to_file,
                        mRoot.Text, file.FullName),
                    0, Dalbetec.Common.ProgressLength.Unknown));
            mForeignDossier.Save(file.FullName);
        }

        /// <summary>
        /// Writes the dossier into the backup folder under the name ViewInfo provides, with no
        /// progress reporting.
        /// </summary>
        public void SaveBackupData(DirectoryInfo backupDir)
        {
            mForeignDossier.Save(Path.Combine(backupDir.FullName, mInfo.BackupFileName));
        }

        /// <summary>
        /// Returns the selected node's Tag as an ISignature. It is null when nothing is selected
        /// and for the root, whose Tag is null. ValidateSignature treats null as "validate all".
        /// </summary>
        private ISignature SelectedSignature
        {
            get
            {
                TreeNode node =
                    treeView1.SelectedNode;
                if (node == null)
                {
                    return null;
                }

                return node.Tag as ISignature;
            }
        }

        /// <summary>
        /// Returns the selected node's Tag as a SignatureReference, or null when no node is
        /// selected.
        /// </summary>
        private SignatureReference SelectedSignatureReference
        {
            get
            {
                TreeNode node =
                    treeView1.SelectedNode;
                if (node == null)
                {
                    return null;
                }

                return node.Tag as SignatureReference;
            }
        }

        /// <summary>
        /// Counts the source of the click (toolbar, main menu or context menu), then validates.
        /// </summary>
        private void ValidateSignature_Click(object sender, EventArgs e)
        {
            if (sender == tsbtnValidateSignature)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_ValidateSignatureFromButton);
            }
            else if (sender == tsmiValidateSignature)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_ValidateSignatureFromMenu);
            }
            else if (sender == ctsmiValidateSignature)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_ValidateSignatureFromContextMenu);
            }
            ValidateSignature();
        }

        /// <summary>
        /// Validates the selected signature, or every signature when none is selected, inside a
        /// cancellable status window. It then reports the result, or the exception, and always
        /// restores the session's signing settings and rebuilds the tree.
        /// </summary>
        public void ValidateSignature()
        {
            using (RevocationSettings revSettings = new RevocationSettings(false))
            {
                XSignSignatureValidationResult res = XSignSignatureValidationResult.OK;
                ISignature sig = SelectedSignature;
                // Fixed before the work starts. A selection change during validation does not
                // switch between the single and all-signatures modes.
                bool oneSig = (sig != null);

                try
                {
                    Statistic.ValidateSignature(revSettings);
                    // Validation uses the checking mode from RevocationSettings. The finally block
                    // switches back to the mode used for signing.
                    mXSignSession.SetRevocationCheckingMode(revSettings.RevocationStatusCheck);

                    if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.signature_verification,
                                           mXSignSession,
                                           delegate
                                               {

                                                   // In all-signatures mode res keeps the last non-OK
                                                   // result. Example: with results OK, X, OK the
                                                   // outcome is X; with X then Y it is Y; with all OK
                                                   // it stays OK.
                                                   if (!oneSig)
                                                   {
                                                       XSignSignatureValidationResult result =
                                                           XSignSignatureValidationResult.OK;
                                                       foreach (ForeignSignature docSig in mForeignDossier.GetSignatures
                                                                   ())
                                                       {
                                                           sig = docSig;
                                                           // Each signature's AdES type is set on the session
                                                           // before its Validate. Assigning to sig also lets
                                                           // the catch block name the signature being checked
                                                           // when an error occurs.
                                                           mXSignSession.SetAdESType(sig.AdesType);
                                                           result = sig.Validate();
                                                           if (result != XSignSignatureValidationResult.OK)
                                                           {
                                                               res = result;
                                                           }
                                                       }
                                                   }
                                                   else
                                                   {
                                                       mXSignSession.SetAdESType(sig.AdesType);
                                                       res = sig.Validate();
                                                   }

                                               }) == DialogResult.Cancel)
                    {
                        // A cancelled run reports nothing, but the finally block below still
                        // restores the settings and refreshes.
                        return;
                    }

                    // The title shown for a single signature is read again from the current
                    // selection, through a cast to XSignObject. In all-signatures mode an empty
                    // title is passed.
                    SignatureValidationResultHandler.HandleValidationResult(res, oneSig,
                                                                            oneSig
                                                                                ? ((XSignObject) SelectedSignature).
                                                                                      Title
                                                                                : "");
                }
                catch (Exception ex)
                {
                    // sig is the signature that was being validated when the error occurred, or
                    // the selected one; none yet when the error came before the first.
                    ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.SignatureValidating, ex, sig != null ? sig.Title : "");
                }
                finally
                {
                    // Runs on success, cancel and error alike, so the session is always back in
                    // its signing configuration.
                    mXSignSession.SetRevocationCheckingMode(revSettings.RevocationStatusCheckSign);
                    XSignSessionEx.ApplySigningSettings(mXSignSession);
                    // The rebuild shows any state the validation changed. RefreshView then tries
                    // to reselect the node that was selected before.
                    RefreshView();
                }
            }
        }

        /// <summary>
        /// Does nothing when no signature node is selected or the signature yields no certificate.
        /// The sender is treeView1 when this is reached by double-click.
        /// </summary>
        private void CertificateDetails_Click(object sender, EventArgs e)
        {
            ISignature sig = SelectedSignature;
            if (sig == null)
            {
                return;
            }
            if (sender == tsmiCertificateDetails)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_CertificateDetailsFromMenu);
            }
            else if (sender == treeView1)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_CertificateDetailsFromView);
            }
            else if (sender == ctsmiCertView)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_CertificateDetailsFromContextMenu);
            }

            System.Security.Cryptography.X509Certificates.X509Certificate2 cert =
                    sig.GetCertificate();

            if (cert == null)
            {
                return;
            }
            X509UI.DisplayCertificate(this, cert);
        }

        /// <summary>
        /// Writes the selected referenced document to a temp file and registers it with the
        /// EditorSynchronizer. Without a selected reference it does nothing. Errors are reported
        /// with the document's title.
        /// </summary>
        private void EditDocument_Click(object sender, EventArgs e)
        {
            SignatureReference sigref = SelectedSignatureReference;
            if (sigref == null)
            {
                return;
            }

            if (sender == tsmiEditDocument)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_EditDocumentFromMenu);
            }
            else if (sender == treeView1)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_EditDocumentFromView);
            }
            else if (sender == ctsmiEditDocument)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_EditDocumentFromContextMenu);
            }
            try
            {
                ProgressDialog.ShowProgressDialog(this, mLoc.document_open,
                    delegate(Dalbetec.Common.IAsyncOperation<Dalbetec.Common.ProgressChangedArgsEx> asyncOp)
                    {
                        // Holds the synchronizer while the temp file is created, written and
                        // registered, so these three steps are not interleaved with other holders
                        // of the same lock.
                        lock (mEditorSynchronizer)
                        {
                            FileInfo tempFile;
                            // Only an empty-string Extension falls back to the extension derived
                            // from the URI. Any other value, null included, is passed to
                            // CreateTempFileInfo as it is.
                            if (sigref.Extension == "")
                            {
                                tempFile = mEditorSynchronizer.CreateTempFileInfo(
                                                    FileUtils.CalculateExtension(sigref.URI), "");

                            }
                            else
                            {
                                tempFile = mEditorSynchronizer.CreateTempFileInfo(
                                                                sigref.Extension, "");
                            }

                            // The content is saved before the pair is registered, so the
                            // synchronizer only learns of files that have been written.
                            sigref.Save(tempFile.FullName);
                            mEditorSynchronizer.Add(tempFile, sigref);
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Open, ex, sigref.getTitle());
            }
        }

        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Clicks left of the icon area are ignored. Example: with a 16-pixel-wide image list,
            // iconSizeX is 19; for a node whose bounds start at X 40, double-clicks below X 21 do
            // nothing, so only the icon and the text react.
            int iconSizeX = mFileIconCache16x16.Images.ImageSize.Width + 3;

            if (e.Location.X < e.Node.Bounds.X - iconSizeX)
            {
                return;
            }

            // Dispatches on the node's Tag and passes treeView1 as sender, so the handlers count
            // the action as coming from the view.
            if (e.Node.Tag is ISignature)
            {
                CertificateDetails_Click(sender, e);
            }
            else if (e.Node.Tag is SignatureReference)
            {
                EditDocument_Click(sender, e);
            }
            else if (e.Node.Tag is AttachedAttributeCert)
            {
                ctsmiAttrCert_Click(sender, e);
            }
        }

        

        /// <summary>
        /// Enables commands by the kind of node selected. Example: with the root selected and two
        /// signatures, validate is on; with no signatures it is off. Certificate details follow
        /// signature nodes, and edit follows document nodes. Check ack is on only for the root of
        /// an acknowledgement. Create ack is always on. An attribute-certificate node turns off
        /// validate, certificate details and edit.
        /// </summary>
        private void SetMenuItemStates(SelectionType selType)
        {
            bool doc = (selType == SelectionType.DOCUMENT);
            bool sig = (selType == SelectionType.SIGNATURE);
            // mForeignDossier is not null here: the tree has nodes to select only after
            // RefreshView has passed its null check.
            bool foreignDoss = ((selType == SelectionType.ROOT) && (mForeignDossier.GetSignatures().Count > 0));
            tsmiValidateSignature.Enabled = tsbtnValidateSignature.Enabled = ctsmiValidateSignature.Enabled = (sig || foreignDoss);
            tsmiCertificateDetails.Enabled = ctsmiCertView.Enabled = sig;
            tsbtnCreateAck.Enabled = tsmiCreateAck.Enabled = true;
            tsbtnCheckAck.Enabled = tsmiCheckAck.Enabled = ctsmiCheckAck.Enabled = ((selType == SelectionType.ROOT) && IsAck());
            tsmiEditDocument.Enabled = ctsmiEditDocument.Enabled = doc;
        }

        #region Nodes selection handling
        /// <summary>
        /// A left click selects the node and shows its details. A right click only swaps the
        /// context menu, so the right panel keeps the previously shown node's details. Example:
        /// left-click a document, then right-click a signature; the panel still shows the document,
        /// and mLastSelected becomes null.
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            TreeNode selectedNode = e.Node;

            if (e.Button == MouseButtons.Left)
            {
                treeView1.SelectedNode = selectedNode;
            }
            else
            {
                // For any other button the selection is cleared first. It is set to the clicked
                // node again in the branch below, after mLastSelected has taken the cleared value.
                treeView1.SelectedNode = null;
            }

            // A second left click on the node already shown is ignored. A right click never counts
            // as a repeat.
            if (selectedNode == null || (mLastSelected == selectedNode && e.Button == MouseButtons.Left))
            {
                return;
            }

            // Document selected
            SignatureReference doc = selectedNode.Tag as SignatureReference;
            if (doc != null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    OnDocSelected(doc);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    treeView1.ContextMenuStrip = ctmsDocument;
                }
                // For a left click this stores the clicked node. For a right click it stores null,
                // so the next left click on the same node reloads its details.
                mLastSelected = treeView1.SelectedNode;
                treeView1.SelectedNode = selectedNode;
                SetMenuItemStates(SelectionType.DOCUMENT);
                return;
            }

            // Signature selected.

            ForeignSignature sig = selectedNode.Tag as ForeignSignature;
            if (sig != null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    OnSigSelected(sig);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    treeView1.ContextMenuStrip = ctmsSignature;
                }
                mLastSelected = treeView1.SelectedNode;
                treeView1.SelectedNode = selectedNode;
                SetMenuItemStates(SelectionType.SIGNATURE);
                return;
            }

            // Root selected

            if (selectedNode == mRoot)
            {
                // The root is tested after the document and signature checks because its Tag is
                // null and only a reference comparison identifies it.
                if (e.Button == MouseButtons.Left)
                {
                    OnRootSelected();
                }
                else if (e.Button == MouseButtons.Right)
                {
                    treeView1.ContextMenuStrip = ctmsDossier;
                }
                mLastSelected = treeView1.SelectedNode;
                treeView1.SelectedNode = selectedNode;
                SetMenuItemStates(SelectionType.ROOT);
                return;
            }

            //Attribute certificate

            AttachedAttributeCert attrCert = selectedNode.Tag as AttachedAttributeCert;
            if (attrCert != null)
            {
                // Stored for either button, so the context-menu command opens the certificate that
                // was right-clicked.
                mSelectedAttrCert = attrCert;
                if (e.Button == MouseButtons.Left)
                {
                    OnAttributeCertSelected(attrCert);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    treeView1.ContextMenuStrip = ctmsAttributeCert;
                }
                mLastSelected = treeView1.SelectedNode;
                treeView1.SelectedNode = selectedNode;
                SetMenuItemStates(SelectionType.ATTRIBUTE_CERT);
                return;
            }
        }

        /// <summary>
        /// Applies the same type dispatch as the mouse handler, using the current selection,
        /// without button handling or repeat checks.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode selectedNode = treeView1.SelectedNode;
            if (selectedNode == null) 
            {
                return;
            }

            // Document selected
            SignatureReference doc = selectedNode.Tag as SignatureReference;
            if (doc != null)
            {
                OnDocSelected(doc);
                SetMenuItemStates(SelectionType.DOCUMENT);
                return;
            }

            // Signature selected.
            ForeignSignature sig = selectedNode.Tag as ForeignSignature;
            if (sig != null)
            {
                OnSigSelected(sig);
                SetMenuItemStates(SelectionType.SIGNATURE);
                return;
            }

            // Root selected
            if (selectedNode == mRoot)
            {
                OnRootSelected();
                SetMenuItemStates(SelectionType.ROOT);
                return;
            }

            //Attribute certificate
            AttachedAttributeCert attrCert = selectedNode.Tag as AttachedAttributeCert;
            if (attrCert != null)
            {
                mSelectedAttrCert = attrCert;
                OnAttributeCertSelected(attrCert);
                SetMenuItemStates(SelectionType.ATTRIBUTE_CERT);
                return;
            }
        }

        /// <summary>
        /// Shows one row per name and value tuple of the certificate, passing Item3 as the last
        /// argument, then adds an issuer row at the end.
        /// </summary>
        private void OnAttributeCertSelected(AttachedAttributeCert attrCert)
        {
            lblNodeName.Text = string.Format(mLoc.attr_cert_profile);
            pbNodeIcon.Image = mFileIconCache32x32.Images.Images["crt"];

            mDetailsView.ClearList();

            foreach (Tuple<string, string, string, int> tuple in attrCert.NameValuePairs)
            {
                mDetailsView.AddListViewitem(tuple.Item1, tuple.Item2, false, false, tuple.Item3);
            }

            mDetailsView.AddListViewitem(mLoc.verification_issued,
                                            AttributeCertHelper.getIssuerString(attrCert), false, true, "");

            treeView1.ContextMenuStrip = ctmsAttributeCert;
        }

        private void OnDocSelected(SignatureReference doc)
        {
            lblNodeName.Text = string.Format(mLoc.document_profile, doc.getTitle());
            // Loads the large icon keyed by the reference's Extension as stored, then shows it.
            mFileIconCache32x32.LoadIcon(doc.Extension);
            pbNodeIcon.Image = mFileIconCache32x32.Images.Images[doc.Extension];

            mDetailsView.ClearList();
            // The document rows are the URI and the MIME type, both read from the reference.
            mDetailsView.AddListViewitem(mLoc.document_uri, doc.URI, false, true, "");
            mDetailsView.AddListViewitem(mLoc.document_format, doc.MIMEType, false, true, "");

            treeView1.ContextMenuStrip = ctmsDocument;
        }

        /// <summary>
        /// Lists the pairs from GetInfo. The row whose key equals the localized signature-type
        /// label is added with its first flag set, unlike the other rows.
        /// </summary>
        private void OnSigSelected(ForeignSignature sig)
        {
            lblNodeName.Text = string.Format(mLoc.signature_profile, sig.Title);
            pbNodeIcon.Image = mFileIconCache32x32.Images.Images[IconCache.GetSigImgKey(sig.AdesType)];

            mDetailsView.ClearList();

            foreach (KeyValuePair<string, string> tuple in sig.GetInfo(mXSignSession))
            {
                if (tuple.Key == mLoc.signature_type)
                {
                    mDetailsView.AddListViewitem(tuple.Key, tuple.Value, true, true, "");
                }
                else
                {
                    mDetailsView.AddListViewitem(tuple.Key, tuple.Value, false, true, "");
                }
            }

            treeView1.ContextMenuStrip = ctmsSignature;
        }

        /// <summary>
        /// Shows the root's own label both in the header and as the dossier title row.
        /// </summary>
        private void OnRootSelected()
        {
            lblNodeName.Text = string.Format(mLoc.document_profile, mRoot.Text);
            pbNodeIcon.Image = mFileIconCache32x32.Images.Images["of"];

            mDetailsView.ClearList();
            mDetailsView.AddListViewitem(mLoc.foreign_dossier_title, mRoot.Text, false, true, "");

            treeView1.ContextMenuStrip = ctmsDossier;
        }
        #endregion

        /// <summary>
        /// Returns false while no dossier is loaded, so RefreshView and Activate can call it before
        /// or without loading.
        /// </summary>
        private bool IsAck()
        {
            if (mForeignDossier == null)
            {
                return false;
            }
            return mForeignDossier.IsAcknowledgement;
        }

        /// <summary>
        /// Builds an acknowledgement for the saved dossier file, asks where to save it when a file
        /// already exists at the default path, saves it, and raises AcknowledgementCreateEvent only
        /// after the finally block has cleaned up.
        /// </summary>
        private void tsmiCreateAck_Click(object sender, EventArgs e)
        {
            bool created = false;
            if (sender == tsbtnCreateAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_CreateAcknowledgementFromButton);
            }
            else if (sender == ctsmiCheckAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_CreateAcknowledgementFromContextMenu);
            }
            else if (sender == tsmiCreateAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_CreateAcknowledgementFromMenu);
            }
            // The acknowledgement is built from the file on disk, so unsaved changes stop the
            // command here.
            if (mInfo.HasChanges || mInfo.File.FullName == null)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.doc_must_be_saved,
                                mLoc.create_ack, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            
            bool canceled;
            SignProperties p;
            SignatureComment c;
            // Asks the user for signing properties with the comment field enabled. A cancel ends
            // the command before the session is touched.
            using (SignPropertiesDialog spd = new SignPropertiesDialog())
            {
                spd.CommentEnabled = true;
                spd.GetSignProperties(out p, out c, out canceled);
            }

            if (canceled)
            {
                return;
            }

            Acknowledgement acknowledgement = null;
            try
            {
                // Role-certificate callbacks are installed only for this operation. The finally
                // block resets them on success, cancel and error.
                RoleCertDefaultCallbacks callback = new RoleCertDefaultCallbacks(this, mXSignSession);
                mXSignSession.SetRoleCertCallbacksEx(new RoleCertCallback(callback.SelectRoleCallback),
                                                        new StoreRoleDescriptionFileCallbackEx(callback.StoreUpdatedDataEx),
                                                        new HandleRoleCertErrorCallback(callback.HandleRoleCertError),
                                                        new ClearCacheCallback(callback.ClearCache));
                if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.create_ack, mXSignSession,
                        delegate
                        {
                            // The acknowledgement version comes from AdvancedSettings. The file
                            // path is the saved dossier, not the in-memory object.
                            acknowledgement = mXSignSession.CreateAcknowledgement(Info.File.FullName, (new AdvancedSettings(false)).AcknowledgementVersion);

                        }, callback
                     ) == DialogResult.Cancel)
                {
                    return;
                }
                if (acknowledgement != null)
                {
                    // Default target is the dossier's path with the acknowledgement extension.
                    // Example: a dossier in C:\docs named a plus its extension gives C:\docs\a
                    // plus ACKNOWLEDGEMENT_FILE_EXTENSION.
                    string ackPath = Path.ChangeExtension(mInfo.File.FullName, DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION);                   
                    if (File.Exists(ackPath))
                    {
                        DialogResult overwrite;
                        using (YesNoDialog ynd = new YesNoDialog(string.Format(mLoc.ack_overwrite, ackPath), mLoc.create_ack, SystemIcons.Question,null))
                        {
                            overwrite = ynd.ShowDialog(Application.OpenForms["MainForm"]);
                        }

                        // Only No leads to the save dialog. Any other answer overwrites the
                        // existing file.
                        if (overwrite == DialogResult.No)
                        {
                            using (SaveFileDialog sfd = new SaveFileDialog())
                            {
                                sfd.Filter = mLoc.acknowledgement_msg + " (*"
                                                + DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION + ")|*" + DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION;
                                sfd.DefaultExt = DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION;
                                sfd.FileName = Path.GetFileNameWithoutExtension(mInfo.File.FullName);
                                if (sfd.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                                {
                                    ackPath = sfd.FileName;
                                }
                                else
                                {
                                    // Cancelling the save dialog leaves created false. The finally
                                    // block still resets the callbacks, disposes the
                                    // acknowledgement and refreshes.
                                    return;
                                }
                            }   
                        }
                    }
                    acknowledgement.Save(ackPath);
                    // FilePath is set before created, so subscribers read the path of this save.
                    mAcknowledgementCreateEventArgs.FilePath = ackPath;
                    created = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.AcknowledgementCreating, ex, mInfo.File.Name);
            } 
            finally
            {
                mXSignSession.ResetRoleCertCallbacks();
                // The acknowledgement is disposed here whether it was saved, skipped or failed.
                if (acknowledgement != null) { acknowledgement.Dispose(); }
                RefreshView();
            }

            if (created)
            {
                OnAcknowledgementCreate();
            }
        }
        /// <summary>
        /// Checks this acknowledgement dossier against the saved file next to it that has the same
        /// name and DocumentType.E_FILE_EXTENSION. Success is reported only when the check neither
        /// throws nor is cancelled.
        /// </summary>
        private void tsmiCheckAck_Click(object sender, EventArgs e)
        {
            string ackFile;
            if (sender == tsbtnCheckAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_CheckAcknowledgementFromButton);
            }
            else if (sender == tsmiCheckAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_CheckAcknowledgementFromMenu);
            }
            if (mInfo.HasChanges || mInfo.File.FullName == null)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.doc_must_be_saved,
                                mLoc.check_ack, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            try
            {
                // Example: an acknowledgement saved as C:\docs\a with some extension is checked
                // against C:\docs\a with E_FILE_EXTENSION.
                ackFile = Path.ChangeExtension(mInfo.File.FullName, DocumentType.E_FILE_EXTENSION);

                if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.check_ack, mXSignSession,
                        delegate { (new Acknowledgement(mForeignDossier)).CheckAcknowledgement(ackFile); }
                     ) == DialogResult.Cancel)
                {
                    return;
                }
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.check_ack_ok,
                                mLoc.check_ack, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (CorruptSignatureException ex)
            {
                // A corrupt signature gets the check_ack_invalid message. Any other exception is
                // reported as a general verification error.
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.AcknowledgementVerification, ex, mInfo.File.Name, "", mLoc.check_ack_invalid);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.AcknowledgementVerification, ex, mInfo.File.Name);
            }
        }


        private void treeView1_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // Level 0 is the root, so the root can never be collapsed and its signatures stay
            // visible.
            if (e.Node.Level == 0)
                e.Cancel = true;
        }

        /// <summary>
        /// Shows the certificate stored in mSelectedAttrCert, which the selection handlers and
        /// RefreshView set. It is not read from the current tree selection.
        /// </summary>
        private void ctsmiAttrCert_Click(object sender, EventArgs e)
        {
            Statistic.IncrementCounter(Statistic.CounterName.XML_AttributeCertView);
            using (Dalbetec.eSzigno.Client.Shared.Signatures.AttributeCertDialog acd = new Dalbetec.eSzigno.Client.Shared.Signatures.AttributeCertDialog(mSelectedAttrCert))
            {
                acd.ShowDialog(Application.OpenForms["MainForm"]);
            }
        }
        private void SendAsEmail_Click(object sender, EventArgs e)
        {
            if (sender == tsbtnSendAsEmail)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_SendMailFromButton);
            }
            else if (sender == ctsmiSendAsEmail)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_SendMailFromContextMenu);
            }
            else if (sender == tsmiSendAsEmail)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_SendMailFromMenu);
            }
            // Mails the file on disk, so the command refuses while there are unsaved changes or
            // when the view has no file.
            if (mInfo.HasChanges || mInfo.File == null)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.doc_must_be_saved,
                                mLoc.send, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // Starts sending through MAPI with the saved file and empty values for the other two
            // fields.
            MAPI.SendMailAsync(new MAPIStructure(mInfo.File.FullName, "",""));
        }

        /// <summary>
        /// Shows the attached certificates, CRLs, OCSP responses, time stamps and attribute
        /// certificates of the selected signature. Without a selected signature it does nothing.
        /// </summary>
        private void SignatureDetails_Click(object sender, EventArgs e)
        {
            if (SelectedSignature == null)
            {
                return;
            }
            if (sender == ctsmiSignatureDetails)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_SignatureDetailsFromContextMenu);
            }
            else if (sender == tsmiSignatureDetails)
            {
                Statistic.IncrementCounter(Statistic.CounterName.XML_SignatureDetailsFromMenu);
            }
            // SelectedSignature is read again for each property, so all values come from the node
            // selected when the dialog is built.
            using (SignatureDetailsDialog sdd = new SignatureDetailsDialog())
            {
                sdd.SignatureTitle = SelectedSignature.Title;
                sdd.SignatureImage = mFileIconCache32x32.Images.Images[IconCache.GetSigImgKey(SelectedSignature.AdesType)];
                sdd.SetData(SelectedSignature.GetAttachedCertificates(),
                            SelectedSignature.GetAttachedCRLs(),
                            SelectedSignature.GetAttachedOCSPs(),
                            SelectedSignature.GetAttachedTimeStamps(), SelectedSignature.GetAttachedAttributeCertificates()
                            );
                sdd.ShowDialog(Application.OpenForms["MainForm"]);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Creates and lays out the controls, menus and context menus, and hooks the click
        /// handlers. Only BeforeCollapse, NodeMouseClick and NodeMouseDoubleClick are attached to
        /// the tree here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForeignDossierView));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeView1 = new Dalbetec.eSzigno.Client.Shared.HighlightableTree();
            this.pContent = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblNodeName = new System.Windows.Forms.Label();
            this.pbNodeIcon = new System.Windows.Forms.PictureBox();
            this.tsmiVerify = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiValidateSignature = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiCertificateDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbtnValidateSignature = new System.Windows.Forms.ToolStripButton();
            this.tsbtnCreateAck = new System.Windows.Forms.ToolStripButton();
            this.tsbtnCheckAck = new System.Windows.Forms.ToolStripButton();
            this.tsbtnSendAsEmail = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsmiFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSendAsEmail = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiEditDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMainSign = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSignatureDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAcknowledgement = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCreateAck = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCheckAck = new System.Windows.Forms.ToolStripMenuItem();
            this.ctmsDossier = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctsmiCheckAck = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiSendAsEmail = new System.Windows.Forms.ToolStripMenuItem();
            this.ctmsSignature = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctsmiValidateSignature = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ctsmiCertView = new System.Windows.Forms.ToolStripMenuItem();
            this.ctsmiSignatureDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.ctmsDocument = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctsmiEditDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.ctmsAttributeCert = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctsmiAttrCert = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbNodeIcon)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.ctmsDossier.SuspendLayout();
            this.ctmsSignature.SuspendLayout();
            this.ctmsDocument.SuspendLayout();
            this.ctmsAttributeCert.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            this.splitContainer1.Panel2.Controls.Add(this.pContent);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            // 
            // treeView1
            // 
            this.treeView1.BackColor = System.Drawing.SystemColors.Window;
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.Name = "treeView1";
            this.treeView1.ShowRootLines = false;
            this.treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            this.treeView1.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseDoubleClick);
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
            // tsmiVerify
            // 
            this.tsmiVerify.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiValidateSignature,
            this.toolStripSeparator10,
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
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnValidateSignature,
            this.tsbtnCreateAck,
            this.tsbtnCheckAck,
            this.tsbtnSendAsEmail});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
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
            // tsbtnCreateAck
            // 
            this.tsbtnCreateAck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnCreateAck.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.tb14;
            resources.ApplyResources(this.tsbtnCreateAck, "tsbtnCreateAck");
            this.tsbtnCreateAck.Name = "tsbtnCreateAck";
            this.tsbtnCreateAck.Click += new System.EventHandler(this.tsmiCreateAck_Click);
            // 
            // tsbtnCheckAck
            // 
            this.tsbtnCheckAck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnCheckAck, "tsbtnCheckAck");
            this.tsbtnCheckAck.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.tb15;
            this.tsbtnCheckAck.Name = "tsbtnCheckAck";
            this.tsbtnCheckAck.Click += new System.EventHandler(this.tsmiCheckAck_Click);
            // 
            // tsbtnSendAsEmail
            // 
            this.tsbtnSendAsEmail.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnSendAsEmail.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.tb5;
            resources.ApplyResources(this.tsbtnSendAsEmail, "tsbtnSendAsEmail");
            this.tsbtnSendAsEmail.Name = "tsbtnSendAsEmail";
            this.tsbtnSendAsEmail.Click += new System.EventHandler(this.SendAsEmail_Click);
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
            this.tsmiSendAsEmail});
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
            this.tsmiSendAsEmail.Click += new System.EventHandler(this.SendAsEmail_Click);
            // 
            // tsmiDocument
            // 
            this.tsmiDocument.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiEditDocument});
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
            // tsmiMainSign
            // 
            this.tsmiMainSign.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSignatureDetails});
            this.tsmiMainSign.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiMainSign.MergeIndex = 2;
            this.tsmiMainSign.Name = "tsmiMainSign";
            resources.ApplyResources(this.tsmiMainSign, "tsmiMainSign");
            // 
            // tsmiSignatureDetails
            // 
            this.tsmiSignatureDetails.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.tsmiSignatureDetails.Name = "tsmiSignatureDetails";
            resources.ApplyResources(this.tsmiSignatureDetails, "tsmiSignatureDetails");
            this.tsmiSignatureDetails.Click += new System.EventHandler(this.SignatureDetails_Click);
            // 
            // tsmiAcknowledgement
            // 
            this.tsmiAcknowledgement.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCreateAck,
            this.tsmiCheckAck});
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
            // tsmiCheckAck
            // 
            this.tsmiCheckAck.Name = "tsmiCheckAck";
            resources.ApplyResources(this.tsmiCheckAck, "tsmiCheckAck");
            this.tsmiCheckAck.Click += new System.EventHandler(this.tsmiCheckAck_Click);
            // 
            // ctmsDossier
            // 
            this.ctmsDossier.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmsDossier.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctsmiCheckAck,
            this.ctsmiSendAsEmail});
            this.ctmsDossier.Name = "ctmsDossier";
            resources.ApplyResources(this.ctmsDossier, "ctmsDossier");
            // 
            // ctsmiCheckAck
            // 
            this.ctsmiCheckAck.Name = "ctsmiCheckAck";
            resources.ApplyResources(this.ctsmiCheckAck, "ctsmiCheckAck");
            this.ctsmiCheckAck.Click += new System.EventHandler(this.tsmiCheckAck_Click);
            // 
            // ctsmiSendAsEmail
            // 
            this.ctsmiSendAsEmail.Name = "ctsmiSendAsEmail";
            resources.ApplyResources(this.ctsmiSendAsEmail, "ctsmiSendAsEmail");
            this.ctsmiSendAsEmail.Click += new System.EventHandler(this.SendAsEmail_Click);
            // 
            // ctmsSignature
            // 
            this.ctmsSignature.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmsSignature.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctsmiValidateSignature,
            this.toolStripSeparator1,
            this.ctsmiCertView,
            this.ctsmiSignatureDetails});
            this.ctmsSignature.Name = "ctmsSignature";
            resources.ApplyResources(this.ctmsSignature, "ctmsSignature");
            // 
            // ctsmiValidateSignature
            // 
            this.ctsmiValidateSignature.Name = "ctsmiValidateSignature";
            resources.ApplyResources(this.ctsmiValidateSignature, "ctsmiValidateSignature");
            this.ctsmiValidateSignature.Click += new System.EventHandler(this.ValidateSignature_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // ctsmiCertView
            // 
            this.ctsmiCertView.Name = "ctsmiCertView";
            resources.ApplyResources(this.ctsmiCertView, "ctsmiCertView");
            this.ctsmiCertView.Click += new System.EventHandler(this.CertificateDetails_Click);
            // 
            // ctsmiSignatureDetails
            // 
            this.ctsmiSignatureDetails.Name = "ctsmiSignatureDetails";
            resources.ApplyResources(this.ctsmiSignatureDetails, "ctsmiSignatureDetails");
            this.ctsmiSignatureDetails.Click += new System.EventHandler(this.SignatureDetails_Click);
            // 
            // ctmsDocument
            // 
            this.ctmsDocument.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmsDocument.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctsmiEditDocument});
            this.ctmsDocument.Name = "ctmsDocument";
            resources.ApplyResources(this.ctmsDocument, "ctmsDocument");
            // 
            // ctsmiEditDocument
            // 
            this.ctsmiEditDocument.Name = "ctsmiEditDocument";
            resources.ApplyResources(this.ctsmiEditDocument, "ctsmiEditDocument");
            this.ctsmiEditDocument.Click += new System.EventHandler(this.EditDocument_Click);
            // 
            // ctmsAttributeCert
            // 
            this.ctmsAttributeCert.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmsAttributeCert.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctsmiAttrCert});
            this.ctmsAttributeCert.Name = "ctmsAttributeCert";
            resources.ApplyResources(this.ctmsAttributeCert, "ctmsAttributeCert");
            // 
            // ctsmiAttrCert
            // 
            this.ctsmiAttrCert.Name = "ctsmiAttrCert";
            resources.ApplyResources(this.ctsmiAttrCert, "ctsmiAttrCert");
            this.ctsmiAttrCert.Click += new System.EventHandler(this.ctsmiAttrCert_Click);
            // 
            // ForeignDossierView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Name = "ForeignDossierView";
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
            this.ctmsSignature.ResumeLayout(false);
            this.ctmsDocument.ResumeLayout(false);
            this.ctmsAttributeCert.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        
    }
}
