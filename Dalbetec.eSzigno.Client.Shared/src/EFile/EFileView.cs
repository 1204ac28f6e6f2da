/*
 * Shows an e-dossier (ES3Dossier) as a tree inside a WinForms user control. The tree has a root
 * node for the dossier, one child node per document, and signature or time-stamp nodes both
 * beneath each document and beneath the root for dossier-level signatures. RefreshView rebuilds
 * the whole tree from the dossier and then restores the previous selection, updating the menu
 * states and the detail panes through the selection handlers. Activate re-imports documents that
 * were edited in an external program and are tracked by an EditorSynchronizer. It replaces each
 * original with a newly inserted copy, applying the original's password or recipient certificates
 * to the shared XSignSession during the insert and resetting them afterwards. Session, ES3Dossier
 * and the icon caches are assigned from outside the control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net.Mail;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Common;
using Dalbetec.IO;
using Dalbetec.Localization;
using Dalbetec.Sdk.Commons;
using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;


namespace Dalbetec.eSzigno.Client.Shared.EFile
{
	/// <summary>
	/// Summary description for EFileView.
	/// </summary>
	public partial class EFileView : UserControl
	{
		/// <summary>
		/// P/Invoke of the user32 SendMessage with int-sized arguments; combined with WM_SYSCOMMAND
		/// and SC_RESTORE below, it asks a window to return from the minimized or maximized state
		/// to its normal size.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
		public static extern int SendMessage(IntPtr hWnd,  Int32 wMsg,  Int32 wParam,  Int32 lParam);
        /// <summary>
        /// P/Invoke of user32 mouse_event, which synthesizes system-wide mouse input; the two
        /// right-button flags below form a press and release pair.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32")]
        static extern void mouse_event(Int32 dwFlags, Int32 dx, Int32 dy, Int32 dwData, Int32 dwExtraInfo); 

        /// <summary>
        /// Standard Win32 system-command message and restore command value, passed to SendMessage.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x112;
        public const int SC_RESTORE    = 0xF120;
        /// <summary>
        /// Win32 mouse_event flag bits for pressing and releasing the right mouse button.
        /// </summary>
        const int MOUSEEVENTF_RIGHTDOWN =  8,
        MOUSEEVENTF_RIGHTUP = 16; 

        public event EventHandler<MetaDataEventArgs> EditingDossierMetaData;
        public event EventHandler<InsertDocumentEventArgs> InsertingDoc;
        public event EventHandler<RenameDocumentEventArgs> RenamingDocument;
        public event EventHandler<MetaDataEventArgs> EditingDocumentMetaData;
        public event EventHandler<Signatures.SignPropertiesEventArgs> LoadingSignProperties;
        public event EventHandler<Signatures.SignPropertiesEventArgs> SavingSignProperties;
        public event EventHandler ModelChangedEvent;
        public event EventHandler<FileChangeEventArgs> FileChangedEvent;
        public event EventHandler<AcknowledgementCreateEventArgs> AcknowledgementCreateEvent;

        public event EventHandler FillDataForCegeljaras;
        public event EventHandler<CegeljarasEventArgs> ModifyDataForCegeljaras;
		public FileIconCache FileIconCache32x32
        {
            get;
            set;
        }

        /// <summary>
        /// Shared signing session; Activate changes its encryption settings while re-inserting an
        /// encrypted document and resets them in a finally block.
        /// </summary>
        public XSignSession Session
        {
            get;
            set;
        }

        /// <summary>
        /// The dossier being shown; when it is null, RefreshView leaves the tree empty. Activate
        /// dereferences it whenever the synchronizer reports changed documents.
        /// </summary>
        public ES3Dossier ES3Dossier
        {
            get;
            set;
        }

		private DocumentView mDocumentView;
		private DetailsView mDetailsView;
        private FileIconCache mFileIconCache16x16;
        private FileSizeConverter mFileSizeConverter;
        public bool isOldCegeljaras;
        public bool isCegeljaras;

        /// <summary>
        /// Current selection in the tree. RefreshView sets one of these when it restores the
        /// previous selection, choosing which by the type of the found node's Tag.
        /// </summary>
        private ES3Document mSelectedDocument;
        private ISignatureBase mSelectedSignature;
        private SignatureComment mSelectedCommentDoc;
        private AttachedAttributeCert mSelectedAttrCert;

        /// <summary>
        /// Root node of the tree, created anew on every RefreshView; document nodes and
        /// dossier-level signature nodes are attached beneath it.
        /// </summary>
        private TreeNode mRoot;
        /// <summary>
        /// Tracks documents that were opened in an external editor through temp files. Activate
        /// asks it for the changed ones and reports back through SetChangesImported or
        /// DontImportChange.
        /// </summary>
        private EditorSynchronizer<ES3Document> mEditorSynchronizer;
        /// <summary>
        /// Same kind of tracker for signature comment documents; it is cleared in Dispose together
        /// with the document tracker.
        /// </summary>
        private EditorSynchronizer<SignatureComment> mCommentDocViewer;
        /// <summary>
        /// Temp files written for previews; Dispose tries to delete each of them.
        /// </summary>
        private List<string> mPreviewTempDocs;
        /// <summary>
        /// Re-entrancy guard for Activate. It is true while external changes are being processed,
        /// so a nested call made while its dialogs are open returns at once instead of starting a
        /// second pass.
        /// </summary>
        bool mQueryExternalChanges;
        private FileChangeEventArgs mFileChangedEventArgs;
        private AcknowledgementCreateEventArgs mAcknowledgementCreateEventArgs;
        PdfWrapperFile mPdfWrapperFile;
        XmlWrapperFile mXmlWrapperFile;
        string mValidationString = null;
        bool mPreventCollapse = false;
        LocalizedString mLoc;
        TreeNode mLastSelectedNode, mLastSelected;
        bool mIsMultiDragFiles = true;
        private bool mIsMultiSelectFiles;
        private string[] mAllowedDocumentExtensions;
        private string mFileFilters;
        private string mMailReceiverForCegeljaras;
        private string mMailSubjectForCegeljaras;
        private bool mIsInCegeljaras;

		/// <summary>
		/// Builds the child views and helpers but not the tree; RefreshView has to run after
		/// ES3Dossier and FileIconCache16x16 have been assigned.
		/// </summary>
		public EFileView() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            mLoc = LocalizedString.Instance;

            // Both strips are hidden inside the control itself but stay reachable through the Menu
            // and ToolStrip properties.
            menuStrip1.Visible = false;
            toolStrip1.Visible = false;

            // DetailsView calls back into ValidateSignature through this delegate whenever it
            // needs a signature validated.
            DetailsView.ValidationDelegate validationDelegate = new DetailsView.ValidationDelegate(ValidateSignature);
            mDocumentView = new DocumentView();
            mDocumentView.Dock = DockStyle.Fill;
            mDetailsView = new DetailsView(validationDelegate);
            mDetailsView.Dock = DockStyle.Fill;
			mFileSizeConverter = new FileSizeConverter();
			// Unit names FileSizeConverter uses for scaled sizes, from smallest to largest.
			mFileSizeConverter.PrefixNameStrings = new string[] { "byte", "Kbyte", "Mbyte" };

            mEditorSynchronizer = new EditorSynchronizer<ES3Document>();
            mCommentDocViewer = new EditorSynchronizer<SignatureComment>();
            mPreviewTempDocs = new List<string>();
            mQueryExternalChanges = false;
            ES3Dossier = null;
            mSelectedDocument = null;
            mSelectedSignature = null;
            mSelectedCommentDoc = null;
            mSelectedAttrCert = null;
            mFileChangedEventArgs = new FileChangeEventArgs();
            mAcknowledgementCreateEventArgs = new AcknowledgementCreateEventArgs();
            mIsMultiSelectFiles = true;
            mAllowedDocumentExtensions = null;
            isOldCegeljaras = false;
            isCegeljaras = false;
            // File dialog filter made of description|pattern pairs joined by '|', with localized
            // descriptions. All files comes first, so it is the first choice offered.
            // AllowedDocumentFileFilters can replace this string.
            mFileFilters = String.Format("{0} (*.*)|*.*|{1} (.txt)|*.txt|{2} (.xml)|*.xml|{3} (.pdf)|*.pdf|{4} (.es3)|*.es3",
                mLoc.all_files, mLoc.txt_files, mLoc.xml_files, mLoc.pdf_files, mLoc.eszigno_files);
            
            // Each of the three validate-with-type-change items gets a suffix naming its target
            // level: baseline profile names when IsEN100 is true, classic AdES form names
            // otherwise. Using += keeps the designer text as a prefix; Refresh later rebuilds
            // these texts by assignment.
            if (XSignSessionEx.IsEN100())
            {               
                this.tsmiValidateWithXAdESTypeChangeToA.Text += " (Baseline-LTA)";
                this.tsmiValidateWithXAdESTypeChangeToT.Text += " (Baseline-T)";
                this.tsmiValidateWithXAdESTypeChangeToBasic.Text += " (Baseline-B)";
            }
            else
            {                
                this.tsmiValidateWithXAdESTypeChangeToBasic.Text+= " (AdES-EPES)";
                this.tsmiValidateWithXAdESTypeChangeToT.Text += " (AdES-T)";
                this.tsmiValidateWithXAdESTypeChangeToA.Text += " (AdES-A)";
            }

            // The e-Kapu send item is made visible only for the Hungarian UI; for other languages
            // it keeps its designer visibility.
            if (Dalbetec.Localization.LanguageManager.CurrentLanguage == Localization.Language.HUN)
            {
                tsmiSendToEKapu.Visible = true;
            }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed cleanup runs only on explicit disposal. Both editor trackers are cleared and
			// the preview temp files are deleted before the designer components are released.
			if( disposing )
			{
				mEditorSynchronizer.Clear();
                mCommentDocViewer.Clear();
				foreach ( string fileName in mPreviewTempDocs )
				{
					// A failure to delete one file, for example a file that is still locked, is
					// swallowed so the remaining files are still attempted and disposal completes.
					try
					{
						File.Delete( fileName );
					}
					catch {}
				}
                mPreviewTempDocs.Clear();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

        /// <summary>
        /// Setting the 16x16 cache also binds its image list to the tree, so the extension keys
        /// RefreshView uses as ImageKey resolve to icons; null unbinds it. RefreshView loads icons
        /// into this cache, so it must be non-null before a dossier with documents is shown.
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
                {
                    this.treeView1.ImageList = value.Images;
                }
                else
                {
                    this.treeView1.ImageList = null;
                }
            }
        }

        public string SchemaName
        {
            get
            {
                return tsbtnSchema.Text;
            }
            set
            {
                tsbtnSchema.Text = value;
            }
        }

        public MenuStrip Menu
        {
            get
            {
                return menuStrip1;
            }
        }

        public ToolStrip ToolStrip
        {
            get
            {
                return toolStrip1;
            }
        }


        public bool IsMultiSelectFiles
        {
            get
            {
                return mIsMultiSelectFiles;
            }
            set
            {
                mIsMultiSelectFiles = value;
            }
        }

        public bool IsMultiDragFiles
        {
            get
            {
                return mIsMultiDragFiles;
            }
            set
            {
                mIsMultiDragFiles = value;
            }
        }

        public string[] AllowedDocumentExtensions
        {
            get
            {
                return mAllowedDocumentExtensions;
            }
            set
            {
                mAllowedDocumentExtensions = value;
            }
        }

        public string AllowedDocumentFileFilters
        {
            get
            {
                return mFileFilters;
            }
            set
            {
                mFileFilters = value;
            }
        }

        public string MailReceiverForCegeljaras
        {
            get
            {
                return mMailReceiverForCegeljaras;
            }
            set
            {
                mMailReceiverForCegeljaras = value;
            }
        }


        public string MailSubjectForCegeljaras
        {
            get
            {
                return mMailSubjectForCegeljaras;
            }
            set
            {
                mMailSubjectForCegeljaras = value;
            }
        }

        /// <summary>
        /// Write-only setter; it shows or hides the company main-menu item and its context-menu
        /// counterpart together.
        /// </summary>
        public bool IsInCegeljaras
        {
            set
            {
                mIsInCegeljaras = value;
                tsmiCompany.Visible = mIsInCegeljaras;
                ctsmiCompany.Visible = mIsInCegeljaras;
            }
        }

        /// <summary>
        /// Refreshes the signature-level icons and the acknowledgement menu states, then offers to
        /// re-import each externally edited document that the synchronizer reports as changed.
        /// </summary>
        public void Activate()
        {
            // Icons are refreshed on every call, even a re-entrant one, using the signature level
            // read from freshly created settings that are disposed at once.
            using (SignatureSettings sigSettings = new SignatureSettings(true))
            {
                this.setIcons(sigSettings.XSignSignatureLevel);
            }

            if (mQueryExternalChanges)
            {
                return;
            }

            try
            {
                // When IsAck is true, creating an acknowledgement is disabled in the menu, toolbar
                // and context menu, and checking and viewing it are enabled; when it is false
                // these states are left as they were.
                if (this.IsAck())
                {
                    tsmiCreateAck.Enabled = false;
                    tsbtnCreateAck.Enabled = false;
                    ctsmiCreateAck.Enabled = false;
                    tsmiCheckAck.Enabled = true;
                    tsbtnCheckAck.Enabled = true;
                    tsmiAcknowledgementView.Enabled = true;
                }

                // Set only after the early return above; the outer finally clears it again on
                // normal completion, on any return inside the loop and on an exception.
                mQueryExternalChanges = true;

                foreach (EditedDocument<ES3Document> editedDocument in mEditorSynchronizer.GetChangedDocuments())
                {
                    ES3Document document = editedDocument.Document;

                    // Only unsigned content is re-imported. If the dossier or the document has at
                    // least one signature, the change is skipped without a prompt and without
                    // being reported to the synchronizer; for example, a document with one
                    // signature in an unsigned dossier does not pass this check.
                    if (ES3Dossier.GetSignatures().Count <= 0 && document.GetSignatures().Count <= 0)
                    {
                        // Declining the overwrite marks the change as not imported and moves on to
                        // the next changed document.
                        using (YesNoDialog dialog = new YesNoDialog(string.Format(mLoc.document_overwrite, document.Title), mLoc.document_edit, SystemIcons.Question))
                        {
                            if (dialog.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.Yes)
                            {
                                mEditorSynchronizer.DontImportChange(editedDocument);
                                continue;
                            }
                        }

                        // Retry loop. It ends with break after a successful import and leaves the
                        // whole method with return when the user gives up. Only a read error that
                        // the user confirms with OK goes round again.
                        while (true)
                        {
                            // Reset on every attempt and assigned inside the progress delegate;
                            // the finally block there uses it to undo exactly the session settings
                            // that this attempt changed.
                            DocumentEncryptionMode encMode = DocumentEncryptionMode.None;
                            try
                            {
                                // The insert runs inside the progress dialog; the progress length
                                // is unknown, so only a status text is posted.
                                ProgressDialog.ShowProgressDialog(this, mLoc.document_edit, delegate(IAsyncOperation<ProgressChangedArgsEx> asyncOp)
                                {
                                    asyncOp.PostProgressChanged(new ProgressChangedArgsEx(mLoc.document_changes_insert, 0, ProgressLength.Unknown));

                                    // pwd stays empty. It is passed next to the document's
                                    // password here and passed again in the finally block to reset
                                    // the session's encrypting password.
                                    SecureString pwd = new SecureString();

                                    // A password is checked before recipient certificates. A
                                    // document with neither is re-inserted with encMode None, and
                                    // the session's encryption settings are then not touched.
                                    if (document.DecryptionPassword.Length > 0)
                                    {
                                        encMode = DocumentEncryptionMode.EncryptedWithPassword;
                                        this.Session.SetEncryptingPassword(document.DecryptionPassword, pwd, null);
                                    }
                                    else if (document.RecipientCertList.Count > 0)
                                    {
                                        encMode = DocumentEncryptionMode.EncryptedWithCertificate;
                                        //convert attachedcertificates to x509certs
                                        List<X509Certificate2> x509CertsWithEncryptionCert = new List<X509Certificate2>();
                                        // Each recipient certificate is rebuilt from its DER bytes
                                        // as an X509Certificate2 and handed to the session as a
                                        // recipient for the new copy.
                                        foreach (AttachedCertificate ac in document.RecipientCertList)
                                        {
                                            x509CertsWithEncryptionCert.Add(new X509Certificate2(ac.CertificateInDER));
                                        }
                                        this.Session.SetRecipientCertList(x509CertsWithEncryptionCert);
                                    }

                                    // The new copy is inserted before the original is deleted, so
                                    // if InsertDocument throws, the original stays in the dossier
                                    // and the synchronizer is not told that the change was
                                    // imported.
                                    try
                                    {
                                        if (encMode != DocumentEncryptionMode.None)
                                        {
                                            //first, add null session encryptor, so that insert wont encrypt the document
                                            this.Session.SetPublicEncryptorCertificate(null);
                                        }

                                        /* Return with the document. It has a session object.. */
                                        ES3Document insertedDocument = ES3Dossier.InsertDocument(editedDocument.mTempFile.FullName, document.Transformations);

                                        /* Record the identity of the document */
                                        insertedDocument.Title = document.Title;
                                        insertedDocument.MetaData = document.MetaData;                                        

                                        /* Delete the original document */
                                        document.Delete();

                                        /* Replace the original document */
                                        editedDocument.Document = insertedDocument;
                                        // Reported only after Document already points at the
                                        // inserted copy, so the synchronizer's record refers to
                                        // the document that is now in the dossier.
                                        mEditorSynchronizer.SetChangesImported(editedDocument);
                                    }
                                    finally
                                    {
                                        // the session encryptor is always there, we modified it during insertion process
                                        if (encMode != DocumentEncryptionMode.None)
                                        {
                                            // The default public encryptor certificate is read
                                            // from settings created just for this call, and those
                                            // settings are disposed straight after.
                                            using (DefaultCertSettings defaultCertSettings = new DefaultCertSettings(false))
                                                this.Session.SetPublicEncryptorCertificate(defaultCertSettings.GetDefaultPublicEncryptorCertificate());

                                            // Password mode resets the session password using the
                                            // empty pwd; certificate mode replaces the recipient
                                            // list with an empty one.
                                            if (encMode == DocumentEncryptionMode.EncryptedWithPassword)
                                            {
                                                this.Session.SetEncryptingPassword(pwd, pwd, null);
                                            }
                                            else if (encMode == DocumentEncryptionMode.EncryptedWithCertificate)
                                            {
                                                this.Session.SetRecipientCertList(new List<X509Certificate2>());
                                            }
                                        }
                                    }
                                });

                                // Rebuilds the tree so that the deleted original's node is gone
                                // and the inserted copy appears in its place.
                                this.RefreshView();

                                break;
                            }
                            catch (XSignException e)
                            {
                                // An out-of-memory inner exception or an invalid certificate is
                                // shown as a warning. After OK, the change is abandoned and the
                                // method returns, so any later changed documents are not processed
                                // in this call.
                                if (e.InnerException is OutOfMemoryException || e is InvalidCertificateException)
                                {
                                    if (MessageBox.Show(
                                        Application.OpenForms["MainForm"],
                                        e.InnerException is OutOfMemoryException ? mLoc.save_error : mLoc.save_problem,
                                        mLoc.save,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning) == DialogResult.OK)
                                    {
                                        mEditorSynchronizer.DontImportChange(editedDocument);
                                        return;
                                    }
                                }

                                // An I/O failure while reading the edited file offers a retry. OK
                                // goes round the while loop again; Cancel returns from the method
                                // without reporting the change to the synchronizer.
                                if (e.InnerException is IOException)
                                {
                                    if (MessageBox.Show(
                                        Application.OpenForms["MainForm"],
                                        string.Format(mLoc.document_read_err, editedDocument.Document.Title),
                                        mLoc.document_edit,
                                        MessageBoxButtons.OKCancel,
                                        MessageBoxIcon.Question) != DialogResult.OK)
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    // Any other XSignException propagates to the caller; the outer
                                    // finally still clears the re-entrancy guard.
                                    throw;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                mQueryExternalChanges = false;
            }
        }

        /// <summary>
        /// Besides repainting, this rewrites the three validate-with-type-change texts from
        /// localized strings. Because the texts are assigned rather than appended, repeated calls
        /// do not stack suffixes and a language change takes effect.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();

            if (XSignSessionEx.IsEN100())
            {
                this.tsmiValidateWithXAdESTypeChangeToA.Text = string.Format("{0} (Baseline-LTA)", mLoc.ades_a);
                this.tsmiValidateWithXAdESTypeChangeToT.Text = string.Format("{0} (Baseline-T)", mLoc.ades_t);
                this.tsmiValidateWithXAdESTypeChangeToBasic.Text = string.Format("{0} (Baseline-B)", mLoc.ades_epes);
            }
            else
            {
                this.tsmiValidateWithXAdESTypeChangeToBasic.Text = string.Format("{0} (AdES-EPES)",mLoc.ades_epes);
                this.tsmiValidateWithXAdESTypeChangeToT.Text = string.Format("{0} (AdES-T)", mLoc.ades_t);
                this.tsmiValidateWithXAdESTypeChangeToA.Text = string.Format("{0} (AdES-A)",mLoc.ades_a);                
            }
        }

        /// <summary>
        /// Rebuilds the whole tree from ES3Dossier and then tries to select again the node that was
        /// selected before. A null dossier leaves an empty tree and keeps the selection fields as
        /// they were.
        /// </summary>
        public void RefreshView()
        {
            // Captured before Clear. The detached node still keeps its Text and Tag, which is all
            // the later lookup needs.
            TreeNode lastSelectedNode = treeView1.SelectedNode;
            treeView1.Nodes.Clear();

            if (ES3Dossier == null)
            {
                return;
            }

            mRoot = new TreeNode(ES3Dossier.Title);
            // The root uses a fixed image key, while document nodes use their file extension as
            // key in the same image list.
            mRoot.ImageKey = "of";
            mRoot.SelectedImageKey = "of";
            treeView1.Nodes.Add(mRoot);

            foreach (ES3Document doc in ES3Dossier.GetDocuments())
            {
                TreeNode docNode = new TreeNode(doc.Title);

                // The extension is computed from the stored extension and the MIME type and
                // written back to the document. Its icon is then loaded into the 16x16 cache under
                // the same key the node uses.
                string ext = FileUtils.CalculateExtension(doc.Extension, doc.MIMEType);

                doc.Extension = ext;
                this.FileIconCache16x16.LoadIcon(ext);

                docNode.ImageKey = ext;
                docNode.SelectedImageKey = ext;
                docNode.Tag = doc;

                mRoot.Nodes.Add(docNode);

                foreach (ISignatureBase sig in doc.GetSignatures())
                {
                    // Exact type match: only objects whose runtime type is ES3TimeStamp become
                    // time-stamp nodes, and everything else is passed on as an ES3Signature.
                    if (sig.GetType() == typeof(ES3TimeStamp))
                        this.AddTimeStampNode(docNode, sig as ES3TimeStamp);
                    else
                        this.AddSignatureNode(docNode, sig as ES3Signature);
                }
            }
            // Dossier-level signatures and time stamps are added after all documents, so under the
            // root they come below the document nodes.
            foreach (ISignatureBase cmsSig in ES3Dossier.GetSignatures())
            {
                if (cmsSig.GetType() == typeof(ES3TimeStamp))
                    this.AddTimeStampNode(mRoot, cmsSig as ES3TimeStamp);
                else
                    this.AddSignatureNode(mRoot, cmsSig as ES3Signature);
            }

            // Default state: everything expanded, the root selected and root menu states applied.
            // This state remains when the previous node is not found or was the root itself.
            treeView1.ExpandAll();
            treeView1.SelectedNode = mRoot;
            mSelectedSignature = null;
            SetMenuItemStates(SelectionType.ROOT);
            OnRootSelected();

            if (lastSelectedNode != null)
            {
                // Matches by text and tag within the new tree. The found node's Tag is then tested
                // as ES3Document, ISignatureBase, SignatureComment and AttachedAttributeCert in
                // that order, and the first match sets its selection field, details pane and menu
                // state.
                TreeNode foundNode = Utils.FindFromData(lastSelectedNode.Text, lastSelectedNode.Tag, mRoot);
                if (foundNode != null && foundNode != mRoot)
                {
                    treeView1.SelectedNode = foundNode;
                    mLastSelected = foundNode;
                    ES3Document doc = foundNode.Tag as ES3Document;
                    if (doc != null)
                    {
                        mSelectedDocument = doc;
                        OnDocSelected(doc);
                        SetMenuItemStates(SelectionType.DOCUMENT);
                    }
                    else
                    {
                        ISignatureBase sig = foundNode.Tag as ISignatureBase;
                        if (sig != null)
                        {
                            mSelectedSignature = sig;
                            if (mSelectedSignature.GetType() == typeof(ES3TimeStamp))
                                OnTimeStampSelected(sig as ES3TimeStamp);
                            else
                                OnSigSelected(sig as ES3Signature);
                            SetMenuItemStates(SelectionType.SIGNATURE);
                        }
                        else
                        {
                            SignatureComment commentDoc = foundNode.Tag as SignatureComment;
                            if (commentDoc != null)
                            {
                                mSelectedCommentDoc = commentDoc;
                                OnCommentDocSelected(commentDoc);
                                SetMenuItemStates(SelectionType.COMMENT_SIGNATURE);
                            }
                            else
                            {
                                AttachedAttributeCert attrCert = foundNode.Tag as AttachedAttributeCert;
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
            }
        }

        /// <summary>
        /// Controls created by InitializeComponent. Several actions exist as a main-menu item, a
        /// toolbar button and a context-menu item that are updated together, as Activate does for
        /// the create-acknowledgement items.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmiDocument;
        private System.Windows.Forms.ToolStripMenuItem tsmiMainSign;
        private System.Windows.Forms.ToolStripMenuItem tsmiVerify;
        private System.Windows.Forms.ToolStripMenuItem tsmiAcknowledgement;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Tree that RefreshView rebuilds; its ImageList comes from FileIconCache16x16.
        /// </summary>
        private HighlightableTree treeView1;
        private System.Windows.Forms.ToolStripButton tsbtnInsertDoc;
        private System.Windows.Forms.ToolStripButton tsbtnExportDoc;
        private System.Windows.Forms.ToolStripButton tsbtnDeleteDoc;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbtnValidateSignature;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsbtnCheckAck;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ContextMenuStrip ctmsDocument;
        private System.Windows.Forms.ToolStripMenuItem ctsmiEditDocument;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem ctsmiSignDoc;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem ctsmiExportDoc;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem ctsmiDeleteDoc;
        private System.Windows.Forms.ToolStripMenuItem ctsmiRenameDoc;
        private System.Windows.Forms.ContextMenuStrip ctmsDossier;
        private System.Windows.Forms.ToolStripMenuItem ctsmiInsertDoc;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem ctsmiSignDossier;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem ctsmiEFileMetadata;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
        private System.Windows.Forms.ToolStripMenuItem ctsmiCreateAck;
        private System.Windows.Forms.ContextMenuStrip ctmsSignature;
        private System.Windows.Forms.ToolStripMenuItem ctsmiValidateSignature;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator18;
        private System.Windows.Forms.ToolStripMenuItem ctsmiCertificateDetails;
        private System.Windows.Forms.ToolStripMenuItem ctsmiSignatureDetails;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator19;
        private System.Windows.Forms.ToolStripMenuItem ctsmiDeleteSignature;
        private System.Windows.Forms.ToolStripLabel tsbtnSchema;
        private System.Windows.Forms.PictureBox pbNodeIcon;
        private System.Windows.Forms.Label lblNodeName;
        private System.Windows.Forms.Panel pContent;
        private System.Windows.Forms.ToolStripMenuItem tsmiEditDocument;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator21;
        private System.Windows.Forms.ToolStripMenuItem tsmiExportDoc;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator22;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteDoc;
        private System.Windows.Forms.ToolStripMenuItem tsmiRenameDoc;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator24;
        private System.Windows.Forms.ToolStripMenuItem tsmiInsertDoc;
        private System.Windows.Forms.ToolStripMenuItem tsmiSign;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator25;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteSignature;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator26;
        private System.Windows.Forms.ToolStripMenuItem tsmiSignatureDetails;
        private System.Windows.Forms.ToolStripMenuItem tsmiSignAll;
        private System.Windows.Forms.ToolStripMenuItem tsmiCreateAck;
        private System.Windows.Forms.ToolStripMenuItem tsmiCheckAck;
        private System.Windows.Forms.ToolStripMenuItem tsmiAcknowledgementView;
        private System.Windows.Forms.ToolStripMenuItem tsmiValidateSignature;
        private System.Windows.Forms.ToolStripMenuItem tsmiCertificateDetails;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem tsmiValidateWithXAdESTypeChange;
        private System.Windows.Forms.ToolStripMenuItem tsmiValidateWithXAdESTypeChangeToBasic;
        private System.Windows.Forms.ToolStripMenuItem tsmiValidateWithXAdESTypeChangeToT;
        private System.Windows.Forms.ToolStripMenuItem tsmiValidateWithXAdESTypeChangeToA;
        private System.Windows.Forms.ToolStripMenuItem ctsmiSignAll;
        private System.Windows.Forms.ToolStripMenuItem ctsmiSendAsEmail;
        private System.Windows.Forms.ToolStripButton tsbtnSendAsEmail;
        private System.Windows.Forms.ToolStripMenuItem ctsmiMetadata;
        private System.Windows.Forms.ToolStripMenuItem tsmiDocMetadata;
        private System.Windows.Forms.ToolStripMenuItem tsmiFile;
        private System.Windows.Forms.ToolStripMenuItem tsmiMetadata;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem tsmiSendAsEmail;
        private System.Windows.Forms.ToolStripMenuItem tsmiCompany;
        private System.Windows.Forms.ToolStripMenuItem ctsmiCompany;
        private System.Windows.Forms.ToolStripMenuItem tsmiEdossierSymmEncrypt;
        private System.Windows.Forms.ToolStripButton tsbtnScanner;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem tsmiScanner;
        private System.Windows.Forms.ToolStripMenuItem ctsmiScanner;
        private System.Windows.Forms.ToolStripMenuItem tsmiEdossierCertEncrypt;
        private System.Windows.Forms.ToolStripMenuItem ctsmiEdossierCertEncrypt;
        private System.Windows.Forms.ToolStripMenuItem ctsmiEdossierSymmEncrypt;
        private System.Windows.Forms.ToolStripMenuItem ctsmiDocumentCertEncrypt;
        private System.Windows.Forms.ToolStripMenuItem ctsmiDocumentSymmEncrypt;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ContextMenuStrip ctmsAttributeCert;
        private System.Windows.Forms.ToolStripMenuItem tsmiAttr;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem tsmiDocumentCertEncrypt;
        private System.Windows.Forms.ToolStripMenuItem tsmiDocumentSymmEncrypt;
        private System.Windows.Forms.ToolStripMenuItem tsmiSendOnline;
        private System.Windows.Forms.ToolStripMenuItem ctsmiSendOnline;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripMenuItem tsmiMobile;
        private System.Windows.Forms.ToolStripMenuItem ctsmiMobile;
        private System.Windows.Forms.ToolStripMenuItem tsmiSendArchive;
        private System.Windows.Forms.ToolStripMenuItem tsmiCounterSign;
        private System.Windows.Forms.ToolStripMenuItem ctsmiCounterSign;
        private System.Windows.Forms.ToolStripMenuItem ctsmiCounterSignDossier;
        private System.Windows.Forms.ToolStripMenuItem tsmiSendToEKapu;
        private System.Windows.Forms.ToolStripMenuItem tsmiExportToNewDossier;
        private System.Windows.Forms.ToolStripMenuItem ctsmiExportToNewDossier;
        /// <summary>
        /// Split buttons whose drop-down items carry Bes, T and A variants for signing, mobile
        /// signing, mass signing, counter-signing and acknowledgement creation.
        /// </summary>
        private System.Windows.Forms.ToolStripSplitButton tsbtnSign;
        private System.Windows.Forms.ToolStripMenuItem tsmiBesSign;
        private System.Windows.Forms.ToolStripMenuItem tsmiTSign;
        private System.Windows.Forms.ToolStripMenuItem tsmiASign;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripSplitButton tsbtnMobileSign;
        private System.Windows.Forms.ToolStripSplitButton tsbtnSignAll;
        private System.Windows.Forms.ToolStripSplitButton tsbtnCounterSign;
        private System.Windows.Forms.ToolStripSplitButton tsbtnCreateAck;
        private System.Windows.Forms.ToolStripMenuItem tsmiMobileBesSign;
        private System.Windows.Forms.ToolStripMenuItem tsmiMobileTSign;
        private System.Windows.Forms.ToolStripMenuItem tsmiMobileASign;
        private System.Windows.Forms.ToolStripMenuItem tsmiMassBesSign;
        private System.Windows.Forms.ToolStripMenuItem tsmiMassTSign;
        private System.Windows.Forms.ToolStripMenuItem tsmiMassASign;
        private System.Windows.Forms.ToolStripMenuItem tsmiCounterSignBes;
        private System.Windows.Forms.ToolStripMenuItem tsmiCounterSignT;
        private System.Windows.Forms.ToolStripMenuItem tsmiCounterSignA;
        private System.Windows.Forms.ToolStripMenuItem tsmiAckBes;
        private System.Windows.Forms.ToolStripMenuItem tsmiAckT;
        private System.Windows.Forms.ToolStripMenuItem tsmiAckA;
    }
}
