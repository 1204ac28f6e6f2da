/*
 * Shows the validation of documents before they are sent to the archive, and lets the user confirm
 * with Send or abort with Cancel. The constructor starts an AsyncWorker that runs the validator
 * callback in the background while a progress bar is shown. When the worker completes, OnCompleted
 * fills the tree through the view callback, lists each reported problem, and marks the affected
 * tree nodes with overlay icons. Cancellation is cooperative: CancelWork sets a volatile flag, and
 * the next status message from the signing session makes StatusHandler throw, which unwinds the
 * validation. Selecting a list entry highlights its tree node through a map from list items to
 * nodes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Dalbetec.Common;
using Dalbetec.Windows.Forms.Icons;

using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Implementing an archive send dialog.
    /// </summary>
    public class SendArchiveDialog : Form, IWorkingWindow<object>
    {
        /// <summary>
        /// Maps each problem entry in the list to the tree node it refers to. Entries without a
        /// node, such as metadata warnings, are left out, so selecting them highlights nothing.
        /// </summary>
        private Dictionary<ListViewItem, TreeNode> mHighlightNode;
        /// <summary>
        /// Registry value name that the constructor reads the archive address from.
        /// </summary>
        private String REGISTRY_ARCHIVE_URL = "ArchiveURL";

        /// <summary>
        /// Validation results from the last successful run, taken from the view object in
        /// OnCompleted.
        /// </summary>
        private List<ArchiveErrorElement> mErrorList;
        /// <summary>
        /// Shared icon cache that the tree's image keys resolve against; MakeErrorIcon and the
        /// expand/collapse handlers add entries to it.
        /// </summary>
        private FileIconCache mIcons;
        /// <summary>
        /// Tree node currently highlighted from the problem list, remembered so its colours can be
        /// reset when the selection changes.
        /// </summary>
        private TreeNode mSelected = null;
        /// <summary>
        /// Runs DoWork in the background; its CompletedEvent is handled by OnCompleted and detached
        /// again in Dispose.
        /// </summary>
        private AsyncWorker<object, ProgressChangedEventArgs, bool> mWorker;
        /// <summary>
        /// Fills the given tree view with the validated documents and returns the validation
        /// results that OnCompleted lists.
        /// </summary>
        private Func<TreeView, ViewOfValidated> mViewCallback;
        /// <summary>
        /// Performs the validation inside DoWork; its boolean result becomes the worker's result.
        /// </summary>
        private Func<bool> mValidatorCallback;
        /// <summary>
        /// Cancel request flag. It is written from the UI by CancelWork and read by StatusHandler
        /// while validation runs, so it is volatile and each read sees the latest write.
        /// </summary>
        private volatile bool mCancelled;

        /// <summary>
        /// Signing session passed in by the caller; StatusHandler is attached to its status
        /// messages for as long as the dialog lives.
        /// </summary>
        private XSignSession mXSignSession;

        private IContainer components;
        private TreeView tvTree;
        private Label label1;
        private Label label2;
        private ListView lvErrors;
        private Button btnCancel;
        private Button btnSend;
        private ProgressBar progressBar1;
        private Label label3;

        /// <summary>
        /// The address of the archive server.
        /// </summary>
        public string ArchiveURL { get; set; }

        #region IWorkingWindow members

        /// <inheritdoc />
        public AsyncWorker<object, ProgressChangedEventArgs, bool> Worker
        {
            get
            {
                return mWorker;
            }
            set
            {
                mWorker = value;
            }
        }

        /// <inheritdoc />
        public bool ActionCancelled
        {
            // Reads and writes the same flag that StatusHandler checks, so setting it to true
            // aborts validation at the next status message.
            get
            {
                return mCancelled;
            }
            set
            {
                mCancelled = value;
            }
        }
        #endregion IWorkingWindow members

        #region Icons
        /// <summary>
        /// image list intialisation for warning and error icones
        /// </summary>
        private void InitImageList()
        {
            // The keys "error", "warning" and "valid" must match the ImageKey values that
            // OnCompleted assigns to list items. A new list replaces the old one each time this is
            // called.
            ImageList iconsForList = new ImageList();

            iconsForList.Images.Add("error", Properties.Resources.error1);
            iconsForList.Images.Add("warning", Properties.Resources.warning1);
            iconsForList.Images.Add("valid", Properties.Resources.apply_1);

            lvErrors.SmallImageList = iconsForList;
            lvErrors.LargeImageList = iconsForList;
        }
        #endregion Icons

        /// <summary>
        /// Switches between the working state (false: list and tree disabled, progress bar and its
        /// label shown) and the ready state (true). The Send button is not touched here;
        /// OnCompleted enables it.
        /// </summary>
        private void SetControls(bool bEnabled)
        {
            lvErrors.Enabled = bEnabled;
            tvTree.Enabled = bEnabled;
            label1.Enabled = bEnabled;
            label2.Enabled = bEnabled;

            progressBar1.Visible = !bEnabled;
            label3.Visible = !bEnabled;
        }

        /// <summary>
        /// handles the exit circumstances of the form using and finalizing.
        /// It clean up the signature validation worker, and the events
        /// communicating with the XSign4Net API.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The session is handed in from outside, so the status handler is detached here to
            // stop the session from calling into a disposed form.
            if (disposing)
            {
                mXSignSession.StatusMessage -= StatusHandler;
                mWorker.CompletedEvent -= OnCompleted;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// gets the completed result of the background worker and sets the view accordingly
        /// </summary>
        /// <param name="sender">the completed worker</param>
        /// <param name="completedEventArgs">completed event arguments</param>
        public void OnCompleted(AsyncWorker<object, ProgressChangedEventArgs, bool> sender, AsyncWorkResult<bool> completedEventArgs)
        {
            // If validation failed, only a warning is shown. The controls stay disabled and Send
            // stays off, so the user can only cancel.
            if (!completedEventArgs.Result)
            {
                MessageBox.Show(this, LocalizedString.Instance.archive_error, LocalizedString.Instance.archive_title,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            btnSend.Enabled = true;
            // The view callback fills the tree and returns the validation results. The tree has to
            // be populated first, because the result elements refer to its nodes.
            var viewObject = mViewCallback(tvTree);
            mErrorList = viewObject.mValidationResult;
            tvTree.ShowRootLines = false;
            tvTree.ExpandAll();
            
            // Installs the status images before any list item asks for them by key.
            InitImageList();

            // A new map is built on each completion, so items from an earlier run are not kept.
            mHighlightNode = new Dictionary<ListViewItem, TreeNode>();
            //in case of error, we highlight the listview items and the nodes who share same text, and the same image, with error or warning
            //this is the only thing we can use to identify the correct node
            foreach(var ele in viewObject.mValidationResult)
            {
                switch(ele.mErrType)
                {
                    case ArchiveErrorType.ARCHIVE_DOC_NOT_SIGNED:
                    case ArchiveErrorType.ARCHIVE_DOC_SIGN_INVALID:
                    case ArchiveErrorType.ARCHIVE_NOT_APPLICABLE:
                    case ArchiveErrorType.ARCHIVE_TIMESTAMP_WARNING:
                        {
                            // These four error types must carry the tree node they concern; any
                            // other element type is rejected with an exception.
                            TreeNode curNode = ele.mErrElement as TreeNode;
                            if (curNode == null)
                                throw new ArgumentNullException();

                            // The node text starts the item text, and the localized message is put
                            // in front of it below.
                            ListViewItem item = new ListViewItem(curNode.Text);

                            String errMessage = "";
                            switch(ele.mErrType)
                            {
                                case ArchiveErrorType.ARCHIVE_DOC_NOT_SIGNED:
                                    
                                    item.ImageKey = "error";
                                    errMessage = LocalizedString.Instance.archive_not_signed;
                                    break;
                                case ArchiveErrorType.ARCHIVE_DOC_SIGN_INVALID:
                                    
                                    item.ImageKey = "error";
                                    errMessage = LocalizedString.Instance.archive_sign_error;
                                    break;
                                case ArchiveErrorType.ARCHIVE_NOT_APPLICABLE:
                                    
                                    item.ImageKey = "warning";
                                    errMessage = LocalizedString.Instance.archive_not_applicable;
                                    break;
                                case ArchiveErrorType.ARCHIVE_TIMESTAMP_WARNING:
                                    
                                    item.ImageKey = "warning";
                                    errMessage = LocalizedString.Instance.archive_timestamp_warning;
                                    break;
                            }

                            // Example: for ARCHIVE_DOC_NOT_SIGNED on a node "a.pdf", the item
                            // reads archive_not_signed followed by "a.pdf" and has the "error"
                            // image.
                            item.Text = errMessage + item.Text;
                            lvErrors.Items.Add(item);

                            // Each ListViewItem is newly created, so its key never repeats in the
                            // map.
                            mHighlightNode.Add(item, curNode);

                            // Replaces the node's icon with an overlaid copy, so the problem is
                            // also visible in the tree.
                            MakeErrorIcon(curNode, ele.mErrType);
                            

                            break;
                        }
                    // Metadata warnings do not point to a node; the element's text, if there is
                    // one, is appended to the message and no highlight entry is made.
                    case ArchiveErrorType.ARCHIVE_META_LENGTH_WARNING:
                        {
                            ListViewItem item = new ListViewItem(LocalizedString.Instance.archive_too_long_metadata + ele.mErrElement?.ToString());
                            item.ImageKey = "warning";
                            lvErrors.Items.Add(item);
                            break;
                        }
                    case ArchiveErrorType.ARCHIVE_NO_METADATA:
                        {
                            ListViewItem item = new ListViewItem(LocalizedString.Instance.archive_no_metadata);
                            item.ImageKey = "warning";
                            lvErrors.Items.Add(item);
                            break;
                        }
                    // The format-check message is looked up by resource name through the resource
                    // manager instead of a typed property.
                    case ArchiveErrorType.ARCHIVE_FORMAT_CHECKED_WARNING:
                        {
                            ListViewItem item = new ListViewItem(LocalizedString.Instance.ResourceManager.GetString("archive_format_checked_warning"));
                            item.ImageKey = "warning";
                            lvErrors.Items.Add(item);
                            TreeNode node = ele.mErrElement as TreeNode;
                            // The format-check cases also link the list entry to the node and
                            // overlay its icon. MakeErrorIcon gives both of them the "_err"
                            // overlay, even the warning.
                            mHighlightNode.Add(item, node);

                            MakeErrorIcon(node, ele.mErrType);
                            break;
                        }
                    case ArchiveErrorType.ARCHIVE_FORMAT_CHECKED_ERROR:
                        {
                            ListViewItem item = new ListViewItem(LocalizedString.Instance.ResourceManager.GetString("archive_format_checked_error"));
                            item.ImageKey = "error";
                            lvErrors.Items.Add(item);
                            TreeNode node = ele.mErrElement as TreeNode;
                            mHighlightNode.Add(item, node);

                            MakeErrorIcon(node, ele.mErrType);
                            break;
                        }
                }
            }
            // When no problems were reported, one "valid" entry is shown, so the list is never
            // empty after a successful run.
            if (viewObject.mValidationResult.Count == 0)
            {
                ListViewItem item = new ListViewItem(LocalizedString.Instance.archive_all_valid);
                item.ImageKey = "valid";
                lvErrors.Items.Add(item);
            }

            // Ready for sending
            SetControls(true);
        }

        /// <summary>
        /// Initializes an instance of SendArchiveDialog.
        /// </summary>
        /// <param name="validatorCallback">a callback for validating all documents paralell</param>
        /// <param name="treeViewCallback">a callback filling the tree view with the validated documents</param>
        /// <param name="iconCache">to store icons problem with signature</param>
        /// <param name="session">XSign session communicating with the XSign4Net API</param>
        public SendArchiveDialog(Func<bool> validatorCallback, Func<TreeView, ViewOfValidated> treeViewCallback,
                                 FileIconCache iconCache, XSignSession session)
        {
            // The dialog starts in the working state, because validation begins at the end of this
            // constructor.
            InitializeComponent();
            SetControls(false);
            var header = new ColumnHeader();
            // Now we must load the data from the registry
            using (var RegistryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Dalbetec\\e-Szigno\\3.0"))
                if (RegistryKey != null)
                {
                    // If the key exists but the value is missing, the built-in default address is
                    // used. If the value is not a string, ArchiveURL becomes null.
                    ArchiveURL = RegistryKey.GetValue(REGISTRY_ARCHIVE_URL, "https://archive.example/submit") as string;
                }
                else
                {
                    // Without the registry key, ArchiveURL stays null and the user is warned, but
                    // construction and validation continue.
                    MessageBox.Show(this, LocalizedString.Instance.archive_no_url , LocalizedString.Instance.archive_title,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            //invisible header for proper copy display
            header.Text = "";
            // A single header column as wide as the list lets each entry use the full width in
            // Details view.
            header.Width = lvErrors.Width;
            lvErrors.Columns.Add(header);

            mIcons = iconCache;

            mViewCallback = treeViewCallback;
            mValidatorCallback = validatorCallback;
            mXSignSession = session;
            // The handler is attached before the worker starts, so a cancel request is noticed
            // from the first status message.
            mXSignSession.StatusMessage += StatusHandler;

            mCancelled = false;

            // CompletedEvent is wired before WorkAsynch, so a fast completion cannot be missed.
            mWorker = new AsyncWorker<object, ProgressChangedEventArgs, bool>(DoWork);
            mWorker.CompletedEvent += OnCompleted;
            mWorker.WorkAsynch(null);
        }

        /// <summary>
        /// starts the validator callback, which validates the documents in background
        /// </summary>
        /// <param name="userObject"></param>
        /// <param name="asyncOperation"></param>
        /// <returns>true, if the worker runs without problem, false, if it doesn't</returns>
        public bool DoWork(Object userObject, IAsyncOperation<ProgressChangedEventArgs> asyncOperation)
        {
            // Any exception other than cancellation becomes false, which makes OnCompleted show
            // the archive error message.
            try
            {
                return mValidatorCallback();
            }
            catch (ActionCancelledException)
            {
                // Cancellation closes the dialog with Cancel. It returns true so that OnCompleted
                // does not also report an archive error.
                DialogResult = DialogResult.Cancel;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// event handler of status update, that starts on xsignchecksignatures to update the status when a signature is checked
        /// </summary>
        /// <param name="message">message</param>
        public void StatusHandler(string message)
        {
            // Throwing from inside the session's status event is what stops the running
            // validation. The exception travels back through the validator callback to DoWork.
            if (mCancelled)
            {
                throw new ActionCancelledException();
            }
        }

        /// <summary>
        /// sets the error icon to the icon list to have specific error icons, for unique problems in the document
        /// </summary>
        /// <param name="node">the node which contains the document, and checked for errors</param>
        /// <param name="errType">the type of error</param>
        private void MakeErrorIcon(TreeNode node, ArchiveErrorType errType)
        {
            // The base icon is loaded into the cache first so it can be looked up by the node's
            // current key.
            mIcons.LoadIcon(node.ImageKey);
            var baseIcon = mIcons.Images.Images[node.ImageKey];

            Image errIcon = null;
            String suffix = null;
            // Timestamp and not-applicable problems get the warning overlay and the "_warn"
            // suffix; every other type gets the invalid overlay and "_err".
            switch(errType)
            {
                case ArchiveErrorType.ARCHIVE_TIMESTAMP_WARNING:
                case ArchiveErrorType.ARCHIVE_NOT_APPLICABLE:
                    errIcon = Properties.Resources.warning.ToBitmap();
                    suffix = "_warn";
                    break;
                default:
                    errIcon = Properties.Resources.chkinvalid.ToBitmap();
                    suffix = "_err";
                    break;
            }

            // Tree icons are 16×16, so the composite is built at that size.
            Bitmap bm = new Bitmap(16, 16);

            Graphics g = Graphics.FromImage(bm);
            // The base icon is drawn first and the overlay is scaled over the whole 16×16 area on
            // top of it.
            g.DrawImage(baseIcon, new Point(0, 0));
            g.DrawImage(errIcon, new Rectangle(0, 0, 16, 16));
            g.Save();

            // Example: a node with key "pdf" and a signature error gets the key "pdf_err",
            // registered in the cache under that name.
            var key = node.ImageKey + suffix;
            Icon icon = Icon.FromHandle(bm.GetHicon());
            mIcons.Images.Images.Add(key, icon.ToBitmap());
            mIcons.LoadIcon(key);
            // Both the normal and the selected image keys are switched, so the overlay also stays
            // when the node is selected.
            node.ImageKey = key;
            node.SelectedImageKey = key;
        }


        /// <inheritdoc />
        public void CancelWork()
        {
            // While validation runs, cancelling only sets the flag and disables the button. The
            // dialog is closed by DoWork once StatusHandler throws.
            if (mWorker.Busy)
            {
                btnCancel.Enabled = false;
                mCancelled = true;
            }
            else
            {
                // When no work is running, the dialog closes at once with Cancel.
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            CancelWork();
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // Send only closes with OK; the caller acts on the dialog result.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void lvErrors_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The previous highlight is reset first, so at most one node is coloured at a time.
            if (mSelected != null)
            {
                mSelected.BackColor = Color.White;
                mSelected.ForeColor = Color.Black;
            }
            if (lvErrors.SelectedItems.Count > 0)
            {
                var curSelect = lvErrors.SelectedItems[0];
                // Entries with no linked node, like metadata warnings or the "valid" entry, leave
                // the tree without a highlight.
                if (mHighlightNode.ContainsKey(curSelect))
                {
                    mSelected = mHighlightNode[curSelect];
                    mSelected.BackColor = Color.SkyBlue;
                    mSelected.ForeColor = Color.White;
                }
            }
        }

        private void tvTree_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Expanding switches a node with key "empty2" to "empty", loading that icon into the
            // cache first so the key resolves.
            if (e.Node.ImageKey == "empty2")
            {
                mIcons.LoadIcon("empty");
                e.Node.ImageKey = "empty";
            }
        }

        private void tvTree_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            // Collapsing switches "empty" back to "empty2", the reverse of the expand handler.
            if (e.Node.ImageKey == "empty")
            {
                mIcons.LoadIcon("empty2");
                e.Node.ImageKey = "empty2";
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SendArchiveDialog));
            tvTree = new TreeView();
            label1 = new Label();
            label2 = new Label();
            lvErrors = new ListView();
            btnCancel = new Button();
            btnSend = new Button();
            progressBar1 = new ProgressBar();
            label3 = new Label();
            SuspendLayout();
            // 
            // tvTree
            // 
            resources.ApplyResources(tvTree, "tvTree");
            tvTree.Name = "tvTree";
            tvTree.AfterCollapse += tvTree_AfterCollapse;
            tvTree.AfterExpand += tvTree_AfterExpand;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // lvErrors
            // 
            resources.ApplyResources(lvErrors, "lvErrors");
            lvErrors.Name = "lvErrors";
            lvErrors.UseCompatibleStateImageBehavior = false;
            lvErrors.View = View.Details;
            lvErrors.SelectedIndexChanged += lvErrors_SelectedIndexChanged;
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnSend
            // 
            resources.ApplyResources(btnSend, "btnSend");
            btnSend.Name = "btnSend";
            btnSend.UseVisualStyleBackColor = true;
            btnSend.Click += btnSend_Click;
            // 
            // progressBar1
            // 
            resources.ApplyResources(progressBar1, "progressBar1");
            progressBar1.Name = "progressBar1";
            progressBar1.Style = ProgressBarStyle.Marquee;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.ForeColor = SystemColors.Highlight;
            label3.Name = "label3";
            // 
            // SendArchiveDialog
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ControlBox = false;
            Controls.Add(label3);
            Controls.Add(progressBar1);
            Controls.Add(btnSend);
            Controls.Add(btnCancel);
            Controls.Add(lvErrors);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(tvTree);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SendArchiveDialog";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
