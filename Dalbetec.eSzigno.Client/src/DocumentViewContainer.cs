/*
 * Hosts open documents as closable tabs, one IView per tab, and sends new, open, save and close
 * commands and timed backups to the selected view. OpenFile picks a view class from the file type,
 * or tries several in turn, then AddView shows it in a tab and the path is pushed to the
 * recent-files list, which UpdateMRUList copies into the menu. Selecting a tab runs SetView, which
 * unmerges the old view's menus through MenuHandler and merges the new view's menus.
 * CancelViewDisposing and CloseAllTabs share the saveDlgResult field, so one answer to the save
 * prompt can apply to several tabs. A timer writes backups of the selected view into the backup
 * folder, and a backup file is deleted when its tab closes or it is saved under a new name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Microsoft.Win32;
using Dalbetec.XSign4Net.ES3;
using System.IO;
using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.TabControlExtensions;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.eSzigno.Client.Properties;
using Dalbetec.Localization;
using System.Text;
using Dalbetec.eSzigno.Client.Pdf;
using Dalbetec.eSzigno.Client.XAdES;
using Dalbetec.Sdk.Commons;
using Dalbetec.eSzigno.Client.SchemaManagement;
using Dalbetec.eSzigno.Client.Shared.EFile;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.eSzigno.Client.FDoss;
using Dalbetec.eSzigno.Client.ASiC;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.XML;
using Dalbetec.Common;

namespace Dalbetec.eSzigno.Client {
    /// <summary>
    /// Tab host control; MenuHandler and FileIconCache16x16 must be assigned before views are added
    /// or selected, because AddView and SetView use them without null checks.
    /// </summary>
    public class DocumentViewContainer: UserControl {

        /// <summary>
        /// Registry path under the current user; when it exists and holds the value named below,
        /// the toolbar New button skips the dialog and reuses the last schema (see SelectNewFile).
        /// </summary>
        public static readonly string REG_KEY_DONTASKAGAIN = "SOFTWARE\\Dalbetec\\e-Szigno\\3.0\\DontAskAgainSettings";
        /// <summary>
        /// Value name read under REG_KEY_DONTASKAGAIN; only whether it is present is checked, never
        /// its content.
        /// </summary>
        public static readonly string REG_KEY_NEWFILEDIALOG = "NewFileDialog";

        #region members and methods

        private FileIconCache mFileIconCache16x16;
        private MenuHandler mMenuHandler;
        private IView mView; 
        private ViewTabs mTabs;
        private LocalizedString mLoc;
        /// <summary>
        /// Last answer from the save prompt. CloseAllTabs resets it to None and then reads it after
        /// each tab, so a Yes or No given for one tab carries over to the next.
        /// </summary>
        public DialogResult saveDlgResult;
        /// <summary>
        /// Auto-backup timer; stays null until SetAutoSave first sees a positive interval.
        /// </summary>
        private System.Timers.Timer mTimer;

        private System.ComponentModel.IContainer components;
        private ClosableTabControl closableTabControl1;
        private ToolStrip toolStrip1;
        public ToolStripButton tsbtnNew;
        private ToolStripButton tsbtnOpen;
        private ToolStripButton tsbtnSave;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem tsmiFile;
        private ToolStripMenuItem tsmiNew;
        private ToolStripMenuItem tsmiOpen;
        private ToolStripMenuItem tsmiSave;
        private ToolStripMenuItem tsmiSaveAs;
        private ToolStripMenuItem tsmiRecentFiles;
        /// <summary>
        /// Items of the recent-files submenu, rebuilt from RecentFileList on every UpdateMRUList
        /// call.
        /// </summary>
        private ToolStripMenuItem[] mruList;
        private ToolStripSeparator toolStripSeparator1;

        public event EventHandler SelectedViewChanged;

        public FileIconCache FileIconCache32x32 { get; set; }
        public FileIconCache FileIconCache16x16 {
            get { return mFileIconCache16x16; }
            set {
                mFileIconCache16x16 = value;
                // The tab strip draws its icons from this cache's image list, so the icon keys
                // loaded in AddView only show once this setter has run.
                if (value != null) { closableTabControl1.TabStrip.ImageList = value.Images; }
                else { closableTabControl1.TabStrip.ImageList = null; }
            }
        }

        public XSignSession XSignSession { get; set; }
        public ViewTabs Tabs { get { return mTabs; } }
        public SchemaLoader SchemaLoader { get; set; }

        public MenuHandler MenuHandler {
            get { return mMenuHandler; }
            set {
                // The old handler's merge is reverted first, so its items are not left in the host
                // menus when a new handler takes over.
                if (mMenuHandler != null) { 
                    mMenuHandler.RevertMerge(); }
                mMenuHandler = value;
                if (mMenuHandler != null) {
                    // Merges this control's hidden menu and tool strip into the handler's targets,
                    // placing items by their MergeAction and MergeIndex.
                    mMenuHandler.Merge(menuStrip1, toolStrip1);
                }
            }
        }

        public IView SelectedView { get { return mView; } }

        /// <summary>
        /// Lock object for OnTimedEvent only; nothing else in the class takes it.
        /// </summary>
        private object mDontOverlapObject = new object();

        /// <summary>
        /// Raised with a null sender and null args every time the recent-files submenu is rebuilt.
        /// </summary>
        public event EventHandler AlertMainForm;

        public ClosableTabControl ClosableTabCtrl {
            get { return closableTabControl1; }
        }
        /// <summary>
        /// Rebuilds the whole recent-files submenu. Each call creates fresh items: a click opens
        /// the path and a right mouse button press removes it. The array is resized to the list
        /// count, so 3 recent paths give exactly 3 items, and every slot is overwritten.
        /// </summary>
        private void UpdateMRUList() {
            if (RecentFileList.Instance.MRUList.Count >= 0) {
                int j = 0;
                if (mruList != null)
                    Array.Resize(ref mruList, RecentFileList.Instance.MRUList.Count);
                else
                    mruList = new ToolStripMenuItem[RecentFileList.Instance.MRUList.Count];
                foreach (string item in RecentFileList.Instance.MRUList)
                {
                    mruList[j] = new ToolStripMenuItem();
                    mruList[j].Size = new System.Drawing.Size(182, 22);
                    mruList[j].Text = item;
                    // Every item gets new handlers. The old items are dropped by the Clear below,
                    // so handlers do not pile up on the items that are shown.
                    mruList[j].Click += new System.EventHandler(OpenClickMRU);
                    mruList[j].MouseDown += new MouseEventHandler(MRUMouseDown);
                    mruList[j].ToolTipText = mLoc.delete_recent;
                    j++;
                }
                // Clearing before AddRange keeps the entries from appearing twice after a rebuild.
                tsmiRecentFiles.DropDownItems.Clear();
                tsmiRecentFiles.DropDownItems.AddRange(mruList);
                if (AlertMainForm != null) {
                    AlertMainForm(null, null);
                }
            }
        }
        #endregion
        
        /// <summary>
        /// InitializeComponent has to run first, because ViewTabs wraps closableTabControl1 and the
        /// handlers below attach to its strip. The local menu and tool strip stay hidden because
        /// their items are shown only after MenuHandler merges them elsewhere.
        /// </summary>
        public DocumentViewContainer() {
            InitializeComponent();
            mLoc = LocalizedString.Instance;
            menuStrip1.Visible = false;
            toolStrip1.Visible = false;

            // tabs
            mTabs = new ViewTabs(closableTabControl1); 

            // tabs handler
            closableTabControl1.TabStrip.ShowToolTips = true;
            // Caps the width of each tab header so long titles do not crowd out the other tabs.
            closableTabControl1.TabStrip.MaxItemWidth = 200;
            closableTabControl1.TabStrip.SelectedIndexChanged += new EventHandler(TabStrip_SelectedIndexChanged);
            // Every tab close goes through the save prompt in TabStrip_TabClosing, which can
            // cancel it.
            closableTabControl1.TabStrip.TabClosing += new EventHandler<TabClosingEventArgs>(TabStrip_TabClosing);

            // initially handle the selected tab
            mView = null;

            //init MRU
            UpdateMRUList();

            // Starts the backup timer right away if a positive interval is already configured.
            SetAutoSave();
        }

        /// <summary>
        /// Reads AutoSaveInterval in seconds and converts it to milliseconds, so a setting of 60
        /// gives a 60000 ms interval. The first call creates the timer only when the value is
        /// positive. Later calls stop the timer and restart it only for a positive value, so 0 or a
        /// negative number turns backups off. Call it again after the setting changes.
        /// </summary>
        public void SetAutoSave() {
            using (GeneralSettings gs = new GeneralSettings(false)) {
                int val = gs.AutoSaveInterval;

                if (mTimer == null) { // First setting
                    if (val > 0) {
                        mTimer = new System.Timers.Timer(val * 1000);
                        mTimer.SynchronizingObject = this;
                        mTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);
                        mTimer.AutoReset = true;
                        mTimer.Enabled = true;
                    }
                }
                else { // Change timer settings
                    // Disabled before Interval is changed, so the timer stays off when the new
                    // value is 0 or below.
                    mTimer.Enabled = false;
                    if (val > 0) {
                        mTimer.Interval = val * 1000;
                        mTimer.Enabled = true;
                    }
                }
            }
        }


        /// <summary>
        /// Lets the host pass activation on to the selected view; does nothing when no tab is open.
        /// </summary>
        public void Activate() {
            if (mView != null)
                mView.Activate();
        }


        protected override void Dispose(bool disposing) {
            if (disposing) {
                // The timer is stopped before the views are disposed, so no backup tick runs
                // against a disposed view.
                if (mTimer != null) { mTimer.Enabled = false; }
                foreach (ClosableTab tab in mTabs.Tabs) {
                    // Each view is disposed directly here, without the save prompt, because this
                    // is teardown rather than a user close.
                    mTabs.GetViewOfTab(tab).Dispose();
                }
                mTabs.Clear();
                
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds the tab title from view.Info.Title. The loop keeps the text before the last '#':
        /// "a#b#c" gives "a#b". A title that ends in '#' keeps that '#': "abc#" gives "abc#". With
        /// no '#', or with '#' only in first place ("#abc"), the title stays empty and the full
        /// title is used instead.
        /// </summary>
        private void AddView(IView view) {
            // Loads the icon into the 16x16 cache before the tab is created, so the tab's icon key
            // is already in the strip's image list.
            mFileIconCache16x16.LoadIcon(view.Info.IconKey); // forcing target icon load

            string title = "";
            string titleSoFar = "";
            var viewTitle = view.Info.Title;
            foreach (char chr in viewTitle) {
                if (chr == '#')
                    title = titleSoFar;
                titleSoFar += chr.ToString();
            }
            if (view.Info.Title.EndsWith("#"))
                title += "#";
            if (title.Length == 0)
                title = titleSoFar;
            var f = view.Info.File;
            // Unsaved views register a null path, so GetViewForPath cannot find them by file name.
            mTabs.AddView(title, f != null ? f.FullName : null, view, true);

            // Attached to the event [view]
            view.AcknowledgementCreateEvent += new EventHandler<AcknowledgementCreateEventArgs>(view_AcknowledgementCreateEvent);
        }

        /// <summary>
        /// Keeps mView in step with the selected tab. It returns early when nothing changed, so the
        /// menu merge is not repeated on every selection event. MenuHandler is used without a null
        /// check, so it must be set whenever a view is or was selected.
        /// </summary>
        private void SetView() {
            // check if view hasn't changed, then nothing has to be done
            if (mView == mTabs.SelectedView)
                return;
            // prepare the menu and the visibility of save buttons before the active view changes
            if (mView != null) {
                // Reverted while mView still points at the old view, so the old view's items are
                // removed before the new view's items are merged.
                MenuHandler.RevertMerge();
            }
            // set the active view
            mView = mTabs.SelectedView;
            // prepare the menu and the visibility of save buttons after the active view changed
            if (mView != null) {
                // Save commands are shown only while a view is selected, and hidden again below
                // when the last tab goes away.
                tsmiSave.Visible = true;
                tsmiSaveAs.Visible = true;
                tsbtnSave.Visible = true;
                MenuHandler.Merge(mView.Info.MenuStrip, mView.Info.ToolStrip);

                // Activated after the merge, so the view starts out with its own menu items
                // already in place.
                mView.Activate();
            }
            else {
                tsmiSave.Visible = false;
                tsmiSaveAs.Visible = false;
                tsbtnSave.Visible = false;
            }
        }

        /// <summary>
        /// Updates mView before raising SelectedViewChanged, so listeners already see the new
        /// SelectedView.
        /// </summary>
        private void TabStrip_SelectedIndexChanged(object sender, EventArgs e) {
            SetView();
            OnSelectedViewChanged();
        }

        protected void OnSelectedViewChanged() {
            if (SelectedViewChanged != null) { SelectedViewChanged(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Passes finalSave false, so a view with unsaved changes always gets its own prompt here.
        /// If the close goes ahead, a file in the backup folder is deleted first, because it was
        /// only a timed backup copy. Then the view is disposed.
        /// </summary>
        private void TabStrip_TabClosing(object sender, TabClosingEventArgs e) {
            IView view = mTabs.GetViewOfTab(e.TabToClose);
            e.Cancel = CancelViewDisposing(view, false);
            if (!e.Cancel) {
                if (view.Info.File != null && view.Info.File.DirectoryName == Folders.BackupDirectory.FullName)
                    view.Info.File.Delete();
                view.Dispose();
            }
        }

        /// <summary>
        /// Selects each tab in turn and asks about unsaved changes. It returns false as soon as one
        /// view is cancelled. After a Yes, later changed tabs are saved without asking, because
        /// finalSave is true when more than one tab is open. After a No, it stops and returns true.
        /// Example: with changed tabs A and B, Yes on A saves both. Views and tabs are not closed
        /// here.
        /// </summary>
        public bool CloseAllTabs() {
            saveDlgResult = DialogResult.None;
            foreach (IView view in mTabs) {
                mTabs.SelectedView = view;
                // Selecting the tab first lets the user see which document the save prompt is
                // about.
                SetView();
                if (CancelViewDisposing(view, mTabs.Count > 1))
                    return false;
                else if (saveDlgResult == DialogResult.No)
                    break;
            }
            return true;
        }

        /// <summary>
        /// Returns true only when closing must stop: the user chose Cancel, or Save As was
        /// dismissed. A null view or one without changes returns false without a prompt. With
        /// finalSave and an earlier Yes, it saves without showing the dialog.
        /// </summary>
        private bool CancelViewDisposing(IView view, bool finalSave) {
            if (view == null)
                return false;
            if (!view.Info.HasChanges)
                return false;
            bool cancel = false;
            if (finalSave && saveDlgResult == DialogResult.Yes) {
                SaveFile(view, ref cancel);
            }
            else {
                // Cleared before the dialog, so an answer left over from an earlier view cannot
                // leak through if the dialog fails.
                saveDlgResult = DialogResult.None;
                using (SaveDialog sd = new SaveDialog()) {
                    saveDlgResult = sd.ShowDialog(Application.OpenForms["MainForm"]);
                }
                switch (saveDlgResult) {
                    case DialogResult.Yes:
                        SaveFile(view, ref cancel);
                        break;
                    case DialogResult.Cancel:
                        cancel = true;
                        break;
                    // No, and any result other than Yes or Cancel, lets the view close without
                    // saving.
                    default:
                        cancel = false;
                        break;
                }
            }
            return cancel;
        }

        /// <summary>
        /// Creates a new document of the given type. A null type returns at once, which is how an
        /// empty choice from SelectNewFile ends. A schema, when given, first fills the metadata and
        /// may cancel. The switch then builds the view. The PDF case opens an existing file instead
        /// of making a new one, and MassPDFSign runs a batch and adds no tab.
        /// </summary>
        public void NewFile(DocumentType documentType,
                            ISchema documentSchema) {
            if (documentType == null) {
                return;
            }

            // handle the global start if this is a global schema
            Dictionary<string, MetaDataValue> isdocMetaDatas = new Dictionary<string, MetaDataValue>();
            // The same metadataArgs passed to the schema is later handed to EFileSchemaContainer,
            // so metadata gathered in CreateDocument reaches the new view.
            MetaDataEventArgs metadataArgs = new MetaDataEventArgs(false, false, string.Empty, isdocMetaDatas, MetaDataEventArgs.OType.dossier, "");
            if (documentSchema != null) {
                documentSchema.CreateDocument(this, metadataArgs);
                if (metadataArgs.Cancel) {
                    return;
                }
            }


            // handle the new request
            IView view = null;
            switch (documentType.FileType) {
                case FileTypes.EFile:
                    view = new EFileSchemaContainer(this, XSignSession, mFileIconCache16x16, FileIconCache32x32, null, metadataArgs);
                    Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.ES3_New);
                    break;
                case FileTypes.ASiCContainer:
                    view = new ASiCView(XSignSession, mFileIconCache16x16, FileIconCache32x32, null);
                    Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.ASiC_New);
                    break;
                case FileTypes.PDF:
                    using (OpenFileDialog dlg = new OpenFileDialog()) {
                        dlg.Filter = DocumentType.PDF_DOCUMENT.FileFilter;
                        dlg.Multiselect = false;
                        dlg.Title = string.Format(mLoc.opening, Shared.DocumentType.PDF_DOCUMENT.Title);
                        DialogResult result = dlg.ShowDialog(Application.OpenForms["MainForm"]);
                        // Exceptions from building the PdfView are caught here, so a bad file
                        // never reaches the later AddView.
                        try {
                            if (result == DialogResult.OK) {
                                view = new PdfView(XSignSession, mFileIconCache16x16, FileIconCache32x32, new FileInfo(dlg.FileName));
                                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.PdfOpen);
                            }
                            else if (result == DialogResult.Cancel)
                                return;
                            RecentFileList.Instance.PushMRU(dlg.FileName);
                        }
                        catch (Exception ex) {
                            // A file that failed to open is removed from the recent list; the
                            // finally block then refreshes the submenu in every outcome, including
                            // cancel.
                            Dalbetec.Shared.ExceptionHandler.HandleException(this, Dalbetec.Shared.ExceptionHandler.OperationType.Open, ex, dlg.FileName);
                            RecentFileList.Instance.RemoveMRU(dlg.FileName);
                            return;
                        }
                        finally {
                            // update MRU list
                            UpdateMRUList();
                        }
                    }
                    break;
                case FileTypes.MassPDFSign:
                    // An unregistered client returns here without any message or view.
                    if (!ClientRegistration.Instance.IsRegistered())
                    {
                        return;
                    }
                    // Mass signing works outside the tab set, so it returns instead of breaking to
                    // the view check below.
                    MassPDFSigner.Sign(Application.OpenForms["MainForm"], XSignSession, this);
                    return;
                default: // DocumentTypes.XAdES
                    IEFileSchema eFileSchema = null;
                    // Without a schema, eFileSchema stays null and the container is built without
                    // a schema.
                    if (documentSchema != null)
                        eFileSchema = SchemaLoader.EFileSchemas[documentSchema.SchemaInfo];
                    view = new EFileSchemaContainer(this, XSignSession, mFileIconCache16x16, FileIconCache32x32, eFileSchema, metadataArgs);
                    Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.ES3_New);
                    break;
            }
            // Only the PDF branch can get here with a null view, when its dialog returns something
            // other than OK or Cancel.
            if (view == null) {
                MessageBox.Show(Application.OpenForms["MainForm"], mLoc.can_not_create_new_file, Dalbetec.Shared.ExceptionHandler.GetTitleFromLocalizedString(Dalbetec.Shared.ExceptionHandler.OperationType.Open), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else {
                AddView(view);
            }

        }

        /// <summary>
        /// Shows the new-file dialog. Only on OK does it write the chosen type and schema to the
        /// ref parameters. On any other result the caller's values stay as they were, and
        /// SelectNewFile passes nulls, so NewFile then does nothing. With insert set, the main
        /// window is restored and brought to the front first.
        /// </summary>
        public void SelectFromNewFileDialog(ref DocumentType documentTypeOut, ref ISchema documentSchemaOut, bool insert = false) {
            if (insert) {
                EFileView.RestoreAndSetForeGround();
            }
            DocumentType documentType;
            ISchema documentSchema;
            using (NewFileDialog nfd = new NewFileDialog(insert)) {        
                nfd.FileIconCache32x32 = this.FileIconCache32x32;
                nfd.SchemaLoader = this.SchemaLoader;
                if (nfd.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK) {
                    documentType = nfd.SelectedDocumentType;
                    documentSchema = nfd.SelectedSchema;
                }
                else {
                    documentType = nfd.SelectedDocumentType;
                    documentSchema = nfd.SelectedSchema;
                    return;
                }
            }
            documentTypeOut = documentType;
            documentSchemaOut = documentSchema;
        }

        /// <summary>
        /// Sets the toolbar New image to match the type chosen by the don't-ask-again path. A null
        /// or unmatched type leaves the current image as it is.
        /// </summary>
        private void setNewIcon(DocumentType documentType) {
            if (documentType == Shared.DocumentType.EFILE) {
                tsbtnNew.Image = Resources.eakta1;
            }
            else if (documentType == Shared.DocumentType.ECEGELJARAS) {
                tsbtnNew.Image = Resources.cg;
            }
            else if (documentType == Shared.DocumentType.CEGINFORMACIO) {
                tsbtnNew.Image = Resources.info1;
            }
            else if (documentType == Shared.DocumentType.CEGTORVENYESSEG) {
                tsbtnNew.Image = Resources.cgt;
            }
            else if (documentType == Shared.DocumentType.ERTEKBECSLO) {
                tsbtnNew.Image = Resources.ertekbecs;
            }
            else if (documentType == Shared.DocumentType.KOZJEGYZO) {
                tsbtnNew.Image = Resources.kozj;
            }
            else if (documentType == Shared.DocumentType.ASIC_CONTAINER) {
                tsbtnNew.Image = Resources.asic1;
            }
            else if (documentType == Shared.DocumentType.PDF_DOCUMENT) {
                tsbtnNew.Image = Resources.pdf;
            }
            else if (documentType == Shared.DocumentType.ONKORMANYZAT) {
                tsbtnNew.Image = Resources.hi;
            }
        }

        /// <summary>
        /// With fromDialogOnly, or when the registry value is missing, the user picks from the
        /// dialog. Otherwise the saved LastUsedSchema name is mapped to a document type and, for
        /// schema-based types, the first loaded schema. An empty or unknown name, or a type with no
        /// loaded schemas, leaves the type null, so NewFile does nothing.
        /// </summary>
        public void SelectNewFile(bool fromDialogOnly = false) {
            using (GeneralSettings gs = new GeneralSettings(false)) {
                using (RegistryKey dontAskAgainKey = Registry.CurrentUser.OpenSubKey(REG_KEY_DONTASKAGAIN)) {
                    DocumentType documentType = null;
                    ISchema documentSchema = null;
                    if (fromDialogOnly || dontAskAgainKey == null || dontAskAgainKey.GetValue(REG_KEY_NEWFILEDIALOG) == null) {
                        SelectFromNewFileDialog(ref documentType, ref documentSchema);
                    }
                    else if (!fromDialogOnly) {
                        if (gs.LastUsedSchema != string.Empty) {
                            var iSchemas = new List<ISchema>(); 
                            switch (gs.LastUsedSchema) {
                                case "Alapértelmezett e-akta":
                                    documentType = Shared.DocumentType.EFILE;
                                    documentSchema = null;
                                    break;
                                case "e-Cégeljárás":
                                    // Only the first schema returned for the type is used. An
                                    // empty list leaves documentType null.
                                    iSchemas = SchemaLoader.GetSchemas4DocumentType(Shared.DocumentType.ECEGELJARAS) as List<ISchema>;
                                    if (iSchemas.Count > 0) {
                                        documentType = Shared.DocumentType.ECEGELJARAS;
                                        documentSchema = iSchemas[0];
                                    }
                                    break;
                                case "Céginformáció kérés":
                                    iSchemas = SchemaLoader.GetSchemas4DocumentType(Shared.DocumentType.CEGINFORMACIO) as List<ISchema>;
                                    if (iSchemas.Count > 0) {
                                        documentType = Shared.DocumentType.CEGINFORMACIO;
                                        documentSchema = iSchemas[0];
                                    }
                                    break;
                                case "Cégtörvényességi ügy":
                                    iSchemas = SchemaLoader.GetSchemas4DocumentType(Shared.DocumentType.CEGTORVENYESSEG) as List<ISchema>;
                                    if (iSchemas.Count > 0) {
                                        documentType = Shared.DocumentType.CEGTORVENYESSEG;
                                        documentSchema = iSchemas[0];
                                    }
                                    break;
                                case "Értékbecslő":
                                    iSchemas = SchemaLoader.GetSchemas4DocumentType(Shared.DocumentType.ERTEKBECSLO) as List<ISchema>;
                                    if (iSchemas.Count > 0) {
                                        documentType = Shared.DocumentType.ERTEKBECSLO;
                                        documentSchema = iSchemas[0];
                                    }
                                    break;
                                case "Közjegyző":
                                    iSchemas = SchemaLoader.GetSchemas4DocumentType(Shared.DocumentType.KOZJEGYZO) as List<ISchema>;
                                    if (iSchemas.Count > 0) {
                                        documentType = Shared.DocumentType.KOZJEGYZO;
                                        documentSchema = iSchemas[0];
                                    }
                                    break;
                                case "ASiC konténer":
                                    documentType = Shared.DocumentType.ASIC_CONTAINER;
                                    documentSchema = null;
                                    break;
                                case "PDF":
                                    documentType = Shared.DocumentType.PDF_DOCUMENT;
                                    documentSchema = null;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // The icon depends only on the registry value, not on fromDialogOnly. So a
                    // menu New still calls setNewIcon when the value exists, with the type chosen
                    // in the dialog, or with null, which leaves the image unchanged.
                    if (dontAskAgainKey == null || dontAskAgainKey.GetValue(REG_KEY_NEWFILEDIALOG) == null) {
                        tsbtnNew.Image = Resources.tb1;
                    }
                    else {
                        setNewIcon(documentType);
                    }
                    NewFile(documentType, documentSchema);
                }
            }
        }

        /// <summary>
        /// The toolbar button honours the don't-ask-again setting; the menu item always opens the
        /// dialog.
        /// </summary>
        private void NewClick(object sender, EventArgs e) {
            if (sender == tsbtnNew) {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.NewFromButton);
                SelectNewFile();
            }
            else if (sender == tsmiNew) {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.NewFromMenu);
                SelectNewFile(true);
            }
        }

        /// <summary>
        /// Shows a dossier that is already loaded; no path is added to the recent list here.
        /// </summary>
        public void OpenDossier(ES3Dossier dossier) {
            EFileSchemaContainer view = new EFileSchemaContainer(this,XSignSession, mFileIconCache16x16, FileIconCache32x32, dossier, SchemaLoader.EFileSchemas.Values);
            AddView(view);
        }

        public void OpenForeignDossier(ForeignDossier foreignDossier) {
            ForeignDossierView view = new ForeignDossierView(XSignSession, mFileIconCache16x16, FileIconCache32x32, foreignDossier);
            AddView(view);
        }

        /// <summary>
        /// Opens a file in a tab, or selects its tab if that path is already open. Types are
        /// checked in order: e-file or foreign dossier, then ASiC, then PDF, then the catch-all
        /// that tries several readers. On success the path goes to the recent list. On any
        /// exception it is removed from the list, so an entry that cannot be opened disappears.
        /// </summary>
        public void OpenFile(FileInfo file) {
            IView view = mTabs.GetViewForPath(file.FullName);
            if (view != null) {
                // if document already open, just select its tab
                mTabs.SelectedView = view;
                SetView();
                EFileView.RestoreAndSetForeGround();
                return;
            }

            // Used only to name the extension in the unknown-type message.
            string ext = file.Extension.ToLower();
            try {
                // A file that passes the e-file check but throws NotADossierException is opened as
                // a foreign dossier instead.
                if (DocumentType.IsTypeOf(FileTypes.EFile, file) || DocumentType.IsTypeOf(FileTypes.ForeignDossier, file)) {
                    try {
                        view = new EFileSchemaContainer(this, XSignSession, mFileIconCache16x16, FileIconCache32x32, file, SchemaLoader.EFileSchemas.Values);
                        Statistic.IncrementCounter(Statistic.CounterName.ES3_Open);
                    } 
                    catch (NotADossierException) {
                        // Megnyitás idegen dossziétípusként
                        view = new ForeignDossierView(XSignSession, mFileIconCache16x16, FileIconCache32x32, file);
                        Statistic.IncrementCounter(Statistic.CounterName.XML_Open);
                    }
                }
                else if (DocumentType.IsTypeOf(FileTypes.ASiCContainer, file)) {
                    // Megnyitás ASiC konténerként
                    view = new ASiCView(XSignSession, mFileIconCache16x16, FileIconCache32x32, file);
                    Statistic.IncrementCounter(Statistic.CounterName.ASiC_Open);
                }
                else if (DocumentType.IsTypeOf(FileTypes.PDF, file)) {
                    // Megnyitás PDF-ként
                    view = new PdfView(XSignSession, mFileIconCache16x16, FileIconCache32x32, file);
                    Statistic.IncrementCounter(Statistic.CounterName.PdfOpen);
                }
                else if (DocumentType.IsTypeOf(FileTypes.Any, file)) {
                    // Bármilyen, bármelyik formában
                    if (!OpenAnyFileType(file, ref view)) {
                        MessageBox.Show(
                            Application.OpenForms["MainForm"],
                            mLoc.unknown_signature_format,
                            mLoc.opening_file,
                            MessageBoxButtons.OK);
                        return;
                    }
                }
                else {
                    MessageBox.Show(
                        Application.OpenForms["MainForm"],
                        string.Format(mLoc.unknown_file_type, ext),
                        mLoc.opening_file,
                        MessageBoxButtons.OK);
                    return;
                }
                
                AddView(view);
                RecentFileList.Instance.PushMRU(file.FullName);
                UpdateMRUList();
                EFileView.RestoreAndSetForeGround();
            }
            catch (Exception e) {
                Dalbetec.Shared.ExceptionHandler.HandleException(this, Dalbetec.Shared.ExceptionHandler.OperationType.Open, e, file.FullName);
                RecentFileList.Instance.RemoveMRU(file.FullName);
                UpdateMRUList();
            }
        }

        /// <summary>
        /// Tries the e-file container, then the foreign dossier view, then the ASiC view, and keeps
        /// the first one whose constructor does not throw XSignException. Other exception types go
        /// up to OpenFile's handler. If all three fail it returns false, and view keeps the value
        /// it came in with.
        /// </summary>
        private bool OpenAnyFileType(FileInfo file, ref IView view) {
            // 1. eAkta séma?
            try {
                view = new EFileSchemaContainer(this, XSignSession, mFileIconCache16x16, FileIconCache32x32, file, SchemaLoader.EFileSchemas.Values);
                Statistic.IncrementCounter(Statistic.CounterName.ES3_Open);
                return true;
            }
            catch (XSignException) {
            }
            // 2. Itsme EU
            try {
                view = new ForeignDossierView(XSignSession, mFileIconCache16x16, FileIconCache32x32, file);
                Statistic.IncrementCounter(Statistic.CounterName.XML_Open);
                return true;
            }
            catch (XSignException) {
            }
            // 3. ASiC
            try {
                view = new ASiCView(XSignSession, mFileIconCache16x16, FileIconCache32x32, file);
                Statistic.IncrementCounter(Statistic.CounterName.ASiC_Open);
                return true;
            }
            catch (XSignException) {
            }

            return false;
        }

        /// <summary>
        /// Opening goes through OpenFile, so if the acknowledgement path is already open, its tab
        /// is selected instead of a second one being added.
        /// </summary>
        void view_AcknowledgementCreateEvent(object sender, AcknowledgementCreateEventArgs e) {
            MessageBox.Show(Application.OpenForms["MainForm"], string.Format(mLoc.acknowledgement_ready_info, e.FilePath), mLoc.acknowledgement_ready, MessageBoxButtons.OK, MessageBoxIcon.Information);
            OpenFile(new FileInfo(e.FilePath));
        }

        /// <summary>
        /// Joins the FileFilter of every independent document type with '|' and drops the trailing
        /// separator. Filters "A|*.a" and "B|*.b" give "A|*.a|B|*.b". With no independent types the
        /// result is empty.
        /// </summary>
        private string BuildFileFilters() {
            StringBuilder sb = new StringBuilder();
            foreach (DocumentType type in DocumentType.DocumentTypes.Values) {
                if (type.Independent) {
                    sb.Append(type.FileFilter);
                    sb.Append("|");
                }
            }
            if (sb.Length > 0) {
                sb.Remove(sb.Length - 1, 1);
            }
            return sb.ToString();
        }

        private void OpenClick(object sender, EventArgs e) {
            if (sender == tsbtnOpen) {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.OpenFromButton);
            }
            else if (sender == tsmiOpen) {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.OpenFromMenu);
            }

			using (OpenFileDialog dlg = new OpenFileDialog()) {
				dlg.Filter = BuildFileFilters();
                // Each selected file is opened on its own, so one failure does not stop the rest.
                dlg.Multiselect = true;
                if (dlg.ShowDialog(Application.OpenForms["MainForm"]) == DialogResult.OK) {
                    foreach (string fileName in dlg.FileNames) {
                        OpenFile(new FileInfo(fileName));
                    }
                }
            }
        }

        /// <summary>
        /// Runs SaveData inside the progress dialog. A null file means the view's current file.
        /// Because file is captured by the delegate, the substitution made inside it is what the
        /// assignment below stores. Afterwards the view is marked unchanged and bound to the saved
        /// file.
        /// </summary>
        private void SaveFile(IView view, FileInfo file) {
            ProgressDialog.ShowProgressDialog(this,
                mLoc.save,
                delegate(IAsyncOperation<ProgressChangedArgsEx> asyncOperation) {
                    if (file == null) file = view.Info.File;
                    view.SaveData(file, asyncOperation);
                });
            view.Info.HasChanges = false;
            view.Info.File = file;
        }

        /// <summary>
        /// Views with no file, or whose file sits in the backup folder, go to Save As. A backup
        /// copy is never used as the save target.
        /// </summary>
        private void SaveFile(IView view, ref bool cancel) {
            if (view.Info.File != null && Folders.BackupDirectory.FullName != view.Info.File.DirectoryName) {
                SaveFile(view, view.Info.File);
            }
            else {
                SaveFileAs(view, ref cancel);
            }
        }

        /// <summary>
        /// Suggests a name from the first document's title, or else the view title, without its
        /// extension. The loop asks again while the chosen path is open in any tab, including this
        /// view's own path. Dismissing the dialog sets cancel. After saving, the tab title and path
        /// are updated, an old file in the backup folder is deleted, and the new path goes to the
        /// recent list.
        /// </summary>
        private void SaveFileAs(IView view, ref bool cancel) {
            using (SaveFileDialog dlg = new SaveFileDialog()) {
                dlg.Filter = view.Info.DocumentType.FileFilter;
                var suggestedName = (view.FirstDocumentsTitle != null && view.FirstDocumentsTitle.Length > 0) ? view.FirstDocumentsTitle : view.Info.Title;
                dlg.FileName = Path.GetFileNameWithoutExtension(suggestedName);
                while (true) {
                    if (dlg.ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK) {
                        cancel = true;
                        return;
                    }
                    if (mTabs.GetViewForPath(dlg.FileName) == null) {
                        break;
                    }
                    MessageBox.Show(
                        Application.OpenForms["MainForm"],
                        string.Format(mLoc.change_file_name, dlg.FileName),
                        mLoc.save_problem,
                        MessageBoxButtons.OK);
                }
                var newFile = new FileInfo(dlg.FileName);
                var oldFile = view.Info.File;
                SaveFile(view, newFile);
                // Gets both the new and old file, so the tab that was registered under the old
                // path (or none) can be found and renamed.
                mTabs.SetTitleAndPathOfView(newFile, oldFile, view);
                if (oldFile != null && Folders.BackupDirectory.FullName == oldFile.DirectoryName)
                    oldFile.Delete();
                RecentFileList.Instance.PushMRU(newFile.FullName);
                UpdateMRUList();
            }
            // Reached only after a successful save, so callers see cancel as false.
            cancel = false;
        }

        /// <summary>
        /// Counts the button or menu use, then saves the selected view, using Save As when it has
        /// no file or only a backup file. The cancel result is ignored here.
        /// </summary>
        private void Save_Click(object sender, EventArgs e) {
            if (mView == null) return;
            if (sender == tsbtnSave) {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.SaveFromButton);
            }
            else if (sender == tsmiSave) {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.SaveFromMenu);
            }
            bool cancel = false;
            SaveFile(mView, ref cancel);
        }

        /// <summary>
        /// Always shows the file dialog, even when the view already has a file.
        /// </summary>
        private void SaveAs_Click(object sender, EventArgs e) {
            if (mView == null) return;
            if (sender == tsmiSaveAs) {
                Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.SaveAsFromMenu);
            }
            bool cancel = false;
            SaveFileAs(mView, ref cancel);
        }

        #region Open MRU
        private void OpenClickMRU(object sender, EventArgs e) {
            Shared.Statistic.IncrementCounter(Shared.Statistic.CounterName.RecentFileFromMenu);
            // ToolStripItem.ToString returns the item's Text, and that holds the full path set in
            // UpdateMRUList.
            OpenFile(new FileInfo(sender.ToString()));
        }
        #endregion

        /// <summary>
        /// A right mouse button press removes the entry from the recent list and rebuilds the
        /// submenu. The left button is left to the Click handler, which opens the file.
        /// </summary>
        private void MRUMouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;
                RecentFileList.Instance.RemoveMRU(clickedItem.Text);
                UpdateMRUList();
            }
        }

        /// <summary>
        /// The Ctrl+O, Ctrl+N and Ctrl+S branches only count the hotkey; the command itself is left
        /// to base processing. Ctrl+F4 and Ctrl+W close the selected tab, and Ctrl+Tab moves to the
        /// tab that GetNextTab returns. Every key, handled here or not, still goes to
        /// base.ProcessCmdKey, whose result is returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            if (keyData == (Keys.Control | Keys.O)) {
                Dalbetec.eSzigno.Client.Shared.Statistic.IncrementCounter(Dalbetec.eSzigno.Client.Shared.Statistic.CounterName.OpenFromHotKey);
            }
            else if (keyData == (Keys.Control | Keys.N)) {
                Dalbetec.eSzigno.Client.Shared.Statistic.IncrementCounter(Dalbetec.eSzigno.Client.Shared.Statistic.CounterName.NewFromHotKey);
            }
            else if (keyData == (Keys.Control | Keys.S)) {
                Dalbetec.eSzigno.Client.Shared.Statistic.IncrementCounter(Dalbetec.eSzigno.Client.Shared.Statistic.CounterName.SaveFromHotKey);
            }
            else if (keyData == (Keys.Control | Keys.F4) || keyData == (Keys.Control | Keys.W)) {
                if (SelectedView != null) {
                    // close current tab
                    ClosableTab tabToClose = mTabs.GetTabOfView(SelectedView);
                    if(tabToClose != null)
                        closableTabControl1.TabStrip.CloseTab(tabToClose);
                }
            }
            else if (keyData == (Keys.Control | Keys.Tab)) {
                // browse to next tab
                ClosableTab currentTab = mTabs.GetTabOfView(SelectedView);
                if (currentTab != null) {
                    ClosableTab nextTab = mTabs.GetNextTab(currentTab);
                    closableTabControl1.TabStrip.ChangeSelectedTab(nextTab);
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Backup készítése az aktuális szerkesztésben szereplő anyagról.
        /// </summary>
        /// <param name="source">Az esemény forrása</param>
        /// <param name="e">ElapsedEventArgs</param>
        private void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e) {
            // This is raised on the UI thread through SynchronizingObject, in turn with the user's
            // edits.
            // TryEnter skips this tick instead of queueing behind it, so at most one backup writes
            // at a time.
            if (System.Threading.Monitor.TryEnter(mDontOverlapObject)) {
                // Only the selected view is backed up on a tick; changes in other tabs wait until
                // their tab is selected. The flag is cleared only after SaveBackupData returns, so
                // a failed write is tried again on a later tick.
                try {
                    if (mView == null)
                        return;

                    if (!mView.Info.HasBackupChanges) {
                        return; 
                    }
                    mView.SaveBackupData(Folders.BackupDirectory);
                    mView.Info.HasBackupChanges = false;
                }
                finally {
                    // Released in finally, so the early returns above do not leave the lock held
                    // and block later ticks.
                    System.Threading.Monitor.Exit(mDontOverlapObject);
                }
            }
        }

        /// <summary>
        /// Layout and texts come from the resource file. MergeAction and MergeIndex decide where
        /// each item lands when MenuHandler merges these strips. The File menu item is MatchOnly,
        /// so its New, Open, Save, Save As, separator and recent-files entries are inserted into
        /// the target's File menu at indexes 0 to 5.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentViewContainer));
            this.toolStrip1 = new ToolStrip();
            this.tsbtnNew = new ToolStripButton();
            this.tsbtnOpen = new ToolStripButton();
            this.tsbtnSave = new ToolStripButton();
            this.menuStrip1 = new MenuStrip();
            this.tsmiFile = new ToolStripMenuItem();
            this.tsmiNew = new ToolStripMenuItem();
            this.tsmiOpen = new ToolStripMenuItem();
            this.tsmiSave = new ToolStripMenuItem();
            this.tsmiSaveAs = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.tsmiRecentFiles = new ToolStripMenuItem();
            this.closableTabControl1 = new ClosableTabControl();
            this.toolStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.tsbtnNew,
                this.tsbtnOpen,
                this.tsbtnSave});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tsbtnNew
            // 
            this.tsbtnNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnNew, "tsbtnNew");
            this.tsbtnNew.MergeAction = MergeAction.Insert;
            this.tsbtnNew.MergeIndex = 1;
            this.tsbtnNew.Name = "tsbtnNew";
            this.tsbtnNew.Click += new System.EventHandler(this.NewClick);
            // 
            // tsbtnOpen
            // 
            this.tsbtnOpen.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnOpen, "tsbtnOpen");
            this.tsbtnOpen.MergeAction = MergeAction.Insert;
            this.tsbtnOpen.MergeIndex = 2;
            this.tsbtnOpen.Name = "tsbtnOpen";
            this.tsbtnOpen.Click += new System.EventHandler(this.OpenClick);
            // 
            // tsbtnSave
            // 
            this.tsbtnSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnSave, "tsbtnSave");
            this.tsbtnSave.MergeAction = MergeAction.Insert;
            this.tsbtnSave.MergeIndex = 3;
            this.tsbtnSave.Name = "tsbtnSave";
            this.tsbtnSave.Click += new System.EventHandler(this.Save_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
                this.tsmiFile});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // tsmiFile
            // 
            this.tsmiFile.DropDownItems.AddRange(new ToolStripItem[] {
                this.tsmiNew,
                this.tsmiOpen,
                this.tsmiSave,
                this.tsmiSaveAs,
                this.toolStripSeparator1,
                this.tsmiRecentFiles});
            this.tsmiFile.MergeAction = MergeAction.MatchOnly;
            this.tsmiFile.MergeIndex = 0;
            this.tsmiFile.Name = "tsmiFile";
            resources.ApplyResources(this.tsmiFile, "tsmiFile");
            // 
            // tsmiNew
            // 
            this.tsmiNew.MergeAction = MergeAction.Insert;
            this.tsmiNew.MergeIndex = 0;
            this.tsmiNew.Name = "tsmiNew";
            resources.ApplyResources(this.tsmiNew, "tsmiNew");
            this.tsmiNew.Click += new System.EventHandler(this.NewClick);
            // 
            // tsmiOpen
            // 
            this.tsmiOpen.MergeAction = MergeAction.Insert;
            this.tsmiOpen.MergeIndex = 1;
            this.tsmiOpen.Name = "tsmiOpen";
            resources.ApplyResources(this.tsmiOpen, "tsmiOpen");
            this.tsmiOpen.Click += new System.EventHandler(this.OpenClick);
            // 
            // tsmiSave
            // 
            this.tsmiSave.MergeAction = MergeAction.Insert;
            this.tsmiSave.MergeIndex = 2;
            this.tsmiSave.Name = "tsmiSave";
            resources.ApplyResources(this.tsmiSave, "tsmiSave");
            this.tsmiSave.Click += new System.EventHandler(this.Save_Click);
            // 
            // tsmiSaveAs
            // 
            this.tsmiSaveAs.MergeAction = MergeAction.Insert;
            this.tsmiSaveAs.MergeIndex = 3;
            this.tsmiSaveAs.Name = "tsmiSaveAs";
            resources.ApplyResources(this.tsmiSaveAs, "tsmiSaveAs");
            this.tsmiSaveAs.Click += new System.EventHandler(this.SaveAs_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.MergeAction = MergeAction.Insert;
            this.toolStripSeparator1.MergeIndex = 4;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsmiRecentFiles
            // 
            this.tsmiRecentFiles.MergeAction = MergeAction.Insert;
            this.tsmiRecentFiles.MergeIndex = 5;
            this.tsmiRecentFiles.Name = "tsmiRecentFiles";
            resources.ApplyResources(this.tsmiRecentFiles, "tsmiRecentFiles");
            // 
            // closableTabControl1
            // 
            this.closableTabControl1.ContentPadding = new Padding(1);
            resources.ApplyResources(this.closableTabControl1, "closableTabControl1");
            ((Control)this.closableTabControl1).Name = "closableTabControl1";
            this.closableTabControl1.TabPages = null;
            // 
            // DocumentViewContainer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.closableTabControl1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Name = "DocumentViewContainer";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
