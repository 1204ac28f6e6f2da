/*
 * Displays an opened PDF as a tree: the document at the root, one node per signature below it, and
 * each signature's attached attribute certificates below that. Beside the tree, a content panel
 * switches between a document preview and a name/value details list. The constructor opens the
 * file through the signing session and prompts for a password if needed. RefreshView rebuilds the
 * tree from the in-memory document after signing, validating, deleting or creating an
 * acknowledgement, then tries to reselect the earlier node. Mouse, key and menu handlers read the
 * selected node's Tag to choose the detail pane and the enabled actions. Signing, validation and
 * sending run inside LongProcessWithStatus and change session-wide settings (AdES type, revocation
 * mode, silent mode, role callbacks) that are set back afterwards.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Dalbetec.Common;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.eSzigno.Client.Shared.Signatures;
using Dalbetec.IO;
using Dalbetec.Localization;
using Dalbetec.Shared;
using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.Windows.Forms.X509;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ET3;
using Dalbetec.XSign4Net.PDF;
#endregion

namespace Dalbetec.eSzigno.Client.Pdf
{
    public partial class PdfView : UserControl, IView, IDisposable
    {
        #region CONSTANTS

        /// <summary>
        /// Image key for time-stamp signatures. AddSignatureNode and OnSigSelected use it in place
        /// of the AdES-type key whenever the signature reports IsTimeStamp. It is looked up both in
        /// the 16x16 tree images and in the 32x32 cache.
        /// </summary>
        private static readonly string IMAGE_KEY_TS = "ts";

        /// <summary>
        /// Default extension for pdf files
        /// </summary>
        public static readonly string PDF_FILE_EXTENSION = ".pdf";

        /// <summary>
        /// Key of root node icon in the tree icon list
        /// </summary>
        public static readonly string DEFAULT_ROOTNODE_ICON_KEY = PDF_FILE_EXTENSION;

        /// <summary>
        /// Path under the current user's registry hive. SignMobile_Click skips its information
        /// dialog only when this key exists and holds a value named REG_KEY_MOBILE_SIGN.
        /// </summary>
        public static readonly string REG_KEY_DONTASKAGAIN = "SOFTWARE\\Dalbetec\\e-Szigno\\3.0\\DontAskAgainSettings";
        /// <summary>
        /// Name of the value checked under REG_KEY_DONTASKAGAIN; only its presence is tested, its
        /// content is never read.
        /// </summary>
        public static readonly string REG_KEY_MOBILE_SIGN = "SignMobileInformation";


        #endregion

        #region private VARIABLES

        /// <summary>
        /// Session passed in by the creator and used to open, sign, validate and send. Its global
        /// settings are changed around several operations, so each such change here is paired with
        /// a restore in a finally block or right after the step.
        /// </summary>
        private XSignSession mXSignSession;

        /// <summary>
        /// Its image list is also the tree's ImageList, so node ImageKey values must name icons in
        /// this cache; the FileIconCache16x16 setter swaps both together.
        /// </summary>
        private FileIconCache mFileIconCache16x16;

        /// <summary>
        /// Larger icons shown in pbNodeIcon for whichever node's details are displayed.
        /// </summary>
        private FileIconCache mFileIconCache32x32;

        /// <summary>
        /// View description shared with the host. Signing and deleting set HasChanges and
        /// HasBackupChanges here. The send and acknowledgement handlers refuse to run while
        /// HasChanges is true or File is null, because they work on the file on disk.
        /// </summary>
        private ViewInfo mInfo;

        /// <summary>
        /// Root node of the current tree; RefreshView creates a new instance each time, so identity
        /// comparisons with mRoot only match nodes of the latest build.
        /// </summary>
        private TreeNode mRoot;

        /// <summary>
        /// Set by every handled node click and cleared by a right click on the document or a
        /// signature. Together with mLastSelected it turns a repeated left click on the same node
        /// into a no-op, so details are not rebuilt needlessly.
        /// </summary>
        private bool mLeftButtonClicked;

        /// <summary>
        /// Paths of the preview PDF and HTML files written by OnRootSelected; entries are only
        /// added while the view lives, and Dispose tries to delete each one.
        /// </summary>
        private List<string> mPreviewTempDocs;

        /// <summary>
        /// Attribute certificate that tsmiAttr_Click shows; the click, key and double-click
        /// handlers must set it before the dialog opens.
        /// </summary>
        private AttachedAttributeCert mSelectedAttrCert;

        /// <summary>
        /// Preview pane for the root node; its Tag records which PdfDocument object the current
        /// preview was built from.
        /// </summary>
        private DocumentView mDocumentView;

        /// <summary>
        /// Single list reused for signature and attribute certificate details; each fill starts
        /// with ClearList.
        /// </summary>
        private DetailsView mDetailsView;

        /// <summary>
        /// Temporary PDF/HTML pair backing the preview; OnRootSelected disposes the previous one
        /// before creating its replacement.
        /// </summary>
        private PdfWrapperFile mPdfWrapperFile;

        /// <summary>
        /// Formats the document size shown in the preview details, using the unit names set in the
        /// constructor.
        /// </summary>
        private FileSizeConverter mFileSizeConverter;

        /// <summary>
        /// Node handled by the last click or reselected by RefreshView; compared with the clicked
        /// node to skip repeated left clicks.
        /// </summary>
        private TreeNode mLastSelected;

        /// <summary>
        /// One args object reused for every AcknowledgementCreateEvent; its FilePath is overwritten
        /// just before each raise.
        /// </summary>
        private AcknowledgementCreateEventArgs mAcknowledgementCreateEventArgs;

        private EditorSynchronizer<SignatureReference> mEditorSynchronizer;

        /// <summary>
        /// Represents the opened pdf document.
        /// </summary>
        private PdfDocument mPdfDocument;

        /// <summary>
        /// Set after the document content changes (signing or deleting a signature). It forces
        /// OnRootSelected to rebuild the preview even though mDocumentView.Tag still holds the same
        /// PdfDocument object.
        /// </summary>
        private bool mChangeAfterPreview;

        #endregion

        #region ULTITY VARIABLES

        private LocalizedString mLoc;
        /// <summary>
        /// Validation result per signature node, filled by ValidatePDFCallback and read by
        /// CollectElementsCallback. It stays null until the first archive validation run.
        /// </summary>
        private Dictionary<TreeNode, XSignSignatureValidationResult> mValidatedSigs;

        #endregion

        #region VIEW EVENTS

        /// <summary>
        /// Raised after acknowledgement is created
        /// </summary>
        public event EventHandler<AcknowledgementCreateEventArgs> AcknowledgementCreateEvent;

        /// <summary>
        /// Raises AcknowledgementCreateEvent with the shared args. Copying the delegate to a local
        /// first means a handler unsubscribing between the null check and the call cannot cause a
        /// null invocation.
        /// </summary>
        protected void OnAcknowledgementCreate()
        {
            EventHandler<AcknowledgementCreateEventArgs> handler = AcknowledgementCreateEvent;
            if (handler != null)
            {
                handler(this, mAcknowledgementCreateEventArgs);
            }
        }

        #endregion

        #region CONSTRUCTORS
        /// <summary>
		///  Default private constructor. Only the public constructor can call this.
		/// </summary>
		private PdfView()
        {
            // Controls and designer event wiring must exist before the public constructor touches
            // menuStrip1, toolStrip1 and treeView1.
            InitializeComponent();
            mChangeAfterPreview = false;
            mLoc = LocalizedString.Instance;
        }

        /// <summary>
		/// Creates the view for the given file
		/// </summary>
		/// <param name="xSignSession">Session</param>
		/// <param name="fileIconCache16x16">File icon collection</param>
        /// <param name="fileIconCache32x32">File icon collection</param>
        /// <param name="file">File to load and display</param>
        public PdfView(XSignSession xSignSession, FileIconCache fileIconCache16x16, FileIconCache fileIconCache32x32, FileInfo file)
            : this()
		{
            // DetailsView receives ValidateSignature as its validation delegate, so validation
            // started from that pane acts on the current tree selection like the menu commands do.
            DetailsView.ValidationDelegate validatePdfDelegate = new DetailsView.ValidationDelegate(ValidateSignature);

			// Initialize control data
            mInfo = new ViewInfo(FileTypes.PDF, file, string.Empty, DEFAULT_ROOTNODE_ICON_KEY, menuStrip1, toolStrip1, this);
			// Both panes are created once and kept for the control's lifetime; SwitchToView only
			// moves them in and out of pContent.
			mDocumentView = new DocumentView();
			mDocumentView.Dock = DockStyle.Fill;
            mDetailsView = new DetailsView(validatePdfDelegate);
			mDetailsView.Dock = DockStyle.Fill;

			// Initialize control
            this.Dock = DockStyle.Fill;
            // The strips stay hidden here and are handed to the host through mInfo; their items
            // carry MergeAction and MergeIndex values from the designer for tool strip merging.
            menuStrip1.Visible = false;
            toolStrip1.Visible = false;
			treeView1.ImageList = fileIconCache16x16.Images;

			// Data initialization
			mXSignSession = xSignSession;
			mFileIconCache16x16 = fileIconCache16x16;
            mFileIconCache32x32 = fileIconCache32x32;
			// The root icon key is loaded into both caches before RefreshView and OnRootSelected
			// look it up by that key.
			mFileIconCache16x16.LoadIcon(DEFAULT_ROOTNODE_ICON_KEY);
            mFileIconCache32x32.LoadIcon(DEFAULT_ROOTNODE_ICON_KEY);

			mEditorSynchronizer = new EditorSynchronizer<SignatureReference>();
			mPreviewTempDocs = new List<string>();
			mAcknowledgementCreateEventArgs = new AcknowledgementCreateEventArgs();
			mSelectedAttrCert = null;
            mFileSizeConverter = new FileSizeConverter();
            // Sizes are written with these unit names, scaled by the converter.
            mFileSizeConverter.PrefixNameStrings = new string[] { "byte", "Kbyte", "Mbyte" };
            
            // The first attempt uses an empty SecureString. Only a BadUserPassException leads to
            // the password prompt; any other failure propagates out of the constructor and no view
            // is created.
            try
            {
                OpenPdfWithProgressDialog(file, new System.Security.SecureString());
            }
            catch (BadUserPassException ex)
            {
                // If the user cancels or gives three wrong passwords, the original exception is
                // thrown again so construction fails.
                if (!OpenPdfWithPassowrd(file))
                    throw ex;
            }

            // The settings object is opened only to read the saved signature level for the
            // split-button icons and is disposed at once.
            using (SignatureSettings tmpSigSettings = new SignatureSettings(true))
                setIcons(tmpSigSettings.XSignSignatureLevel);
            // Builds the tree and selects the root, which also builds the first preview; this
            // needs mPdfDocument, so it runs after the open succeeded.
            RefreshView();
        }

        /// <summary>
        /// Gives the user up to three password attempts and returns true as soon as the document
        /// opens. A wrong password shows a message and loops; anything other than OK in the dialog
        /// stops at once. After the third wrong password it returns false. Each attempt creates and
        /// disposes its own dialog.
        /// </summary>
        private bool OpenPdfWithPassowrd(FileInfo file)
        {
            bool ret = false;
            for (int i = 0; i < 3; i++)
            {
                using (EncryptedFileDialog encryptedFileDialog = new EncryptedFileDialog())
                {
                    // Dialogs here are owned by the open form named MainForm, looked up by name in
                    // Application.OpenForms.
                    if (encryptedFileDialog.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                    {
                        try
                        {
                            OpenPdfWithProgressDialog(file, encryptedFileDialog.Password);
                            ret = true;
                            break;
                        }
                        catch (BadUserPassException)
                        {
                            MessageBox.Show(Application.OpenForms["MainForm"], mLoc.bad_pass_msg, mLoc.bad_pass, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Opens the file inside a progress dialog. mPdfDocument is assigned only when
        /// OpenPdfDocument returns. The constructor's catch for BadUserPassException depends on
        /// that exception reaching the caller of this method.
        /// </summary>
        private void OpenPdfWithProgressDialog(FileInfo file, System.Security.SecureString password)
        {
            ProgressDialog.ShowProgressDialog(this, mLoc.pdf_doc, delegate(IAsyncOperation<ProgressChangedArgsEx> ao)
            {
                // A null file means a new document, which this view does not support; the
                // exception ends the open.
                if (file == null)
                    throw new NotSupportedException("New PDF document is not supported yet.");
                else
                {
                    // The open has no measurable steps, so progress is posted with an unknown
                    // length before the blocking call.
                    ao.PostProgressChanged(new ProgressChangedArgsEx(string.Format(mLoc.open_pdf, file.FullName), 0, ProgressLength.Unknown));
                    mPdfDocument = mXSignSession.OpenPdfDocument(file.FullName, password);
                }
            }
            );
        }

        #endregion

        #region PUBLIC PROPERTIES

        /// <summary>
        /// The setter keeps the tree's ImageList in step with the cache; assigning null clears the
        /// tree's images as well.
        /// </summary>
        public FileIconCache FileIconCache16x16
        {
            get
            {
                return mFileIconCache16x16;
            }
            set
            {
                mFileIconCache16x16 = value;
                if (value != null)
                    treeView1.ImageList = value.Images;
                else
                    treeView1.ImageList = null;
            }
        }
        #endregion

        /// <summary>
        /// Clears and rebuilds the tree from mPdfDocument (root, signatures and attribute
        /// certificates), expands it, and selects the root with its preview. It then looks for the
        /// previously selected node under the new root. A found signature or attribute certificate
        /// node is reselected and its details and menu states replace the root's.
        /// </summary>
        private void RefreshView()
        {
            // Clear discards the old node objects, so only the saved node's Index and Text can be
            // used to find its counterpart afterwards.
            TreeNode selectedBeforeRefresh = treeView1.SelectedNode;

            // Tree node
            treeView1.Nodes.Clear();

            // With no document the tree stays empty and no node or menu state is set.
            if (mPdfDocument == null)
                return;

            // The root text becomes the part of the document title before its last '#'. For
            // "a#b#c", title is "a" after the first '#' and "a#b" after the second, giving "a#b";
            // for "abc", title stays empty and the whole text is used below.
            string title = "";
            string titleSoFar = "";
            for (int i = 0; i < mPdfDocument.Title.Length; i++)
            {
                if (mPdfDocument.Title[i] == '#')
                {
                    title = titleSoFar;
                }

                titleSoFar += mPdfDocument.Title[i];
            }

            // A title ending in '#' keeps it: for "ab#" the loop leaves "ab", and this restores
            // "ab#".
            if (mPdfDocument.Title.EndsWith("#"))
            {
                title += "#";
            }

            // No '#', or one only at the start, leaves title empty, so the full text is used; "#x"
            // therefore stays "#x".
            if (title.Length == 0)
            {
                title = titleSoFar;
            }

            mRoot = new TreeNode(title);
            mRoot.ImageKey = DEFAULT_ROOTNODE_ICON_KEY;
            mRoot.SelectedImageKey = DEFAULT_ROOTNODE_ICON_KEY;
            treeView1.Nodes.Add(mRoot);
            // Signature nodes follow the order returned by GetSignatures, and that position is the
            // Index later used to reselect a node.
            foreach (PdfSignature sig in mPdfDocument.GetSignatures())
            {
                AddSignatureNode(mRoot, sig);
            }
            treeView1.ExpandAll();
            // The root is selected first, so if the old node cannot be found the view is left in a
            // consistent document state.
            treeView1.SelectedNode = mRoot;
            SetMenuItemStates(SelectionType.DOCUMENT);
            OnRootSelected();
            if (selectedBeforeRefresh != null)
            {
                // The match uses only the old node's Index and Text, not its Tag.
                TreeNode findResult = Utils.FindFromData(selectedBeforeRefresh.Index, selectedBeforeRefresh.Text, mRoot);

                // A missing match or the root itself keeps the root state already applied above.
                if (!(findResult == null || findResult == mRoot))
                {
                    treeView1.SelectedNode = findResult;
                    // Recording the restored node makes an immediate left click on it a no-op,
                    // like a click on any already handled node.
                    mLastSelected = findResult;

                    PdfSignature sigNode = findResult.Tag as PdfSignature;
                    if (sigNode != null)
                    {
                        OnSigSelected(sigNode);
                        SetDeleteStatus(sigNode);
                        SetMenuItemStates(SelectionType.SIGNATURE);
                    }
                    else
                    {
                        AttachedAttributeCert attrCert = findResult.Tag as AttachedAttributeCert;
                        if (attrCert != null)
                        {
                            mSelectedAttrCert = attrCert;
                            OnAttributeCertSelected(attrCert);
                            SetMenuItemStates(SelectionType.ATTRIBUTE_CERT);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads a named value from a signature by reflection: first a public property of
        /// PdfSignature, else a same-named property on the object from sig.Attributes. Any failure
        /// (no such property on either, null Attributes, a throwing getter) returns defValue. A
        /// property that exists but holds null returns null, not the default. The result is
        /// dynamic, so callers convert it at their own assignment, outside this try.
        /// </summary>
        private dynamic tryGetPDFSigValue<T>(PdfSignature sig, string valueName, T defValue)
        {
            try
            {
                // Properties the signature does not hold are read from its attributes.
                System.Reflection.PropertyInfo property = typeof(PdfSignature).GetProperty(valueName);
                return property != null ? property.GetValue(sig) : sig.Attributes.GetType().GetProperty(valueName).GetValue(sig.Attributes);
            }
            catch (Exception)
            {
                return defValue;
            }
        }

        /// <summary>
        /// Adds one tree node for a signature and tags it with the PdfSignature, which is how every
        /// handler recognises signature nodes. The text is the title or the "&lt;unknown&gt;"
        /// placeholder. The node turns red when AdesType cannot be read. Its icon comes from the
        /// AdES type unless the signature is a time stamp. Attribute certificate children are added
        /// only when both title and AdES type were read.
        /// </summary>
        private void AddSignatureNode(TreeNode node, PdfSignature sig)
        {
            TreeNode newNode = new TreeNode(tryGetPDFSigValue(sig, "Title", "<" + mLoc.unknown + ">"));
            XSign4Net.Pdf.XSignAdesTypes? xAdesType = tryGetPDFSigValue(sig, "AdesType", (XSign4Net.Pdf.XSignAdesTypes?)null);
            if (xAdesType == null)
            {
                newNode.ForeColor = Color.Red;
            }               

            // An unreadable AdES type falls back to default(XSignAdesType) for the icon; the enum
            // cast converts by underlying numeric value.
            string imageKey = eSzigno.Client.Shared.IconCache.GetSigImgKey(xAdesType == null ? default(XSignAdesType) : (XSignAdesType)xAdesType);
            if (tryGetPDFSigValue(sig, "IsTimeStamp", false))
            {
                imageKey = IMAGE_KEY_TS;
            }
            newNode.ImageKey = imageKey;
            newNode.SelectedImageKey = imageKey;
            newNode.Tag = sig;
            node.Nodes.Add(newNode);

            // Comparison is with the same placeholder string built the same way, so a signature
            // whose title could not be read gets no attribute certificate children.
            if (newNode.Text != "<" + mLoc.unknown + ">" && xAdesType != null)
            {
                foreach (AttachedAttributeCert attachedAttrCert in sig.GetAttachedAttributeCertificates())
                {
                    TreeNode attachedAttrCertNode = new TreeNode(Shared.AttributeCertHelper.createTitle(attachedAttrCert));
                    attachedAttrCertNode.Tag = attachedAttrCert;
                    attachedAttrCertNode.ImageKey = "crt";
                    attachedAttrCertNode.SelectedImageKey = "crt";
                    newNode.Nodes.Add(attachedAttrCertNode);
                }
            }
        }

        public void InsertDocFromScanner(string path)
        {
            // no implementation
        }

        #region IDisposable members

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Clean up any resources being used.</param>
        protected override void Dispose(bool disposing)
        {
            // When disposing, deletes every recorded preview file, then disposes the document and
            // the designer components before the base class runs.
            if (disposing)
            {
                // Clear data
                mEditorSynchronizer.Clear();

                // Each deletion is tried on its own and any exception is swallowed, so one failing
                // file does not stop the rest.
                foreach (string doc in mPreviewTempDocs)
                {
                    try
                    {
                        File.Delete(doc);
                    }
                    catch
                    {
                        // Ignore errors
                    }
                }
                mPreviewTempDocs.Clear();

                // Dispose resources
                if (mPdfDocument != null)
                    mPdfDocument.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region IView Members

        public ViewInfo Info
        {
            get { return mInfo; }
        }

        /// <summary>
        /// This view supplies no first-document title; the getter returns null.
        /// </summary>
        public string FirstDocumentsTitle
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the in-memory document, including any unsaved signatures, to the target path.
        /// Only an indeterminate progress message is posted to the caller's operation.
        /// </summary>
        public void SaveData(FileInfo file, IAsyncOperation<ProgressChangedArgsEx> asyncOperation)
        {
            asyncOperation.PostProgressChanged(new ProgressChangedArgsEx(string.Format(mLoc.save_pdf, file.FullName), 0, ProgressLength.Unknown));
            mPdfDocument.Save(file.FullName);
        }

        /// <summary>
        /// The backup copy goes into backupDir under the name held in mInfo.BackupFileName.
        /// </summary>
        public void SaveBackupData(DirectoryInfo backupDir)
        {
            mPdfDocument.Save(System.IO.Path.Combine(backupDir.FullName, mInfo.BackupFileName));
        }

        /// <summary>
        /// Re-reads the saved signature level each time the view is activated, so the split-button
        /// icons match the current setting.
        /// </summary>
        public void Activate()
        {
            using (SignatureSettings tmpSigSettings = new SignatureSettings(true))
                setIcons(tmpSigSettings.XSignSignatureLevel);
        }

        #endregion

        /// <summary>
        /// Enables both delete items only for a signature in the document's last revision. The
        /// Revision value is split on '/', and the two parts must be equal and positive: "3/3"
        /// enables, "2/3" disables. The "&lt;unknown&gt;" placeholder yields one part and disables.
        /// A non-numeric part makes int.Parse throw a FormatException.
        /// </summary>
        private void SetDeleteStatus(PdfSignature sig)
        {
            string[] revisionInfo = ((string)tryGetPDFSigValue(sig, "Revision", "<" + mLoc.unknown + ">")).Split('/');
            if ((revisionInfo.Length == 2) && (int.Parse(revisionInfo[0]) == int.Parse(revisionInfo[1])) && (int.Parse(revisionInfo[0]) > 0))
            {
                tsmiDeleteSig.Enabled = true;
                tsmiDelete.Enabled = true;
            }
            else
            {
                tsmiDeleteSig.Enabled = false;
                tsmiDelete.Enabled = false;
            }
        }

        /// <summary>
        /// Selects the clicked node first, since a TreeView does not move its selection on a right
        /// click by itself, then branches on the node kind. A left click shows the node's details.
        /// A right click only swaps the tree's context menu. Each branch ends by setting the menu
        /// states for that selection type.
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            TreeNode selNode = e.Node;
            treeView1.SelectedNode = e.Node;
            // A second left click on the node already handled returns here. After a right click
            // mLeftButtonClicked is false, so the next click on the same node is processed again.
            if (selNode == null || (mLastSelected == selNode && mLeftButtonClicked))
                return;

            mLastSelected = selNode;
            mLeftButtonClicked = true;
            if (selNode == mRoot)
            {
                if(e.Button == MouseButtons.Left)
                    OnRootSelected();
                else if (e.Button == MouseButtons.Right)
                {
                    treeView1.ContextMenuStrip = ctmsPdfDocument;
                    mLeftButtonClicked = false;
                }
                // On the document node only the main-menu delete item is switched off.
                tsmiDeleteSig.Enabled = false;
                SetMenuItemStates(SelectionType.DOCUMENT);
                return;
            }
            else
            {
                PdfSignature sig = selNode.Tag as PdfSignature;
                if (sig != null)
                {
                    if (e.Button == MouseButtons.Left)
                        OnSigSelected(sig);
                    else if (e.Button == MouseButtons.Right)
                    {
                        treeView1.ContextMenuStrip = ctmsSignature;
                        mLeftButtonClicked = false;
                    }
                    SetDeleteStatus(sig);
                    SetMenuItemStates(SelectionType.SIGNATURE);
                    return;
                }
                else
                {
                    AttachedAttributeCert attrCert = selNode.Tag as AttachedAttributeCert;
                    if (attrCert != null)
                    {
                        mSelectedAttrCert = attrCert;
                        if (e.Button == MouseButtons.Left)
                            OnAttributeCertSelected(attrCert);
                        else if (e.Button == MouseButtons.Right)
                        {
                            // Unlike the document and signature branches, a right click here
                            // leaves mLeftButtonClicked set.
                            treeView1.ContextMenuStrip = ctmsAttributeCert;
                        }
                        SetMenuItemStates(SelectionType.ATTRIBUTE_CERT);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Shows a signature's details: header text, large icon, and a row per property, then
        /// switches to the details pane. Most values come through tryGetPDFSigValue with the
        /// "&lt;unknown&gt;" placeholder. QCResult, AdesType for the PAdES row, IsTimeStamp and
        /// SignatureTimeStampCertExpiry are read directly and are not guarded.
        /// </summary>
        private void OnSigSelected(PdfSignature sig)
        {

            
            // Tree view item
            mDetailsView.ClearList();
            lblNodeName.Text = string.Format(mLoc.signature_profile, tryGetPDFSigValue(sig, "Title", "<" + mLoc.unknown + ">"));

            // The icon and time labels use this reflected flag with default false, while the QC
            // and PAdES rows check sig.IsTimeStamp directly.
            bool isSigTimeStamp = tryGetPDFSigValue(sig, "IsTimeStamp", false);
            if (isSigTimeStamp)
            {
                pbNodeIcon.Image = mFileIconCache32x32.Images.Images[IMAGE_KEY_TS];
            }
            else
            {
                // An unreadable AdES type falls back to the enum default; the cast converts by
                // numeric value to choose the icon key.
                pbNodeIcon.Image = mFileIconCache32x32.Images.Images[IconCache.GetSigImgKey((XSignAdesType)tryGetPDFSigValue(sig, "AdesType", default(XSign4Net.Pdf.XSignAdesTypes)))];
            }

            mDetailsView.AddListViewitem(mLoc.signer, tryGetPDFSigValue(sig, "Title", "<" + mLoc.unknown + ">"));

            if (!sig.IsTimeStamp)
            {
                // Time stamps get no qualification row; for signatures, the non-qualified result
                // is shown with the localized x509si_unkown text instead of the library's wording.
                QCResult qc = sig.QCResult;
                string qcString = QCResult.GetQualification(qc.Qualification, 
                    TypeOfHolder.TYPE_SIG, 
                    qc.QualificationSource,
                    true);
                if (qc.Qualification == Qualification.QUALIFICATION_NON_QUALIFIED)
                    qcString = mLoc.x509si_unkown;

                mDetailsView.AddListViewitem(mLoc.signature_type, qcString, true);
            }
           
            mDetailsView.AddListViewitem(mLoc.signature_algorithm, tryGetPDFSigValue(sig, "SignatureAlgorithm", "<" + mLoc.unknown + ">"));
            mDetailsView.AddListViewitem(mLoc.revision, tryGetPDFSigValue(sig, "Revision", "<" + mLoc.unknown + ">"));

            // Tri-state: null shows the unknown placeholder, otherwise yes or no.
            bool? docChanged = tryGetPDFSigValue(sig, "DocumentHasChange", (bool?)null);
            mDetailsView.AddListViewitem(mLoc.document_change, docChanged == null ? "<" + mLoc.unknown + ">" : docChanged.Value ? mLoc.yes : mLoc.no);

            if (!sig.IsTimeStamp)
            {
                // The numeric AdesType is wrapped in a SignatureType with a default TypeOfAdES,
                // and the session turns it into display text.
                mDetailsView.AddListViewitem(mLoc.pades_type, mXSignSession.AdesType2Str(new SignatureType((uint)sig.AdesType, default(TypeOfAdES))));
            }

            DateTime? signTime = tryGetPDFSigValue(sig, "SigningTime", (DateTime?)null);
            // A time stamp's own time is labeled as trusted; an ordinary signature's signing time
            // is labeled as not trusted.
            mDetailsView.AddListViewitem(isSigTimeStamp ? mLoc.trusted_time_after : mLoc.not_trusted_time_after, signTime != null ? signTime.Value.ToString() : "<" + mLoc.unknown + ">");

            mDetailsView.AddListViewitem(mLoc.signer_dn, tryGetPDFSigValue(sig, "SignerDN", "<" + mLoc.unknown + ">"));
            mDetailsView.AddListViewitem(mLoc.subtype, tryGetPDFSigValue(sig, "Subtype", "<" + mLoc.unknown + ">"));
            mDetailsView.AddListViewitem(mLoc.source_of_trust, tryGetPDFSigValue(sig, "SourceOfTrust", "<" + mLoc.unknown + ">"));

            // A time stamp shows its signer certificate's expiry. Other signatures show the
            // signature time stamp time, the last archive time stamp time, and either the archive
            // time stamp validity end or, when that is missing, the signature time stamp
            // certificate expiry.
            if (isSigTimeStamp)
            {
                DateTime? ftTime = tryGetPDFSigValue(sig, "SignerCertNotAfter", (DateTime?)null);
                if (ftTime != null)
                {
                    mDetailsView.AddListViewitem(mLoc.signer_cert_validity_end, ftTime.Value.ToString());
                }
            }
            else
            {
                DateTime? ftTime = tryGetPDFSigValue(sig, "SignatureTimeStampTime", (DateTime?)null);
                if (ftTime != null)
                {
                    mDetailsView.AddListViewitem(mLoc.trusted_time_after, ftTime.Value.ToString());
                }

                DateTime? tsTime = tryGetPDFSigValue(sig, "LastArchiveTSTime", (DateTime?)null);
                if (tsTime != null)
                {
                    mDetailsView.AddListViewitem(mLoc.last_archive_ts_time, tsTime.Value.ToString());
                }

                DateTime? expTime = tryGetPDFSigValue(sig, "LastArchiveTSValidityEnd", (DateTime?)null);
                if (expTime != null)
                {
                    mDetailsView.AddListViewitem(mLoc.last_archive_ts_validity_end, expTime.Value.ToString());
                }
                else
                {
                    DateTime? tsExpiry = sig.SignatureTimeStampCertExpiry;
                    if (tsExpiry != null)
                    {
                        mDetailsView.AddListViewitem(mLoc.signature_ts_cert_expiry, tsExpiry.Value.ToString());
                    }
                }
            }

            
            // The list was refilled in place, so SwitchToView returns early when the details pane
            // is already shown.
            SwitchToView(mDetailsView);
            treeView1.ContextMenuStrip = ctmsSignature;
        }

        #region RIGHT MENU EVENTS
        /// <summary>
        /// Shows the document header and preview, rebuilding the preview only when it belongs to a
        /// different PdfDocument object or mChangeAfterPreview is set. A rebuild saves the
        /// in-memory document into a fresh wrapper file, so unsaved signatures appear in the
        /// preview. Both new temp paths are recorded for deletion on Dispose.
        /// </summary>
        private void OnRootSelected()
        {
            lblNodeName.Text = string.Format(mLoc.document_profile, mRoot.Text);
            pbNodeIcon.Image = mFileIconCache32x32.GetIcon(DEFAULT_ROOTNODE_ICON_KEY);

            // Reference comparison; on the first call Tag is null, so the preview is always built
            // once.
            if ((mDocumentView.Tag != mPdfDocument) ||
                this.mChangeAfterPreview)
            {
                mDocumentView.DetailsView.ClearList();
                mDocumentView.DetailsView.AddListViewitem(mLoc.document_title, mPdfDocument.Title);
                mDocumentView.DetailsView.AddListViewitem(mLoc.document_size, mFileSizeConverter.ToString(mPdfDocument.Size));
                mDocumentView.DetailsView.AddListViewitem(mLoc.document_format, "application/pdf");
                mDocumentView.Tag = mPdfDocument;
                mDocumentView.DocumentWrapperStream = null;
                mDocumentView.DocumentStream = null;

                if (mPdfWrapperFile != null)
                {
                    // The old wrapper's paths stay in mPreviewTempDocs, so Dispose still tries to
                    // delete them.
                    mPdfWrapperFile.Dispose();
                    mPdfWrapperFile = null;
                }

                mPdfWrapperFile = new eSzigno.Client.Shared.PdfWrapperFile();
                mPdfDocument.Save(mPdfWrapperFile.PdfPath);
                this.mPreviewTempDocs.Add(mPdfWrapperFile.PdfPath);
                this.mPreviewTempDocs.Add(mPdfWrapperFile.HtmlPath);

               mDocumentView.DocumentWrapperStream = new eSzigno.Client.Shared.FileDocumentStream(mPdfWrapperFile.HtmlPath);


                mChangeAfterPreview = false;
            }
            
            // The default tab is reset on every root selection, rebuilt or not.
            mDocumentView.InitDefaultTab();

            SwitchToView(mDocumentView);
            treeView1.ContextMenuStrip = ctmsPdfDocument;
        }

        /// <summary>
        /// Keeps exactly one view in pContent and returns early if it is already there.
        /// Controls.Clear only detaches the previous view; both panes are reused.
        /// </summary>
        private void SwitchToView(UserControl view)
        {
            if ((pContent.Controls.Count > 0) && (pContent.Controls[0] == view))
                return;

            pContent.Controls.Clear();
            pContent.Controls.Add(view);
        }

        /// <summary>
        /// Enables commands by selection kind. The document node allows e-mail, signing, mobile
        /// signing and acknowledgement, plus validation when it has at least one signature. A
        /// signature node allows validation and certificate details. An attribute certificate
        /// disables all of these items. Signature details stay off for every kind, and items not
        /// named here keep their state.
        /// </summary>
        private void SetMenuItemStates(SelectionType selType)
        {
            // Tree items
            bool isDoc = (selType == SelectionType.DOCUMENT);
            bool isSig = (selType == SelectionType.SIGNATURE);
            // The && keeps GetSignatures from being called unless the document node is selected; a
            // document with zero signatures leaves validation disabled.
            bool isSigExists = isDoc && (mPdfDocument.GetSignatures().Count>0);

            //File menu items
            tsbtnSendAsEmail.Enabled = isDoc;
            ctsmiSendAsEmail.Enabled = isDoc;

            //Sign menu items
            tsbtnSign.Enabled = isDoc;
            tsmiSign.Enabled = isDoc;
            ctsmiSign.Enabled = isDoc;
            tsbtnMobileSign.Enabled = isDoc;

            //Verify menu items
            tsbtnValidateSignature.Enabled = (isSig) || isSigExists;
            tsmiValidateSignature.Enabled = (isSig) || isSigExists;
            ctsmiValidateSignature.Enabled = (isSig) || isSigExists;

            //Acknowledgement menu items
            tsbtnCreateAck.Enabled = isDoc;
            tsmiCreateAck.Enabled = isDoc;
            ctsmiCreateAck.Enabled = isDoc;

            //Info menu items
            tsmiCertificateDetails.Enabled = isSig;
            ctsmiCertificateDetails.Enabled = isSig;

            tsmiSignatureDetails.Enabled = false;
            ctsmiSignatureDetails.Enabled = false;

        }

        /// <summary>
        /// Validates the selected signature, or every signature when the root is selected, and
        /// returns when neither is selected. For the run the session AdES type is set to non-AdES
        /// and revocation checking comes from RevocationSettings. In finally the signing-mode
        /// revocation and the saved AdES type are set back, and the tree is rebuilt. A Cancel in
        /// the wait dialog skips the result message, but the finally block still runs.
        /// </summary>
        private void ValidateSignature()
        {
            PdfSignature sig = SelectedSignature;
            PdfDocument doc = SelectedDocument;
            if (sig == null && doc == null)
                return;

            using (SignatureSettings tmpSigSettings = new SignatureSettings(true))
            {
                // Saved before SetAdESType replaces it below, and set back in finally.
                XSignAdesType prevAdesType = tmpSigSettings.XSignAdesType; // save this setting and restore it later
                using (RevocationSettings tmpRevocationSettings = new RevocationSettings(false))
                {
                    eSzigno.Client.Shared.Statistic.ValidateSignature(tmpRevocationSettings);
                    mXSignSession.SetRevocationCheckingMode(tmpRevocationSettings.RevocationStatusCheck);
                            // oneSig is fixed before the loop reuses sig, so the all-signatures
                            // case is still reported as such.
                            bool oneSig = (sig != null);
                            XSignSignatureValidationResult res = XSignSignatureValidationResult.OK;
                            try
                            {
                                mXSignSession.SetAdESType(XSignAdesType.XS_NON_ADES);

                                string waitMsg = oneSig ? mLoc.check_signature : mLoc.check_all_signature;
                                if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], waitMsg, mXSignSession,
                                    () => {
                                    if (oneSig)
                                    {
                                        res = sig.Validate();
                                    }
                                    else
                                    {
                                        // The combined result is the last non-OK result, or OK
                                        // only if every signature returned OK; for results OK,
                                        // Invalid, OK it becomes Invalid.
                                        foreach (PdfSignature sigCycle in doc.GetSignatures())
                                        {
                                            // Writing each signature into the captured sig lets
                                            // the generic error handler name the signature being
                                            // validated when an exception occurred.
                                            sig = sigCycle;
                                            XSignSignatureValidationResult resCycle = sig.Validate();
                                            if (resCycle != XSignSignatureValidationResult.OK)
                                                res = resCycle;
                                        }
                                    }
                                }) == DialogResult.Cancel)
                                    return;

                                // A title is passed only for a single-signature check.
                                eSzigno.Client.Shared.SignatureValidationResultHandler.HandleValidationResult(res, oneSig, oneSig ? sig.Title : "");
                            }
                            catch (PDFModificationException pme)
                            {
                                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.None, pme, "", mLoc.signature, mLoc.pdf_modification_detection);
                            }
                            catch (Exception ex)
                            {
                                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.SignatureValidating, ex, tryGetPDFSigValue(sig, "Title", mLoc.unknown_signature_format));
                            }
                            finally
                            {
                                // Revocation is set to the signing-mode value from settings, not
                                // to the value read before the run.
                                mXSignSession.SetRevocationCheckingMode(tmpRevocationSettings.RevocationStatusCheckSign);
                                mXSignSession.SetAdESType(prevAdesType);
                                RefreshView();
                            }
                }
            }
        }

        /// <summary>
        /// Counts the entry point by sender, then runs the same validation as the details pane
        /// delegate.
        /// </summary>
        private void tsmiValidateSignature_Click(object sender, EventArgs e)
        {
            if (sender == tsbtnValidateSignature)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_ValidateSignatureFromButton);
            }
            else if (sender == ctsmiValidateSignature)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_ValidateSignatureFromContextMenu);
            }
            else if (sender == tsmiValidateSignature)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_ValidateSignatureFromMenu);
            }
            ValidateSignature();
        }

        /// <summary>
        /// Tag of the selected node as a PdfSignature; null for the root, attribute certificates or
        /// no selection.
        /// </summary>
        private PdfSignature SelectedSignature
        {
            get
            {
                TreeNode selectedNode = treeView1.SelectedNode;
                if (selectedNode == null)
                    return null;
                else
                    return selectedNode.Tag as PdfSignature;
            }
        }

        /// <summary>
        /// Non-null only when the root is selected, which makes document signing require the root
        /// selection.
        /// </summary>
        private PdfDocument SelectedDocument
        {
            get
            {
                TreeNode selectedNode = treeView1.SelectedNode;
                if (selectedNode == null || selectedNode != mRoot)
                    return null;
                else
                    return mPdfDocument;
            }
        }

        /// <summary>
        /// Shows the selected signature's certificate, counting the entry point first. treeView1 as
        /// sender covers both double click and Enter. Nothing is shown if no signature is selected
        /// or it returns no certificate.
        /// </summary>
        private void tsmiCertificateDetails_Click(object sender, EventArgs e)
        {
            PdfSignature sig = SelectedSignature;
            if (sig == null)
                return;
            if (sender == tsmiCertificateDetails)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_CertificateDetailsFromMenu);
            }
            else if (sender == ctsmiCertificateDetails)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_CertificateDetailsFromContextMenu);
            }
            else if (sender == treeView1)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_CertificateDetailsFromView);
            }
            X509Certificate2 cert = sig.GetCertificate();
            if (cert == null)
                return;
            X509UI.DisplayCertificate(this, cert);
        }

        /// <summary>
        /// Ignores double clicks left of the node's icon area. With 16-pixel icons the margin is
        /// 19; a node whose label starts at X=40 ignores clicks at X below 21. A signature node
        /// opens certificate details, and an attribute certificate node opens its dialog.
        /// </summary>
        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            
            int iconWidth = this.FileIconCache16x16.Images.ImageSize.Width + 3;
            if (e.Location.X < (e.Node.Bounds.X - iconWidth))
                return;

            if (!(e.Node.Tag is PdfDocument) && e.Node.Tag is PdfSignature)
            {
                tsmiCertificateDetails_Click(sender,e);
            }
            // Set for every double click, so any node other than an attribute certificate leaves
            // it null.
            mSelectedAttrCert = e.Node.Tag as AttachedAttributeCert;
            if (mSelectedAttrCert != null)
            {
                tsmiAttr_Click(sender, e);
            }
            
        }

        /// <summary>
        /// Signs only when the root is selected and registration allows AdES signing. Only the
        /// toolbar button and the main menu item are counted. The context menu item and the
        /// split-button level items reach this method with other senders and are not counted.
        /// </summary>
        private void Sign_Click(object sender, EventArgs e)
        {
            if (SelectedDocument == null)
                return;

            if (!ClientRegistration.Instance.CheckIfAdESTypeIsAllowed())
                return;

            if (sender == this.tsbtnSign)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_SignSelectedDocumentsFromButton);
            }
            else if (sender == this.tsmiSign)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_SignSelectedDocumentsFromMenu);
            }

            this.Sign(mPdfDocument);
        }

        /// <summary>
        /// Does nothing for an unmodified document. Otherwise the user must confirm in the dialog;
        /// any other answer throws a plain Exception, which Sign's last catch hands to
        /// ExceptionHandler, so no signature is made.
        /// </summary>
        private void CheckModification()
        {
            if (!this.mPdfDocument.HasModification())
                return;

            PDFModificationDetectedDialog tmpDialog = new PDFModificationDetectedDialog();
            if (DialogResult.OK != tmpDialog.ShowDialog(this))
                throw new Exception();
        }

        /// <summary>
        /// Signs the open document inside a wait dialog, with role-certificate callbacks installed
        /// only for this call. Signing data is rebuilt from settings each time. Success marks the
        /// view changed and the preview stale. A Cancel returns early but still runs finally, which
        /// removes the callbacks and rebuilds the tree. Registration errors give different messages
        /// for registered and unregistered clients.
        /// </summary>
        private void Sign(PdfDocument pdf)
        {
            try
            {
                eSzigno.Client.Shared.Statistic.Sign();
                CheckModification();
                RoleCertDefaultCallbacks cc = new RoleCertDefaultCallbacks(this, mXSignSession);
                mXSignSession.SetRoleCertCallbacksEx(cc.SelectRoleCallback, 
                    cc.StoreUpdatedDataEx, 
                    cc.HandleRoleCertError, 
                    cc.ClearCache);

                if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.sign, mXSignSession,
                    delegate()
                    {
                    mPdfDocument.SetPdfSigningData(eSzigno.Client.Shared.Settings.PdfSigningDataBuilder.Build());
                    // Uses IGNORE_NO; mobile signing passes IGNORE_ALL instead.
                    mPdfDocument.Sign(PDFIgnoreModificationCheckError.IGNORE_NO);
                }, cc) == DialogResult.Cancel)
                    return;
                // Flags are set only after signing completes, so send and acknowledgement commands
                // are refused until the document is saved.
                mInfo.HasChanges = true;
                mInfo.HasBackupChanges = true;
                this.mChangeAfterPreview = true;
            }
            catch (CertNotRegisteredException ex)
            {
                if (!ClientRegistration.Instance.ClientIsRegistered)
                {
                    MessageBox.Show(this, mLoc.cert_not_registered, mLoc.sign,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    MessageBox.Show(this, ex.Message, mLoc.sign,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (BadUserPassException)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.ResourceManager.GetString("bad_user_pass"), mLoc.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Signature, ex, mPdfDocument.Title);
            }
            finally
            {
                mXSignSession.ResetRoleCertCallbacks();
                RefreshView();
            }
        }

        /// <summary>
        /// Counts the entry point, then requires a saved file with no pending changes, because the
        /// file on disk, not the in-memory document, is attached to the mail.
        /// </summary>
        private void sendMail_Click(object sender, EventArgs e)
        {
            if (sender == tsbtnSendAsEmail)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_SendMailFromButton);
            }
            else if (sender == ctsmiSendAsEmail)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_SendMailFromContextMenu);
            }
            else if (sender == tsmiSendAsEmail)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_SendMailFromMenu);
            }
            if (mInfo.HasChanges || mInfo.File == null)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.doc_must_be_saved, mLoc.send, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Shared.MAPI.SendMailAsync(new MAPIStructure(mInfo.File.FullName, string.Empty, string.Empty));            
        }

        /// <summary>
        /// Requires a saved, unchanged file, asks for a URL, and sends the file on disk. A Cancel
        /// in the wait dialog returns without a message. A non-empty response body is written to a
        /// temp file typed by its MIME type and opened with the shell.
        /// </summary>
        private void sendOnline_Click(object sender, EventArgs e)
        {
            if (sender == ctsmiSendOnline)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_SendOnlineFromContextMenu);
            }
            else if (sender == tsmiSendOnline)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_SendOnlineFromMenu);
            }
            if (mInfo.HasChanges || mInfo.File == null)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.doc_must_be_saved, mLoc.send, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            using (SendOnlineDialog onlineDlg = new SendOnlineDialog())
            {
                if (onlineDlg.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                {
                    try
                    {
                        XSignDataResponse response  = null;
                        if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.send, mXSignSession, delegate()
                        {
                            // response is captured by the delegate and read only after the wait
                            // dialog returns.
                            response = mXSignSession.SendDataOnlineV2(onlineDlg.URL, mInfo.File.FullName, null);
                        }) == DialogResult.Cancel)
                            return;
                        MessageBox.Show(Application.OpenForms["MainForm"], mLoc.send_success, mLoc.send, MessageBoxButtons.OK, MessageBoxIcon.Information);

                        if (response != null && response.Response != null)
                        {
                            TempFileFromMimeType tempFile = new TempFileFromMimeType(response.Response, response.MimeType);
                            Dalbetec.OperatingSystem.Shell.Open(tempFile.Path);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Send, ex, mInfo.Title);
                    }
                }
            }
        }

        private void tsmiSignatureDetails_Click(object sender, EventArgs e)
        {
            // Nothing to do
        }

        /// <summary>
        /// Creates an acknowledgement for the saved file after registration, save-state and
        /// sign-properties checks, then chooses a file name and saves it. The name is the document
        /// path with the acknowledgement extension. The event is raised after the finally block,
        /// which disposes the acknowledgement and rebuilds the tree.
        /// </summary>
        private void tsmiCreateAck_Click(object sender, EventArgs e)
        {
            if (!ClientRegistration.Instance.CheckIfAdESTypeIsAllowed())
                return;

            // Set only after Save succeeds, so the event is not raised on cancel or error.
            bool acknowledgementSaved = false;

           if (sender == tsbtnCreateAck)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_CreateAcknowledgementFromButton);
            }
            else if (sender == ctsmiCreateAck)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_CreateAcknowledgementFromContextMenu);
            }else if (sender == tsmiCreateAck)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_CreateAcknowledgementFromMenu);
            }

            if (mInfo.HasChanges || mInfo.File == null)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.doc_must_be_saved, mLoc.create_ack, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            bool canceled;
            var signPropertiesDialog = new eSzigno.Client.Shared.Signatures.SignPropertiesDialog();
            SignProperties signProperties;
            SignatureComment signatureComment;
            signPropertiesDialog.CommentEnabled = false;
            // A cancel in the properties dialog ends here before anything is created.
            signPropertiesDialog.GetSignProperties(out signProperties, out signatureComment, out canceled);
            signPropertiesDialog.Dispose();

            // Cancel pressed
            if (canceled)
                return;

            Acknowledgement acknowledgement = null;
            try
            {
                if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.create_ack, mXSignSession, delegate()
                {
                    // The acknowledgement version is read from AdvancedSettings on each creation.
                    acknowledgement = mXSignSession.CreateAcknowledgement(mInfo.File.FullName, new AdvancedSettings(false).AcknowledgementVersion);
                }) == DialogResult.Cancel)
                    return;

                if (acknowledgement != null)
                {
                    // Propose new file name
                    string fileName = System.IO.Path.ChangeExtension(mInfo.File.FullName, DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION);
                    // An existing acknowledgement is overwritten only on Yes. No asks for another
                    // name, and closing either dialog without an answer aborts without saving.
                    if (File.Exists(fileName))
                    {
                        // Overwrite existing file?
                        DialogResult dlgResult;
                        using (YesNoDialog dlg = new YesNoDialog(string.Format(mLoc.ack_overwrite, fileName), mLoc.create_ack, SystemIcons.Question, null))
                        {
                            dlgResult = dlg.ShowDialog(Application.OpenForms["MainForm"]);
                        }

                        // Not overwrite?
                        if (dlgResult == DialogResult.No)
                        {
                            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                            {
                                saveFileDialog.Filter = string.Format("{0} (*{1})|*{1}", mLoc.acknowledgement_msg, DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION);
                                saveFileDialog.DefaultExt = DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION;
                                saveFileDialog.FileName = System.IO.Path.GetFileNameWithoutExtension(mInfo.File.FullName);

                                if (saveFileDialog.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                                    fileName = saveFileDialog.FileName;
                                else
                                    return; // Cancelled
                            }
                        }
                        else if (dlgResult != DialogResult.Yes)
                            return;
                    }

                    // On the Yes path this writes over the existing file.
                    acknowledgement.Save(fileName);
                    // The args carry the path of the acknowledgement just saved to event handlers.
                    mAcknowledgementCreateEventArgs.FilePath = fileName;
                    acknowledgementSaved = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.AcknowledgementCreating, ex, mInfo.File.Name);
            }
            finally
            {
                // The returns from the dialogs above sit inside try, so finally still disposes the
                // acknowledgement and rebuilds the tree on those paths.
                if (acknowledgement != null)
                    acknowledgement.Dispose();

                RefreshView();
            }

            if (acknowledgementSaved)
            {
                // dispatch event
                this.OnAcknowledgementCreate();
            }
        }

        #endregion

        #region TREEVIEW EVENTS

      

        /// <summary>
        /// Only the root level is kept from collapsing; signature nodes can still fold their
        /// certificates.
        /// </summary>
        private void treeView1_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.Level == 0)
                e.Cancel = true;
        }

        #endregion

        /// <summary>
        /// Mobile signing in two steps. The first callback prepares a signature in the document and
        /// returns its unsigned hash. The second stores the signed hash returned from the device.
        /// If no signed hash arrives, or an exception is thrown after preparing, finally calls
        /// DeleteLastVersion to remove the prepared version. The tree is rebuilt after the try in
        /// every case that gets past the info dialog.
        /// </summary>
        private void SignMobile_Click(object sender, EventArgs e)
        {
            PdfSignature sig = null;
            bool isSigOK = false;

            if (!ClientRegistration.Instance.CheckIfAdESTypeIsAllowed())
                return;

            if (sender == tsbtnMobileSign)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_ESignFromButton);
            }
            else if (sender == ctsmiSignMobile)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_ESignFromContextMenu);
            }
            else if (sender == tsmiSignMobile)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_ESignFromMenu);
            }

            eSzigno.Client.Shared.Statistic.Sign();

            // OpenSubKey returns null for a missing key; a missing key or value shows the
            // information dialog, and Cancel there aborts before signing.
            using (var subKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REG_KEY_DONTASKAGAIN))
            {
                using (var tmpSigInfo = new SignMobileInformation())
                {
                    if (subKey == null || subKey.GetValue(REG_KEY_MOBILE_SIGN) == null)
                    {
                        if (tmpSigInfo.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.Cancel)
                            return;
                    }
                }
            }

            try
            {
                LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.signature, mXSignSession,
                    delegate()
                    {
                        List<string> hashList = new List<string>();
                        // Only the document title is put into the list passed to the mobile
                        // protocol.
                        hashList.Add(mPdfDocument.Title);

                        // Sign with mobile device
                        ESignProtocol.CreateMobileSignature(
                            this.ParentForm, mXSignSession, hashList,
                            () =>
                            {
                                // The signature type is set just before preparing;
                                // ApplySigningSettings afterwards loads the saved settings back
                                // into the session.
                                this.mXSignSession.SetSignatureType(new SignatureType(1, default(TypeOfAdES)));
                                this.mPdfDocument.SetPdfSigningData(PdfSigningDataBuilder.Build());

                                // sig is captured so the second callback can complete it and
                                // finally can tell whether a version was prepared.
                                sig = this.mPdfDocument.Sign(PDFIgnoreModificationCheckError.IGNORE_ALL);
                                XSignSessionEx.ApplySigningSettings(this.mXSignSession);

                                List<string> retList = new List<string>();
                                retList.Add(sig.GetUnsignedHashBase64());

                                return retList;
                            },
                            delegate(List<string> signedHashList)
                            {
                                // An empty list leaves isSigOK false, so the prepared version is
                                // removed.
                                if (signedHashList.Count() > 0)
                                {
                                    sig.SetSignedHashBase64(signedHashList[0]);

                                    isSigOK = true;
                                }
                            }
                        );
                    });

                mInfo.HasChanges = true;
                mInfo.HasBackupChanges = true;
                this.mChangeAfterPreview = true;
            }
            catch (BadUserPassException)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.ResourceManager.GetString("bad_user_pass"), mLoc.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Signature, ex, mPdfDocument.Title);
            }
            finally
            {
                // Rolls back only when a signature was prepared; a failure before Sign leaves the
                // document untouched.
                if (!isSigOK && sig != null)
                    this.mPdfDocument.DeleteLastVersion();
            }

            RefreshView();
        }

        /// <summary>
        /// Collect the validation errors after the call of ValidatePdf func
        /// </summary>
        /// <param name="t">the cloned tree</param>
        /// <returns>The validation results</returns>
        private ViewOfValidated CollectElementsCallback(TreeView t)
        {
            // Builds the tree the archive dialog shows: a new root with the current title and,
            // under it, a clone of each validated signature node. Each non-OK result adds an error
            // element pointing at its clone. With no validated signatures, a not-signed error is
            // added for the root. It reads mValidatedSigs, so ValidatePDFCallback must have run
            // first.
            t.ImageList = FileIconCache16x16.Images;
            // ret is a struct value; both of its fields are assigned before it is returned.
            ViewOfValidated ret;
            ret.mValidationResult = new List<ArchiveErrorElement>();
            ret.mViewOfArchive = t;
            TreeNode rootInNewView = new TreeNode(treeView1.Nodes[0].Text);
            rootInNewView.ImageKey = DEFAULT_ROOTNODE_ICON_KEY;
            rootInNewView.SelectedImageKey = DEFAULT_ROOTNODE_ICON_KEY;
            ret.mViewOfArchive.Nodes.Add(rootInNewView);
            foreach (var pair in mValidatedSigs)
            {
                // TreeNode.Clone copies the node with its children, so attribute certificate nodes
                // appear in the copy too.
                TreeNode clonedNode = (TreeNode)(pair.Key).Clone();
                rootInNewView.Nodes.Add(clonedNode);
                if (pair.Value != XSignSignatureValidationResult.OK)
                {
                    ret.mValidationResult.Add(new ArchiveErrorElement(ArchiveErrorType.ARCHIVE_DOC_SIGN_INVALID, clonedNode));
                }
            }
            if (mValidatedSigs.Count == 0)
            {
                ret.mValidationResult.Add(new ArchiveErrorElement(ArchiveErrorType.ARCHIVE_DOC_NOT_SIGNED, rootInNewView));
            }
            return ret;
        }

        /// <summary>
        /// Validate the PDF before the send event occured
        /// </summary>
        private bool ValidatePDFCallback()
        {
            // Validates each top-level signature node with silent mode on and revocation checking
            // off, storing one result per node. Any exception, including a node whose Tag is not a
            // PdfSignature, records Invalid. After each node the signing settings and signing-mode
            // revocation are loaded again. Silent mode is turned off in finally, and the method
            // returns true when the loop finishes.
            try
            {
                mXSignSession.SetWorkSilent(WorkMode.XS_SILENT);
                mXSignSession.SetRevocationCheckingMode(RevocationCheckingMode.XS_REV_CHECK_OFF);
                // A new dictionary on each run keeps results of an earlier run from mixing in.
                mValidatedSigs = new Dictionary<TreeNode, XSignSignatureValidationResult>();
                TreeNode root = treeView1.Nodes[0];
                
                foreach (TreeNode treeNode in root.Nodes)
                {
                    try
                    {   
                        PdfSignature sig = treeNode.Tag as PdfSignature;
                        // The session type follows each signature's own AdES type before it is
                        // validated, which is why settings are reapplied after every node.
                        mXSignSession.SetSignatureType(SignatureType.GetSignatureType((XSignAdesType)sig.AdesType));
                        XSignSignatureValidationResult XSigResult = sig.Validate();
                        mValidatedSigs.Add(treeNode, XSigResult);
                    }
                    catch (Exception)
                    {
                        mValidatedSigs.Add(treeNode, XSignSignatureValidationResult.Invalid);
                    }
                    finally
                    {
                        eSzigno.Client.Shared.XSignSessionEx.ApplySigningSettings(mXSignSession);
                        using (RevocationSettings tmpRevocationSettings = new RevocationSettings(false))
                        {
                            mXSignSession.SetRevocationCheckingMode(tmpRevocationSettings.RevocationStatusCheckSign);
                        }
                    }
                }
                return true;
            }
            finally
            {
                mXSignSession.SetWorkSilent(WorkMode.XS_NON_SILENT);
            }

        }

        /// <summary>
        /// Requires a saved, unchanged file, collects metadata, and opens the archive dialog with
        /// the validation and tree callbacks. On OK it sets the archive URL and the default
        /// authentication certificate's handle, sends the file with the metadata, and opens the
        /// returned HTML. The metadata dialog's result is not checked; its AdditionalData is used
        /// in any case.
        /// </summary>
        private void sendToArchive_Click(object sender, EventArgs e)
        {

            if (sender == tsmiSendToArchive)
            {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_SendToArchiveFromMenu);
            }
            Dictionary<string, string> additionalData = null;
            if (mInfo.HasChanges || mInfo.File == null)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.doc_must_be_saved, mLoc.send,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            using (DossierMetaDataDialog ddlg = new DossierMetaDataDialog(Dalbetec.eSzigno.Client.Shared.Schemas.MetaDataEventArgs.OType.archive))
            {
                ddlg.ShowDialog(Application.OpenForms["MainForm"]);
                additionalData = ddlg.AdditionalData;
            }            
            using (SendArchiveDialog dlg = new SendArchiveDialog(ValidatePDFCallback, CollectElementsCallback, FileIconCache16x16, mXSignSession))
            {
                if (dlg.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                {
                    try
                    {
                        if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.send, mXSignSession,
                            () =>
                            {
                                var cert = new ArchiveSettings(false).GetDefaultAuthCert();
                                ArchiveSettingsData data;
                                if (cert == null)
                                {
                                    // Without a default authentication certificate a zero handle
                                    // is passed.
                                    IntPtr handle = new IntPtr(0);
                                    data = new ArchiveSettingsData(dlg.ArchiveURL, handle);
                                }
                                else
                                    data = new ArchiveSettingsData(dlg.ArchiveURL, cert.Handle);
                                mXSignSession.SetArchiveSettings(data);
                                string ret = mXSignSession.SendDataOnline(dlg.ArchiveURL, mInfo.File.FullName, additionalData);
                                TempFileManager tfm = new TempFileManager(Folders.TempDirectory.FullName);
                                // The server's reply is written as text to a new temp HTML file,
                                // then opened with the shell.
                                string tmpPath = tfm.NewFile("Archive.html");
                                File.WriteAllText(tmpPath, ret);
                                Dalbetec.OperatingSystem.Shell.Open(tmpPath);
                            }) == DialogResult.OK)
                            MessageBox.Show(Application.OpenForms["MainForm"], mLoc.send_success, mLoc.send, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Send, ex, mInfo.Title);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the detail pane for the node reached by keyboard. Unlike a click, it does not
        /// change mLastSelected or the menu item states.
        /// </summary>
        private void treeView1_KeyUp(object sender, KeyEventArgs e)
        {
            PdfSignature sigNode = treeView1.SelectedNode.Tag as PdfSignature;
            if (sigNode != null)
            {
                this.OnSigSelected(sigNode);
            }
            else if (treeView1.SelectedNode == mRoot)
            {
                this.OnRootSelected();
            }
            else
            {
                AttachedAttributeCert attrCert = treeView1.SelectedNode.Tag as AttachedAttributeCert;
                if (attrCert != null)
                {
                    mSelectedAttrCert = attrCert;
                    OnAttributeCertSelected(attrCert);
                }
            }

        }

        /// <summary>
        /// After confirmation, removes the document's last revision, not the selected signature as
        /// such. SetDeleteStatus enables the menu items only for a signature in the last revision.
        /// On success the tree is rebuilt, the root is selected and the view is marked changed.
        /// </summary>
        private void tsmiSignatureDelete_Click(object sender, EventArgs e)
        {
            PdfSignature sigNode = treeView1.SelectedNode.Tag as PdfSignature;
            if (sigNode != null)
            {
                using (YesNoDialog ynd = new YesNoDialog(mLoc.delete_signature_confirmation, mLoc.delete_signature, SystemIcons.Question, null))
                {
                    if (ynd.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.Yes)
                        return;
                }
                try
                {
                    mPdfDocument.DeleteLastVersion();
                    this.mChangeAfterPreview = true;
                    this.RefreshView();
                    // RefreshView may reselect another signature at the same position, so the root
                    // is selected explicitly afterwards.
                    this.treeView1.SelectedNode = this.mRoot;
                    OnRootSelected();
                    mInfo.HasChanges = true;
                    mInfo.HasBackupChanges = true;
                }
                catch (InvalidOperationException)
                {
                    // InvalidOperationException gets its own warning text; any other exception
                    // gets the generic delete error.
                    MessageBox.Show(Application.OpenForms["MainForm"], mLoc.signature_delete_warn, mLoc.delete_signature, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception)
                {
                    MessageBox.Show(Application.OpenForms["MainForm"], mLoc.signature_delete_error, mLoc.delete_signature, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Delete on a signature node asks to delete it. Ctrl+Enter calls Sign_Click, which returns
        /// unless the root is selected. Enter opens certificate details on a signature node or the
        /// attribute dialog on a certificate node. ModifierKeys must equal Control exactly, so
        /// Ctrl+Shift+Enter does not sign.
        /// </summary>
        private void treeView1_KeyDown(object sender, KeyEventArgs e)
        {
            bool ctrlKey = Control.ModifierKeys == Keys.Control;
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    if (treeView1.SelectedNode.Tag is PdfSignature)
                    {
                        this.tsmiSignatureDelete_Click(sender, e);
                    }
                    break;
                case Keys.Enter:
                    if (ctrlKey)
                    {
                        eSzigno.Client.Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.Pdf_SignFromHotKey);
                        this.Sign_Click(sender, e);
                    }
                    else if (treeView1.SelectedNode.Tag is PdfSignature)
                    {
                        this.tsmiCertificateDetails_Click(sender, e);
                    }
                    else if (treeView1.SelectedNode.Tag is AttachedAttributeCert)
                    {
                        this.tsmiAttr_Click(sender, e);
                    }
                    break;
            }
        }

        /// <summary>
        /// Counts the view, then shows whatever mSelectedAttrCert holds; the selection handlers set
        /// it beforehand.
        /// </summary>
        private void tsmiAttr_Click(object sender, EventArgs e)
        {
            Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.PDF_AttributeCertView);
            using (AttributeCertDialog dlg = new AttributeCertDialog(mSelectedAttrCert))
            {
                dlg.ShowDialog(Application.OpenForms["MainForm"]);
            }
        }

        /// <summary>
        /// Fills the details list from the certificate's NameValuePairs (name, value, and a third
        /// item passed as the fifth argument), then adds the issuer row and shows the pane.
        /// </summary>
        private void OnAttributeCertSelected(AttachedAttributeCert attrCert)
        {
            this.lblNodeName.Text = string.Format(mLoc.attr_cert_profile);
            this.pbNodeIcon.Image = mFileIconCache32x32.Images.Images["crt"];
            mDetailsView.ClearList();
            foreach (Tuple<string,string,string,int> nvPair in attrCert.NameValuePairs)
            {
                mDetailsView.AddListViewitem(nvPair.Item1, nvPair.Item2, false, false, nvPair.Item3);
            }
                mDetailsView.AddListViewitem(mLoc.verification_issued, eSzigno.Client.Shared.AttributeCertHelper.getIssuerString(attrCert));
            SwitchToView(mDetailsView);
            this.treeView1.ContextMenuStrip = ctmsAttributeCert;
        }

        /// <summary>
        /// Assigns AdES type and level on a SignatureSettings instance and disposes it, then calls
        /// ApplySigningSettings on the session. The level handlers run this before dispatching, so
        /// the chosen level is in place when the action starts.
        /// </summary>
        private void setAndSaveXadesType(XSignAdesType xSignAdesType, XSignSignatureLevel xSignSignatureLevel)
        {
            using (SignatureSettings tmpSigSettings = new SignatureSettings(true))
            {
                tmpSigSettings.XSignAdesType = xSignAdesType;
                tmpSigSettings.XSignSignatureLevel = xSignSignatureLevel;
            }

            XSignSessionEx.ApplySigningSettings(mXSignSession);
        }

        /// <summary>
        /// Runs the action of the split button whose dropdown held the clicked item: signing,
        /// mobile signing or acknowledgement. Any other owner name does nothing.
        /// </summary>
        private void CallSignMethodBySender(object sender, EventArgs e, string senderName)
        {
            
            if (senderName == tsbtnSign.Name)
            {
                Sign_Click(sender, e);
            }
            else if (senderName == tsbtnMobileSign.Name)
            {
                SignMobile_Click(sender, e);
            }
            else if (senderName == tsbtnCreateAck.Name)
            {
                tsmiCreateAck_Click(sender, e);
            }
        }

        /// <summary>
        /// The same three level handlers serve all three split buttons. Each updates the icons,
        /// stores the AdES type and level, then dispatches by owner. For example, choosing the T
        /// item under the mobile button stores XS_ADES_T with B_T and starts mobile signing.
        /// </summary>
        private void tsmiBesSign_Click(object sender, EventArgs e)
        {
            setIcons(XSignSignatureLevel.B_B);
            setAndSaveXadesType(XSignAdesType.XS_ADES_BES, XSignSignatureLevel.B_B);
            CallSignMethodBySender(sender, e, (sender as ToolStripMenuItem).OwnerItem.Name);
        }

        private void tsmiTSign_Click(object sender, EventArgs e)
        {
            setIcons(XSignSignatureLevel.B_T);
            setAndSaveXadesType(XSignAdesType.XS_ADES_T, XSignSignatureLevel.B_T);
            CallSignMethodBySender(sender, e, (sender as ToolStripMenuItem).OwnerItem.Name);
        }

        private void tsmiASign_Click(object sender, EventArgs e)
        {
            setIcons(XSignSignatureLevel.B_LTA);
            setAndSaveXadesType(XSignAdesType.XS_ADES_A, XSignSignatureLevel.B_LTA);
            CallSignMethodBySender(sender, e, (sender as ToolStripMenuItem).OwnerItem.Name);
        }

        /// <summary>
        /// Maps B_B, B_T and B_LTA to the images of the three split buttons; any other level leaves
        /// the current images unchanged.
        /// </summary>
        private void setIcons(XSignSignatureLevel sigLevel)
        {
            switch (sigLevel)
            {
                case XSignSignatureLevel.B_B:
                    {
                        tsbtnSign.Image = global::Dalbetec.eSzigno.Client.Shared.Properties.Resources.pecset_F;
                        tsbtnMobileSign.Image = Dalbetec.eSzigno.Client.Shared.Properties.Resources.Phone_F;
                        tsbtnCreateAck.Image = Dalbetec.eSzigno.Client.Shared.Properties.Resources.Folder_F;

                        break;
                    }
                case XSignSignatureLevel.B_T:
                    {
                        tsbtnSign.Image = global::Dalbetec.eSzigno.Client.Shared.Properties.Resources.pecset_K;
                        tsbtnMobileSign.Image = Dalbetec.eSzigno.Client.Shared.Properties.Resources.Phone_K;
                        tsbtnCreateAck.Image = Dalbetec.eSzigno.Client.Shared.Properties.Resources.Folder_k;

                        break;
                    }
                case XSignSignatureLevel.B_LTA:
                    {
                        tsbtnSign.Image = global::Dalbetec.eSzigno.Client.Shared.Properties.Resources.pecset;
                        tsbtnMobileSign.Image = Dalbetec.eSzigno.Client.Shared.Properties.Resources.Phone;
                        tsbtnCreateAck.Image = Dalbetec.eSzigno.Client.Shared.Properties.Resources.Folder1;

                        break;
                    }
            }
        }
    }
}
