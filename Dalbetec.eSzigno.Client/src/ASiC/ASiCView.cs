/*
 * Shows an ASiC signature container in a Windows Forms control and lets the user edit it. The
 * control builds a tree in which documents sit in folder nodes made from their in-container paths,
 * each signature or timestamp hangs under every document it signs (or under the root when it signs
 * all of them), and attached attribute certificates hang under their signature. Selecting a node
 * fills the right-hand panel through the On...Selected methods and enables commands through
 * SetMenuItemStates. Commands that change mASiCContainer (insert, delete, sign, import of external
 * edits) end by calling RefreshView, which rebuilds the whole tree and tries to reselect the
 * previous node. Temp files written for previews, copying or dragging are collected in
 * mPreviewTempDocs and deleted on Dispose. Long operations run inside ProgressDialog or
 * LongProcessWithStatus on the shared XSignSession, and the session settings they change are
 * restored in finally blocks.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Diagnostics;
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
using Dalbetec.eSzigno.Client.Shared.EFile;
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
    public partial class ASiCView : UserControl, IView
    {
        /// <summary>
        /// The same extension string is the icon-cache key of the root node (see
        /// DEFAULT_ROOTNODE_ICON_KEY), so the container root gets the icon loaded for this
        /// extension.
        /// </summary>
        public static readonly string ZIP_FILE_EXTENSION = ".zip";
        public static readonly string DEFAULT_ROOTNODE_ICON_KEY = ZIP_FILE_EXTENSION;
        public static readonly string DEFAULT_FILENAME = "ASiC.asice";

        /// <summary>
        /// One session is shared by signing, validation, sending and archiving. Several methods
        /// switch its modes (silent work, revocation checking, AdES type, role-cert callbacks,
        /// mass-signing state) and restore them in finally blocks, so any new operation that
        /// changes the session should restore it the same way.
        /// </summary>
        private XSignSession mXSignSession;
        /// <summary>
        /// Image list of the tree. Node ImageKeys are file extensions or the fixed keys "ts", "crt"
        /// and "of16", so an icon has to be in this cache under that key before a node uses it.
        /// </summary>
        private FileIconCache mFileIconCache16x16;
        /// <summary>
        /// Large icons shown next to the node name in the header. Looked up by the same keys as the
        /// 16x16 cache.
        /// </summary>
        private FileIconCache mFileIconCache32x32;
        /// <summary>
        /// The container being shown. The constructor's progress delegate creates or opens it,
        /// almost every method reads it afterwards, and Dispose disposes it.
        /// </summary>
        private ASiCContainer mASiCContainer;
        private ViewInfo mInfo;
        /// <summary>
        /// Node that was selected when the last click was handled. NodeMouseClick compares against
        /// it so a repeated left click on the same node does not rebuild the panel.
        /// </summary>
        private TreeNode mLastSelected;
        /// <summary>
        /// Synthetic top node that RefreshView recreates on each call. Its Tag is null, so code
        /// recognises it by reference (== mRoot) and not by Tag type.
        /// </summary>
        private TreeNode mRoot;
        /// <summary>
        /// Attribute certificate picked most recently by click, refresh, double click or key-up.
        /// tsmiAttr_Click opens its dialog from this field, not from the selected node.
        /// </summary>
        private AttachedAttributeCert mSelectedAttrCert;
        private DocumentView mDocumentView;
        private DetailsView mDetailsView;
        /// <summary>
        /// Current PDF preview wrapper. CreatePdfPreview disposes it and replaces it on every call,
        /// whatever the next document's type.
        /// </summary>
        private PdfWrapperFile mPdfWrapperFile;
        /// <summary>
        /// Current XML preview wrapper. CreateXmlPreview disposes it and replaces it on every call.
        /// </summary>
        private XmlWrapperFile mXmlWrapperFile;
        private TempFile mPreviewFile;
        /// <summary>
        /// Every temp path written for preview, Ctrl+C copy or drag goes here. Dispose deletes them
        /// and ignores failures, so nothing else needs to clean these files.
        /// </summary>
        private List<string> mPreviewTempDocs;
        /// <summary>
        /// Pairs a container document with the temp file it was exported to for external editing.
        /// Activate asks it which files changed and writes them back into the container.
        /// </summary>
        private EditorSynchronizer<ASiCDocument> mEditorSynchronizer;
        /// <summary>
        /// Re-entrancy guard for Activate. While it is true, Activate returns at once, so two
        /// import loops never run at the same time. The finally block in Activate always resets it.
        /// </summary>
        private bool mQueryExternalChanges;
        /// <summary>
        /// MouseDown sets this on a multi-click. The next BeforeCollapse or BeforeExpand consumes
        /// it.
        /// </summary>
        private bool mPreventCollapse; // mellőzni kell a kollapszálást és a nodeAdd-ot dupla kattintásra
        /// <summary>
        /// A single args instance is reused for every acknowledgement event. Its FilePath is
        /// overwritten just before the event is raised.
        /// </summary>
        private AcknowledgementCreateEventArgs mAcknowledgementCreateEventArgs;
        public event EventHandler<AcknowledgementCreateEventArgs> AcknowledgementCreateEvent;
        private LocalizedString mLoc;
        /// <summary>
        /// Node under the last left mouse-down, set by MouseDown. ItemDrag drags this node's
        /// document, not the tree's selected node.
        /// </summary>
        private TreeNode mLastSelectedNode;
        /// <summary>
        /// XML fragment produced by ValidateASiCCallback. CollectElementsCallback builds the
        /// archive validation tree from it, so that callback has to run first.
        /// </summary>
        private string mValidationString;
        /// <summary>
        /// A signature entry is treated as a timestamp only when its container path ends with
        /// ".tst". The check is case-sensitive: "META-INF/timestamp.tst" is a timestamp, while
        /// "META-INF/signatures.xml" or a name ending in ".TST" is not.
        /// </summary>
        private static bool IsTimestamp(ASiCSignature sig)
        {
            return sig.PathInContainer.EndsWith(".tst");
        }
        /// <summary>
        /// Designer setup plus the localized strings. The public constructor chains to this, so
        /// mLoc is available before the container is opened.
        /// </summary>
        private ASiCView()
        {
            InitializeComponent();

            mLoc = LocalizedString.Instance;
        }
        /// <summary>
        /// Passing a null file creates an empty container, and a non-null file opens the existing
        /// one. The views, caches and synchronizer are created first, the container is loaded
        /// inside a progress dialog, and only then does RefreshView build the tree, because
        /// RefreshView reads mASiCContainer.
        /// </summary>
        public ASiCView(
            XSignSession xSignSession,
            FileIconCache fileIconCache16x16,
            FileIconCache fileIconCache32x32,
            FileInfo file)
            : this()
        {
            // The menu and tool strips are handed to ViewInfo here and then hidden inside this
            // control a few lines below.
            mInfo = new ViewInfo(FileTypes.ASiCContainer, file, "", DEFAULT_ROOTNODE_ICON_KEY, menuStrip1, toolStrip1, this);
            // DetailsView is given ValidateSignature, so a validation started from the details
            // panel runs the same code as the menu command.
            DetailsView.ValidationDelegate validationDelegate = ValidateSignature;

            mDocumentView = new DocumentView();
            mDocumentView.Dock = DockStyle.Fill;
            mDetailsView = new DetailsView(validationDelegate);
            mDetailsView.Dock = DockStyle.Fill;
            Dock = DockStyle.Fill;
            menuStrip1.Visible = false;
            toolStrip1.Visible = false;
            mPreviewTempDocs = new List<string> { };
            // From here on the tree draws icons from the 16x16 cache, so every ImageKey assigned
            // later resolves against it.
            highlightableTree.ImageList = fileIconCache16x16.Images;

            mXSignSession = xSignSession;
            mFileIconCache16x16 = fileIconCache16x16;
            mFileIconCache32x32 = fileIconCache32x32;
            // The root key is loaded into both caches before any node or header image uses it.
            mFileIconCache16x16.LoadIcon(DEFAULT_ROOTNODE_ICON_KEY);
            mFileIconCache32x32.LoadIcon(DEFAULT_ROOTNODE_ICON_KEY);
            mASiCContainer = null;

            mEditorSynchronizer = new EditorSynchronizer<ASiCDocument>();
            mAcknowledgementCreateEventArgs = new AcknowledgementCreateEventArgs();
            mSelectedAttrCert = null;

            ProgressDialog.ShowProgressDialog(this, "ASiC", delegate(IAsyncOperation<ProgressChangedArgsEx> ao)
            {
                // No file means a new, empty container.
                if (file == null)
                {
                    ao.PostProgressChanged(new ProgressChangedArgsEx(
                        mLoc.create_asic_container, 0, ProgressLength.Unknown));

                    mASiCContainer = mXSignSession.NewASiCContainer();
                    return;
                }
                else
                {
                    ao.PostProgressChanged(new ProgressChangedArgsEx(
                        String.Format(mLoc.open_asic_container, file.FullName), 0, ProgressLength.Unknown));

                    mASiCContainer = mXSignSession.OpenASiCContainer(file.FullName);
                    // Duplicate-path check: the document paths are collected one by one, and the
                    // second occurrence of any PathInContainer throws XSignException with the
                    // file_duplicate message. For example, two entries both named "a.txt" fail on
                    // the second. List.Contains makes this quadratic in the document count.
                    List<string> paths = new List<string>();
                    foreach (var doc in mASiCContainer.GetAllDocuments())
                    {
                        if (paths.Contains(doc.PathInContainer))
                        {
                            throw new XSignException(mLoc.file_duplicate);
                        }
                        else
                        {
                            paths.Add(doc.PathInContainer);
                        }
                    }
                }
            });

            // The toolbar icons start in the state that matches the stored signature level.
            using (SignatureSettings signatureSettings = new SignatureSettings(true))
            {
                setIcons(signatureSettings.XSignSignatureLevel);
            }

            RefreshView();
        }

        /// <summary>
        /// Clears the synchronizer, deletes every preview or copy temp file (one that is already
        /// gone is skipped silently), then disposes the container and the designer components. All
        /// of this happens only on the disposing path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mEditorSynchronizer.Clear();
                foreach (string tempDoc in mPreviewTempDocs)
                {
                    try
                    {
                        File.Delete(tempDoc);
                    }
                    catch
                    {
                        // már nem létezhet
                    }
                }
                mPreviewTempDocs.Clear();
                if (mASiCContainer != null)
                {
                    mASiCContainer.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        public ViewInfo Info
        {
            get { return mInfo; }
        }

        /// <summary>
        /// Path of the first entry in container order, or null for an empty container. It reads
        /// GetAllDocuments directly, without the mimetype/META-INF filter that
        /// GetAllSignableDocuments applies.
        /// </summary>
        public string FirstDocumentsTitle
        {
            get
            {
                IList<IASiCDocument> listOfDocs = mASiCContainer.GetAllDocuments();
                if (listOfDocs.Count <= 0)
                {
                    return null;
                }
                return listOfDocs[0].PathInContainer;
            }
        }
        /// <summary>
        /// Runs when the view becomes active. First the toolbar icons are resynced with the stored
        /// signature level, then external edits are imported. Changed documents that carry
        /// signatures are left as they are. For an unsigned one the user confirms, and the document
        /// is then removed and re-added from the temp file under the same path, which produces a
        /// new document object.
        /// </summary>
        public void Activate()
        {
            using (var signatureSettings = new SignatureSettings(true))
            {
                setIcons(signatureSettings.XSignSignatureLevel);
            }
            if (mQueryExternalChanges)
            {
                return;
            }

            try
            {
                mQueryExternalChanges = true;

                // Only documents that the synchronizer reports as changed since export are
                // visited.
                foreach (EditedDocument<ASiCDocument> editedDocument in mEditorSynchronizer.GetChangedDocuments())
                {
                    ASiCDocument document = editedDocument.Document;
                    if (document.GetSignatures().Count <= 0)
                    {
                        using (YesNoDialog dlg = new YesNoDialog(String.Format(mLoc.file_rewrite, document.PathInContainer),
                                    mLoc.edit_document, SystemIcons.Question, null))
                        {
                            if (dlg.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.Yes)
                            {
                                // A declined change is marked so that it is not offered again.
                                mEditorSynchronizer.DontImportChange(editedDocument);
                                continue;
                            }
                        }
                        // Retry loop: an IOException followed by OK tries the import again, and
                        // Cancel leaves Activate. After an out-of-memory error the change is
                        // dropped. Any other XSignException is rethrown.
                        while (true)
                        {
                            try
                            {
                                ProgressDialog.ShowProgressDialog(
                                    Application.OpenForms["MainForm"], mLoc.edit_document,
                                    delegate(IAsyncOperation<ProgressChangedArgsEx> asyncOp)
                                    {
                                        asyncOp.PostProgressChanged(new ProgressChangedArgsEx(
                                                                        mLoc.insert_document_changes,
                                                                        0, ProgressLength.Unknown));

                                        // The path is read before Remove, because the new document
                                        // is added under exactly this title so it keeps its place
                                        // in the tree.
                                        string title = document.PathInContainer;
                                        document.Remove();
                                        ASiCDocument newDocument
                                            = (ASiCDocument)mASiCContainer.AddDocument(editedDocument.mTempFile.FullName, title);
                                        // The pairing is moved to the new document object, so
                                        // later edits and DeleteDoc_Click's synchronizer removal
                                        // refer to the live document.
                                        editedDocument.Document = newDocument;
                                        mEditorSynchronizer.SetChangesImported(editedDocument);
                                    }
                                );
                                // The tree is rebuilt after each document is imported, so the new
                                // object is in the tree before the next loop step.
                                RefreshView();
                                break;
                            }
                            catch (XSignException xse)
                            {
                                if (xse.InnerException is OutOfMemoryException)
                                {
                                    var dr = MessageBox.Show(Application.OpenForms["MainForm"], mLoc.save_error,
                                        mLoc.save, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    if (dr == DialogResult.OK)
                                    {
                                        mEditorSynchronizer.DontImportChange(editedDocument);
                                        return;
                                    }
                                }
                                if (xse.InnerException is IOException)
                                {
                                    if (MessageBox.Show(Application.OpenForms["MainForm"],
                                        String.Format(mLoc.warning_read, editedDocument.Document.PathInContainer), mLoc.edit_document, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    throw xse;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit from the loop, including the early returns and rethrows, so
                // Activate is never left blocked.
                mQueryExternalChanges = false;
            }
        }
        /// <summary>
        /// Writes the whole in-memory container to the target path. The progress message is the
        /// only feedback.
        /// </summary>
        public void SaveData(FileInfo file, IAsyncOperation<ProgressChangedArgsEx> asyncOperation)
        {
            asyncOperation.PostProgressChanged(new ProgressChangedArgsEx(
            String.Format(mLoc.container_save, file.FullName), 0, ProgressLength.Unknown));
            mASiCContainer.Save(file.FullName);
        }
        /// <summary>
        /// Backups use the file name chosen by ViewInfo inside the given directory.
        /// </summary>
        public void SaveBackupData(DirectoryInfo backupDir)
        {
            mASiCContainer.Save(Path.Combine(backupDir.FullName, mInfo.BackupFileName));
        }

        /// <summary>
        /// Adds a leaf for one document. The node text is the last path segment and the image key
        /// is the extension, or "." when there is none. For example, "docs/report.pdf" gives text
        /// "report.pdf" and key ".pdf", while "README" gives key ".". The document object is stored
        /// in Tag, where the selection code looks for it.
        /// </summary>
        private TreeNode AddDocumentNode(TreeNode parent, ASiCDocument docInfo)
        {
            string ext = Path.GetExtension(docInfo.PathInContainer);
            mFileIconCache16x16.LoadIcon(docInfo.PathInContainer);
            TreeNode nodeDoc = new TreeNode(Path.GetFileName(docInfo.PathInContainer));
            if (String.IsNullOrEmpty(ext))
            {
                ext = ".";
            }
            nodeDoc.ImageKey = ext;
            nodeDoc.SelectedImageKey = ext;
            nodeDoc.Tag = docInfo;
            parent.Nodes.Add(nodeDoc);
            return nodeDoc;
        }

        /// <summary>
        /// Adds one signature node under the given parent. Timestamps get the "ts" icon, and other
        /// signatures get a key derived from their AdES type. Each attached attribute certificate
        /// becomes a "crt" child, so these children are under the signature and not under the
        /// document.
        /// </summary>
        private void AddSignatureNode(TreeNode parent, ASiCSignature sig, List<TreeNode> releatedNodes)
        {
            TreeNode nodeSig = new TreeNode(sig.Title);

            string key;
            if (IsTimestamp(sig))
            {
                key = "ts";
            }
            else
            {
                key = IconCache.GetSigImgKey(sig.AdesType);
            }

            nodeSig.ImageKey = key;
            nodeSig.SelectedImageKey = key;
            nodeSig.Tag = sig;
            parent.Nodes.Add(nodeSig);

            foreach (AttachedAttributeCert attrCert in sig.GetAttachedAttributeCertificates())
            {
                TreeNode attrCertNode = new TreeNode(AttributeCertHelper.createTitle(attrCert));
                attrCertNode.Tag = attrCert;
                attrCertNode.ImageKey = "crt";
                attrCertNode.SelectedImageKey = "crt";
                nodeSig.Nodes.Add(attrCertNode);
            }
        }

        /// <summary>
        /// Depth-first search for every node whose Tag Equals the given signature. A signature that
        /// covers several documents is added once under each of them, and this collects all those
        /// copies. It does not descend into signature nodes, so attribute-certificate children are
        /// never searched.
        /// </summary>
        private IEnumerable<TreeNode> GetSameSignatureNodes(ISignature sig, TreeNode node)
        {
            List<TreeNode> nodes = new List<TreeNode>(0);
            foreach (TreeNode nd in node.Nodes)
            {
                if (nd.Tag is ISignature)
                {
                    if ((nd.Tag as ISignature).Equals(sig))
                    {
                        nodes.Add(nd);
                    }
                }
                else
                {
                    nodes.AddRange(GetSameSignatureNodes(sig, nd));
                }
            }
            return nodes;
        }
        /// <summary>
        /// Returns the document nodes that sig signs. docCounter is passed by ref so the recursion
        /// adds up every document node it visits across all folders. The search skips signature
        /// subtrees and the children of document nodes.
        /// </summary>
        private IEnumerable<TreeNode> GetSignedSubTree(ASiCSignature sig, TreeNode node, ref int docCounter)
        {
            List<TreeNode> nodes = new List<TreeNode>(node.Nodes.Count);
            foreach (TreeNode nd in node.Nodes)
            {
                ASiCDocument doc = nd.Tag as ASiCDocument;
                if (doc != null)
                {
                    // Every document node is counted, signed or not. The whole-container test
                    // below compares this total with the number of matches.
                    ++docCounter;
                    if (sig.GetSignedDocuments().Contains(doc))
                    {
                        nodes.Add(nd);
                    }
                    continue;
                }
                if (!(nd.Tag is ISignature))
                {
                    // Folder nodes (string Tag) are searched recursively. Their matches are merged
                    // into this level's list, and the counter keeps growing.
                    nodes.AddRange(GetSignedSubTree(sig, nd, ref docCounter));
                }
            }
            // ha minden doksi alatt volt hozzárendelés, és felett nincs semmi, akkor kiiratjuk a felső nodeot, mint referenciát
            if (docCounter > 0 && nodes.Count == docCounter && node.Parent == null)
            {
                // Worked example: a container holds a.pdf and dir/b.xml. A signature over both
                // leaves counter 2 and two matches, so only the root is returned and the signature
                // is shown once under the container. A signature over a.pdf alone returns just
                // a.pdf's node. An empty container gives counter 0 and an empty list, so the
                // signature gets no node.
                nodes = new List<TreeNode>(1){ node };
            }
            return nodes;
        }
        /// <summary>
        /// Rebuilds the whole tree from the container. It first lays out the documents in folders,
        /// then attaches each signature to the nodes returned by GetSignedSubTree, and finally
        /// restores the previous selection and runs the handler that matches it. Callers need no
        /// preparation, but all node objects are replaced, so outside references to old nodes
        /// become detached.
        /// </summary>
        private void RefreshView()
        {
            // Captured before Clear, because clearing the tree detaches this node.
            TreeNode previouslySelectedNode = highlightableTree.SelectedNode;
            highlightableTree.Nodes.Clear();
            Dictionary<ASiCDocument, TreeNode> docNodes = new Dictionary<ASiCDocument, TreeNode>();
            // Root node létrehozása grafikai megjelenéshez
            mRoot = new TreeNode(mInfo.Title);
            mRoot.ImageKey = DEFAULT_ROOTNODE_ICON_KEY;
            mRoot.SelectedImageKey = DEFAULT_ROOTNODE_ICON_KEY;
            highlightableTree.Nodes.Add(mRoot);
            // Documents come first, because the signature pass below searches for document nodes
            // that already exist.
            foreach (ASiCDocument doc in GetAllSignableDocuments())
            {
                TreeNode node = mRoot;
                // Both separators are accepted, and empty segments (leading, trailing or doubled
                // slashes) are skipped. For example, "a/b/c.txt" produces folder a, folder b under
                // it, and document c.txt under b.
                foreach (string filename in doc.PathInContainer.Split('\\', '/'))
                {
                    if (String.IsNullOrEmpty(filename))
                        continue;

                    // The segment equal to the path's file name becomes the document leaf, and the
                    // walk stops there.
                    if (Path.GetFileName(doc.PathInContainer) == filename) //vagyis ha fájl
                    {
                        docNodes.Add(doc, AddDocumentNode(node, doc));
                        break;
                    }
                    TreeNode subFolder = null;
                    foreach (TreeNode child in node.Nodes)
                    {
                        // Only folder nodes carry a string Tag, so a document whose name equals a
                        // folder name is never reused as a folder. The comparison is
                        // case-sensitive.
                        if (child.Tag as string == filename)
                        {
                            subFolder = child;
                            break;
                        }
                    }
                    if (subFolder == null)
                    {
                        subFolder = new TreeNode(filename);
                        subFolder.ImageKey = "of16";
                        subFolder.SelectedImageKey = "of16";
                        subFolder.Tag = filename;
                        node.Nodes.Add(subFolder);
                    }
                    node = subFolder;
                }
            }
            // Each signature is attached under every node GetSignedSubTree returns: the signed
            // documents, or the root alone when it signs all of them. The counter starts at zero
            // for each signature.
            foreach (ASiCSignature sig in mASiCContainer.GetAllSignatures())
            {
                int counter = 0; // a dokumentumok számát számolja le
                IEnumerable<TreeNode> nodes = GetSignedSubTree(sig, mRoot, ref counter);
                List<TreeNode> relNodes = new List<TreeNode>(Math.Max(nodes.Count() - 1, 0));
                foreach (TreeNode node in nodes)
                {
                    AddSignatureNode(node, sig, relNodes);
                }
            }

            // The root is selected and shown first. If the earlier node cannot be found again, or
            // is found as the root, this root state is what remains.
            highlightableTree.ExpandAll();
            highlightableTree.SelectedNode = mRoot;
            SetMenuItemStates(SelectionType.ROOT);
            OnRootSelected();
            if (previouslySelectedNode != null)
            {
                // The old node is looked up by its text and Tag in the new tree. The branches that
                // follow try document, signature and attribute certificate in that order, and
                // anything else is treated as a folder.
                TreeNode previouslySelectedNodeCopy = Utils.FindFromData(previouslySelectedNode.Text, previouslySelectedNode.Tag, mRoot);
                if (previouslySelectedNodeCopy != null && previouslySelectedNodeCopy != mRoot)
                {
                    highlightableTree.SelectedNode = previouslySelectedNodeCopy;
                    mLastSelected = previouslySelectedNodeCopy;
                    ASiCDocument docInfo = previouslySelectedNodeCopy.Tag as ASiCDocument;
                    if (docInfo != null)
                    {
                        OnDocSelected(docInfo);
                        SetMenuItemStates(SelectionType.DOCUMENT);
                        return;
                    }
                    ASiCSignature sigInfo = previouslySelectedNodeCopy.Tag as ASiCSignature;
                    if (sigInfo != null)
                    {
                        OnSigSelected(sigInfo);
                        SetMenuItemStates(SelectionType.SIGNATURE);
                        return;
                    }
                    AttachedAttributeCert attrCert = previouslySelectedNodeCopy.Tag as AttachedAttributeCert;
                    if (attrCert != null)
                    {
                        mSelectedAttrCert = attrCert;
                        OnAttributeCertSelected(attrCert);
                        SetMenuItemStates(SelectionType.ATTRIBUTE_CERT);
                        return;
                    }
                    // Folders have no context menu, and their command set is the FOLDER one.
                    highlightableTree.ContextMenuStrip = null;
                    SetMenuItemStates(SelectionType.FOLDER);
                }
            }
        }
        /// <summary>
        /// Returns without touching the panel when the requested view is already its first child.
        /// Otherwise the panel is cleared and the view is added, so at most one content view is
        /// hosted at a time.
        /// </summary>
        private void SwitchToView(Control view)
        {
            if (pContent.Controls.Count > 0 && pContent.Controls[0] == view)
            {
                return;
            }
            pContent.Controls.Clear();
            pContent.Controls.Add(view);
        }
        /// <summary>
        /// Fills the details list with the container summary and shows the dossier context menu.
        /// The document count is the size of GetAllDocuments, without the mimetype/META-INF filter
        /// applied to the tree, so it can be larger than the number of document nodes.
        /// </summary>
        private void OnRootSelected()
        {
            lblNodeName.Text = String.Format(mLoc.container_profile, mRoot.Text);
            pbNodeIcon.Image = mFileIconCache32x32.Images.Images[DEFAULT_ROOTNODE_ICON_KEY];

            mDetailsView.ClearList();

            mDetailsView.AddListViewitem(mLoc.container_title, mInfo.Title, false, true, "");
            mDetailsView.AddListViewitem(mLoc.number_of_documents,
                mASiCContainer.GetAllDocuments().Count.ToString(), false, true, "");
            mDetailsView.AddListViewitem(mLoc.number_of_signatures,
                mASiCContainer.GetAllSignatures().Count.ToString(), false, true, "");
            mDetailsView.AddListViewitem(mLoc.main_type, mASiCContainer.MainType.ToString(), false, true, "");
            mDetailsView.AddListViewitem(mLoc.sub_type, mASiCContainer.SubType.ToString(), false, true, "");
            mDetailsView.AddListViewitem(mLoc.mime_type, mASiCContainer.MIMEType.ToString(), false, true, "");
            mDetailsView.AddListViewitem(mLoc.zip_header_comment, mASiCContainer.ZipHeaderComment, false, true, "");
            SwitchToView(mDetailsView);
            highlightableTree.ContextMenuStrip = ctmsDossier;
        }
        /// <summary>
        /// Always disposes the previous PDF wrapper first. Only an extension that equals ".pdf"
        /// exactly (case-sensitive) creates a new wrapper and saves the document to its PDF path.
        /// Both the PDF path and the HTML path are queued for deletion. Returns true only when the
        /// wrapper was written.
        /// </summary>
        private bool CreatePdfPreview(ISaveableDocument doc)
        {
            bool result = false;
            if (mPdfWrapperFile != null)
            {
                mPdfWrapperFile.Dispose();
                mPdfWrapperFile = null;
            }
            if (".pdf".Equals(doc.Extension))
            {
                mPdfWrapperFile = new PdfWrapperFile();

                doc.Save(mPdfWrapperFile.PdfPath);
                mPreviewTempDocs.Add(mPdfWrapperFile.PdfPath);
                mPreviewTempDocs.Add(mPdfWrapperFile.HtmlPath);
                result = true;
            }
            return result;
        }
        /// <summary>
        /// For ".xml" documents, saves the XML and renders it to HTML. The first attempt uses the
        /// transform's default stylesheet choice in the XSLT work directory. If that throws
        /// XmlToHtmlTransformException, it retries once with the configured default stylesheet. If
        /// both fail it returns false, and the caller moves on to the generic preview. Both paths
        /// are queued for deletion in any case.
        /// </summary>
        private bool CreateXmlPreview(ISaveableDocument doc)
        {
            bool result = false;
            if (mXmlWrapperFile != null)
            {
                mXmlWrapperFile.Dispose();
                mXmlWrapperFile = null;
            }
            if (".xml".Equals(doc.Extension))
            {
                mXmlWrapperFile = new XmlWrapperFile();
                doc.Save(mXmlWrapperFile.XmlPath);

                mPreviewTempDocs.Add(mXmlWrapperFile.XmlPath);
                mPreviewTempDocs.Add(mXmlWrapperFile.HtmlPath);

                var xsltSettings = new Shared.Settings.XsltSettings();
                try
                {
                    new XmlToHtmlTransform(mXmlWrapperFile.XmlPath, xsltSettings.WorkDir)
                              .ToHtmlFile(mXmlWrapperFile.HtmlPath);

                    result = true;
                }
                catch (XmlToHtmlTransformException)
                {
                    try
                    {
                        new XmlToHtmlTransform(mXmlWrapperFile.XmlPath, xsltSettings.WorkDir, xsltSettings.DefaultXsltFileName)
                                  .ToHtmlFile(mXmlWrapperFile.HtmlPath);

                        result = true;
                    }
                    catch (XmlToHtmlTransformException) { }
                }
            }
            return result;
        }
        /// <summary>
        /// Shows the document panel. The preview is rebuilt only when a different document than the
        /// one cached in mDocumentView.Tag is selected, compared by reference. The order is a PDF
        /// wrapper, then XML rendered to HTML, then a plain copy of the document, and the plain
        /// copy is made only when FileSize is below DocSizeLimit. A larger document that is neither
        /// PDF nor XML shows its details with no preview stream.
        /// </summary>
        private void OnDocSelected(ASiCDocument doc)
        {
            string title = Path.GetFileName(doc.PathInContainer);

            lblNodeName.Text = String.Format(mLoc.document_profile, title);
            mFileIconCache32x32.LoadIcon(doc.PathInContainer);
            string ext = doc.Extension;
            // An extensionless document uses the "." icon key, the same one AddDocumentNode gives
            // its tree node.
            if (string.IsNullOrEmpty(ext))
            {
                ext = ".";
            }
            pbNodeIcon.Image = mFileIconCache32x32.Images.Images[ext];

            if (mDocumentView.Tag != doc)
            {
                mDocumentView.DetailsView.ClearList();
                mDocumentView.DetailsView.AddListViewitem(mLoc.document_name, title, false, true, "");
                mDocumentView.DetailsView.AddListViewitem(
                    mLoc.path_in_container, doc.PathInContainer, false, true, "");

                mDocumentView.Tag = doc;
                // Both streams are reset before the branches below, so a document that gets no
                // preview never shows the previous document's content.
                mDocumentView.DocumentWrapperStream = null;
                mDocumentView.DocumentStream = null;

                if (CreatePdfPreview(doc))
                {
                    mDocumentView.DocumentWrapperStream = new FileDocumentStream(mPdfWrapperFile.HtmlPath);
                    mDocumentView.DocumentStream = new FileDocumentStream(mPdfWrapperFile.PdfPath);
                }
                else if (CreateXmlPreview(doc))
                {
                    mDocumentView.DocumentWrapperStream = new FileDocumentStream(mXmlWrapperFile.HtmlPath);
                    mDocumentView.DocumentStream = new FileDocumentStream(mXmlWrapperFile.XmlPath);
                }
                else if (doc.FileSize < mASiCContainer.DocSizeLimit)
                {
                    // A random file name plus the original extension, so the viewer can pick a
                    // handler by type. The path is registered for deletion on Dispose.
                    mPreviewFile = new TempFile(Path.Combine(Folders.TempDirectory.FullName, Path.GetRandomFileName() + ext));
                    doc.Save(mPreviewFile.Path);
                    mPreviewTempDocs.Add(mPreviewFile.Path);
                    mDocumentView.DocumentStream = new FileDocumentStream(mPreviewFile.Path);
                }
            }
            // Runs for every selection, including a repeat of the cached document, so the panel
            // always opens on its default tab.
            mDocumentView.InitDefaultTab();
            SwitchToView(mDocumentView);
            highlightableTree.ContextMenuStrip = ctmsDocument;
        }

        /// <summary>
        /// Fills the details list for a signature. Timestamps get a short layout and other
        /// signatures the full one. In both, the "qualified" row shows "unknown" unless the QC
        /// result rests on a qualified source. The version and type rows depend on the container
        /// subtype: XAdES containers need an ASiCXAdESSignature to show them, and CAdES containers
        /// map the AdES type directly.
        /// </summary>
        private void OnSigSelected(ASiCSignature sig)
        {
            mDetailsView.ClearList();
            if (IsTimestamp(sig))
            {
                lblNodeName.Text = String.Format(mLoc.ts_profile, sig.Title);
                pbNodeIcon.Image = mFileIconCache32x32.Images.Images["ts"];

                mDetailsView.AddListViewitem(mLoc.ts_title, sig.Title, false, true, "");
                mDetailsView.AddListViewitem(mLoc.ts_alt_name, sig.SignerAlternativeName, false, true, "");
                if (!QCResult.IsBasedOnQualifiedSource(sig.QCResult.QualificationSource))
                {
                    mDetailsView.AddListViewitem(mLoc.qualified, mLoc.x509si_unkown, true, true, "");
                }
                else
                {
                    mDetailsView.AddListViewitem(mLoc.qualified, sig.Qualified ? mLoc.yes : mLoc.no, true, true, "");
                }
                mDetailsView.AddListViewitem(mLoc.path_in_container, sig.PathInContainer, false, true, "");
            }
            else
            {
                lblNodeName.Text = String.Format(mLoc.signature_profile, sig.Title);
                pbNodeIcon.Image = mFileIconCache32x32.Images.Images[IconCache.GetSigImgKey(sig.AdesType)];
                mDetailsView.AddListViewitem(mLoc.signer_name, sig.Title, false, true, "");
                mDetailsView.AddListViewitem(mLoc.signer_alt_name, sig.SignerAlternativeName, false, true, "");
                if (!QCResult.IsBasedOnQualifiedSource(sig.QCResult.QualificationSource))
                {
                    mDetailsView.AddListViewitem(mLoc.qualified, mLoc.x509si_unkown, true, true, "");
                }
                else
                {
                    mDetailsView.AddListViewitem(mLoc.qualified, sig.Qualified ? mLoc.yes : mLoc.no, true, true, "");
                }
                mDetailsView.AddListViewitem(mLoc.signature_algorithm, sig.SignatureAlgorithm, false, true, "");
                mDetailsView.AddListViewitem(mLoc.signature_key_description, sig.SignatureKeyDescription, false, true, "");
                mDetailsView.AddListViewitem(mLoc.cert_sign_algorithm, sig.CertSignAlgorithm, false, true, "");
                mDetailsView.AddListViewitem(mLoc.path_in_container, sig.PathInContainer, false, true, "");

                if (sig.Container.SubType == XS_SIG_TYPE.XS_SIG_TYPE_XADES)
                {
                    var xadesSig = sig as ASiCXAdESSignature;
                    if (xadesSig != null)
                    {
                        mDetailsView.AddListViewitem(mLoc.signature_version, xadesSig.XAdESVersion.ToFriendlyString(), false, true, "");
                        var basicProfile = TypeOfAdES.ADES_TYPE;
                        mDetailsView.AddListViewitem(mLoc.signature_type, mXSignSession.AdesType2Str(new SignatureType((uint)sig.AdesType, basicProfile)), false, true, "");
                    }
                }
                else if (sig.Container.SubType == XS_SIG_TYPE.XS_SIG_TYPE_CADES)
                {
                    mDetailsView.AddListViewitem(mLoc.signature_type, mXSignSession.AdesType2Str(SignatureType.GetSignatureType(sig.AdesType)), false, true, "");
                }

                // Each optional time is printed as "<unknown>" (localized) when absent, so these
                // rows are always present.
                mDetailsView.AddListViewitem(mLoc.before_signing_time,
                    (sig.BeforeSigningTime.HasValue) ? sig.BeforeSigningTime.Value.ToString() : "<" + mLoc.unknown + ">", false, true, "");

                var creationDate = sig.CreationDate;
                mDetailsView.AddListViewitem(mLoc.not_trusted_time_after,
                    (creationDate.HasValue) ? sig.CreationDate.Value.ToString() : "<" + mLoc.unknown + ">", false, true, "");

                mDetailsView.AddListViewitem(mLoc.signature_policy, sig.SignaturePolicy, false, true, "");

                mDetailsView.AddListViewitem(mLoc.trusted_time_after,
                    (sig.AfterSigningTime.HasValue) ? sig.AfterSigningTime.Value.ToString() : "<" + mLoc.unknown + ">", false, true, "");

                var lastArchiveTSTime = sig.LastArchiveTSTime;
                if (lastArchiveTSTime.HasValue)
                {
                    mDetailsView.AddListViewitem(mLoc.last_archive_ts_time, lastArchiveTSTime.Value.ToString(), false, true, "");
                }

                // Only one expiry row is shown: the last archive timestamp's validity end when it
                // exists, and otherwise the signature timestamp certificate's expiry if that is
                // known.
                var lastArchiveTSEnd = sig.LastArchiveTSValidityEnd;
                if (lastArchiveTSEnd.HasValue)
                {
                    mDetailsView.AddListViewitem(mLoc.last_archive_ts_validity_end, lastArchiveTSEnd.Value.ToString(), false, true, "");
                }
                else
                {
                    var tsCertExpiry = sig.SignatureTSCertExpiry;
                    if (tsCertExpiry.HasValue)
                    {
                        mDetailsView.AddListViewitem(mLoc.signature_ts_cert_expiry, tsCertExpiry.Value.ToString(), false, true, "");
                    }
                }

                mDetailsView.AddListViewitem(mLoc.signature_id, sig.ID, false, true, "");

                mDetailsView.AddListViewitem(mLoc.source_of_trust, sig.SourceOfTrust, false, true, "");
            }
            highlightableTree.ContextMenuStrip = ctmsSignature;
            SwitchToView(mDetailsView);
        }

        /// <summary>
        /// Lists the attribute certificate's name/value tuples. Item1 is the label, Item2 the value
        /// and Item3 the extra argument, while Item4 is not used. The issuer row is appended last.
        /// </summary>
        private void OnAttributeCertSelected(AttachedAttributeCert attrCert)
        {
            lblNodeName.Text = String.Format(mLoc.attr_cert_profile);
            pbNodeIcon.Image = mFileIconCache32x32.Images.Images["crt"];

            mDetailsView.ClearList();

            foreach (Tuple<string, string, string, int> nameValue in attrCert.NameValuePairs)
            {
                mDetailsView.AddListViewitem(nameValue.Item1, nameValue.Item2, false, false, nameValue.Item3);
            }
            mDetailsView.AddListViewitem(mLoc.verification_issued, AttributeCertHelper.getIssuerString(attrCert), false, true, "");

            SwitchToView(mDetailsView);
            highlightableTree.ContextMenuStrip = ctmsAttributeCert;
        }        

        /// <summary>
        /// Enables every command for the selection type. selectionIsDoc is true only for a document
        /// that already has signatures, which disables delete and edit for signed documents.
        /// Example: with the root selected, two documents and no signatures, sign, sign-all and
        /// insert are on and validate is off. Precondition: for DOCUMENT, the tree's SelectedNode
        /// must already hold an ASiCDocument, because SelectedDocument is dereferenced.
        /// </summary>
        private void SetMenuItemStates(SelectionType selType)
        {
            bool selectionIsDoc = selType == SelectionType.DOCUMENT && SelectedDocument.GetSignatures().Count > 0;
            bool selectionIsSignature = selType == SelectionType.SIGNATURE;
            bool dossierHasSignature = selType == SelectionType.ROOT && mASiCContainer.GetAllSignatures().Count > 0;
            bool dossierHasDocument = mASiCContainer.GetAllDocuments().Count > 0;
            bool dossierHasDocumentAndSelected = selType == SelectionType.ROOT && dossierHasDocument;
            
            tsmiSign.Enabled = tsbtnSign.Enabled = ctsmiSign.Enabled = selType == SelectionType.DOCUMENT || dossierHasDocumentAndSelected;
            tsmiInsertDoc.Enabled = tsbtnInsertDoc.Enabled =  selType != SelectionType.ATTRIBUTE_CERT
                                                         && selType != SelectionType.FOLDER;

            tsmiExportDoc.Enabled = tsbtnExportDoc.Enabled = ctsmiExportDocument.Enabled = (selType == SelectionType.DOCUMENT);
            tsmiDeleteDoc.Enabled = tsbtnDeleteDoc.Enabled = ctsmiDeleteDocument.Enabled = !selectionIsDoc && selType == SelectionType.DOCUMENT;
            tsmiSignAll.Enabled = tsbtnSignAll.Enabled = ctsmiSignAll.Enabled = dossierHasDocument;
            tsmiCreateAck.Enabled = tsbtnCreateAck.Enabled = ctsmiCreateAck.Enabled = true;
            // Validation is offered for a selected signature, or at the root when the container
            // has at least one signature.
            tsmiValidateSignature.Enabled = tsbtnValidateSignature.Enabled = ctsmiValidateSignature.Enabled = (selectionIsSignature || dossierHasSignature) && (selType != SelectionType.ATTRIBUTE_CERT && selType != SelectionType.FOLDER);
            tsmiDeleteSignature.Enabled = ctsmiDeleteSignature.Enabled = selectionIsSignature;
            tsmiSignatureDetails.Enabled = ctsmiSignatureDetails.Enabled = selectionIsSignature;
            tsmiCertificateDetails.Enabled = ctsmiCertificateDetails.Enabled = selectionIsSignature;
            tsmiEditDocument.Enabled = !selectionIsDoc && selType == SelectionType.DOCUMENT;

            // The scanner and mobile-signing commands mirror insert and sign, so they must be set
            // after those.
            tsmiScanner.Enabled = ctsmiScanner.Enabled = tsbtnScanner.Enabled = tsmiInsertDoc.Enabled;

            tsmiMobile.Enabled = ctsmiMobile.Enabled = tsbtnMobileSign.Enabled = tsmiSign.Enabled;
        }        

        /// <summary>
        /// Before the selection moves, if the node being left is a signature, every copy of that
        /// signature in the tree becomes the control's SelectedNodes set.
        /// </summary>
        private void highlightableTree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            TreeNode node = highlightableTree.SelectedNode;
            if (node == null)
            {
                return;
            }
            ISignature sigInfo = node.Tag as ISignature;
            if (sigInfo != null)
            {
                highlightableTree.SelectedNodes = new List<TreeNode>(GetSameSignatureNodes(sigInfo, mRoot));
            }
        }

        /// <summary>
        /// A left click selects the node and shows its panel. Any other button first clears the
        /// selection and then only swaps the context menu. Trace: a left click on X sets
        /// mLastSelected to X, so a second left click on X returns early. A right click sets
        /// mLastSelected to null (the selection was cleared), so the next left click on X is
        /// processed again.
        /// </summary>
        private void highlightableTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            TreeNode node = e.Node;
            if (e.Button == MouseButtons.Left)
            {
                highlightableTree.SelectedNode = node;
            }
            else
            {
                highlightableTree.SelectedNode = null;
            }
            // A null node, or a repeated left click on the node already handled, changes nothing.
            if (node == null || (mLastSelected == node && e.Button == MouseButtons.Left))
            {
                return;
            }
            ASiCDocument docInfo = node.Tag as ASiCDocument;
            if (docInfo != null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    OnDocSelected(docInfo);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    highlightableTree.ContextMenuStrip = ctmsDocument;
                }
                mLastSelected = highlightableTree.SelectedNode;
                // The clicked node is selected again before SetMenuItemStates, because
                // SetMenuItemStates reads SelectedDocument.
                highlightableTree.SelectedNode = node;
                SetMenuItemStates(SelectionType.DOCUMENT);
                return;
            }
            ASiCSignature sigInfo = node.Tag as ASiCSignature;
            if (sigInfo != null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    OnSigSelected(sigInfo);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    highlightableTree.ContextMenuStrip = ctmsSignature;
                }
                mLastSelected = highlightableTree.SelectedNode;
                highlightableTree.SelectedNode = node;
                SetMenuItemStates(SelectionType.SIGNATURE);
                return;
            }
            if (node == mRoot)
            {
                if (e.Button == MouseButtons.Left)
                {
                    OnRootSelected();
                }
                else if (e.Button == MouseButtons.Right)
                {
                    highlightableTree.ContextMenuStrip = ctmsDossier;
                }
                mLastSelected = highlightableTree.SelectedNode;
                highlightableTree.SelectedNode = node;
                SetMenuItemStates(SelectionType.ROOT);
                return;
            }

            AttachedAttributeCert attributeCertInfo = node.Tag as AttachedAttributeCert;
            if (attributeCertInfo != null)
            {
                mSelectedAttrCert = attributeCertInfo;
                if (e.Button == MouseButtons.Left)
                {
                    OnAttributeCertSelected(attributeCertInfo);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    highlightableTree.ContextMenuStrip = ctmsAttributeCert;
                }
                mLastSelected = highlightableTree.SelectedNode;
                highlightableTree.SelectedNode = node;
                SetMenuItemStates(SelectionType.ATTRIBUTE_CERT);
                return;
            }

            // Folder nodes: no context menu and the FOLDER command set.
            highlightableTree.ContextMenuStrip = null;
            mLastSelected = highlightableTree.SelectedNode;
            highlightableTree.SelectedNode = node;
            SetMenuItemStates(SelectionType.FOLDER);
        }

        /// <summary>
        /// Document tagged on the selected node, or null when nothing or a non-document is
        /// selected.
        /// </summary>
        private ASiCDocument SelectedDocument
        {
            get
            {
                TreeNode node = highlightableTree.SelectedNode;
                if (node == null)
                {
                    return null;
                }
                return node.Tag as ASiCDocument;
            }
        }
        /// <summary>
        /// Signature or timestamp tagged on the selected node, or null otherwise.
        /// </summary>
        private ASiCSignature SelectedSignature
        {
            get
            {
                TreeNode node = highlightableTree.SelectedNode;
                if (node == null)
                {
                    return null;
                }
                return node.Tag as ASiCSignature;
            }
        }
        /// <summary>
        /// Removes the selected signature. Confirmation is asked only when it covers more than one
        /// document, and a single-document signature is removed at once. Both change flags are set
        /// and the tree is rebuilt.
        /// </summary>
        public void RemoveSignature()
        {
            ASiCSignature sigInfo = SelectedSignature;
            if (sigInfo == null)
            {
                return;
            }
            if (sigInfo.GetSignedDocuments().Count > 1)
            {
                using (YesNoDialog dlg = new YesNoDialog(mLoc.delete_signature_warning,
                        mLoc.delete_signature, SystemIcons.Question, null))
                {

                    if (dlg.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.Yes)
                    {
                        return;
                    }
                }
            }
            sigInfo.Remove();
            mInfo.HasChanges = true;
            mInfo.HasBackupChanges = true;
            RefreshView();
        }

        /// <summary>
        /// Returns the first document whose full container path equals title exactly (ordinal,
        /// case-sensitive), or null.
        /// </summary>
        private ASiCDocument GetDocByTitle(string title)
        {
            foreach (ASiCDocument doc in mASiCContainer.GetAllDocuments())
            {
                if (doc.PathInContainer.Equals(title))
                {
                    return doc;
                }
            }
            return null;
        }
        /// <summary>
        /// Documents shown in the tree and offered for signing. The "mimetype" entry and everything
        /// under "META-INF/" are removed, forward slash and case-sensitive. For example,
        /// "META-INF/manifest.xml" is dropped and "docs/a.pdf" is kept.
        /// </summary>
        private List<ASiCDocument> GetAllSignableDocuments()
        {
            var docs = mASiCContainer.GetAllDocuments().Cast<ASiCDocument>().ToList();
            docs.RemoveAll(delegate(ASiCDocument doc)
            {
                return doc.PathInContainer == "mimetype"
                       || doc.PathInContainer.StartsWith("META-INF" + "/");
            });
            return docs;
        }

        /// <summary>
        /// Inserts a scanned file at the container root under a localized base name B plus the
        /// file's extension, taken from the last '.' in the path (empty when there is none). If
        /// B.pdf exists it tries B (1).pdf, then B (2).pdf, until GetDocByTitle finds no match.
        /// </summary>
        public void InsertDocFromScanner(string path)
        {
            string[] paths = new string[]{ path };
            int pointPos = path.LastIndexOf('.');
            string type = path.Substring(pointPos == -1 ? path.Length : pointPos);
            string title = mLoc.scanned_document + type;
            int i = 1;
            while (GetDocByTitle(title) != null)
            {
                title = String.Format(mLoc.scanned_document + " ({0})" + type, i);
                ++i;
            }
            string[] titles = new string[]{ title };
            InsertDoc(paths, titles);
        }
        /// <summary>
        /// Adds files inside a progress dialog. titles must be empty, in which case file names are
        /// used, or the same length as paths, otherwise nothing happens. A title already in the
        /// container gets " (n)" before its last dot, and n comes from one counter shared by the
        /// whole call. Example: adding two "a.txt" to a container that has "a.txt" yields "a
        /// (1).txt" and then "a (2).txt".
        /// </summary>
        private void InsertDoc(string[] paths, string[] titles)
        {
            int duplicateCounter = 0;
            if (paths == null || paths.Length == 0 || (titles.Length != 0 && titles.Length != paths.Length))
            {
                return;
            }
            int currentDocInserted = 0;// a hiba céljából, hogy melyiknél állt le, ha mégis
            try
            {
                ProgressDialog.ShowProgressDialog(this, mLoc.insert_document, true, delegate(IAsyncOperation<ProgressChangedArgsEx> ao)
                {
                    currentDocInserted = 0;
                    while (currentDocInserted < paths.Length)
                    {
                        // Percentage is index*100/count, for example 0, 33 and 66 for three files.
                        // A single file shows an indeterminate bar.
                        ao.PostProgressChanged(new ProgressChangedArgsEx(
                            String.Format(mLoc.insert_document + ": {0}", Path.GetFileName(paths[currentDocInserted])), 
                            currentDocInserted * 100 / paths.Length,
                            paths.Length == 1 ? ProgressLength.Unknown : ProgressLength.Known));

                        string title = Path.GetFileName(paths[currentDocInserted]);
                        if (titles.Length != 0)
                        {
                            title = titles[currentDocInserted];
                        }
                        string docName = title;
                        // The dot position comes from the original title, so "report.v2.pdf"
                        // becomes "report.v2 (1).pdf" and "README" becomes "README (1)".
                        int dotPosition = docName.LastIndexOf('.');
                        if (dotPosition < 0)
                        {
                            dotPosition = docName.Length;
                        }

                        // ha már létezik a dokumentum név
                        while ((mASiCContainer.GetAllDocuments()).Any(doc => doc.PathInContainer == title))
                        {
                            title = docName.Substring(0, dotPosition) + " (" + (++duplicateCounter) + ")" + docName.Substring(dotPosition);
                        }

                        mASiCContainer.AddDocument(paths[currentDocInserted], title);
                        // The flags are set per file, so files added before a failure stay marked
                        // as changes.
                        mInfo.HasChanges = true;
                        mInfo.HasBackupChanges = true;
                        ++currentDocInserted;
                    }
                });
            }
            catch (XSignException e)
            {
                // Only I/O failures wrapped in XSignException are reported, naming the file at the
                // index where the loop stopped. Everything else is rethrown after the finally
                // block has run.
                if (e.InnerException is IOException)
                {
                    ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Insert, e, paths[currentDocInserted], mLoc.paste, "");
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // Runs on success, on a reported error and on a rethrow, so the tree always shows
                // the files that were actually added.
                RefreshView();
                EFileView.RestoreAndSetForeGround();
            }
        }
        /// <summary>
        /// Counts the button or menu origin, then lets the user pick several files. Empty titles
        /// make InsertDoc use their file names.
        /// </summary>
        private void InsertDoc_Click(object sender, EventArgs e)
        {
            if (sender == tsbtnInsertDoc)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_InsertDocumentFromButton);
            }
            else if (sender == tsmiInsertDoc)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_InsertDocumentFromMenu);
            }
            using (OpenFileDialog dlgOpen = new OpenFileDialog())
            {
                dlgOpen.Multiselect = true;
                if (dlgOpen.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                {
                    string[] paths = dlgOpen.FileNames;
                    string[] titles = new string[] { };
                    InsertDoc(paths, titles);
                }
            }
        }
        /// <summary>
        /// Saves the selected document to a user-chosen file. The filter comes from the
        /// in-container extension, for example ".pdf" gives "*.pdf|*.pdf", and the suggested name
        /// is the last path segment. Cancel leaves without writing.
        /// </summary>
        private void ExportDoc_Click(object sender, EventArgs e)
        {
            if (sender == tsbtnExportDoc)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_ExportDocumentFromButton);
            }
            else if (sender == tsmiExportDoc)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_ExportDocumentFromMenu);
            }
            ASiCDocument doc = SelectedDocument;
            if (doc == null)
            {
                return;
            }
            string filePath = null;
            using (SaveFileDialog dlgSave = new SaveFileDialog())
            {
                dlgSave.Filter = String.Format("*{0}|*{0}", Path.GetExtension(doc.PathInContainer));
                dlgSave.FileName = Path.GetFileName(doc.PathInContainer);
                if (dlgSave.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                {
                    filePath = dlgSave.FileName;
                }
                else
                {
                    return;
                }
            }
            ProgressDialog.ShowProgressDialog(this, mLoc.export_document, true, delegate(IAsyncOperation<ProgressChangedArgsEx> ao)
            {
                ao.PostProgressChanged(new ProgressChangedArgsEx(
                        String.Format(mLoc.export_document_to_file, doc.PathInContainer, filePath),
                        0, ProgressLength.Unknown
                    )
                );
                doc.Save(filePath);
                
            });
        }
        /// <summary>
        /// Deletes the selected document after confirmation. It is also reached from the Delete
        /// key, which does not check the menu state, so a signed document can get here. The
        /// container's InvalidOperationException is then turned into an error message when the
        /// document has signatures, and rethrown otherwise.
        /// </summary>
        private void DeleteDoc_Click(object sender, EventArgs e)
        {
            if (sender == tsbtnDeleteDoc)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_DeleteDocumentFromButton);
            }
            else if (sender == tsmiDeleteDoc)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_DeleteDocumentFromMenu);
            }
            else if (sender == highlightableTree)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_DeleteDocumentFromView);
            }
            ASiCDocument doc = SelectedDocument;
            if (doc == null)
            {
                return;
            }
            using (YesNoDialog dlg =
                new YesNoDialog(String.Format(mLoc.delete_document_warning, Path.GetFileName(doc.PathInContainer)),
                        mLoc.delete_document, SystemIcons.Question, null))
            {

                if (dlg.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.Yes)
                {
                    return;
                }
            }
            try
            {
                // Dropped from the synchronizer before removal, so Activate will not try to import
                // an edit into a removed document.
                mEditorSynchronizer.Remove(SelectedDocument);
                doc.Remove();
                mInfo.HasChanges = true;
                mInfo.HasBackupChanges = true;
                RefreshView();
            }
            catch (InvalidOperationException)
            {
                if (doc.GetSignatures().Count > 0)
                {
                    MessageBox.Show(Application.OpenForms["MainForm"], 
                        mLoc.delete_document_error, mLoc.delete_document, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// Raises the event with the shared args, whose FilePath tsmiCreateAck_Click sets just
        /// before.
        /// </summary>
        protected void OnAcknowledgementCreate()
        {
            if (AcknowledgementCreateEvent != null)
            {
                AcknowledgementCreateEvent(this, mAcknowledgementCreateEventArgs);
            }
        }
        /// <summary>
        /// Shows the signing-properties dialog with comments disabled. The comment output is
        /// discarded. Returns false when the user cancels.
        /// </summary>
        private bool GetSignProperties(out SignProperties signProperties)
        {
            using (SignPropertiesDialog dlgProps = new SignPropertiesDialog())
            {
                dlgProps.CommentEnabled = false;

                SignatureComment sigComment;
                bool canceled;
                dlgProps.GetSignProperties(out signProperties,
                    out sigComment,
                    out canceled);

                return !canceled;
            }
        }
        /// <summary>
        /// Creates one XAdES signature over all given documents. The order is properties dialog,
        /// role-certificate callbacks on the session, then the signing run. The finally block
        /// clears the callbacks and refreshes the tree on every exit, including cancel. A
        /// registration error shows a warning. Any other error is reported against the container
        /// title when several documents were given, or against the single document's path.
        /// </summary>
        private void Sign(IEnumerable<ASiCDocument> docsToSign)
        {
            SignProperties signProperties;
            Statistic.Sign();
            try
            {

                if (!GetSignProperties(out signProperties))
                {
                    return;
                }

                var roleCertCallbacks = new RoleCertDefaultCallbacks(this, mXSignSession);
                mXSignSession.SetRoleCertCallbacksEx(roleCertCallbacks.SelectRoleCallback, roleCertCallbacks.StoreUpdatedDataEx, roleCertCallbacks.HandleRoleCertError, roleCertCallbacks.ClearCache);

                // Cancel in the status window returns before the change flags are set, leaving
                // them as they were.
                if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.signature, mXSignSession,
                () => mASiCContainer.Sign(docsToSign, null, XS_SIG_TYPE.XS_SIG_TYPE_XADES, signProperties)) == DialogResult.Cancel)
                {
                    return;
                }
                mInfo.HasChanges = true;
                mInfo.HasBackupChanges = true;
            }
            catch (CertNotRegisteredException cne)
            {
                if (!ClientRegistration.Instance.ClientIsRegistered)
                {
                    MessageBox.Show(this, mLoc.cert_not_registered, mLoc.sign,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show(this, cne.Message, mLoc.sign,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return;
            }
            catch (Exception e)
            {
                if (docsToSign.Count() > 1)
                {
                    ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Signature, e, mInfo.Title, "", "");
                }
                else
                {
                    ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Signature, e, docsToSign.ElementAt(0).PathInContainer, "", "");
                }
                return;
            }
            finally
            {
                mXSignSession.ResetRoleCertCallbacks();
                RefreshView();
            }
        }
        /// <summary>
        /// With the root selected, signs all signable documents with one signature. With a document
        /// selected, signs only that document. Folder nodes and other nodes do nothing. The
        /// node-type check runs before the AdES-type permission check.
        /// </summary>
        private void Sign_Click(object sender, EventArgs e)
        {
            ASiCDocument doc = highlightableTree.SelectedNode.Tag as ASiCDocument;
            if (doc == null && highlightableTree.SelectedNode != mRoot)
            {
                return;
            }

            if (!ClientRegistration.Instance.CheckIfAdESTypeIsAllowed())
            {
                return;
            }
            if (sender == tsbtnSign)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_SignSelectedDocumentsFromButton);
            }
            else if (sender == tsmiSign)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_SignSelectedDocumentsFromMenu);
            }
            else if (sender == ctsmiSign)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_SignSelectedDocumentsFromContextMenu);
            }
            if (highlightableTree.SelectedNode == mRoot)
            {
                Sign(GetAllSignableDocuments());
            }
            else
            {
                List<ASiCDocument> docs = new List<ASiCDocument>(1) { doc };
                Sign(docs);
            }
        }
        /// <summary>
        /// Signs each signable document with its own signature, unlike the root case of Sign_Click,
        /// which makes one signature for all. If the chosen certificate belongs to the key storage
        /// provider named in the KSP wrapper, signing is remote: only the public certificate goes
        /// to the session under a new mass-signing ID, the hashes are signed afterwards in one
        /// batch, and the resulting values are written back. Otherwise MassSigning prepares the
        /// session with the certificate.
        /// </summary>
        private void SignAll_Click(object sender, EventArgs e)
        {
            SignProperties signProperties;
            if (!ClientRegistration.Instance.IsRegistered() || !ClientRegistration.Instance.CheckIfAdESTypeIsAllowed())
            {
                return;
            }
            if (sender == tsbtnSignAll)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_SignAllDocumentsFromButton);
            }
            else if (sender == tsmiSignAll)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_SignAllDocumentsFromMenu);
            }
            Statistic.Sign();
            if (!GetSignProperties(out signProperties))
            {
                return;
            }
            var form = Application.OpenForms["MainForm"];
            EncryptionCertSelectDialog.RightClick();
            X509Certificate2 signerCert = MassSigning.GetSignerCertificate(form);
            if (signerCert == null)
            {
                return;
            }
            bool isRemoteSign = false;
            if (signerCert.GetProviderName() == FenlevelKSPWrapper.KSP_PROVIDER_NAME)
            {
                isRemoteSign = true;
            }
            X509Certificate2 nonSmartcardLinkedPublicKeyCert = null;
            if (isRemoteSign)  // NEM kartyahasznalat
            {
                // Copy of the certificate holding only its public part, exported as a plain
                // certificate, for the remote path.
                nonSmartcardLinkedPublicKeyCert = new X509Certificate2(signerCert.Export(X509ContentType.Cert));
            }
            if (isRemoteSign)
            {
                mXSignSession.SetMassSigningSessionID(Guid.NewGuid().ToString());
                mXSignSession.SetSigningCertificate(nonSmartcardLinkedPublicKeyCert, null, null);
            }
            else
            {
                if (!MassSigning.PrepareForMassSigning(form, mXSignSession, signerCert))
                {
                    return;
                }
            }
            try
            {
                LongProcessWithStatus.Show(form, mLoc.signature, mXSignSession, delegate()
                {
                    // One array slot is reused, so each Sign call covers exactly one document.
                    var docs = new ASiCDocument[1];
                    foreach (ASiCDocument document in GetAllSignableDocuments())
                    {
                        if (!document.PathInContainer.StartsWith("META-INF" + "/"))
                        {
                            docs[0] = document;
                            mASiCContainer.Sign(docs, null, XS_SIG_TYPE.XS_SIG_TYPE_XADES, signProperties);
                        }
                    }
                    if (isRemoteSign)
                    {
                        IntPtr pKSPInterface = IntPtr.Zero;
                        // If the key storage interface cannot be obtained, the delegate returns
                        // and the signatures created above keep no signed hash.
                        if (FenlevelKSPWrapper.GetKeyStorageInterface(null, out pKSPInterface, 0) != 0)
                        {
                            return;
                        }

                        var unsignedSignatures = mASiCContainer.GetUnsignedSignatures();

                        // Base64 hashes of every signature still waiting for a value, with
                        // newlines removed so each fits on one line of the multi-string.
                        var hashListEnum = unsignedSignatures.Select(new Func<IASiCSignature, int, string>(
                                            delegate(IASiCSignature signature, int i)
                                            {
                                                return signature.GetUnsignedHashBase64().Replace("\n", "");
                                            }
                                        ));
                        IntPtr signedHashesPtr = IntPtr.Zero;
                        // Multi-string form: entries separated by NUL plus one closing NUL. For
                        // example, h1 and h2 become "h1\0h2\0".
                        var toBeSigned = String.Join("\0", hashListEnum) + '\0';
                        if (FenlevelKSPWrapper.FenlevelKSPSignHashesBase64(CertificateManagement.getPEMFromCert(signerCert), "2.16.840.1.101.3.4.2.1", toBeSigned,
                                        out signedHashesPtr, 0, IntPtr.Zero) == 0)
                        {
                            var hashList = FenlevelKSPWrapper.ExtractMultiString(signedHashesPtr);

                            int counter = 0;
                            // Values are assigned by position, so the n-th returned entry goes to
                            // the n-th unsigned signature, and the result buffer is freed
                            // afterwards.
                            foreach (ISignature unsignedSignature in unsignedSignatures)
                            {
                                unsignedSignature.SetSignedHashBase64(hashList.ElementAt(counter++));
                            }
                            FenlevelKSPWrapper.FenlevelKSPFreeBuffer(signedHashesPtr);
                        }
                    }
                });
            }
            catch (XSignException ex)
            {
                MessageBox.Show(form, ex.Message,
                        mLoc.ResourceManager.GetString("create_sig"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // Runs on success, cancel and error alike. The mass-signing session is reset and
                // the container is marked changed.
                MassSigning.ResetMassSigningSession(mXSignSession);
                mInfo.HasChanges = true;
                mInfo.HasBackupChanges = true;
                RefreshView();
            }
        }
        /// <summary>
        /// Counts the button, context-menu or menu origin, then validates.
        /// </summary>
        private void ValidateSignature_Click(object sender, EventArgs e)
        {
            if (sender == tsbtnValidateSignature)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_ValidateSignatureFromButton);
            }
            else if (sender == ctsmiValidateSignature)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_ValidateSignatureFromContextMenu);
            }
            else if (sender == tsmiValidateSignature)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_ValidateSignatureFromMenu);
            }
            ValidateSignature();
        }
        /// <summary>
        /// Validates the selected signature, or every signature in the container when none is
        /// selected. In the second case res keeps the last non-OK result, so OK, X, OK, Y reports
        /// Y, and a container without signatures reports OK. Revocation checking is switched to the
        /// validation setting for the run and back to the signing setting in finally, after which
        /// the signing settings are reapplied and the tree is rebuilt.
        /// </summary>
        public void ValidateSignature()
        {
            ASiCSignature sig = SelectedSignature;

            var res = XSignSignatureValidationResult.OK;
            using (var revSettings = new RevocationSettings(false))
            {
                Statistic.ValidateSignature(revSettings);
                mXSignSession.SetRevocationCheckingMode(revSettings.RevocationStatusCheck);
                try
                {
                    // Decided before the delegate runs, because the all-signatures loop reassigns
                    // sig. After the loop sig is the last signature visited.
                    bool oneSig = (sig != null);
                    if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"],mLoc.signature_verification,
                                       mXSignSession,
                                       delegate()
                                           {
                                               if (!oneSig)
                                               {
                                                   XSignSignatureValidationResult subres =XSignSignatureValidationResult.OK;
                                                   foreach(var s in mASiCContainer.GetAllSignatures())
                                                   {
                                                       sig = (ASiCSignature)s;
                                                       // The session's AdES type is set to each signature's
                                                       // own type before that signature is validated.
                                                       mXSignSession.SetAdESType(sig.AdesType);
                                                       subres = sig.Validate();
                                                       if(subres != XSignSignatureValidationResult.OK)
                                                       {
                                                           res = subres;
                                                       }
                                                   }
                                               }
                                               else
                                               {
                                                   mXSignSession.SetAdESType(sig.AdesType);
                                                   res = sig.Validate();
                                               }
                                           }
                               ) == DialogResult.Cancel)
                    {
                        return;
                    }
                    
                    SignatureValidationResultHandler.HandleValidationResult(res, oneSig, oneSig ? sig.Title : "");
                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.SignatureValidating, e, sig.Title, "", "");
                }
                finally
                {
                    mXSignSession.SetRevocationCheckingMode(revSettings.RevocationStatusCheckSign);
                    XSignSessionEx.ApplySigningSettings(mXSignSession);
                    RefreshView();
                }
            }
        }
        /// <summary>
        /// Removes the selected signature after a confirmation that is always shown.
        /// RemoveSignature, in contrast, asks only for signatures covering several documents.
        /// </summary>
        private void DeleteSignature_Click(object sender, EventArgs e)
        {
            ASiCSignature sig = SelectedSignature;
            if (sig == null)
            {
                return;
            }
            if (sender == tsmiDeleteSignature)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_DeleteSignatureFromMenu);
            }
            else if (sender == ctsmiDeleteSignature)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_DeleteSignatureFromContextMenu);
            }
            else if (sender == highlightableTree)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_DeleteSignatureFromView);
            }
            using (YesNoDialog dlg = new YesNoDialog(
                    mLoc.delete_signature_confirmation, mLoc.delete_signature, SystemIcons.Question, null))
            {

                if (dlg.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.Yes)
                {
                    return;
                }
            }
            sig.Remove();
            mInfo.HasChanges = true;
            mInfo.HasBackupChanges = true;
            RefreshView();
        }

        /// <summary>
        /// Opens a dialog listing the signature's attached certificates, CRLs, OCSP responses,
        /// timestamps and attribute certificates. The dialog image is the same icon the tree uses
        /// for this signature.
        /// </summary>
        private void SignatureDetails_Click(object sender, EventArgs e)
        {
            ASiCSignature sig = SelectedSignature;
            if (sig == null)
            {
                return;
            }
            if (sender == ctsmiSignatureDetails)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_SignatureDetailsFromContextMenu);
            }
            else if (sender == tsmiSignatureDetails)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_SignatureDetailsFromMenu);
            }
            using (SignatureDetailsDialog dlg = new SignatureDetailsDialog())
            {
                dlg.SignatureTitle = sig.Title;
                if (IsTimestamp(sig))
                {
                    dlg.SignatureImage = mFileIconCache32x32.Images.Images["ts"];
                }
                else
                {
                    dlg.SignatureImage = mFileIconCache32x32.Images.Images[IconCache.GetSigImgKey(sig.AdesType)];
                }
                dlg.SetData(sig.GetAttachedCertificates(),
                            sig.GetAttachedCRLs(),
                            sig.GetAttachedOCSPs(),
                            sig.GetAttachedTimeStamps(),
                            sig.GetAttachedAttributeCertificates());                            
                dlg.ShowDialog(Application.OpenForms["MainForm"]);
            }
        }

        /// <summary>
        /// Exports the selected document to a synchronizer temp file for an external editor.
        /// Documents at or above DocSizeLimit are refused, the same bound that stops the plain
        /// preview. Nothing changes in the container here, because Activate imports the edit later.
        /// </summary>
        private void EditDocument_Click(object sender, EventArgs e)
        {
            ASiCDocument doc = SelectedDocument;
            if (doc == null)
            {
                return;
            }
            if (sender == tsmiEditDocument)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_EditDocumentFromMenu);
            }
            else if (sender == highlightableTree)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_EditDocumentFromView);
            }
            if (doc.FileSize >= mASiCContainer.DocSizeLimit)
            {
                MessageBox.Show(this, mLoc.size_limit, mLoc.edit, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ProgressDialog.ShowProgressDialog(this, mLoc.document_open, delegate(IAsyncOperation<ProgressChangedArgsEx> asyncOp)
            {
                lock (mEditorSynchronizer)
                {
                    FileInfo destFile;
                    // Without an extension of its own, the temp file's extension is calculated
                    // from the container path.
                    if (doc.Extension == "")
                    {
                        destFile = mEditorSynchronizer.CreateTempFileInfo(FileUtils.CalculateExtension(doc.PathInContainer), doc.PathInContainer);
                    }
                    else
                    {
                        destFile = mEditorSynchronizer.CreateTempFileInfo(doc.Extension, doc.PathInContainer);
                    }
                    doc.Save(destFile.FullName);
                    // The document and its temp file are registered together inside the lock on
                    // the synchronizer.
                    mEditorSynchronizer.Add(destFile, doc);
                }
            });
        }

        /// <summary>
        /// Shows the signer certificate of the selected signature. If the signature returns no
        /// certificate, nothing is shown.
        /// </summary>
        private void CertificateDetails_Click(object sender, EventArgs e)
        {
            ASiCSignature sig = SelectedSignature;
            if (sig == null)
            {
                return;
            }
            if (sender == tsmiCertificateDetails)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_CertificateDetailsFromMenu);
            }
            else if (sender == ctsmiCertificateDetails)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_CertificateDetailsFromContextMenu);
            }
            else if (sender == highlightableTree)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_CertificateDetailsFromView);
            }
            X509Certificate2 cert = sig.GetCertificate();
            if (cert == null)
            {
                return;
            }
            X509UI.DisplayCertificate(this, cert);
        }
        /// <summary>
        /// Clicks more than icon width + 3 px left of the node's text bounds are ignored. With 16
        /// px icons and Bounds.X = 60, clicks at X &lt; 41 do nothing. A document opens for
        /// editing, a signature shows its certificate, and an attribute certificate opens its
        /// dialog. mSelectedAttrCert is overwritten on every double click that passes the check.
        /// </summary>
        private void highlightableTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            int iconWidth = mFileIconCache16x16.Images.ImageSize.Width + 3;
            if (e.Location.X < e.Node.Bounds.X - iconWidth)
            {
                return;
            }
            if (e.Node.Tag is ASiCDocument) //doksi
            {
                EditDocument_Click(sender, e);
            }
            else if (e.Node.Tag is ISignature) //sig
            {
                CertificateDetails_Click(sender, e);
            }

            mSelectedAttrCert = e.Node.Tag as AttachedAttributeCert;
            if (mSelectedAttrCert != null)
            {
                tsmiAttr_Click(sender, e);
                return;
            }
        }

        /// <summary>
        /// Creates an acknowledgement from the saved container file, so there must be a file and no
        /// unsaved changes. The properties dialog is used only for its cancel answer. The result
        /// goes next to the container with the acknowledgement extension. If that file exists,
        /// answering No lets the user pick another path (cancel leaves), and any other answer
        /// overwrites it. The event is raised only after a successful save, outside the try.
        /// </summary>
        private void tsmiCreateAck_Click(object sender, EventArgs e)
        {
            if (!ClientRegistration.Instance.CheckIfAdESTypeIsAllowed())
            {
                return;
            }
            bool res = false;
            if (sender == tsbtnCreateAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_CreateAcknowledgementFromButton);
            }
            else if (sender == ctsmiCreateAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_CreateAcknowledgementFromContextMenu);
            }
            else if (sender == tsmiCreateAck)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_CreateAcknowledgementFromMenu);
            }
            if (mInfo.HasChanges || mInfo.File == null)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.doc_must_be_saved, mLoc.create_ack, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            bool canceled;
            using (SignPropertiesDialog dlgProps = new SignPropertiesDialog())
            {
                dlgProps.CommentEnabled = false;
                SignProperties signProperties;
                SignatureComment sigComment;
                dlgProps.GetSignProperties(out signProperties,
                    out sigComment,
                    out canceled);
            }
            if (canceled)
            {
                return;
            }
            Acknowledgement acknowledgement = null;
            try
            {
                if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.create_ack, mXSignSession,
                delegate()
                {
                    // Works on the file on disk, which is why unsaved changes are refused above.
                    acknowledgement = mXSignSession.CreateAcknowledgement(mInfo.File.FullName, new AdvancedSettings(false).AcknowledgementVersion);
                }) == DialogResult.Cancel)
                {
                    return;
                }
                if (acknowledgement != null)
                {
                    //.zip --> .ack, ha egyáltalán nem létezik
                    String ackFile = Path.ChangeExtension(mInfo.File.FullName, DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION);
                    if (File.Exists(ackFile))
                    {
                        DialogResult result;
                        using (YesNoDialog ynd = new YesNoDialog(String.Format(mLoc.ack_overwrite, ackFile), mLoc.create_ack, SystemIcons.Question, null))
                        {
                            result = ynd.ShowDialog(Application.OpenForms["MainForm"]);
                        }
                        if (result == DialogResult.No)
                        {
                            using (SaveFileDialog save = new SaveFileDialog())
                            {
                                save.Filter = String.Format("{0} (*{1})|*{1}", mLoc.acknowledgement_msg, DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION);
                                save.DefaultExt = DocumentType.ACKNOWLEDGEMENT_FILE_EXTENSION;
                                save.FileName = Path.GetFileNameWithoutExtension(mInfo.File.FullName);
                                if (save.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                                {
                                    ackFile = save.FileName;
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                    }
                    acknowledgement.Save(ackFile);
                    mAcknowledgementCreateEventArgs.FilePath = ackFile;

                    res = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.AcknowledgementCreating, ex, mInfo.File.Name, "", "");
            }
            finally
            {
                // The acknowledgement is disposed on every path, including after a failed save.
                if (acknowledgement != null)
                {
                    acknowledgement.Dispose();
                }
                RefreshView();
            }
            if (res)
            {
                OnAcknowledgementCreate();
            }
        }

        /// <summary>
        /// Keyboard commands. Modifiers must match exactly, so Ctrl+Shift+V does not paste. Delete
        /// removes the selected document, or else the selected signature. Ctrl+Enter signs. Enter
        /// edits a document or opens the attribute certificate. Ctrl+V inserts files from the
        /// clipboard. Ctrl+C copies the document to the clipboard as a file. Ctrl+E and Ctrl+K
        /// export. Ctrl+B opens the file picker and Ctrl+Shift+B starts the scanner.
        /// </summary>
        private void highlightableTree_KeyDown(object sender, KeyEventArgs e)
        {
            bool bCtrl = (Control.ModifierKeys == Keys.Control);
            bool bCtrlShift = (Control.ModifierKeys == (Keys.Control | Keys.Shift));
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    if (SelectedDocument != null)
                    {
                        DeleteDoc_Click(sender, e);
                    }
                    else if (SelectedSignature != null)
                    {
                        DeleteSignature_Click(sender, e);
                    }
                    break;
                case Keys.Enter:
                    if (bCtrl)
                    {
                        Statistic.IncrementCounter(Statistic.CounterName.ASiC_SignFromHotKey);
                        Sign_Click(sender, e);
                    }
                    else if (SelectedDocument != null)
                    {
                        EditDocument_Click(sender, e);
                    }
                    else if (mSelectedAttrCert != null)
                    {
                        tsmiAttr_Click(sender, e);
                    }
                    break;
                case Keys.V:    //CTRL + V, Paste from clipboard
                    if (bCtrl && Clipboard.ContainsFileDropList() && tsbtnInsertDoc.Enabled)
                    {
                        string[] paths = Clipboard.GetFileDropList().Cast<string>().ToArray();
                        string[] titles = new string[] { };
                        InsertDoc(paths, titles);
                    }
                    break;
                case Keys.C:
                    if (bCtrl)
                    {
                        // The document is written to the temp directory under its container path,
                        // for example "docs/a.pdf" becomes <temp>\docs\a.pdf, and that file is put
                        // on the clipboard as a file drop. A path that resolves outside the temp
                        // directory is skipped.
                        var doc = highlightableTree.SelectedNode.Tag as ASiCDocument;
                        if (doc == null)
                        {
                            break;
                        }
                        string tempPath = GetTempPathForDocument(doc.PathInContainer);
                        if (tempPath == null)
                        {
                            break;
                        }
                        var temp = new TempFile(tempPath);
                        doc.Save(temp.Path);
                        mPreviewTempDocs.Add(temp.Path);
                        Clipboard.SetFileDropList(new System.Collections.Specialized.StringCollection { temp.Path });
                    }
                    break;
                case Keys.E:    //CTRL + E, Export
                case Keys.K:
                    if (tsbtnExportDoc.Enabled && bCtrl)
                    {
                        Statistic.IncrementCounter(Statistic.CounterName.ASiC_ExportDocumentFromHotKey);
                        ExportDoc_Click(sender, e);
                    }
                    break;
                // Both branches count as scanner use, but Ctrl+B opens the file dialog and only
                // Ctrl+Shift+B starts the scanner.
                case Keys.B:    // CTRL + SHIFT + B, Scan into PDF
                    if (tsbtnInsertDoc.Enabled)
                    {
                        if (bCtrl)
                        {
                            Statistic.IncrementCounter(Statistic.CounterName.ASiC_ScannerFromHotKey);
                            InsertDoc_Click(sender, e);
                        }
                        else if (bCtrlShift)
                        {
                            Statistic.IncrementCounter(Statistic.CounterName.ASiC_ScannerFromHotKey);
                            InsertFromScanner_Click(sender, e);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Hands the saved container file to MAPI asynchronously. Unsaved or never-saved containers
        /// are refused first.
        /// </summary>
        private void sendMail_Click(object sender, EventArgs e)
        {
            if (sender == ctsmiSendAsEmail)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_SendMailFromContextMenu);
            }
            else if (sender == tsmiSendAsEmail)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_SendMailFromMenu);
            }
            else if (sender == tsbtnSendAsEmail)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_SendMailFromButton);
            }
            if (mInfo.HasChanges || mInfo.File == null)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.doc_must_be_saved, mLoc.send, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MAPI.SendMailAsync(new MAPIStructure(mInfo.File.FullName, "", ""));
        }

        /// <summary>
        /// Posts the saved container file to the URL from the dialog. A returned body is written to
        /// a temp file typed by its MIME type and opened with the shell. Errors go to the common
        /// exception handler.
        /// </summary>
        private void sendOnline_Click(object sender, EventArgs e)
        {
            if (sender == ctsmiSendOnline)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_SendOnlineFromContextMenu);
            }
            else if (sender == tsmiSendOnline)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_SendOnlineFromMenu);
            }
            if (mInfo.HasChanges || mInfo.File == null)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.doc_must_be_saved, mLoc.send, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            using (var onlineDlg = new SendOnlineDialog())
            {
                if (onlineDlg.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                {
                    try
                    {
                        XSignDataResponse response = null;
                        LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.send, mXSignSession, delegate()
                            {
                                response = mXSignSession.SendDataOnlineV2(onlineDlg.URL, mInfo.File.FullName, null);
                            });
                        MessageBox.Show(Application.OpenForms["MainForm"], mLoc.send_success, mLoc.send, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        if (response != null && response.Response != null)
                        {
                            Dalbetec.OperatingSystem.Shell.Open(new TempFileFromMimeType(response.Response, response.MimeType).Path);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Send, ex, mInfo.Title, "", "");
                    }
                }
            }
        }

        /// <summary>
        /// Dragging starts from the node captured at left mouse-down, not from the selected node.
        /// The document is written to a temp path that mirrors its container path, registered for
        /// deletion, and offered as a copy-only file drop from the parent control.
        /// </summary>
        private void highlightableTree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            if (mLastSelectedNode == null || mLastSelectedNode.Tag == null)
            {
                return;
            }
            var doc = mLastSelectedNode.Tag as ASiCDocument;
            if (doc == null)
            {
                return;
            }
            string tempPath = GetTempPathForDocument(doc.PathInContainer);
            if (tempPath == null)
            {
                return;
            }
            var temp = new TempFile(tempPath);
            doc.Save(temp.Path);
            mPreviewTempDocs.Add(temp.Path);
            var fileList = new System.Collections.Specialized.StringCollection { temp.Path };
            Parent.DoDragDrop(new DataObject(DataFormats.FileDrop, fileList.Cast<string>().ToArray()),
                   DragDropEffects.Copy);
        }

        /// <summary>
        /// Resolves the container path against the temp directory and returns null when the result
        /// leaves it. The trailing separator on the prefix stops a sibling such as "C:\TempOther"
        /// from matching "C:\Temp". Examples: "docs/a.pdf" gives "C:\Temp\docs\a.pdf", while
        /// "../x.pdf" resolves to "C:\x.pdf" and yields null. The prefix test ignores case.
        /// </summary>
        private static string GetTempPathForDocument(string pathInContainer)
        {
            string baseDir = Path.GetFullPath(Folders.TempDirectory.FullName);
            string prefix = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? baseDir : baseDir + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, pathInContainer));
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return fullPath;
        }

        /// <summary>
        /// File drops are shown as copy and any other data as move. Only file drops are handled on
        /// drop.
        /// </summary>
        private void highlightableTree_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// Dropped files are inserted under their own names. The effect is reset to None
        /// afterwards.
        /// </summary>
        private void highlightableTree_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                string[] titles = new string[] { };
                InsertDoc(files, titles);
            }
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Counts the origin, then starts the scanner program by its bare file name, so it is
        /// looked up the way Process.Start looks up a relative executable.
        /// </summary>
        private void InsertFromScanner_Click(object sender, System.EventArgs e)
        {
            if (sender == tsbtnScanner)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_ScannerFromButton);
            }
            else if (sender == ctsmiScanner)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_ScannerFromContextMenu);
            }
            else if (sender == tsmiScanner)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_ScannerFromMenu);
            }
            System.Diagnostics.Process.Start("EszignoScanner.exe");
        }

        /// <summary>
        /// Opens the dialog for mSelectedAttrCert, which the click, key and double-click paths set
        /// before calling this.
        /// </summary>
        private void tsmiAttr_Click(object sender, System.EventArgs e)
        {
            Statistic.IncrementCounter(Statistic.CounterName.ASiC_AttributeCertView);

            using (AttributeCertDialog dlg = new AttributeCertDialog(mSelectedAttrCert))
            {
                dlg.ShowDialog(Application.OpenForms["MainForm"]);
            }
        }

        /// <summary>
        /// A collapse started by a double click is cancelled once, and the flag is cleared. The
        /// top-level node can never be collapsed.
        /// </summary>
        private void highlightableTree_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            if (mPreventCollapse)
            {
                e.Cancel = true;
                mPreventCollapse = false;
            }
            if (e.Node.Level == 0)
            {
                e.Cancel = true;
            }
        }
        
        #region ESignProtocol

        /// <summary>
        /// Signs through the mobile protocol: the selected document alone, or every signable
        /// document when none is selected. The information dialog is skipped when the "don't ask
        /// again" registry value exists. The first callback creates the signature and returns its
        /// unsigned hash. The second one stores the signed hash without a timestamp and marks
        /// success. If no signed hash arrives, the finally block removes the half-made signature.
        /// </summary>
        private void SignMobile_Click(object sender, EventArgs e)
        {
            var docsToSign = new List<ASiCDocument>();
            IASiCSignature sig = null;
            bool isSigOK = false;

            if (!ClientRegistration.Instance.CheckIfAdESTypeIsAllowed())
            {
                return;
            }
            if (sender == tsbtnMobileSign)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_ESignFromButton);
            }
            else if (sender == ctsmiMobile)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_ESignFromContextMenu);
            }
            else if (sender == tsmiMobile)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_ESignFromMenu);
            }
            Statistic.Sign();

            // The info dialog is shown only when the key or its value is missing. Any value,
            // whatever its content, suppresses it.
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REG_KEY_DONTASKAGAIN))
            using (var infoDlg = new SignMobileInformation())
            {
                if (key == null || key.GetValue(REG_KEY_MOBILE_SIGN) == null)
                {
                    if (infoDlg.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }
            try
            {
                string title = null;
                if (SelectedDocument != null)
                {
                    title = SelectedDocument.PathInContainer;
                    docsToSign.Add(SelectedDocument);
                }
                else
                {
                    title = mInfo.Title;
                    docsToSign = GetAllSignableDocuments();
                }
                SignProperties signProperties;
                if (!GetSignProperties(out signProperties))
                {
                    return; // Cancel
                }

                LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.signature, mXSignSession, delegate()
                {
                    List<string> infoToBeSigned = new List<string>() { title };
                    ESignProtocol.CreateMobileSignature(ParentForm, mXSignSession, infoToBeSigned, delegate
                    {
                        // Signature type is forced for this signature, and the stored signing
                        // settings are reapplied right after Sign so later operations use them
                        // again.
                        mXSignSession.SetSignatureType(new SignatureType(1, TypeOfAdES.ADES_TYPE));
                        sig = mASiCContainer.Sign(docsToSign, null, XS_SIG_TYPE.XS_SIG_TYPE_XADES, signProperties);
                        XSignSessionEx.ApplySigningSettings(mXSignSession);
                        return new List<string> { sig.GetUnsignedHashBase64() };
                    },
                    delegate(List<string> hashList)
                    {
                        if (hashList.Count() > 0)
                        {
                            sig.SetSignedHashBase64(hashList[0], AddTimeStamp.ADDTS_NONE);
                            isSigOK = true;
                        }
                    });
                });
                mInfo.HasChanges = true;
                mInfo.HasBackupChanges = true;
            }
            catch (BadUserPassException)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.ResourceManager.GetString("bad_user_pass"),
                        mLoc.error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Signature, ex, SelectedDocument != null ? SelectedDocument.PathInContainer : mInfo.Title, "", "");
            }
            finally
            {
                if (!isSigOK && sig != null)
                {
                    sig.Remove();
                }
            }
            RefreshView();
        }
        // Reg key for the "dont ask again" settings
        public static readonly string REG_KEY_DONTASKAGAIN = "SOFTWARE" + '\\' + "Dalbetec" + '\\' + "e-Szigno" + '\\' + "3.0" + '\\' + "DontAskAgainSettings";
        /// <summary>
        /// Name of the value under REG_KEY_DONTASKAGAIN whose presence skips the mobile-signing
        /// information dialog.
        /// </summary>
        public static readonly string REG_KEY_MOBILE_SIGN = "SignMobileInformation";

        #endregion

        /// <summary>
        /// Builds the archive validation tree in the given TreeView from mValidationString. That
        /// field is set only by ValidateASiCCallback, so that callback has to succeed before this
        /// one is used. Problems are collected element by element into mValidationResult.
        /// </summary>
        private ViewOfValidated CollectElementsCallback(TreeView t)
        {
            var cValid = new ASiCValidationResult(mInfo.Title, mValidationString, null);

            t.ImageList = mFileIconCache16x16.Images;
            // elemenként gyűjti be a hibákat;, majd később összekombinálja az aláírással
            var viewOfValidated = new ViewOfValidated();
            viewOfValidated.mValidationResult = new List<ArchiveErrorElement>();
            viewOfValidated.mViewOfArchive = t;

            if (cValid != null)
            {
                ArchiveData.BuildValidationTree(viewOfValidated.mViewOfArchive.Nodes,
                    viewOfValidated.mValidationResult,
                    cValid,
                    ArchiveNodeType.ARCHIVE_NODE_TOP_OTHER,
                    mFileIconCache16x16, false);
            }
            return viewOfValidated;
        }

        /// <summary>
        /// Validates the saved container file in silent mode with revocation checking off. The file
        /// is wrapped Base64 into a new dossier and validated. In the XML result, the first element
        /// named "asic" is found, and the inner XML of its parent is stored in mValidationString.
        /// Returns false when no such element exists. The finally block restores non-silent mode
        /// and the signing revocation setting and reapplies the signing settings, and exceptions
        /// still reach the caller.
        /// </summary>
        private bool ValidateASiCCallback()
        {
            try
            {
                mXSignSession.SetWorkSilent(WorkMode.XS_SILENT);
                mXSignSession.SetSignatureType(new SignatureType(1, TypeOfAdES.ADES_TYPE));
                mXSignSession.SetRevocationCheckingMode(RevocationCheckingMode.XS_REV_CHECK_OFF);
                ES3Dossier doss = mXSignSession.NewDossier();
                doss.InsertDocument(mInfo.File.FullName, Transformations.Base64);
                string inner = doss.Validate(true, false, true, false);

                var doc = new XmlDocument();
                doc.LoadXml(inner);

                var nodes = doc.GetElementsByTagName("asic");
                if (nodes.Count == 0)
                {
                    return false;
                }
                mValidationString = nodes[0].ParentNode.InnerXml;
                return true;
            }
            finally
            {
                mXSignSession.SetWorkSilent(WorkMode.XS_NON_SILENT);
                using (var revSettings = new RevocationSettings(false))
                {
                    mXSignSession.SetRevocationCheckingMode(revSettings.RevocationStatusCheckSign);
                }
                XSignSessionEx.ApplySigningSettings(mXSignSession);
            }
        }

        /// <summary>
        /// Sends the saved container to an archive. It needs a saved file with no pending changes.
        /// Metadata is collected first, and its AdditionalData is read whatever the dialog returns.
        /// SendArchiveDialog gets the validation and tree-building callbacks. On OK, the default
        /// authentication certificate's handle (or a zero handle when none is configured) goes into
        /// the archive settings, the server's HTML answer is written to a temp "Archive.html" and
        /// opened, and a success message follows.
        /// </summary>
        private void sendToArchive_Click(object sender, EventArgs e)
        {
            if (sender == tsmiSendToArchive)
            {
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_SendToArchiveFromMenu);
            }
            if (mInfo.HasChanges || mInfo.File == null)
            {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.doc_must_be_saved,
                    mLoc.send, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Dictionary<string, string> additionalData = null;
            using (var dlgMetaData = new DossierMetaDataDialog(MetaDataEventArgs.OType.archive))
            {
                dlgMetaData.ShowDialog(Application.OpenForms["MainForm"]);
                additionalData = dlgMetaData.AdditionalData;
            }
            using (var dlg = new SendArchiveDialog(
                    delegate() { return ValidateASiCCallback(); }, 
                    delegate(TreeView t) { return CollectElementsCallback(t); }, mFileIconCache16x16, mXSignSession))
            {
                if (dlg.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK)
                {
                    try
                    {
                        if (LongProcessWithStatus.Show(Application.OpenForms["MainForm"], mLoc.send, mXSignSession, delegate()
                                    {
                                        var cert = new ArchiveSettings(false).GetDefaultAuthCert();
                                        ArchiveSettingsData archiveSettings; 

                                        if (cert == null)
                                        {
                                            IntPtr handle = new IntPtr(0);
                                            archiveSettings = new ArchiveSettingsData(dlg.ArchiveURL, handle);
                                        }
                                        else
                                        {
                                            archiveSettings = new ArchiveSettingsData(dlg.ArchiveURL, cert.Handle);
                                        }

                                        mXSignSession.SetArchiveSettings(archiveSettings);
                                        string sz = mXSignSession.SendDataOnline(dlg.ArchiveURL, mInfo.File.FullName, additionalData);
                                        string tempFilePath = new TempFileManager(Folders.TempDirectory.FullName).NewFile("Archive.html");
                                        File.WriteAllText(tempFilePath, sz);
                                        Dalbetec.OperatingSystem.Shell.Open(tempFilePath);
                                    }) == DialogResult.OK)
                        {
                            MessageBox.Show(Application.OpenForms["MainForm"], mLoc.send_success, mLoc.send, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(this, ExceptionHandler.OperationType.Send, ex, mInfo.Title, "", "");
                    }
                }
            }
        }
        /// <summary>
        /// Remembers the node under a left press for ItemDrag. A press with Clicks &gt; 1 sets
        /// mPreventCollapse, so the expand or collapse that a double click causes is cancelled
        /// once.
        /// </summary>
        private void highlightableTree_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                mLastSelectedNode = highlightableTree.GetNodeAt(e.X, e.Y);
            }
            if (e.Clicks > 1)
            {
                mPreventCollapse = true;
            }
            else
            {
                mPreventCollapse = false;
            }
        }

        /// <summary>
        /// An expand started by a double click is cancelled once. For the top-level node Cancel is
        /// then forced back to false, so the root can always be expanded.
        /// </summary>
        private void highlightableTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (mPreventCollapse)
            {
                e.Cancel = true;
                mPreventCollapse = false;
            }
            if (e.Node.Level == 0)
            {
                e.Cancel = false;
            }
        }
        /// <summary>
        /// After any key release, the panel is refreshed for the selected node, so arrow-key
        /// navigation updates the details. Command states are not recomputed here, and folder nodes
        /// leave the panel as it was.
        /// </summary>
        private void highlightableTree_KeyUp(object sender, KeyEventArgs e)
        {
            ASiCDocument docInfo = highlightableTree.SelectedNode.Tag as ASiCDocument;
            if (docInfo != null)
            {
                OnDocSelected(docInfo);
                return;
            }
            ASiCSignature sigInfo = highlightableTree.SelectedNode.Tag as ASiCSignature;
            if (sigInfo != null)
            {
                OnSigSelected(sigInfo);
                return;
            }
            if (highlightableTree.SelectedNode == mRoot)
            {
                OnRootSelected();
                return;
            }

            AttachedAttributeCert attributeCertInfo = highlightableTree.SelectedNode.Tag as AttachedAttributeCert;
            if (attributeCertInfo != null)
            {
                mSelectedAttrCert = attributeCertInfo;
                OnAttributeCertSelected(attributeCertInfo);
                return;
            }
        }

        /// <summary>
        /// Writes the AdES type and signature level into the signing settings. Only after that
        /// settings object is disposed are the signing settings applied to the session, so the next
        /// signature uses the new level.
        /// </summary>
        private void setAndSaveXadesType(XSignAdesType xSignAdesType, XSignSignatureLevel xSignSignatureLevel)
        {
            using (var signatureSettings = new SignatureSettings(true))
            {
                signatureSettings.XSignAdesType = xSignAdesType;
                signatureSettings.XSignSignatureLevel = xSignSignatureLevel;
            }
                XSignSessionEx.ApplySigningSettings(mXSignSession);
        }

        /// <summary>
        /// Runs the command of the toolbar button that owns the clicked level item, matched by the
        /// button's Name. An owner that matches none of the four names does nothing.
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
            else if (senderName == tsbtnSignAll.Name)
            {
                SignAll_Click(sender, e);
            }
            else if (senderName == tsbtnCreateAck.Name)
            {
                tsmiCreateAck_Click(sender, e);
            }
        }

        /// <summary>
        /// Basic level: the toolbar icons switch first, then BES/B_B is stored and applied, and
        /// only then does the owning button's command run, so it signs at this level.
        /// </summary>
        private void tsmiBesSign_Click(object sender, EventArgs e)
        {
            setIcons(XSignSignatureLevel.B_B);
            setAndSaveXadesType(XSignAdesType.XS_ADES_BES, XSignSignatureLevel.B_B);
            CallSignMethodBySender(sender, e, (sender as ToolStripMenuItem).OwnerItem.Name);
        }

        /// <summary>
        /// Timestamped level: B_T is paired with XS_ADES_T, with the same order of icon, save and
        /// command as the other level items.
        /// </summary>
        private void tsmiTSign_Click(object sender, EventArgs e)
        {
            setIcons(XSignSignatureLevel.B_T);
            setAndSaveXadesType(XSignAdesType.XS_ADES_T, XSignSignatureLevel.B_T);
            CallSignMethodBySender(sender, e, (sender as ToolStripMenuItem).OwnerItem.Name);
        }

        /// <summary>
        /// Archival level: B_LTA is paired with XS_ADES_A, with the same order of icon, save and
        /// command as the other level items.
        /// </summary>
        private void tsmiASign_Click(object sender, EventArgs e)
        {
            setIcons(XSignSignatureLevel.B_LTA);
            setAndSaveXadesType(XSignAdesType.XS_ADES_A, XSignSignatureLevel.B_LTA);
            CallSignMethodBySender(sender, e, (sender as ToolStripMenuItem).OwnerItem.Name);
        }
        /// <summary>
        /// Picks one of three icon sets for the four level-dependent buttons. Any level other than
        /// B_B, B_T or B_LTA leaves the current icons unchanged.
        /// </summary>
        private void setIcons(XSignSignatureLevel sigLevel)
        {
            switch (sigLevel)
            {
                case XSignSignatureLevel.B_B:
                    tsbtnSign.Image = global::Dalbetec.eSzigno.Client.Shared.Properties.Resources.pecset_F;
                    tsbtnMobileSign.Image = global::Dalbetec.eSzigno.Client.Shared.Properties.Resources.Phone_F;
                    tsbtnSignAll.Image = global::Dalbetec.eSzigno.Client.Shared.Properties.Resources.Multi_f;
                    tsbtnCreateAck.Image = global::Dalbetec.eSzigno.Client.Shared.Properties.Resources.Folder_F;
                    break;
                case XSignSignatureLevel.B_T:
                    tsbtnSign.Image = global::Dalbetec.eSzigno.Client.Shared.Properties.Resources.pecset_K;
                    tsbtnMobileSign.Image = global::Dalbetec.eSzigno.Client.Shared.Properties.Resources.Phone_K;
                    tsbtnSignAll.Image = global::Dalbetec.eSzigno.Client.Shared.Properties.Resources.Multi_k;
                    tsbtnCreateAck.Image = global::Dalbetec.eSzigno.Client.Shared.Properties.Resources.Folder_k;
                    break;
                case XSignSignatureLevel.B_LTA:
                    tsbtnSign.Image = global::Dalbetec.eSzigno.Client.Shared.Properties.Resources.pecset;
                    tsbtnMobileSign.Image = global::Dalbetec.eSzigno.Client.Shared.Properties.Resources.Phone;
                    tsbtnSignAll.Image = global::Dalbetec.eSzigno.Client.Shared.Properties.Resources.Multi;
                    tsbtnCreateAck.Image = global::Dalbetec.eSzigno.Client.Shared.Properties.Resources.Folder1;
                    break;
            }
        }

    }
}
