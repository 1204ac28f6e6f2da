/*
 * Shows a foreign signed dossier, opened through an XSign session, as a tree. The tree has a root
 * node, one node per signature, and under each signature its signed documents, its comment
 * document and its attached attribute certificates. Each node's Tag holds the underlying object,
 * and the mouse handlers dispatch on the Tag's type to fill the details panel, pick the context
 * menu and enable menu items through SetMenuItemStates. The constructor opens the file inside a
 * progress dialog and then calls RefreshView, which rebuilds the tree; validation and
 * acknowledgement creation call it again when they finish. Signed documents are opened by saving
 * them to temp files registered with the editor synchronizer, and creating an acknowledgement
 * saves a separate file and raises AcknowledgementCreateEvent with its path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

using Dalbetec.Common;
using Dalbetec.Shared;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.eSzigno.Client.Shared.Signatures;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.PI;
using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.Windows.Forms.X509;

namespace Dalbetec.eSzigno.Client.ForeignDossier
{
    /// <summary>
    /// Implements IView so a host can read Info, activate the view and ask it to save. The menu and
    /// tool strips are hidden inside the control and handed over through ViewInfo; their top items
    /// are set to MergeAction.Insert with MergeIndex values, which only take effect when the strips
    /// are merged into another strip.
    /// </summary>
    public class ForeignDossierView : UserControl, IView
    {
        /// <summary>
        /// Raised only after an acknowledgement file has been written to disk; the arguments are
        /// the shared mAcknowledgementCreateEventArgs instance, whose FilePath holds the saved
        /// path.
        /// </summary>
        public event EventHandler<AcknowledgementCreateEventArgs> AcknowledgementCreateEvent;

        /// <summary>
        /// Built once in the constructor from the opened file and the two strips; the
        /// acknowledgement handlers read its HasChanges and File before doing any work.
        /// </summary>
        private ViewInfo mInfo;
        /// <summary>
        /// Session used to open the dossier and to set validation, XAdES and role-certificate state
        /// around each long operation.
        /// </summary>
        private IXSignSession mXSignSession = null;
        /// <summary>
        /// Stays null until OpenForeignDossier returns inside the constructor's progress dialog;
        /// RefreshView and isAck both treat null as "nothing loaded".
        /// </summary>
        private IXSignForeignDossier mForeignDossier = null;
        /// <summary>
        /// Its ImageList is also the tree's ImageList, so calling LoadIcon on this cache makes a
        /// key usable as a node ImageKey.
        /// </summary>
        private FileIconCache mFileIconCache16x16 = null;
        /// <summary>
        /// Supplies the larger icon shown in the header picture box for the selected node.
        /// </summary>
        private FileIconCache mFileIconCache32x32 = null;
        /// <summary>
        /// Pairs each temp file written by EditDocument_Click with the signature reference it was
        /// saved from; access to it is locked while a pair is added.
        /// </summary>
        private EditorSynchronizer<XSignSignatureReference> mEditorSynchronizer = null;
        /// <summary>
        /// Metódusok közti paraméterátadási módszert használja.
        /// </summary>
        private AcknowledgementCreateEventArgs mAcknowledgementCreateEventArgs = null;

        /// <summary>
        /// Recreated by every RefreshView; its Text (the acknowledgement or dossier label) also
        /// appears in the SaveData progress message and in the root details.
        /// </summary>
        private TreeNode mRoot = null;

        /// <summary>
        /// Reset to false in the constructor and set true by the first Activate call, so the
        /// acknowledgement button states in Activate are applied once per view.
        /// </summary>
        private bool mQueryExternalChanges = false;

        /// <summary>
        /// Last attribute certificate chosen by click or selection; ctsmiAttrCert_Click shows this
        /// one, and it is not cleared when another kind of node is chosen.
        /// </summary>
        private XSignAttachedAttributeCert mSelectedAttrCert = null;
        /// <summary>
        /// Created in the constructor and docked into pContent; each On*Selected method clears it
        /// and fills it with rows for the chosen node.
        /// </summary>
        private DetailsView mDetailsView;

        private LocalizedString mLoc;

        /// <summary>
        /// Called only from tsmiCreateAck_Click after a successful save; the null check skips
        /// raising when nothing is subscribed.
        /// </summary>
        protected void OnAcknowledgementCreate()
        {
            if (AcknowledgementCreateEvent != null)
            {
                AcknowledgementCreateEvent(this, mAcknowledgementCreateEventArgs);
            }
        }

        /// <summary>
        /// InitializeComponent must run first because the following lines use the designer
        /// controls; fileIconCache16x16 is dereferenced at once, so it must not be null.
        /// </summary>
        public ForeignDossierView(IXSignSession xSignSession, FileIconCache fileIconCache16x16, FileIconCache fileIconCache32x32, FileInfo file)
        {
            this.InitializeComponent();
            mLoc = LocalizedString.Instance;

            #region Inicializálás
            // The strips are passed to ViewInfo here and then hidden inside this control a few
            // lines below.
            this.mInfo = new ViewInfo(FileTypes.ForeignDossier, file, null, this.menuStrip1, this.toolStrip1, this);
            // Sharing the cache's ImageList lets AddSignatureNode load icons on demand and refer
            // to them by key.
            this.treeView1.ImageList = fileIconCache16x16.Images;

            this.mXSignSession = xSignSession;
            // Reset so that the first Activate call applies the acknowledgement button states.
            mQueryExternalChanges = false;
            this.Dock = DockStyle.Fill;
            this.menuStrip1.Visible = false;
            this.toolStrip1.Visible = false;
            this.mDetailsView = new DetailsView();
            this.mDetailsView.Dock = DockStyle.Fill;
            this.pContent.Controls.Add(this.mDetailsView);
            this.mFileIconCache16x16 = fileIconCache16x16;
            this.mFileIconCache32x32 = fileIconCache32x32;
            this.mEditorSynchronizer = new EditorSynchronizer<XSignSignatureReference>();
            this.mSelectedAttrCert = null;
            this.mAcknowledgementCreateEventArgs = new AcknowledgementCreateEventArgs();
            #endregion
            var title = mLoc.foreign_dossier;

            #region Fájl megnyitása
            // The file is opened inside a progress dialog; a null file makes the lambda throw
            // NotSupportedException instead of creating a new dossier.
            ProgressDialog.ShowProgressDialog(this,title , (ao) =>
            {
                if (file == null)
                {
                    throw new NotSupportedException("New foreign dossier is not supported yet.");
                }
                // Reports a single progress step at 0 with the localized "opening" message that
                // includes the full path.
                ao.PostProgressChanged(
                    new ProgressChangedArgsEx(
                        string.Format(mLoc.open_foreign_dossier,file.FullName),
                        0, ProgressLength.Normal));
                // Assigns the field from inside the lambda, so the dossier is only available after
                // the dialog returns.
                this.mForeignDossier = this.mXSignSession.OpenForeignDossier(file.FullName);
            });
            #endregion
            // If opening did not assign mForeignDossier, RefreshView just clears the tree and
            // returns.
            RefreshView();
        }

        /// <summary>
        /// Clears the editor synchronizer before disposing the designer components container, which
        /// owns the four context menu strips.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose gets executed when panel switching happens, so we only need to do the Clear when the 
                // FormForeignDossier is closed. Crash occurs if we delete a temp file inuse by the preview.
                // If there is no other way to fix the crash, remove the temp files on the next load.
                mEditorSynchronizer.Clear();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Refresh view for ui.
        /// </summary>
        private void RefreshView()
        {
            // Clearing first lets validation and acknowledgement creation call this again without
            // duplicating nodes; any previous selection is lost and the root is reselected below.
            this.treeView1.Nodes.Clear();
            if (mForeignDossier == null)
            {
                return;
            }
            // The root label depends on whether the opened dossier is an acknowledgement.
            if (isAck())
            {
                this.mRoot = new TreeNode(mLoc.acknowledgement_msg);
            }
            else
            {
                this.mRoot = new TreeNode(mLoc.foreign_dossier);
            }
            // The "of" key is never loaded here, so it must already exist in both icon caches;
            // OnRootSelected uses the same key in the 32x32 cache.
            this.mRoot.ImageKey = "of";
            this.mRoot.SelectedImageKey = "of";
            this.treeView1.Nodes.Add(mRoot);
            // One signature node per signature, in the order GetSignatures returns them.
            foreach (IXSignSignature sig in mForeignDossier.GetSignatures())
            {
                AddSignatureNode(mRoot, sig);
            }

            // Expands all nodes, selects the root and sets the root's menu state and details
            // directly, so the view starts in the Dossier selection.
            treeView1.ExpandAll();
            treeView1.SelectedNode = mRoot;
            SetMenuItemStates(SelectionType.Dossier);
            OnRootSelected();
        }

        /// <summary>
        /// Add signature node.
        /// </summary>
        /// <param name="node">TreeNode</param>
        /// <param name="sig">IXSignSignature</param>
        private void AddSignatureNode(TreeNode node, IXSignSignature sig)
        {
            // The signature node's icon key comes from its XAdES type through IconCache, and its
            // Tag holds the signature for the handlers to dispatch on.
            TreeNode signode = new TreeNode(sig.Title);
            string key = IconCache.GetSigImgKey(sig.XadesType);
            signode.ImageKey = key;
            signode.SelectedImageKey = key;
            signode.Tag = sig;

            node.Nodes.Add(signode);
            foreach (XSignSignatureReference signatureReference in sig.GetReferences())
            {
                // The node text is the file-name part of the reference URI, so "docs/report.pdf"
                // shows as "report.pdf".
                string title = Path.GetFileName(signatureReference.URI);
                string imagekey = FileUtils.CalculateExtension(signatureReference.Extension);
                // When the reference has no usable extension, the icon key is computed from the
                // file name instead.
                if (string.IsNullOrEmpty(imagekey))
                {
                    imagekey = FileUtils.CalculateExtension(title);
                }
                // Loading the icon before assigning the key ensures the key exists in the shared
                // ImageList.
                mFileIconCache16x16.LoadIcon(imagekey);
                TreeNode docnode = new TreeNode(title);
                docnode.ImageKey = imagekey;
                docnode.SelectedImageKey = imagekey;
                docnode.Tag = signatureReference;

                signode.Nodes.Add(docnode);
            }
            // A comment document node is added only when the signature has one, and it is tagged
            // with the comment document itself.
            if (sig.CommentDocument != null)
            {
                TreeNode commNode = new TreeNode(sig.CommentDocument.Title);
                string ext = FileUtils.CalculateExtension(sig.CommentDocument.Extension);
                mFileIconCache16x16.LoadIcon(ext);
                commNode.ImageKey = ext;
                commNode.SelectedImageKey = ext;
                commNode.Tag = sig.CommentDocument;

                signode.Nodes.Add(commNode);
            }
            // Each attached attribute certificate gets a node labelled "Title - issued-label:
            // Organization" with the "crt" icon.
            foreach (XSignAttachedAttributeCert attrCert in sig.GetAttachedAttributeCertificates())
            {
                TreeNode attrCertNode = new TreeNode(string.Format("{0} - {1}: {2}", attrCert.Title, mLoc.verification_issued, attrCert.Organization));
                attrCertNode.Tag = attrCert;
                attrCertNode.ImageKey = "crt";
                attrCertNode.SelectedImageKey = "crt";
                signode.Nodes.Add(attrCertNode);
            }
        }

        #region IView members
        public ViewInfo Info
        {
            get { return this.mInfo; }
        }
        public void InsertDocFromScanner(string path)
        {
            throw new NotImplementedException("This function is not implemented in foreign dossier.");
        }

        /// <summary>
        /// Only the first call has an effect; for an acknowledgement dossier it disables creating
        /// and enables checking, otherwise the states from SetMenuItemStates stay. The next
        /// selection change recomputes these states.
        /// </summary>
        public void Activate()
        {
            if (mQueryExternalChanges)
            {
                return;
            }

            if (isAck())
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
        /// Reports one progress step naming the root label and target path, then saves the dossier
        /// there; it needs the tree and dossier built by a successful open.
        /// </summary>
        public void SaveData(FileInfo file, IAsyncOperation<ProgressChangedArgsEx> asyncOperation)
        {
            asyncOperation.PostProgressChanged(new ProgressChangedArgsEx(
                string.Format(mLoc.save_document_to_file, mRoot.Text, file.FullName),
                0, ProgressLength.Normal));
            this.mForeignDossier.Save(file.FullName);
        }
        #endregion

        #region Private helpers
        /// <summary>
        /// Signature acquisition.
        /// <returns>null or IXSignSignature</returns>
        /// </summary>
        private IXSignSignature SelectedSignature
        {
            // Returns the selected node's Tag as a signature, or null for the root, documents,
            // comment documents, certificates or no selection.
            get
            {
                TreeNode currentNode = treeView1.SelectedNode;
                if (currentNode == null)
                {
                    return null;
                }
                return (currentNode.Tag as IXSignSignature);
            }
        }

        /// <summary>
        /// Signature reference acquisition.
        /// <returns>null or XSignSignatureReference</returns>
        /// </summary>
        private XSignSignatureReference SelectedSignatureReference
        {
            // Returns the selected node's Tag as a signature reference, or null for any other node
            // or no selection.
            get
            {
                TreeNode currentNode = treeView1.SelectedNode;
                if (currentNode == null)
                {
                    return null;
                }
                return (currentNode.Tag as XSignSignatureReference);
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Check the validity of a signature.
        /// </summary>
        private void ValidateSignature_Click(object sender, EventArgs e)
        {
            #region Nyomonkővetés
            // Usage counters are chosen by which of the three controls raised the click.
            if (sender == tsbtnValidateSignature)
            {
                Statistic.IncrementCounter(Statistic.CounterName.VerifySignatureToolButton);
            }
            else if (sender == tsmiValidateSignature)
            {
                Statistic.IncrementCounter(Statistic.CounterName.VerifySignatureMainMenu);
            }
            else if (sender == ctsmiValidateSignature)
            {
                Statistic.IncrementCounter(Statistic.CounterName.VerifySignatureContextMenu);
            }
            #endregion

            //The signature is null if the root node (title) of the dossier is selected,
            //in this case verification happens to all signatures in the dossier.
            IXSignSignature sig = this.SelectedSignature;

            // Validation runs with the revocation mode from these settings; the finally block
            // switches back to the signing mode and reapplies the signing settings, so the session
            // returns to its signing configuration after success, failure or cancel.
            using (RevocationSettings revocationSettings = new RevocationSettings(false))
            {
                try
                {
                    Statistic.ValidateSignature(revocationSettings);

                    mXSignSession.SetRevocationCheckingMode(revocationSettings.RevocationStatusCheck);
                    // The lambda assigns sig while it loops, so if a validation throws, the catch
                    // below reports the title of the signature that failed. If the dossier has no
                    // signatures, sig stays null, and the catch then reports an empty title.
                    DialogResult res = LongProcessWithStatus.Show(this, mLoc.signature_verification, mXSignSession, () =>
                    {
                        if (sig == null)
                        {
                            IList<IXSignSignature> sigs = mForeignDossier.GetSignatures();
                            foreach (IXSignSignature sigIter in sigs)
                            {
                                sig = sigIter;
                                mXSignSession.SetXAdESType(sig.XadesType);
                                sig.Validate();
                            }
                        }
                        else
                        {
                            mXSignSession.SetXAdESType(sig.XadesType);
                            sig.Validate();
                        }
                    });
                    // Returning here still runs the finally block, so cancel also restores the
                    // session settings and rebuilds the tree.
                    if (res == DialogResult.Cancel)
                    {
                        return; // Nem hiba, hanem CANCEL, nem kell Exception. 
                    }
                }
                catch (Exception ex)
                {
                    // Reports the title of the signature being validated when it failed, or an
                    // empty title when sig is still null.
                    ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.SignatureValidating, ex, sig != null ? sig.Title : "", "", "");
                }
                finally
                {
                    mXSignSession.SetRevocationCheckingMode(revocationSettings.RevocationStatusCheckSign);
                    XSignSessionEx.ApplySigningSettings(mXSignSession);

                    // Rebuilding recreates the nodes from the dossier's current signatures and
                    // moves the selection back to the root.
                    RefreshView();
                }
            }
        }

        /// <summary>
        /// Display signatures in unit.
        /// </summary>
        private void CertificateDetails_Click(object sender, EventArgs e)
        {
            // Acts only on a signature node; other selections return before any counter is
            // incremented.
            IXSignSignature selSig = this.SelectedSignature;
            if (selSig == null)
            {
                return;
            }

            #region Nyomonkövetés
            if (sender == tsmiCertificateDetails)
            {
                Statistic.IncrementCounter(Statistic.CounterName.SignatureDetailsMainMenu);
            }
            else if (sender == treeView1)
            {
                Statistic.IncrementCounter(Statistic.CounterName.SignatureDetailsQuickLink);
            }
            else if (sender == ctsmiCertView)
            {
                Statistic.IncrementCounter(Statistic.CounterName.SignatureDetailsContextMenu);
            }
            #endregion
            // A signature without a certificate shows nothing.
            X509Certificate2 cert = selSig.GetCertificate();
            if (cert == null)
            {
                return;
            }
            X509UI.DisplayCertificate(this, cert);
        }

        /// <summary>
        /// Edit document.
        /// </summary>
        private void EditDocument_Click(object sender, EventArgs e)
        {
            // Acts only when a signed document node is selected; the comment document and other
            // nodes are ignored.
            XSignSignatureReference sigref = this.SelectedSignatureReference;
            if (sigref == null)
            {
                return;
            }

            #region Nyomonkövetés
            if (sender == tsmiEditDocument)
            {
                Statistic.IncrementCounter(Statistic.CounterName.DocumentOpenMainMenu);
            }
            else if (sender == treeView1)
            {
                Statistic.IncrementCounter(Statistic.CounterName.DocumentOpenDoubleClick);
            }
            else if (sender == ctsmiEditDocument)
            {
                Statistic.IncrementCounter(Statistic.CounterName.DocumentOpenContextMenu);
            }

            #endregion
            // The temp file is written inside a progress dialog while the synchronizer is locked,
            // so creating, saving and registering a file happen as one step.
            ProgressDialog.ShowProgressDialog(this, mLoc.document_open, (asyncOp) =>
            {
                FileInfo tempFileInfo;
                lock (this.mEditorSynchronizer)
                {
                    // When the reference's Extension is the empty string, the temp file extension
                    // is computed from the URI instead.
                    if (sigref.Extension == "")
                    {
                        tempFileInfo = this.mEditorSynchronizer.CreateTempFileInfo(FileUtils.CalculateExtension(sigref.URI), "");
                    }
                    else
                    {
                        tempFileInfo = this.mEditorSynchronizer.CreateTempFileInfo(sigref.Extension, "");
                    }

                    sigref.Save(tempFileInfo.FullName);
                    // Registering the pair lets the synchronizer relate the temp file back to this
                    // reference; Dispose clears these entries.
                    this.mEditorSynchronizer.Add(tempFileInfo, sigref);
                }
            });
        }

        /// <summary>
        /// Clicking on the TreeNode.
        /// </summary>
        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Set cellsize to with of the folder icon.
            int cellsize = (this.mFileIconCache16x16.Images.ImageSize.Width + 3);

            // Clicks more than one icon width plus 3 pixels left of the node are ignored. With
            // 16-pixel icons cellsize is 19, so for a node whose Bounds.X is 40 any X below 21 is
            // ignored and X from 21 upward is handled, which includes the icon.
            if (e.Location.X < e.Node.Bounds.X - cellsize)
            {
                // If it's on '+' or '-' don't stop the operation.
                return;
            }

            // Dispatch by Tag type; the root has no Tag and does nothing. sender is treeView1, so
            // the handlers count double-click or quick-link usage.
            if (e.Node.Tag is IXSignSignature)
            {
                CertificateDetails_Click(sender, e);
            }
            else if (e.Node.Tag is XSignSignatureReference)
            {
                EditDocument_Click(sender, e);
            }
            else if (e.Node.Tag is XSignAttachedAttributeCert)
            {
                // The dialog opened here reads mSelectedAttrCert rather than e.Node, so it shows
                // the certificate last stored by the click or selection handlers.
                ctsmiAttrCert_Click(sender, e);
            }
        }

        /// <summary>
        /// Control viewable elements.
        /// </summary>
        private void SetMenuItemStates(SelectionType selType)
        {
            // Menu item states.
            bool docSelected = (selType == SelectionType.Document);
            // Validation is enabled for a signature, or for the root when the dossier has at least
            // one signature; GetSignatures is called here, so mForeignDossier must already be
            // loaded.
            bool sigSelected = (selType == SelectionType.Signature);
            bool rootSelected = (selType == SelectionType.Dossier) && (mForeignDossier.GetSignatures().Count > 0);

            this.ctsmiValidateSignature.Enabled = tsmiValidateSignature.Enabled = this.tsbtnValidateSignature.Enabled = sigSelected ? true : rootSelected;
            this.ctsmiCertView.Enabled = this.tsmiCertificateDetails.Enabled = sigSelected;

            // Creating an acknowledgement is always enabled, while checking one needs the root
            // selected in an acknowledgement dossier.
            this.tsbtnCreateAck.Enabled = this.tsmiCreateAck.Enabled = true;
            this.ctsmiCheckAck.Enabled = tsbtnCheckAck.Enabled = this.tsmiCheckAck.Enabled = (selType == SelectionType.Dossier) && isAck();

            // Opening a document is enabled only for document selections; an AttributeCertificate
            // selection leaves every item but create disabled.
            this.ctsmiEditDocument.Enabled = this.tsmiEditDocument.Enabled = docSelected;
        }

        /// <summary>
        /// Click on the TreeView selecting node.
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The clicked node is selected first, so right clicks also update the selection that
            // the Selected* properties and menu commands read.
            TreeNode previousSelectedNode = treeView1.SelectedNode;
            TreeNode clickedNode = e.Node;
            treeView1.SelectedNode = clickedNode;

            // A repeated left click on the selected node returns early without refreshing; right
            // clicks always go on so the context menu is set.
            if (clickedNode == null || (previousSelectedNode == clickedNode && e.Button == MouseButtons.Left))
            {
                return;
            }

            // Left clicks refill the details panel; right clicks only switch the context menu. In
            // both cases the menu states follow the node type.
            XSignSignatureReference signedReference = clickedNode.Tag as XSignSignatureReference;
            if (signedReference != null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    OnDocSelected(signedReference);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    treeView1.ContextMenuStrip = this.ctmsDocument;
                }
                this.SetMenuItemStates(SelectionType.Document);
                return;
            }

            IXSignSignature sig = clickedNode.Tag as IXSignSignature;
            if (sig != null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    OnSigSelected(sig);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    treeView1.ContextMenuStrip = this.ctmsSignature;
                }

                SetMenuItemStates(SelectionType.Signature);
                return;
            }

            // The root is matched by reference because its Tag is null.
            if (clickedNode == mRoot)
            {
                if (e.Button == MouseButtons.Left)
                {
                    OnRootSelected();
                }
                else if (e.Button == MouseButtons.Right)
                {
                    treeView1.ContextMenuStrip = this.ctmsDossier;
                }

                this.SetMenuItemStates(SelectionType.Dossier);
                return;
            }

            // The certificate is stored before the button check so ctsmiAttrCert_Click can show it
            // from either button.
            XSignAttachedAttributeCert attrCert = clickedNode.Tag as XSignAttachedAttributeCert;
            if (attrCert != null)
            {
                mSelectedAttrCert = attrCert;
                if (e.Button == MouseButtons.Left)
                {
                    OnAttributeCertSelected(attrCert);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    treeView1.ContextMenuStrip = this.ctmsAttributeCert;
                }

                SetMenuItemStates(SelectionType.AttributeCertificate);
                return;
            }
        }

        /// <summary>
        /// Selective Action TreeView.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Same dispatch as the click handler but without the mouse-button split: it refills
            // the details, sets the menu state and stores a chosen attribute certificate.
            TreeNode clickedNode = treeView1.SelectedNode;
            if (clickedNode == null)
            {
                return;
            }

            XSignSignatureReference signedReference = clickedNode.Tag as XSignSignatureReference;
            if (signedReference != null)
            {
                OnDocSelected(signedReference);
                this.SetMenuItemStates(SelectionType.Document);
                return;
            }

            IXSignSignature sig = clickedNode.Tag as IXSignSignature;
            if (sig != null)
            {
                OnSigSelected(sig);
                SetMenuItemStates(SelectionType.Signature);
                return;
            }

            if (clickedNode == this.mRoot)
            {
                OnRootSelected();
                this.SetMenuItemStates(SelectionType.Dossier);
                return;
            }

            XSignAttachedAttributeCert attrCert = clickedNode.Tag as XSignAttachedAttributeCert;
            if (attrCert != null)
            {
                mSelectedAttrCert = attrCert;
                OnAttributeCertSelected(attrCert);
                SetMenuItemStates(SelectionType.AttributeCertificate);
                return;
            }
        }

        /// <summary>
        /// Handling elected AttributeCert.
        /// </summary>
        private void OnAttributeCertSelected(XSignAttachedAttributeCert attrCert)
        {
            // Adds one details row per NameValuePairs tuple, passing the third item as the row's
            // last argument, then an issuer row added with true as its third argument.
            this.lblNodeName.Text = string.Format(mLoc.attr_cert_profile);
            this.pbNodeIcon.Image = mFileIconCache32x32.Images.Images["crt"];
            this.mDetailsView.ClearList();
            foreach (Tuple<string, string, string> pair in attrCert.NameValuePairs)
            {
                this.mDetailsView.AddListViewitem(pair.Item1, pair.Item2, false, pair.Item3);
            }
            mDetailsView.AddListViewitem(mLoc.verification_issued, attrCert.Organization, true, "");
            treeView1.ContextMenuStrip = this.ctmsAttributeCert;
        }

        /// <summary>
        /// Manage selected documents.
        /// </summary>
        /// <param name="doc">XSignSignatureReference</param>        
        private void OnDocSelected(XSignSignatureReference doc)
        {
            // The header icon is looked up by doc.Extension as is and is loaded first so the key
            // exists in the 32x32 cache.
            this.lblNodeName.Text = string.Format(mLoc.document_profile, doc.URI);
            mFileIconCache32x32.LoadIcon(doc.Extension);
            this.pbNodeIcon.Image = mFileIconCache32x32.Images.Images[doc.Extension];

            this.mDetailsView.ClearList();
            this.mDetailsView.AddListViewitem(mLoc.document_uri, doc.URI, false, "");
            this.mDetailsView.AddListViewitem(mLoc.document_format, doc.MIMEType, false, "");

            treeView1.ContextMenuStrip = this.ctmsDocument;
        }

        /// <summary>
        /// Manage selected signature.
        /// </summary>
        /// <param name="sig">IXSignSignature</param>       
        private void OnSigSelected(IXSignSignature sig)
        {
            // The details rows are the key/value pairs the signature returns for this session.
            this.lblNodeName.Text = string.Format(mLoc.signature_profile, sig.Title);
            this.pbNodeIcon.Image = mFileIconCache32x32.Images.Images[IconCache.GetSigImgKey(sig.XadesType)];

            this.mDetailsView.ClearList();
            foreach (KeyValuePair<string, string> p in sig.GetInfo(mXSignSession))
            {
                this.mDetailsView.AddListViewitem(p.Key, p.Value, false, "");
            }

            treeView1.ContextMenuStrip = this.ctmsSignature;
        }

        /// <summary>
        /// Manage selected root.
        /// </summary>
        private void OnRootSelected()
        {
            // The root details show a single row holding the root label.
            this.lblNodeName.Text = string.Format(mLoc.document_profile, mRoot.Text);
            this.pbNodeIcon.Image = mFileIconCache32x32.Images.Images["of"];
            this.mDetailsView.ClearList();
            this.mDetailsView.AddListViewitem(mLoc.foreign_dossier_title, mRoot.Text, false, "");
            treeView1.ContextMenuStrip = this.ctmsDossier;
        }

        /// <summary>
        /// Return true if the signature is Acknowledgement.
        /// </summary>
        private bool isAck()
        {
            // Reports false when no dossier is loaded, so callers can use it before opening
            // succeeds.
            if (mForeignDossier == null)
            {
                return false;
            }
            
            return mForeignDossier.IsAcknowledgement;
        }

        /// <summary>
        /// Create Acknowledgement signature.
        /// </summary>
        private void tsmiCreateAck_Click(object sender, EventArgs e)
        {
            // Flag set only after a successful save; the event is raised after the finally block
            // so it fires once the session is reset and the tree rebuilt.
            bool acknowledgementCreated = false;

            #region Nyomonkövetés
            if (sender == tsbtnCreateAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.CreateAckToolButton);
            }
            else if (sender == ctsmiCheckAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.CreateAcknowledgemnetContextMenu);
            }
            else if (sender == tsmiCreateAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.CreateAcknowledgemnetMainMenu);
            }
            #endregion

            #region empty file
            // The view must have no unsaved changes before an acknowledgement is created, since
            // the acknowledgement is made from the file on disk.
            if (mInfo.HasChanges || mInfo.File.FullName == null)
            {
                MessageBox.Show(this, mLoc.doc_must_be_saved, mLoc.create_ack, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            #endregion

            #region Comment is empty
            SignProperties sigProps;
            SignatureComment comment;
            bool propsCanceled;

            // Shows the signing properties dialog with comments enabled; closing it with cancel
            // ends the operation before the session is touched.
            using (var propsDialog = new SignPropertiesDialog())
            {
                propsDialog.CommentEnabled = true;
                propsDialog.GetSignProperties(out sigProps, out comment, out propsCanceled);
            }

            if (propsCanceled)
            {
                return;
            }
            #endregion

            IXSignDossier acknowledgement = null;
            try
            {
                // Used by adding role category.
                var roleCertCallbacks = new RoleCertDefaultCallbacks(this);
                // Role certificate callbacks stay installed only for this operation; the finally
                // block removes them.
                mXSignSession.SetRoleCertCallbacks(roleCertCallbacks.SelectRoleCallback,
                    roleCertCallbacks.StoreUpdatedData);

                // A cancel return inside try still runs the finally block, but the event is not
                // raised.
                DialogResult res = LongProcessWithStatus.Show(this, mLoc.create_ack, mXSignSession, () =>
                {
                    acknowledgement =
                        mXSignSession.CreateAcknowledgement( Info.File.FullName);
                });
                if (res == DialogResult.Cancel)
                {
                    return;
                }
                if (acknowledgement != null)
                {
                    // The default path keeps the dossier's folder and base name and replaces the
                    // extension with ACKNOWLEDGEMENT_FILE_EXTENSION.
                    string ackPath = Path.ChangeExtension(mInfo.File.FullName, DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION);
                    if (File.Exists(ackPath))
                    {
                        // Yes keeps the default path and overwrites it; No opens a save dialog,
                        // and cancelling that dialog ends without saving.
                        DialogResult overwriteRes = MessageBox.Show(this, string.Format(mLoc.ack_overwrite, ackPath), mLoc.create_ack, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (overwriteRes == DialogResult.No)
                        {
                            using (SaveFileDialog saveAckDialog = new SaveFileDialog())
                            {
                                saveAckDialog.Filter = string.Format("{0} (*{1})|*{1}", mLoc.acknowledgement_msg, DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION);
                                saveAckDialog.DefaultExt = DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION;

                                if (saveAckDialog.ShowDialog(this) == DialogResult.OK)
                                {
                                    ackPath = saveAckDialog.FileName;
                                }
                                else
                                {
                                    // Break and return if they click Cancel in the save as dialog.
                                    return;
                                }
                            }
                        }
                    }
                    acknowledgement.Save(ackPath);
                    mAcknowledgementCreateEventArgs.FilePath = ackPath;
                    acknowledgementCreated = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.AcknowledgementCreating, ex, mInfo.File.Name, "", "");
            }
            finally
            {
                mXSignSession.ResetRoleCertCallbacks();
                // A using statement on a null reference skips Dispose, so this disposes the
                // acknowledgement only when one was created.
                using (acknowledgement)
                {

                }
                RefreshView();
            }

            if (acknowledgementCreated)
            {
                // Event is firing only when the ack is succesffully created.
                OnAcknowledgementCreate();
            }
        }

        /// <summary>
        /// Check Acknowledgement signature.
        /// </summary>
        private void tsmiCheckAck_Click(object sender, EventArgs e)
        {
            #region Nyomonkövetés
            if (sender == tsbtnCheckAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.CheckAckToolButton);
            }
            else if (sender == tsmiCheckAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.CheckAcknowledgementMainMenu);
            }
            #endregion

            // As with creation, the dossier must be saved without pending changes.
            if (mInfo.HasChanges || mInfo.File.FullName == null)
            {
                MessageBox.Show(this, mLoc.doc_must_be_saved, mLoc.check_ack, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // The acknowledgement is checked against the sibling file that has the dossier's
                // base name and E_FILE_EXTENSION.
                String filePath = Path.ChangeExtension(mInfo.File.FullName, DocumentType.E_FILE_EXTENSION);
                
                DialogResult res = LongProcessWithStatus.Show(this, mLoc.check_ack, mXSignSession, () =>
                {                    
                   mForeignDossier.CheckAcknowledgement(filePath);
                });
                if (res == DialogResult.Cancel)
                {
                    return;
                }
                // Success is shown only when the check returned without throwing and was not
                // cancelled.
                MessageBox.Show(this, mLoc.check_ack_ok, mLoc.check_ack, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // If the file is signed and an Acknowledgement signature is
            // being verified an invalid Acknowledgement file cannot be verified. The exact error
            // cannot currently be detected so use a user-friendly message box which informs the user that the file is corrupt.
            catch (CorruptSignatureException cse)
            {
                // Passes a localized message as the last argument so the user sees a readable
                // error instead of the raw exception.
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.AcknowledgementVerification, cse, mInfo.File.Name, "", mLoc.check_ack_invalid);
            }

            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.AcknowledgementVerification, ex, mInfo.File.Name, "", "");
            }
        }

        private void treeView1_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // Prevents collapsing level 0, so the root and the signature list always stay visible.
            if (e.Node.Level == 0)
            {
                e.Cancel = true;
            }
        }

        private void ctsmiAttrCert_Click(object sender, EventArgs e)
        {
            // Opens a modal dialog for the stored attribute certificate and disposes the dialog
            // when it closes.
            Statistic.IncrementCounter(Statistic.CounterName.ProfileContextMenu);
            using (Shared.Signatures.AttributeCertDialog dlg = new Shared.Signatures.AttributeCertDialog(mSelectedAttrCert))
            {
                dlg.ShowDialog(this);
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// Container that owns the four context menu strips; Dispose disposes it.
        /// </summary>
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
        private TreeView treeView1;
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

        /// <summary>
        /// Builds the controls, applies layout and text from resources, and wires the events: tree
        /// click, double-click and BeforeCollapse; validation from three items; create from the
        /// toolbar and main menu; check from the toolbar, the main menu and the dossier context
        /// menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForeignDossierView));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeView1 = new System.Windows.Forms.TreeView();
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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsmiDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiEditDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAcknowledgement = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCreateAck = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCheckAck = new System.Windows.Forms.ToolStripMenuItem();
            this.ctmsDossier = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctsmiCheckAck = new System.Windows.Forms.ToolStripMenuItem();
            this.ctmsSignature = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctsmiValidateSignature = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ctsmiCertView = new System.Windows.Forms.ToolStripMenuItem();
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
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.pContent);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            // 
            // treeView1
            // 
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.BackColor = System.Drawing.SystemColors.Window;
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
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
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.ButtonShadow;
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
            // tsmiVerify
            // 
            resources.ApplyResources(this.tsmiVerify, "tsmiVerify");
            this.tsmiVerify.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiValidateSignature,
            this.toolStripSeparator10,
            this.tsmiCertificateDetails});
            this.tsmiVerify.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiVerify.MergeIndex = 2;
            this.tsmiVerify.Name = "tsmiVerify";
            // 
            // tsmiValidateSignature
            // 
            resources.ApplyResources(this.tsmiValidateSignature, "tsmiValidateSignature");
            this.tsmiValidateSignature.Name = "tsmiValidateSignature";
            this.tsmiValidateSignature.Click += new System.EventHandler(this.ValidateSignature_Click);
            // 
            // toolStripSeparator10
            // 
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            // 
            // tsmiCertificateDetails
            // 
            resources.ApplyResources(this.tsmiCertificateDetails, "tsmiCertificateDetails");
            this.tsmiCertificateDetails.Name = "tsmiCertificateDetails";
            this.tsmiCertificateDetails.Click += new System.EventHandler(this.CertificateDetails_Click);
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnValidateSignature,
            this.tsbtnCreateAck,
            this.tsbtnCheckAck});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tsbtnValidateSignature
            // 
            resources.ApplyResources(this.tsbtnValidateSignature, "tsbtnValidateSignature");
            this.tsbtnValidateSignature.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnValidateSignature.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsbtnValidateSignature.MergeIndex = 11;
            this.tsbtnValidateSignature.Name = "tsbtnValidateSignature";
            this.tsbtnValidateSignature.Click += new System.EventHandler(this.ValidateSignature_Click);
            // 
            // tsbtnCreateAck
            // 
            resources.ApplyResources(this.tsbtnCreateAck, "tsbtnCreateAck");
            this.tsbtnCreateAck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnCreateAck.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.ack;
            this.tsbtnCreateAck.Name = "tsbtnCreateAck";
            this.tsbtnCreateAck.Click += new System.EventHandler(this.tsmiCreateAck_Click);
            // 
            // tsbtnCheckAck
            // 
            resources.ApplyResources(this.tsbtnCheckAck, "tsbtnCheckAck");
            this.tsbtnCheckAck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnCheckAck.Image = global::Dalbetec.eSzigno.Client.Properties.Resources.tb15;
            this.tsbtnCheckAck.Name = "tsbtnCheckAck";
            this.tsbtnCheckAck.Click += new System.EventHandler(this.tsmiCheckAck_Click);
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDocument,
            this.tsmiVerify,
            this.tsmiAcknowledgement});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // tsmiDocument
            // 
            resources.ApplyResources(this.tsmiDocument, "tsmiDocument");
            this.tsmiDocument.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiEditDocument});
            this.tsmiDocument.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiDocument.MergeIndex = 1;
            this.tsmiDocument.Name = "tsmiDocument";
            // 
            // tsmiEditDocument
            // 
            resources.ApplyResources(this.tsmiEditDocument, "tsmiEditDocument");
            this.tsmiEditDocument.Name = "tsmiEditDocument";
            this.tsmiEditDocument.Click += new System.EventHandler(this.EditDocument_Click);
            // 
            // tsmiAcknowledgement
            // 
            resources.ApplyResources(this.tsmiAcknowledgement, "tsmiAcknowledgement");
            this.tsmiAcknowledgement.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCreateAck,
            this.tsmiCheckAck});
            this.tsmiAcknowledgement.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.tsmiAcknowledgement.MergeIndex = 3;
            this.tsmiAcknowledgement.Name = "tsmiAcknowledgement";
            // 
            // tsmiCreateAck
            // 
            resources.ApplyResources(this.tsmiCreateAck, "tsmiCreateAck");
            this.tsmiCreateAck.Name = "tsmiCreateAck";
            this.tsmiCreateAck.Click += new System.EventHandler(this.tsmiCreateAck_Click);
            // 
            // tsmiCheckAck
            // 
            resources.ApplyResources(this.tsmiCheckAck, "tsmiCheckAck");
            this.tsmiCheckAck.Name = "tsmiCheckAck";
            this.tsmiCheckAck.Click += new System.EventHandler(this.tsmiCheckAck_Click);
            // 
            // ctmsDossier
            // 
            resources.ApplyResources(this.ctmsDossier, "ctmsDossier");
            this.ctmsDossier.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmsDossier.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctsmiCheckAck});
            this.ctmsDossier.Name = "ctmsDossier";
            // 
            // ctsmiCheckAck
            // 
            resources.ApplyResources(this.ctsmiCheckAck, "ctsmiCheckAck");
            this.ctsmiCheckAck.Name = "ctsmiCheckAck";
            this.ctsmiCheckAck.Click += new System.EventHandler(this.tsmiCheckAck_Click);
            // 
            // ctmsSignature
            // 
            resources.ApplyResources(this.ctmsSignature, "ctmsSignature");
            this.ctmsSignature.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmsSignature.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctsmiValidateSignature,
            this.toolStripSeparator1,
            this.ctsmiCertView});
            this.ctmsSignature.Name = "ctmsSignature";
            // 
            // ctsmiValidateSignature
            // 
            resources.ApplyResources(this.ctsmiValidateSignature, "ctsmiValidateSignature");
            this.ctsmiValidateSignature.Name = "ctsmiValidateSignature";
            this.ctsmiValidateSignature.Click += new System.EventHandler(this.ValidateSignature_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // ctsmiCertView
            // 
            resources.ApplyResources(this.ctsmiCertView, "ctsmiCertView");
            this.ctsmiCertView.Name = "ctsmiCertView";
            this.ctsmiCertView.Click += new System.EventHandler(this.CertificateDetails_Click);
            // 
            // ctmsDocument
            // 
            resources.ApplyResources(this.ctmsDocument, "ctmsDocument");
            this.ctmsDocument.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmsDocument.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctsmiEditDocument});
            this.ctmsDocument.Name = "ctmsDocument";
            // 
            // ctsmiEditDocument
            // 
            resources.ApplyResources(this.ctsmiEditDocument, "ctsmiEditDocument");
            this.ctsmiEditDocument.Name = "ctsmiEditDocument";
            this.ctsmiEditDocument.Click += new System.EventHandler(this.EditDocument_Click);
            // 
            // ctmsAttributeCert
            // 
            resources.ApplyResources(this.ctmsAttributeCert, "ctmsAttributeCert");
            this.ctmsAttributeCert.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmsAttributeCert.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctsmiAttrCert});
            this.ctmsAttributeCert.Name = "ctmsAttributeCert";
            // 
            // ctsmiAttrCert
            // 
            resources.ApplyResources(this.ctsmiAttrCert, "ctsmiAttrCert");
            this.ctsmiAttrCert.Name = "ctsmiAttrCert";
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
