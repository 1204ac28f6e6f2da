/*
 * Main window of a desktop program that keeps a local register of signed e-files (DSFileMeta rows
 * held by FileManager) and moves them through the statuses Sendable, Sent, Archived/Confirmed and
 * Error, with a trash for removed rows. The folder tree on the left picks which rows to show.
 * RefreshView reads the rows from FileManager each time it runs, rebuilds the right-hand list and
 * rewrites every folder count. Most actions follow the same steps: change rows, call
 * FileManager.Save, mark saved searches stale, then call RefreshView. A second list shows FileInfo
 * results from a background drive scan, which a one-shot threading timer can start on a schedule.
 * Window, view and feature settings are read from registry-key wrappers when the form is built and
 * after the settings dialog, and written back when the form closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using log4net;

using Dalbetec.ArchivesClient;
using Dalbetec.ArchivesClient.Confirmation;
using Dalbetec.ArchivesClient.Http;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.ArchivesClient.Mass.Misc;
using Dalbetec.Common;
using Dalbetec.Common.Collections;
using Dalbetec.IO;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;
using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.Logging;
using Dalbetec.Windows.Forms.TreeViewExtensions;
using Dalbetec.XSign4Net;
using Dalbetec.eArchivum.Searching;
using Dalbetec.eArchivum.Synchronization;
using Dalbetec.eArchivum.Winforms.Downloading;
using Dalbetec.eArchivum.Winforms.FileDetails;
using Dalbetec.eArchivum.Winforms.Searching;
using Dalbetec.eArchivum.Winforms.Settings;
using Dalbetec.eArchivum.Winforms.Synchronization;
using Dalbetec.eArchivum.Winforms.Views;

namespace Dalbetec.eArchivum.Winforms
{
    /// <summary>
    /// Holds the injected services for the whole session and owns the folder tree, both file lists
    /// and the drive-scan timer. Event handlers below reach all of them through fields, so these
    /// fields are this class's shared state.
    /// </summary>
    public class MainForm : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MainForm));

        /// <summary>
        /// Lower bound enforced only by the custom page-size dialog. The preset menu items take
        /// their size from their own text (50, 100, 200, 400), so they never pass through this
        /// bound.
        /// </summary>
        private const int MIN_FILES_PER_PAGE = 10;
        /// <summary>
        /// Upper bound for the custom page-size dialog. Together with the minimum it limits a typed
        /// value to 10..100000 rows per page.
        /// </summary>
        private const int MAX_FILES_PER_PAGE = 100000;        

        /// <summary>
        /// Static and not readonly. tsmiPrices_Click logs it and hands it to Program.OpenFile,
        /// which is also used for local files.
        /// </summary>
        public static string ARCHIVES_PRICES_PAGE = "http://prices.example/menu/index.php?lap=arlista#archiv_csomag";

        /// <summary>
        /// Open-file filter in WinForms "description|pattern" pairs. There are three entries: the
        /// first matches only the {0} extension, the second matches all five extensions, the third
        /// matches everything. For example, "*{0}" expands to "*.es3". The first entry is the one
        /// preselected.
        /// </summary>
        public static string EFILE_FILTER = string.Format(
            "e-akta (*{0})|*{0}|e-Szignó fájl (*{0}; *{1}; *{2}; *{3}; *{4})|*{0}; *{1}; *{2}; *{3}; *{4}|Minden típus (*.*)|*.*",
            ".es3", ".et3", ".dossie",
            ".dossier", ".nsack"
        );

        /// <summary>
        /// Milliseconds that FormClosing waits for a running drive scan to cancel: 10000 ms, or ten
        /// seconds.
        /// </summary>
        public const int DRIVE_SCANNER_STOP_TIME_OUT = 10000;
        // ReSharper disable InconsistentNaming
        private TempFileManager mTempFileManager;
        /// <summary>
        /// The register behind every list and count. Handlers change rows through it and then call
        /// Save, so the stored data matches what the list shows.
        /// </summary>
        private FileManager mFileManager;
        /// <summary>
        /// Passed to the shell-dossier dialog and to SearchParameters.
        /// </summary>
        private XSignSession mXSignSession;
        /// <summary>
        /// Passed to the confirmation, send/receive and download dialogs and to the downloader.
        /// </summary>
        private XSign mXSign;
        /// <summary>
        /// Its MaxFilenameLength is reset from the general settings on every ApplySettings. The
        /// synchronizer uses it for the names of the files it creates.
        /// </summary>
        private FileNameGenerator mFileNameGenerator;
        /// <summary>
        /// Background scanner. The constructor subscribes to its events, and Busy decides whether
        /// the scan menu item starts or cancels.
        /// </summary>
        private AsyncWorker<FileCollector.Parameters, FileCollector.ProgressChangedArgs, IEnumerable<string>> mDriveScanner;
        /// <summary>
        /// Null until MainForm_Load loads it from DEFAULT_SCAN_RESULT_PATH. Each completed scan
        /// appends to it, and every add or delete from the scan list writes it back to that path.
        /// </summary>
        private DriveScanResult mDriveScanResult;
        /// <summary>
        /// One-shot timer whose callback runs on a thread-pool thread. It is created disarmed and
        /// only SetDriveScanSchedule arms it.
        /// </summary>
        private System.Threading.Timer mTimer;

        /// <summary>
        /// Filled by mFileMetaModel_MissingFiles while the model loads rows. SetFilesView clears it
        /// before each load and shows it in one dialog afterwards.
        /// </summary>
        private readonly List<DSFileMeta.FileMetaRow> mMissingFiles = new List<DSFileMeta.FileMetaRow>();
        /// <summary>
        /// Scratch list for RefreshView. It holds the date folders that have no archived files left
        /// after the current count.
        /// </summary>
        private readonly List<DateTime> mEmptyNodes = new List<DateTime>();

        /// <summary>
        /// Kept so that the menu reopens one debug window instead of stacking several. A closed
        /// window is detected with IsDisposed.
        /// </summary>
        private DebugWindow mDebugWindow;

        /// <summary>
        /// The fixed folders are compared by reference in RefreshView, drag-drop and the selection
        /// handler to decide what to show and what to allow. Replacing one of them would break
        /// those comparisons.
        /// </summary>
        private TreeNodeEx mRootNode;
        private TreeNodeEx mSendableNode;
        private TreeNodeEx mSentNode;
        private TreeNodeEx mArchivedNode;
        private TreeNodeEx mErrorNode;
        /// <summary>
        /// Null until the first advanced search. It is then added as its own top-level node, not
        /// under the "all files" root.
        /// </summary>
        private TreeNodeEx mSearchResultNode;
        private TreeNodeEx mTrashNode;
        /// <summary>
        /// Stays null until a scan result exists. AddScanResultNode creates it as a top-level node,
        /// and handlers compare SelectedNode to it to route deletes and drops.
        /// </summary>
        private TreeNodeEx mScanResultNode;
        /// <summary>
        /// Date subfolders under Archived, keyed by ConfirmedDate.Date. Each node's Tag holds the
        /// same DateTime, which RefreshView casts to fetch that day's rows.
        /// </summary>
        private Dictionary<DateTime, TreeNodeEx> mArchivedNodes;

        /// <summary>
        /// Lists register rows. Only one of the two views sits in the right panel at a time, and
        /// SetFilesView swaps them.
        /// </summary>
        private FilesView mFileMetaView;
        /// <summary>
        /// Lists FileInfo entries from the drive-scan result.
        /// </summary>
        private FilesView mFileInfoView;

        /// <summary>
        /// Feeds mFileMetaView. Its MissingFile event fires for rows whose file is gone while items
        /// are being set.
        /// </summary>
        private FileListModel<DSFileMeta.FileMetaRow> mFileMetaModel;
        private FileListModel<FileInfo> mFileInfoModel;

        /// <summary>
        /// Shared by both list adapters for the size column. InitInstance pins it to plain bytes.
        /// </summary>
        private FileSizeConverter mFileSizeConverter;
        private FileSizeConverter mStausFileSizeConverter;

        /// <summary>
        /// Container that the image list and the context menus are created in. Dispose disposes it.
        /// </summary>
        private IContainer components;
        private MenuStrip menuStripMain;
        private ToolStripMenuItem tsmiFile;
        private StatusStrip statusStripMain;
        private ImageList imageListFolders;
        private ToolStrip toolStripMain;
        private ToolStripButton tsbSendReceive;
        private ToolStripButton tsbAdd;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripDropDownButton tsddbViews;
        private ToolStripMenuItem tsmiHelp;
        private ToolStripMenuItem tsmiAbout;
        private ToolStripMenuItem tsmiPrices;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripStatusLabel tsslCount;
        private ToolStripButton tsbDelete;
        private ToolStripMenuItem tsmiAdd;
        private ToolStripMenuItem tsmiExit;
        private ToolStripMenuItem tsmiSendReceiveMain;
        private ToolStripMenuItem tsmiSettings;
        private ToolStripMenuItem tsmiShowDebug;
        /// <summary>
        /// Four grouped items (GroupIndex 1) pick the list style. InitInstance checks the one
        /// matching the saved style.
        /// </summary>
        private ToolStripGroupedMenuItem tsgmiLargeIcons;
        private ToolStripGroupedMenuItem tsgmiDetails;
        private ToolStripGroupedMenuItem tsgmiList;
        private ToolStripGroupedMenuItem tsgmiCaptions;
        private ContextMenuStrip ctxMenuFile;
        private ToolStripMenuItem ctsmiOpen;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem ctsmiFileDetails;
        private ToolStripMenuItem ctsmiDelete;
        private ToolStripMenuItem ctsmiOpenAck;
        private ToolStripMenuItem ctsmiDownloadFile;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem tsmiAddDir;
        private ToolStripSeparator toolStripSeparator7;
        /// <summary>
        /// Enabled and disabled together with tsmiMarkToSend and ctsmiMarkToSend by the selection
        /// handler, so all three stay in step.
        /// </summary>
        private ToolStripButton tsbtnMarkToSend;
        private ToolStripMenuItem ctsmiMarkToSend;
        private ToolStripMenuItem tsmiEdit;
        private ToolStripMenuItem tsmiPaste;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem tsmiSelectAll;
        private ToolStripMenuItem tsmiSendReceive;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem tsmiFileDetails;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem tsmiDelete;
        private ToolStripMenuItem tsmiOpenAck;
        private ToolStripMenuItem tsmiMarkToSend;
        private ToolStripMenuItem tsmiOpen;
        private ToolStripMenuItem tsmiManual;
        private ToolStripButton tsbAddShellDossier;
        private ToolStripMenuItem tsmiAddShellDossier;
        /// <summary>
        /// Check state chooses how AddFiles works: wrap the files in a shell dossier, or add them
        /// directly. It mirrors the AddMode registry value.
        /// </summary>
        private ToolStripButton tsbtnCreateShellDossierWhenAdd;
        private TreeViewEx treeViewFolders;
        private SplitContainer splitContainer1;
        private ToolStripSeparator toolStripSeparator9;
        /// <summary>
        /// Quick-search box. Each text change rebuilds the list filtered by a case-insensitive
        /// substring of the file name.
        /// </summary>
        private ToolStripTextBox tstbSearch;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem tsmiAdvencedSearch;
        private ContextMenuStrip ctxSearchNode;
        private ToolStripMenuItem ctsmiAdvencedSearch;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem ctsmiRefresh;
        private ToolStripMenuItem ctsmiDeleteSearch;
        private ToolStripMenuItem tsmiDetailedLogging;
        private ToolStripMenuItem tsmiSaveLogs;
        private ToolStripMenuItem tsmiImportAck;
        private ToolStripMenuItem tsmiSynchronize;
        private ToolStripMenuItem ctsmiRecover;
        private ToolStripMenuItem tsmiRecover;
        private ToolStripMenuItem tsmiDriveScan;
        private ToolStripSeparator toolStripSeparator12;
        /// <summary>
        /// Shows the folder being scanned while a drive scan runs, and an error text if the scan
        /// fails.
        /// </summary>
        private ToolStripStatusLabel tsslDriveScan;
        private ContextMenuStrip ctxMenuResultFile;
        private ToolStripMenuItem tsmiAddFromResult;
        private ToolStripMenuItem ctsmiDeleteFromScanResult;
        private ToolStripSeparator toolStripSeparator14;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripMenuItem toolStripMenuItem7;
        /// <summary>
        /// Text shows the current page size. Its items call tsmiFilesPPage_Click or
        /// tsmiFilesPPageCustom_Click.
        /// </summary>
        private ToolStripDropDownButton tsddbtnFilesPerPage;
        private ToolStripGroupedMenuItem tsmiFilesPPage50;
        private ToolStripGroupedMenuItem tsmiFilesPPage100;
        private ToolStripGroupedMenuItem tsmiFilesPPage200;
        private ToolStripGroupedMenuItem tsmiFilesPPage400;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripMenuItem tsmiFilesPPageCustom;
        // ReSharper enable InconsistentNaming
        #region INIT, APPLICATION SETTINGS

        private MainForm()
        {
            InitInstance();
        }

        /// <summary>
        /// The scanner's events are subscribed before InitInstance runs, so a scan that finishes
        /// early still reaches this form.
        /// </summary>
        public MainForm(XSignSession xSignSession, XSign xSign, FileManager fileManager, TempFileManager tempFileManager, AsyncWorker<FileCollector.Parameters, FileCollector.ProgressChangedArgs, IEnumerable<string>> driveScanner, FileNameGenerator fileNameGenerator)
        {
            mXSignSession = xSignSession;
            mXSign = xSign;
            mFileManager = fileManager;
            mTempFileManager = tempFileManager;
            mDriveScanner = driveScanner;
            mDriveScanner.ProgressChangedEvent += mDriveScanner_ProgressChangedEvent;
            mDriveScanner.CompletedEvent += mDriveScanner_CompletedEvent;
            mFileNameGenerator = fileNameGenerator;

            InitInstance();

            // The password provider is a shared instance. Setting its owner to this form parents
            // the card-PIN prompt to the main window, and the message is the prompt text shown to
            // the user.
            PasswordProvider.Instance.Message = "Kérem, adja meg a kártyához tartozó globál PIN kódot.";
            PasswordProvider.Instance.Owner = this;
        }

        /// <summary>
        /// InitializeComponent must come first, because everything below uses controls it creates,
        /// such as ctxMenuFile, treeViewFolders and splitContainer1. The converter is built before
        /// the models because their list adapters receive it.
        /// </summary>
        private void InitInstance()
        {
            InitializeComponent();

            // Sets both prefix limits to None and zero decimal digits, so list sizes stay in whole
            // bytes and are never scaled to larger units. Index 0 of the prefix names is renamed
            // to the Hungarian word for bytes.
            mFileSizeConverter = new FileSizeConverter();
            mFileSizeConverter.NumberDecimalDigits = 0;
            mFileSizeConverter.LowestPrefix = SizePrefix.None;
            mFileSizeConverter.HighestPrefix = SizePrefix.None;
            mFileSizeConverter.PrefixNameStrings[0] = "bájt";

            // Renames only the unprefixed unit and keeps the default prefix range and decimals.
            mStausFileSizeConverter = new FileSizeConverter();
            mStausFileSizeConverter.PrefixNameStrings[0] = "bájt";

            mFileMetaModel = new FileListModel<DSFileMeta.FileMetaRow>(new FileMeta2ListView(mFileSizeConverter));
            // Missing files are handled while rows are being loaded, not afterwards, because the
            // handler decides per row whether it still appears in the list.
            mFileMetaModel.MissingFile += mFileMetaModel_MissingFiles;

            mFileMetaView = new FilesView(mFileMetaModel);
            mFileMetaView.Dock = DockStyle.Fill;
            mFileMetaView.ItemSelectedIndexChanged += mFileMetaView_ItemSelectedIndexChanged;
            mFileMetaView.ItemDoubleClick += mFileMetaView_ItemDoubleClick;
            mFileMetaView.ItemMouseUp += FileViews_ItemMouseUp;
            mFileMetaView.ItemMouseMove += FileViews_ItemMouseMove;
            // The register view's menu is attached through FilesView.ItemContextMenu, while the
            // scan view below sets the control's own ContextMenuStrip.
            mFileMetaView.ItemContextMenu = ctxMenuFile;

            // Name, size and status columns for the register view. The scan view clones the first
            // two, so they keep the same widths.
            var nameColumn = new ColumnHeader();
            nameColumn.Text = "Név";
            nameColumn.Width = 160;
            mFileMetaView.Columns.Add(nameColumn);

            var sizeColumn = new ColumnHeader();
            sizeColumn.Text = "Méret";
            sizeColumn.TextAlign = HorizontalAlignment.Right;
            sizeColumn.Width = 100;
            mFileMetaView.Columns.Add(sizeColumn);

            var statusColumn = new ColumnHeader();
            statusColumn.Text = "Státusz";
            statusColumn.Width = 300;
            mFileMetaView.Columns.Add(statusColumn);


            mFileInfoModel = new FileListModel<FileInfo>(new FileInfo2ListView(mFileSizeConverter));

            mFileInfoView = new FilesView(mFileInfoModel);
            mFileInfoView.Dock = DockStyle.Fill;
            mFileInfoView.ItemDoubleClick += mFileInfoView_ItemDoubleClick;
            mFileInfoView.ItemMouseUp += FileViews_ItemMouseUp;
            mFileInfoView.ItemMouseMove += FileViews_ItemMouseMove;

            mFileInfoView.ContextMenuStrip = ctxMenuResultFile;

            mFileInfoView.Columns.Add(nameColumn.Clone() as ColumnHeader);
            mFileInfoView.Columns.Add(sizeColumn.Clone() as ColumnHeader);

            // The scan view's third column copies the status column's 300-pixel width but shows
            // the full path.
            var pathColumn = statusColumn.Clone() as ColumnHeader;
            pathColumn.Text = "Teljes elérési út";
            mFileInfoView.Columns.Add(pathColumn);

            // Image indices match the key order set on imageListFolders: 0 sendable, 1 sent, 2
            // archived, 3 error, 4 search root, 5 single result, 6 trash, 7 scan result.
            mSendableNode = new TreeNodeEx("Küldésre vár", 0, 0);
            mSentNode = new TreeNodeEx("Elküldött", 1, 1);
            mArchivedNode = new TreeNodeEx("Archivált", 2, 2);
            mErrorNode = new TreeNodeEx("Hibás", 3, 3);
            mSearchResultNode = null;
            mTrashNode = new TreeNodeEx("Törölt", 6, 6);
            // The root gets the five status folders as children. The search and scan nodes are
            // added later as separate top-level nodes.
            mRootNode = new TreeNodeEx("Összes", new[] { mSendableNode, mSentNode, mArchivedNode, mErrorNode, mTrashNode });
            // Highlightable marks possible drop targets during a drag. These four are switched off
            // for good. Sendable and Trash keep their default and are set again on each drag start
            // in FileViews_ItemMouseMove.
            mRootNode.Highlightable = false;
            mSentNode.Highlightable = false;
            mArchivedNode.Highlightable = false;
            mErrorNode.Highlightable = false;

            mArchivedNodes = new Dictionary<DateTime, TreeNodeEx>();

            treeViewFolders.Nodes.Add(mRootNode);

            mDriveScanResult = null;
            // Both times are Infinite, so the timer exists but never fires until
            // SetDriveScanSchedule arms it.
            mTimer = new System.Threading.Timer(DriveScanCallback, null, Timeout.Infinite, Timeout.Infinite);

            log.Debug("Load and apply general settings.");
            // Opened with false here and with true in FormClosing, where the same values are
            // written back.
            using (var keys = new UIRegistryKeys(false))
            {
                // The saved size is applied only in the Normal state. FormClosing stores
                // RestoreBounds when maximized, so the size to restore to survives a maximized
                // session.
                WindowState = keys.MainWindowState;
                if (keys.MainWindowState == FormWindowState.Normal)
                {
                    Size = new Size(keys.MainWindowWidth, keys.MainWindowHeight);
                }

                splitContainer1.SplitterDistance = keys.MainWindowSplitter;
                mFileMetaView.View = keys.ListView;
                mFileInfoView.View = keys.ListView;
                // An unknown saved value checks Large Icons through the default label, while both
                // views still get the stored View value.
                switch (keys.ListView)
                {
                    case View.LargeIcon:
                    default:
                        tsgmiLargeIcons.Checked = true;
                        break;
                    case View.Details:
                        tsgmiDetails.Checked = true;
                        break;
                    case View.List:
                        tsgmiList.Checked = true;
                        break;
                    case View.Tile:
                        tsgmiCaptions.Checked = true;
                        break;
                }

                // Sets both views and the button text. None of the grouped page-size items is
                // checked here, even when the value matches one.
                SetFilesPerPage(keys.FilesPerPage);
            }

            // Read again here so the detailed-logging check mark is right before the first
            // ApplySettings.
            using (var keys = new DebugRegistryKey(false))
            {
                tsmiDetailedLogging.Checked = keys.Debug;
            }
            log.Debug("general settings applied");

        }

        /// <summary>
        /// Runs once for each row whose file is no longer at its saved path. A Confirmed (locally archived) row
        /// drops back to Archived and stays in the list, because the server copy can still be
        /// downloaded. Any other row is left out of the list and collected, so that SetFilesView
        /// can show all of them in one dialog.
        /// </summary>
        void mFileMetaModel_MissingFiles(object sender, MissingEventArgs<DSFileMeta.FileMetaRow> missingEventArgs)
        {
            var fileMeta = missingEventArgs.MissingElement;
            if (fileMeta.Status == FileStatus.Confirmed)
            {
                log.DebugFormat("Changing status because file does not exist in the saved path: {0}", fileMeta.FileName);
                fileMeta.Status = FileStatus.Archived;
                fileMeta.SetLocallyUnavailable();
                missingEventArgs.Add = true;
            }
            else
            {
                log.DebugFormat("File does not exist in the saved path: {0}", fileMeta.FileName);
                mMissingFiles.Add(fileMeta);
                missingEventArgs.Add = false;
            }
        }

        /// <summary>
        /// Disposing the threading timer stops any scheduled scan callback that has not started
        /// yet.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mDriveScanner.ProgressChangedEvent -= mDriveScanner_ProgressChangedEvent;

                mTimer.Dispose();

                // FormClosing takes the strips off the form, so the form's own disposal no longer
                // reaches them; left to the finalizer, Mono disposes their hosted text box there.
                menuStripMain.Dispose();
                toolStripMain.Dispose();

                if (components != null)
                {                    
                    components.Dispose();                    
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region MODIFY FILES
        /// <summary>
        /// Rows whose Tag is not a register row are skipped, which covers FileInfo items from the
        /// scan list. The acknowledgement path and comment are cleared so that a resent file does
        /// not show an old receipt or error text. The register is saved once for the whole batch.
        /// </summary>
        private void ChangeStatus(ListView.SelectedListViewItemCollection items, FileStatus toStatus)
        {
            foreach (ListViewItem lvi in items)
            {
                var fileMeta = lvi.Tag as DSFileMeta.FileMetaRow;
                if (fileMeta != null)
                {
                    log.DebugFormat("Changing file status {0} to {1}", fileMeta.FileName, toStatus);
                    fileMeta.Status = toStatus;
                    fileMeta.SetAcknowledgementPathNull();
                    fileMeta.SetCommentNull();
                }
            }
            mFileManager.Save();
            InvalidateSearchResults();
        }

        /// <summary>
        /// The direct cast works only for register rows. Drag-drop keeps Trash from being
        /// highlightable while the scan list is shown, so FileInfo items do not reach this method
        /// that way.
        /// </summary>
        private void Delete(ListView.SelectedListViewItemCollection items)
        {
            items.Cast<ListViewItem>().Each((lvi) => mFileManager.Remove((DSFileMeta.FileMetaRow)lvi.Tag));

            mFileManager.Save();
            InvalidateSearchResults();
        }

        /// <summary>
        /// The shell-dossier path ignores the silent flag. Paths may be a single folder, as
        /// tsmiAddDir passes it. Save and search invalidation run even when the user cancels the
        /// dialog.
        /// </summary>
        private void AddFiles(IEnumerable<string> paths, bool silent)
        {
            // The toolbar toggle, not the caller, decides the path. Its state is loaded from
            // AddMode in ApplySettings.
            if (tsbtnCreateShellDossierWhenAdd.Checked)
            {
                log.Debug("Adding files to shell dossier.");
                using (var shellDossierDlg = new ShellDossierDialog(mFileManager, mXSignSession))
                {
                    shellDossierDlg.AddFiles(paths, true);
                    shellDossierDlg.ShowDialog(this);
                }
            }
            else
            {
                log.Debug("Adding files to local repository.");
                using (var frmAddFile = new AddFile2SendableDialog(mFileManager))
                {
                    frmAddFile.Silent = silent;
                    frmAddFile.ShowDialog(this, paths);
                }
            }
            mFileManager.Save();
            InvalidateSearchResults();
        }

        /// <summary>
        /// Runs on load and after the settings dialog closes with OK. It re-reads every feature
        /// setting and ends by re-arming the scan timer.
        /// </summary>
        private void ApplySettings()
        {
            log.Debug("Load and apply general settings.");
            using (var keys = new GeneralRegistryKeys(false))
            {
                tsbtnCreateShellDossierWhenAdd.Checked = keys.AddMode == AddMode.CreateShellDossier;
                mFileNameGenerator.MaxFilenameLength = keys.MaxFilenameLength;
            }

            using (var keys = new DebugRegistryKey(false))
            {
                tsmiDetailedLogging.Checked = keys.Debug;
            }
            log.Debug("general settings applied");

            using (var keys = new PKCS11RegistryKeys(false))
            {
                // The PKCS#11 library list is shared, static state. Clearing it before refilling
                // means a driver removed in the settings no longer stays loaded in the list.
                Dalbetec.OperatingSystem.Security.Cryptography.X509.X509Store.PKCS11LibPaths.Clear();
                foreach (string driverPath in keys.GetDriverPaths())
                {
                    Dalbetec.OperatingSystem.Security.Cryptography.X509.X509Store.PKCS11LibPaths.Add(driverPath);
                    log.DebugFormat("PKCS#11 driver added: {0}", driverPath);
                }            
            }
            
            SetDriveScanSchedule();
        }

        /// <summary>
        /// While the quick-search box has focus, the menu shortcuts for Delete, Ctrl+V and Ctrl+A
        /// would act on the file list instead of the text. The box's Enter and Leave events switch
        /// them off and back on.
        /// </summary>
        private void EnableShortCutKeys(bool enable)
        {
            log.DebugFormat("EnableShortCutKeys: {0}", enable);
            if (enable)
            {
                tsmiDelete.ShortcutKeys = Keys.Delete;
                tsmiPaste.ShortcutKeys = Keys.Control | Keys.V;
                tsmiSelectAll.ShortcutKeys = Keys.Control | Keys.A;
            }
            else
            {
                tsmiDelete.ShortcutKeys = Keys.None;
                tsmiPaste.ShortcutKeys = Keys.None;
                tsmiSelectAll.ShortcutKeys = Keys.None;
            }
        }

        #endregion

        #region SEARCHING

        /// <summary>
        /// Creates the search root on first use only. Later searches add children under it.
        /// </summary>
        private void AddSearchResultRoot()
        {
            if (mSearchResultNode == null)
            {
                log.Debug("Adding search result root node.");
                mSearchResultNode = new TreeNodeEx("Keresési eredmények", 4, 4);
                mSearchResultNode.Highlightable = false;
                treeViewFolders.Nodes.Add(mSearchResultNode);
            }
        }

        /// <summary>
        /// Each search gets its own node. Its Tag carries the SearchResult that the refresh,
        /// parameters and delete handlers read from the selected node, and ctxSearchNode is its
        /// right-click menu.
        /// </summary>
        private TreeNodeEx AddSearchResult(SearchResult searchResult)
        {
            AddSearchResultRoot();

            log.Debug("Adding new search result node.");
            var searchResultNode = new TreeNodeEx("Eredmény", 5, 5)
            {
                Tag = searchResult,
                ContextMenuStrip = ctxSearchNode
            };
            searchResultNode.Highlightable = false;

            mSearchResultNode.Nodes.Add(searchResultNode);
            mSearchResultNode.Expand();

            return searchResultNode;
        }

        /// <summary>
        /// Register changes can change any saved search. The selected result is rerun at once
        /// through ctsmiRefresh_Click, which also rebuilds the list. The others only get Valid =
        /// false and lose their count, and are recomputed when left-clicked in
        /// treeViewFolders_MouseClick.
        /// </summary>
        private void InvalidateSearchResults()
        {
            if (mSearchResultNode == null)
            {
                return;
            }
            log.Debug("Invalidate all search results.");
            foreach (TreeNodeEx aSearchResultNode in mSearchResultNode.Nodes)
            {
                if (aSearchResultNode == treeViewFolders.SelectedNode)
                {
                    ctsmiRefresh_Click(this, EventArgs.Empty);
                }
                else
                {
                    aSearchResultNode.Text = @"Eredmény";
                    var searchResult = aSearchResultNode.Tag as SearchResult;
                    if (searchResult != null)
                    {
                        searchResult.Valid = false;
                    }
                }
            }
        }

        #endregion

        #region Update cert store
        /// <summary>
        /// Any failure is logged as a warning and swallowed, so Send/Receive goes on with the
        /// certificates already installed.
        /// </summary>
        private void UpdateCertStore()
        {
            try
            {
                log.Debug("Updating cert store.");
                using (var frmUpdateCertStore = new UpdateCertStoreDialog())
                {
                    frmUpdateCertStore.UpdateCerts();
                    frmUpdateCertStore.ShowDialog(this);
                }
            }
            catch (Exception e)
            {
                log.Warn("Error while downloading certificates!", e);
            }
        }
        #endregion

        #region VIEW MANAGEMENT

        private void SetFilesCountView(int count)
        {
            tsslCount.Text = string.Format("{0} fájl", count);
        }

        /// <summary>
        /// Returns early when the control is already shown, so nothing is re-added. Controls.Clear
        /// only detaches the old view without disposing it, which lets both views be swapped back
        /// and forth for the life of the form.
        /// </summary>
        private void SetFilesView(Control control)
        {
            if (splitContainer1.Panel2.Controls.Count > 0)
            {
                if (splitContainer1.Panel2.Controls[0] == control)
                {
                    return;
                }
                splitContainer1.Panel2.Controls.Clear();
            }
            splitContainer1.Panel2.Controls.Add(control);
        }

        /// <summary>
        /// The caller passes quickSearch already lowercased. An empty string matches every file,
        /// because Contains("") is true. For example, "Report.ES3" matches "rep". The missing-files
        /// dialog opens only after the list has been shown, and only when SetItems reported rows
        /// with no file.
        /// </summary>
        private void SetFilesView(IEnumerable<DSFileMeta.FileMetaRow> files, string quickSearch)
        {
            mMissingFiles.Clear();
            
            mFileMetaModel.SetItems(files.Where((file) => file.FileName.ToLower().Contains(quickSearch)));
            
            SetFilesView(mFileMetaView);
            SetFilesCountView(mFileMetaModel.ItemCount);

            if (mMissingFiles.Count > 0)
            {
                log.DebugFormat("Showing missing files dialog");
                using (var missingFilesDialog = new MissingFilesDialog(mFileManager))
                {
                    missingFilesDialog.ShowDialog(this, mMissingFiles);
                }
            }
        }

        /// <summary>
        /// Same name filter for scan results. FileInfo items have no missing-file handling.
        /// </summary>
        private void SetFilesView(IEnumerable<FileInfo> files, string quickSearch)
        {
            mFileInfoModel.SetItems(files.Where((file) => file.Name.ToLower().Contains(quickSearch)));
            
            SetFilesView(mFileInfoView);
            SetFilesCountView(mFileInfoModel.ItemCount);
        }


        /// <summary>
        /// When the search box has text, clearing it fires tstbSearch_TextChanged, which does the
        /// refresh with an empty filter. Either way the list is rebuilt exactly once with no
        /// filter, and the quick search is lost. Handlers that want to keep the filter call
        /// RefreshView(tstbSearch.Text) instead.
        /// </summary>
        private void RefreshView()
        {
            if (string.IsNullOrEmpty(tstbSearch.Text))
            {
                RefreshView(string.Empty);
            }
            else
            {
                tstbSearch.Text = string.Empty;
            }
        }
        /// <summary>
        /// Rebuilds the right pane for the selected folder, then recounts every folder label and
        /// rebuilds the Archived date subfolders. All rows and deleted rows are fetched once and
        /// reused for both the list and the counts.
        /// </summary>
        private void RefreshView(string quickSearch)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Begin RefreshView");
            }
            var cursor = Cursor;
            try
            {
                Cursor = Cursors.WaitCursor;
                // With no node selected, nothing is rebuilt. The finally block still restores the
                // cursor.
                if (treeViewFolders.SelectedNode == null)
                {
                    return;
                }
                
                quickSearch = quickSearch.ToLower();
                var allFiles = mFileManager.GetFiles();
                var deleted = mFileManager.GetDeletedFiles();
                if (treeViewFolders.SelectedNode == mRootNode)
                {
                    SetFilesView(allFiles, quickSearch);
                }
                else if (treeViewFolders.SelectedNode == mSendableNode)
                {
                    SetFilesView(mFileManager.GetFiles(FileStatus.Sendable), quickSearch);
                }
                else if (treeViewFolders.SelectedNode == mSentNode)
                {
                    SetFilesView(mFileManager.GetFiles(FileStatus.Sent), quickSearch);
                }
                else if (treeViewFolders.SelectedNode == mErrorNode)
                {
                    SetFilesView(mFileManager.GetFiles(FileStatus.Error), quickSearch);
                }
                else if (treeViewFolders.SelectedNode == mTrashNode)
                {
                    SetFilesView(deleted, quickSearch);
                } 
                else if (treeViewFolders.SelectedNode == mArchivedNode)
                {
                    // Archived and Confirmed (archived and also on disk) share the Archived
                    // folder.
                    SetFilesView(allFiles.Where(fm => fm.Status == FileStatus.Archived || fm.Status == FileStatus.Confirmed), quickSearch);
                }
                else if (treeViewFolders.SelectedNode != mSearchResultNode)
                {
                    if (treeViewFolders.SelectedNode == mScanResultNode)
                    {
                        // Scan results are listed in name order.
                        SetFilesView(mDriveScanResult.Files.OrderBy((fileInfo) => fileInfo.Name), quickSearch);
                    }
                    else
                    {
                        //search results
                        var searchResult = treeViewFolders.SelectedNode.Tag as SearchResult;
                        if (searchResult != null)
                        {
                            SetFilesView(searchResult.ResultList, quickSearch);
                            // The label shows the search's full result count, not the count left
                            // after the quick-search filter.
                            treeViewFolders.SelectedNode.Text = string.Format("Eredmény ({0})", searchResult.ResultList.Count);
                        }
                        else
                        {
                            //directories
                            SetFilesView(mFileManager.GetFiles((DateTime)treeViewFolders.SelectedNode.Tag, FileStatus.Confirmed, FileStatus.Archived), quickSearch);
                        }
                    }
                }

                // countAll adds every status group, including statuses with no folder of their
                // own, so the root total can be larger than the sum of the folder counts. Archived
                // and Confirmed (locally archived) share one folder, hence the += for both cases.
                int countAll = 0, countSendable = 0, countSent = 0, countError = 0, countArchived = 0;
                foreach (var fileCount in allFiles.GroupBy(fm => fm.Status).Select(fmg => new { Status = fmg.Key, Count = fmg.Count() }))
                {
                    countAll += fileCount.Count;
                    switch (fileCount.Status)
                    {
                        case FileStatus.Sendable:
                            countSendable = fileCount.Count;
                            break;
                        case FileStatus.Sent:
                            countSent = fileCount.Count;
                            break;
                        case FileStatus.Archived:
                        case FileStatus.Confirmed:
                            countArchived += fileCount.Count;
                            break;
                        case FileStatus.Error:
                            countError = fileCount.Count;
                            break;
                    }
                }
                mRootNode.Text = string.Format("Összesen ({0})", countAll);
                mSendableNode.Text = string.Format("Küldésre vár ({0})", countSendable);
                mSentNode.Text = string.Format("Elküldött ({0})", countSent);
                mErrorNode.Text = string.Format("Hibás ({0})", countError);
                mArchivedNode.Text = string.Format("Archivált ({0})", countArchived);
                mTrashNode.Text = string.Format("Törölt ({0})", deleted.Count());
                // The scan node is created on demand once the loaded or appended result has
                // entries.
                if (mDriveScanResult.Count > 0)
                {
                    AddScanResultNode();
                    mScanResultNode.Text = string.Format("Gyűjtés eredménye ({0})", mDriveScanResult.Count);
                }

                // Starts from every known date and crosses off each date that still has rows. For
                // example, with folders for three days and archived rows on only two, the third is
                // left over and is removed below.
                mEmptyNodes.Clear();
                mEmptyNodes.AddRange(mArchivedNodes.Keys);

                // Only archived rows with a ConfirmedDate are counted. Grouping by .Date puts rows
                // from the same day with different times in one folder. The ordering makes new
                // folders appear in date order among themselves, while existing folders keep their
                // place.
                foreach (var countByDate
                    in allFiles.Where(fm => (fm.Status == FileStatus.Archived || fm.Status == FileStatus.Confirmed) && !fm.IsConfirmedDateNull())
                    .GroupBy(fm => fm.ConfirmedDate.Date).Select(fmg => new { Date = fmg.Key, Count = fmg.Count() }).OrderBy(fmg => fmg.Date))
                {
                    mEmptyNodes.Remove(countByDate.Date);
                    if (mArchivedNodes.ContainsKey(countByDate.Date))
                    {
                        mArchivedNodes[countByDate.Date].Text = string.Format("{0:d} ({1})", countByDate.Date, countByDate.Count);
                    }
                    else
                    {
                        var node = new TreeNodeEx(string.Format("{0:d} ({1})", countByDate.Date, countByDate.Count), 2, 2)
                        {
                            Tag = countByDate.Date
                        };
                        node.Highlightable = false;

                        mArchivedNode.Nodes.Add(node);
                        mArchivedNodes.Add(countByDate.Date, node);
                    }
                }
                foreach (var emptyDate in mEmptyNodes)
                {
                    TreeNodeEx emptyNode = mArchivedNodes[emptyDate];
                    // The selected folder is kept and shown as "(0)" instead of removed, so the
                    // user's selection does not vanish under them.
                    if (treeViewFolders.SelectedNode != emptyNode)
                    {
                        mArchivedNodes.Remove(emptyDate);
                        mArchivedNode.Nodes.Remove(emptyNode);
                    }
                    else
                    {
                        emptyNode.Text = string.Format("{0:d} (0)", emptyDate);
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged only when debug logging is on, then rethrown. Each calling
                // handler shows the error dialog.
                if (log.IsDebugEnabled)
                {
                    log.Error("Error while refreshing view", e);
                }
                throw e;
            }
            finally
            {
                // Restores the cursor on every path, including the early return when no node is
                // selected.
                Cursor = cursor;
                if (log.IsDebugEnabled)
                {
                    log.Debug("End RefreshView");
                }
            }
        }

        #endregion

        #region EVENT HANDLERS
        /// <summary>
        /// Sets the title and applies the settings, which also arms the scan timer. It then loads
        /// the saved scan result and shows its node only when the result file exists. The status
        /// text is cleared even if loading failed.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                Text = string.Format("{0} ({1})", AboutDialog.AssemblyTitle, AboutDialog.AssemblyVersion);

                ApplySettings();
                mRootNode.Expand();

                // Assigned here for the first time. Scan handlers and RefreshView read
                // mDriveScanResult from this point on.
                mDriveScanResult = new DriveScanResultPersister().Load(Program.DEFAULT_SCAN_RESULT_PATH);
                if (Program.DEFAULT_SCAN_RESULT_PATH.Exists)
                {
                    AddScanResultNode();
                }
            }
            catch (Exception ex)
            {
                log.Error("MainForm load error.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Hiba", "Hiba az alkalmazás betöltése közben.", ex);
            }
            tsslDriveScan.Text = string.Empty;
        }

        /// <summary>
        /// Selecting the root and refreshing happen only after the window is on screen, so an error
        /// dialog has a visible owner. Syncing the certificate stores runs only on Unix and macOS,
        /// from the program's trusted and intermediate certificate folders.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            try
            {
                treeViewFolders.SelectedNode = mRootNode;
                RefreshView();
                if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
                {
                    var storeSync = new X509StoreSync();
                    storeSync.AddingCertificate += StoreSync_AddingCertificate;

                    storeSync.Sync(StoreName.Root, StoreLocation.CurrentUser, Program.TrustedCertDir.GetFiles());
                    storeSync.Sync(StoreName.CertificateAuthority, StoreLocation.CurrentUser, Program.INSTALLED_INTERMEDIATE_CERT_DIR.GetFiles());
                }
            }
            catch (Exception ex)
            {
                log.Error("Error after MainForm shown.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Hiba", "Hiba az alkalmazás betöltése közben.", ex);
            }            
        }

        /// <summary>
        /// Intermediate CA certificates are added without asking. A root certificate needs the
        /// user's Yes. The prompt shows the subject and issuer simple names and the validity range.
        /// Any answer other than Yes sets cancel, so that certificate is skipped.
        /// </summary>
        private void StoreSync_AddingCertificate(X509Certificate2 cert, StoreName storeName, StoreLocation storeLocation, ref bool cancel)
        {
            string storeNameMess = "";
            if (storeName == StoreName.CertificateAuthority)
            {
                cancel = false;
                return;
            }
            else if (storeName == StoreName.Root)
            {
                storeNameMess = "megbízható legfelső szintű hitelesítés szolgáltatókat";
            }

            string msg = string.Format(@"A következő tanúsítvány nincs telepítve az Ön személyes {1} tartalmazó tanúsítvány tárába, de ez szükséges a program működéséhez. {0}{0}Tulajdonos: {2}{0}Kiállító: {3}{0}Érvényesség: {4} -> {5}{0}{0}Engedélyezi a telepítést?",
                Environment.NewLine,
                storeNameMess, 
                cert.GetNameInfo(X509NameType.SimpleName, false),
                cert.GetNameInfo(X509NameType.SimpleName, true),
                cert.NotBefore,
                cert.NotAfter);

            var askUserResult = MessageBox.Show(this, msg, "Tanúsítványok kezelése", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            cancel = askUserResult != DialogResult.Yes;
        }

        /// <summary>
        /// Saves the register and the window layout before anything can fail. The list style comes
        /// from the scan view, which always matches the register view because every view switch
        /// sets both.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                mFileManager.Save();
                using (UIRegistryKeys keys = new UIRegistryKeys(true))
                {
                    keys.ListView = mFileInfoView.View;

                    keys.MainWindowState = WindowState;
                    if (WindowState == FormWindowState.Normal)
                    {
                        keys.MainWindowWidth = Size.Width;
                        keys.MainWindowHeight = Size.Height;
                    }
                    else
                    {
                        keys.MainWindowWidth = RestoreBounds.Size.Width;
                        keys.MainWindowHeight = RestoreBounds.Size.Height;
                    }
                    keys.MainWindowSplitter = splitContainer1.SplitterDistance;

                    keys.FilesPerPage = mFileMetaView.FilesPerPage;
                }
                log.Debug("UI settings saved.");

                // A running scan is cancelled and waited for up to DRIVE_SCANNER_STOP_TIME_OUT. If
                // the wait times out, the handler returns before the strips are removed. e.Cancel
                // is never set, so the form still closes.
                if (mDriveScanner.Busy)
                {
                    log.Debug("Stop drive scanner....");
                    if (!mDriveScanner.CancelAndWait(DRIVE_SCANNER_STOP_TIME_OUT))
                    {
                        log.Debug("Drive scanner stop timed out.");
                        return;
                    }
                    log.Debug("Drive scanner stopped");
                }

                Controls.Remove(menuStripMain);
                Controls.Remove(toolStripMain);
            }
            catch (Exception ex)
            {
                log.Error("Error while saving data and settings!", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Mentés", "Hiba a fájl metaadatok és a beállítások mentése közben!", ex);
            }
        }

        /// <summary>
        /// Any folder change rebuilds the list. RefreshView() with no argument also clears the
        /// quick-search box.
        /// </summary>
        private void treeViewFolders_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                RefreshView();
            }
            catch (Exception ex)
            {
                log.Error("Refresh data error.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Képernyő frissítés", "Hiba a képernyő frissítése közben!", ex);
            }
        }

        /// <summary>
        /// A left click on a stale search reruns it. A right click first makes the node under the
        /// mouse the selection, because the search context-menu handlers act on SelectedNode. A
        /// right click on empty space sets the selection to null.
        /// </summary>
        private void treeViewFolders_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    var clickedNode = treeViewFolders.GetNodeAt(e.Location);
                    var searchResult = clickedNode != null ? clickedNode.Tag as SearchResult : null;
                    if (searchResult != null && !searchResult.Valid)
                    {
                        searchResult.RefreshResultList();
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    treeViewFolders.SelectedNode = treeViewFolders.GetNodeAt(e.Location);
                }
            }
            catch (Exception ex)
            {
                log.Error("Refresh data error.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Képernyő frissítés", "Hiba a képernyő frissítése közben!", ex);
            }
        }

        /// <summary>
        /// Both views share one page size, so switching between the register and scan lists keeps
        /// the same paging.
        /// </summary>
        private void SetFilesPerPage(int filePerPage)
        {
            mFileMetaView.FilesPerPage = filePerPage;
            mFileInfoView.FilesPerPage = filePerPage;
            tsddbtnFilesPerPage.Text = string.Format("Akták laponként: {0}", filePerPage.ToString());
        }

        /// <summary>
        /// The page size is parsed from the clicked item's text, so "200" gives 200. Text that is
        /// not a number throws a FormatException, which the catch shows as an error. The custom
        /// item is outside the grouped items, so it is unchecked by hand.
        /// </summary>
        private void tsmiFilesPPage_Click(object sender, EventArgs e)
        {
            try
            {
                var groupedMenuItem = sender as ToolStripGroupedMenuItem;
                if (groupedMenuItem == null)
                {
                    return;
                }
                SetFilesPerPage(Convert.ToInt32(groupedMenuItem.Text));
                tsmiFilesPPageCustom.Checked = false;

                RefreshView(tstbSearch.Text);
            }
            catch (Exception ex)
            {
                log.Error("Error while change files per page.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Képernyő frissítés", "Hiba a képernyő frissítése közben!", ex);
            }
        }

        /// <summary>
        /// The dialog starts at the current size and keeps the value between MIN_FILES_PER_PAGE and
        /// MAX_FILES_PER_PAGE. On OK, the custom item is checked and the four presets are unchecked
        /// by hand, since they do not group with a plain menu item.
        /// </summary>
        private void tsmiFilesPPageCustom_Click(object sender, EventArgs e)
        {
            try
            {
                using (var inputNumberDialog = new InputNumberDialog())
                {

                    inputNumberDialog.Text = AboutDialog.AssemblyTitle;
                    inputNumberDialog.Message = string.Format("Kérem, adja meg, hogy hány aktát jelenítsen meg a program laponként. A megadott érték nem lehet kisebb, mint {0}.", MIN_FILES_PER_PAGE);
                    inputNumberDialog.Minimum = MIN_FILES_PER_PAGE;
                    inputNumberDialog.Maximum = MAX_FILES_PER_PAGE;
                    inputNumberDialog.Value = mFileMetaView.FilesPerPage;
                    if (inputNumberDialog.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }

                    SetFilesPerPage(inputNumberDialog.Value);

                    tsmiFilesPPageCustom.Checked = true;
                    tsmiFilesPPage50.Checked = false;
                    tsmiFilesPPage100.Checked = false;
                    tsmiFilesPPage200.Checked = false;
                    tsmiFilesPPage400.Checked = false;
                }
                
                RefreshView(tstbSearch.Text);
            }
            catch (Exception ex)
            {
                log.Error("Error while change files per page.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Képernyő frissítés", "Hiba a képernyő frissítése közben!", ex);
            }
        }

        /// <summary>
        /// Sets the command states from the current selection. In the trash, only Recover is
        /// offered in place of Delete. One row gets states from its status. Several rows start with
        /// the multi-row commands on, and the loop turns each off when any row forbids it. With
        /// nothing selected the states are left unchanged.
        /// </summary>
        private void mFileMetaView_ItemSelectedIndexChanged(object sender, EventArgs e)
        {
            if (treeViewFolders.SelectedNode == mTrashNode)
            {
                tsmiOpenAck.Text = "Átvételi elismervény megtekintése";
                ctsmiOpenAck.Text = "Átvételi elismervény megtekintése";
                tsmiOpenAck.Enabled = false;
                ctsmiOpenAck.Enabled = false;
                ctsmiMarkToSend.Enabled = false;
                tsbtnMarkToSend.Enabled = false;
                tsmiMarkToSend.Enabled = false;
                tsmiOpen.Enabled = false;
                ctsmiOpen.Enabled = false;
                ctsmiDelete.Enabled = false;
                tsbDelete.Enabled = false;
                tsmiDelete.Enabled = false;
                ctsmiDownloadFile.Enabled = false;
                tsmiRecover.Visible = true;
                ctsmiRecover.Visible = true;
                tsmiDelete.Visible = false;
                ctsmiDelete.Visible = false;
                return;
            }
            tsmiRecover.Visible = false;
            ctsmiRecover.Visible = false;
            tsmiDelete.Visible = true;
            ctsmiDelete.Visible = true;

            // For one row, the acknowledgement item is relabelled to show the error message on an
            // Error row, and is usable when the row has a comment or an acknowledgement path.
            // Other rows need a non-empty acknowledgement path. Sent rows cannot be deleted, only
            // Error or Sent rows can be marked for resend, and only archived rows can be
            // downloaded.
            if (mFileMetaView.SelectedItems.Count == 1)
            {
                var fm = mFileMetaView.SelectedItems[0].Tag as DSFileMeta.FileMetaRow;
                if (fm != null)
                {
                    bool enabled = false;
                    if (fm.Status == FileStatus.Error)
                    {
                        tsmiOpenAck.Text = "Hibaüzenet megtekintése";
                        tsmiOpenAck.Image = Properties.Resources.warning16x16;
                        ctsmiOpenAck.Text = "Hibaüzenet megtekintése";
                        ctsmiOpenAck.Image = Properties.Resources.warning16x16;
                        enabled = (!fm.IsCommentNull() && !string.IsNullOrEmpty(fm.Comment))
                            || (!fm.IsAcknowledgementPathNull() && !string.IsNullOrEmpty(fm.AcknowledgementPath));
                    }
                    else
                    {
                        tsmiOpenAck.Text = "Átvételi elismervény megtekintése";
                        tsmiOpenAck.Image = Properties.Resources.Ack16x16;
                        ctsmiOpenAck.Text = "Átvételi elismervény megtekintése";
                        ctsmiOpenAck.Image = Properties.Resources.Ack16x16;
                        enabled = !fm.IsAcknowledgementPathNull() && !string.IsNullOrEmpty(fm.AcknowledgementPath);
                    }
                    tsmiOpenAck.Enabled = enabled;
                    ctsmiOpenAck.Enabled = enabled;

                    tsmiOpen.Enabled = true;
                    ctsmiOpen.Enabled = true;

                    var deletable = fm.Status != FileStatus.Sent;
                    ctsmiDelete.Enabled = deletable;
                    tsbDelete.Enabled = deletable;
                    tsmiDelete.Enabled = deletable;

                    bool canResend = fm.Status == FileStatus.Error || fm.Status == FileStatus.Sent;
                    tsbtnMarkToSend.Enabled = canResend;
                    ctsmiMarkToSend.Enabled = canResend;
                    tsmiMarkToSend.Enabled = canResend;

                    tsmiFileDetails.Enabled = true;
                    ctsmiFileDetails.Enabled = true;
                    ctsmiDownloadFile.Enabled = fm.Status == FileStatus.Archived || fm.Status == FileStatus.Confirmed;
                }
            }
            else if (mFileMetaView.SelectedItems.Count > 1)
            {
                tsmiOpen.Enabled = false;
                ctsmiOpen.Enabled = false;

                ctsmiDelete.Enabled = true;
                tsmiDelete.Enabled = true;
                tsbDelete.Enabled = true;

                tsmiFileDetails.Enabled = false;
                ctsmiFileDetails.Enabled = false;

                ctsmiDownloadFile.Enabled = true;

                ctsmiMarkToSend.Enabled = true;
                tsbtnMarkToSend.Enabled = true;
                tsmiMarkToSend.Enabled = true;

                tsmiOpenAck.Enabled = false;
                ctsmiOpenAck.Enabled = false;

                // The loop can stop early once the selection has disabled all three groups. Each
                // group counts once, when it is disabled, and the loop returns when the third is.
                var whatToCheck = 2;

                // Example with rows [Sent, Archived]. The Sent row turns off delete (2 to 1) and
                // download (1 to 0), but not resend, because Sent rows may be resent. The Archived
                // row then turns off resend, finds the count at 0 and returns.
                foreach (ListViewItem anItem in mFileMetaView.SelectedItems)
                {
                    var fileMeta = anItem.Tag as DSFileMeta.FileMetaRow;
                    if (fileMeta != null)
                    {
                        if (fileMeta.Status == FileStatus.Sent && ctsmiDelete.Enabled)
                        {
                            ctsmiDelete.Enabled = false;
                            tsbDelete.Enabled = false;
                            tsmiDelete.Enabled = false;

                            if (whatToCheck == 0)
                            {
                                return;
                            }
                            whatToCheck--;
                        }
                        if (fileMeta.Status != FileStatus.Error && fileMeta.Status != FileStatus.Sent && ctsmiMarkToSend.Enabled)
                        {
                            ctsmiMarkToSend.Enabled = false;
                            tsbtnMarkToSend.Enabled = false;
                            tsmiMarkToSend.Enabled = false;

                            if (whatToCheck == 0)
                            {
                                return;
                            }
                            whatToCheck--;
                        }
                        if (fileMeta.Status != FileStatus.Archived && fileMeta.Status != FileStatus.Confirmed && ctsmiDownloadFile.Enabled)
                        {
                            ctsmiDownloadFile.Enabled = false;

                            if (whatToCheck == 0)
                            {
                                return;
                            }
                            whatToCheck--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lets the user pick several files with EFILE_FILTER, adds them through AddFiles, then
        /// rebuilds the list with the quick search cleared.
        /// </summary>
        private void tsbAdd_Click(object sender, EventArgs e)
        {
            try
            {
                log.Debug("Showing Open file dialog.");
                using (var openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.Filter = EFILE_FILTER;
                    openFileDialog.Multiselect = true;
                    if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        log.Debug("Adding files using Open file dialog.");
                        AddFiles(openFileDialog.FileNames, false);
                        RefreshView();
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error while adding files to archivables!", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Hozzáadás", "Nem sikerült a fájlt hozzáadni az archiválandók listájához!", ex);
            }
        }

        /// <summary>
        /// Save, invalidation and refresh run whatever result the dialog returned, so dossiers
        /// created inside it show up at once.
        /// </summary>
        private void tsbAddShellDossier_Click(object sender, EventArgs e)
        {
            try
            {
                log.Debug("Creating shell dossier.");
                using (var shellDossierDlg = new ShellDossierDialog(mFileManager, mXSignSession))
                {
                    shellDossierDlg.ShowDialog(this);
                    mFileManager.Save();
                    InvalidateSearchResults();
                    RefreshView();
                }
            }
            catch (Exception ex)
            {
                log.Error("Error while adding files to archivables!", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Hozzáadás", "Nem sikerült a fájlt hozzáadni az archiválandók listájához!", ex);
            }

        }

        /// <summary>
        /// The chosen folder itself is passed as the only path to AddFiles, which is not silent
        /// here.
        /// </summary>
        private void tsmiAddDir_Click(object sender, EventArgs e)
        {
            try
            {             
                log.Debug("Showing Folder browser dialog.");
                using (var folderBrowserDialog = new FolderBrowserDialog())
                {
                    folderBrowserDialog.Description = "Kérem, válassza ki azt a könyvtárat, amelyik az archiválandó aktákat tartalmazza.";
                    folderBrowserDialog.ShowNewFolderButton = false;
                    if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        log.Debug("Adding files using Folder browser dialog.");
                        AddFiles(new[] { folderBrowserDialog.SelectedPath }, false);
                        RefreshView();
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error while adding files to archivables!", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Hozzáadás", "Nem sikerült a fájlokat hozzáadni az archiválandók listájához!", ex);
            }
        }

        /// <summary>
        /// The file names are copied out before the open dialog is disposed. The enumerator reads
        /// those receipts with the signer and is disposed before the progress dialog that consumes
        /// it.
        /// </summary>
        private void tsmiImportAck_Click(object sender, EventArgs e)
        {
            try
            {
                log.Debug("Begin Import acknowledgements. Browse acknowledgements.");
                string[] lFileNames = null;
                using (var openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.Filter = string.Format("Átvételi elismervény (*{0})|*{0}", ".et3");
                    openFileDialog.Multiselect = true;
                    if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        lFileNames = openFileDialog.FileNames;
                    }
                }

                if (lFileNames == null)
                {
                    log.Debug("Cancelled.");
                    return;
                }

                log.Debug("Lets confirm using browsed acknowledgements.");
                using (var confirmProgressDialog = new ConfirmProgressDialog(mFileManager, mXSign))
                {
                    using (
                        var acknowledgementFileEnumerator = new AcknowledgementFileEnumerator(lFileNames, mXSign))
                    {
                        confirmProgressDialog.ShowDialog(this, acknowledgementFileEnumerator);
                    }
                }

                RefreshView();

                log.Debug("End Import acknowledgements.");
            }
            catch (Exception ex)
            {
                log.Error("Error while importing acknowledgements.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Átvételi elismervény importálása", "Hiba az átvételi elismervény importálása közben!", ex);
            }
        }

        /// <summary>
        /// After confirmation, the selected rows go back to Sendable with their receipt and comment
        /// cleared. The rebuild keeps the current quick search.
        /// </summary>
        private void tsbtnMarkToSend_Click(object sender, EventArgs e)
        {
            try
            {
                log.Debug("Begin Resend function.");

                if (mFileMetaView.SelectedItems.Count == 0)
                {
                    log.Debug("No files were selected. Cancel.");
                    MessageBox.Show(this, "Nincs kiválasztva fájl.", "Újraküldés", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                if (MessageBox.Show(this, "Biztosan megjelöli újraküldésre a kijelölt fájl(oka)t?", "Újraküldés", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    ChangeStatus(mFileMetaView.SelectedItems, FileStatus.Sendable);
                    RefreshView(tstbSearch.Text);
                }
                log.Debug("End Resend function.");
            }
            catch (Exception ex)
            {
                log.Error("Mark for resend failed.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Újraküldés", "Sikertelen a fájl(ok) megjelölése újraküldésre!", ex);
            }
        }

        /// <summary>
        /// Reached from the context menu and, through tsbDelete_Click, from the toolbar and the
        /// File menu. The focus check is a second guard next to EnableShortCutKeys, so that the
        /// Delete key pressed while typing a search never removes files.
        /// </summary>
        private void ctsmiDelete_Click(object sender, EventArgs e)
        {
            try
            {
                log.Debug("Begin Delete function.");
                if (tstbSearch.Focused)
                {
                    log.Debug("The currently selected control is the search text box in the toolbar. Should not delete files now.");
                    return;
                }


                if (mFileMetaView.SelectedItems.Count == 0)
                {
                    log.Debug("There were no files selected. Cancel.");
                    MessageBox.Show(this, "Nincs kiválasztva fájl.", "Törlés", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                if (MessageBox.Show(this, "Biztosan el akarja távolítani a kijelölt aktá(ka)t?", "Törlés", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Delete(mFileMetaView.SelectedItems);
                    RefreshView(tstbSearch.Text);
                }
                log.Debug("End Delete function.");
            }
            catch (Exception ex)
            {
                log.Error("Delete failed.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Törlés", "A fájl(ok) törlése sikertelen!", ex);
            }
        }

        /// <summary>
        /// Routes by folder. On the scan list, Delete only drops entries from the scan result.
        /// Everywhere else it removes register rows.
        /// </summary>
        private void tsbDelete_Click(object sender, EventArgs e)
        {
            if (treeViewFolders.SelectedNode == mScanResultNode)
            {
                ctsmiDeleteFromScanResult_Click(sender, e);
                return;
            }
            ctsmiDelete_Click(sender, e);
        }

        /// <summary>
        /// Restores each selected register row, then saves once and invalidates searches before
        /// rebuilding with the current filter.
        /// </summary>
        private void tsmiRecover_Click(object sender, EventArgs e)
        {
            try
            {

                log.Debug("Begin Recover function.");

                if (mFileMetaView.SelectedItems.Count == 0)
                {
                    log.Debug("There were no files selected. Cancel.");
                    MessageBox.Show(this, "Nincs kiválasztva fájl.", "Visszaállítás", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                foreach (ListViewItem item in mFileMetaView.SelectedItems)
                {
                    var fileMeta = item.Tag as DSFileMeta.FileMetaRow;
                    if (fileMeta != null)
                    {
                        mFileManager.Restore(fileMeta);
                    }
                }

                mFileManager.Save();
                InvalidateSearchResults();
                RefreshView(tstbSearch.Text);

                log.Debug("End Recover function.");
            }
            catch (Exception ex)
            {
                log.Error("File recovery error.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Visszaállítás", "A fájl(ok) visszaállítása sikertelen!", ex);
            }
        }

        private void tsmiExit_Click(object sender, EventArgs e)
        {
            log.Debug("Exit program.");
            Close();
        }

        /// <summary>
        /// Only a file-drop list is used. Other clipboard content is ignored without a message.
        /// </summary>
        private void tsmiPaste_Click(object sender, EventArgs e)
        {
            try
            {
                log.Debug("Paste from clipboard.");
                if (Clipboard.ContainsFileDropList())
                {
                    AddFiles(Clipboard.GetFileDropList().Cast<string>(), false);
                    RefreshView();
                }
                log.Debug("Files pasted from clipboard.");
            }
            catch (Exception ex)
            {
                log.Error("Error while adding files to sendables.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Hozzáadás", "A fájl(ok) hozzáadása sikertelen!", ex);
            }
        }

        /// <summary>
        /// Always acts on the register view, even when the scan list is shown.
        /// </summary>
        private void tsmiSelectAll_Click(object sender, EventArgs e)
        {
            mFileMetaView.SelectAll();
            mFileMetaView.Focus();
        }

        /// <summary>
        /// The certificate store is updated first. The send/receive work is started before the
        /// modal dialog opens, so the dialog shows its progress. A configuration error opens the
        /// settings dialog right after the message.
        /// </summary>
        private void tsbSendReceive_Click(object sender, EventArgs e)
        {
            try
            {
                log.Debug("Begin Send/Receive.");
                UpdateCertStore();
                log.Debug("Showing Send/Receive dialog and begin process.");
                using (var sendReceiveDialog = new SendReceiveDialog(mXSign, mFileManager))
                {
                    sendReceiveDialog.SendReceiveAsynch();
                    sendReceiveDialog.ShowDialog(this);
                }

                InvalidateSearchResults();

                RefreshView(tstbSearch.Text);

                log.Debug("End Send/Receive.");
            }
            catch (ArchivesConfigurationException ace)
            {
                ExceptionDialog.ShowExceptionDialog(this, "Konfigurációs hiba",
                    string.Format("A küldés/fogadáshoz szükséges beállítátsok nem megfelelőek vagy hiányosak:{0}{0}{1}{0}{0}Az OK gombra kattintás után kérem pontosítsa a szükséges beállításokat, majd próbálja újra!", Environment.NewLine, ace.Message),
                    ace);

                tsmiSettings_Click(sender, e);
            }
            catch (Exception ex)
            {
                log.Error("Error while send/receive", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Küldés/fogadás", "Hiba történt az akták küldése és a átvételi elismervények letöltésének indítása közben.", ex);
            }
        }

        /// <summary>
        /// The server URL, client certificate and timeout are read on each call, so changed
        /// settings apply to the next download. The registry keys are disposed once the client is
        /// built.
        /// </summary>
        private IArchivesDownloader CreateArchivesDownloader()
        {
            using (var keys = new ArchivesServerRegistryKeys(false))
            {
                return new ArchivesDownloader(
                   new HttpArchivesClient(
                       keys.ServerUrl,
                       keys.GetCertificate())
                   {
                       Timeout = keys.Timeout
                   },
                   mXSign, mTempFileManager);
            }
        }

        /// <summary>
        /// The date range is asked for first. The catalogue download starts before its modal dialog
        /// opens. Cancelling returns early, but the finally block still rebuilds the list. Files
        /// missing from the server are reported as an error count in the synchronize dialog.
        /// </summary>
        private void tsmiSynchronize_Click(object sender, EventArgs e)
        {
            try
            {
                DateTime from;
                DateTime to;
                using (var dateIntervalDlg = new DateIntervalDialog())
                {
                    if (dateIntervalDlg.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }

                    from = dateIntervalDlg.FromValue;
                    to = dateIntervalDlg.ToValue;
                }

                try
                {
                    log.Debug("Begin synchronization.");
                    IArchivesClient client = null;
                    using (var keys = new ArchivesServerRegistryKeys(false))
                    {

                        client = new HttpArchivesClient(keys.ServerUrl, keys.GetCertificate())
                        {
                            Timeout = keys.Timeout
                        };
                    }

                    var model = new SynchronizationModel(new Synchronizer(mFileManager, mFileNameGenerator), client);

                    using (var progressDlg = new DownloadCatalogDialog(model))
                    {
                        log.Debug("Showing DownloadCatalogDialog.");
                        model.DownloadCatalogAsync(from, to);
                        if (progressDlg.ShowDialog(this) == DialogResult.Cancel)
                        {
                            log.Debug("Cancelled.");
                            return;
                        }
                    }

                    log.Debug("Showing SynchronizeDialog.");
                    using (var synchDlg = new SynchronizeDialog(model))
                    {
                        if (model.Differences.MissingFromServer.Count > 0)
                        {
                            synchDlg.SetError(string.Format("{0} db akta hiányzik a szerverről!", model.Differences.MissingFromServer.Count));
                        }
                        synchDlg.ShowDialog(this);
                    }
                }
                finally
                {
                    RefreshView();
                }
                log.Debug("End synchronization.");
            }
            catch (Exception ex)
            {
                log.Error("Synchornization failed!", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Archivált akták letöltése", "Hiba az archivált akták letöltése közben!", ex);
            }
        }

        /// <summary>
        /// Each style handler sets both views, which keeps their layout in step and lets
        /// FormClosing save the style from either one.
        /// </summary>
        private void tsgmiLargeIcons_Click(object sender, EventArgs e)
        {
            mFileMetaView.View = View.LargeIcon;
            mFileInfoView.View = View.LargeIcon;
        }

        private void tsgmiDetails_Click(object sender, EventArgs e)
        {
            mFileMetaView.View = View.Details;
            mFileInfoView.View = View.Details;
        }

        private void tsgmiList_Click(object sender, EventArgs e)
        {
            mFileMetaView.View = View.List;
            mFileInfoView.View = View.List;
        }

        private void tsgmiCaptions_Click(object sender, EventArgs e)
        {
            mFileMetaView.View = View.Tile;
            mFileInfoView.View = View.Tile;
        }

        /// <summary>
        /// Opens the settings on the given page and re-applies all settings only when the dialog
        /// closes with OK.
        /// </summary>
        private void ShowSettings(SettingsPage initialPage)
        {
            try
            {
                log.Debug("Begin change setting.");
                using (var appSettingsDialog = new AppSettingsDialog())
                {
                    appSettingsDialog.InitialSettingsPageIndex = initialPage;
                    if (appSettingsDialog.ShowDialog(this) == DialogResult.OK)
                    {                        
                        ApplySettings();
                        log.Debug("Settings applied.");
                    }
                }
                log.Debug("End change setting.");
            }
            catch (Exception ex)
            {                
                log.Error("Settings dialog failed!", ex);                
                ExceptionDialog.ShowExceptionDialog(this, "Beállítások", "Hiba a beállítások kezelése közben!", ex);
            }
        }

        private void tsmiSettings_Click(object sender, EventArgs e)
        {
            ShowSettings(SettingsPage.None);
        }

        /// <summary>
        /// Opens the user guide by its bare file name through Program.OpenFile.
        /// </summary>
        private void tsmiManual_Click(object sender, EventArgs e)
        {
            try
            {
                Program.OpenFile("eArchivum_help.pdf");
            }
            catch (Exception ex)
            {
                log.Error("Unable to open users guide.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Felhasználói segédlet megnyitása", "Hiba a felhasználói segédlet megnyitása közben! Kérem ellenőrizze, hogy van-e Adobe Acrobat Reader telepítve a számítógépre.", ex);
            }
        }

        private void tsmiAbout_Click(object sender, EventArgs e)
        {
            try
            {
                log.Debug("Showing about dialog.");
                using (AboutDialog aboutDialog = new AboutDialog())
                {
                    aboutDialog.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                log.Error("Unable to open \"About\"!", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Névjegy", "Hiba a névjegy megjelnítése közben!", ex);
            }
        }

        private void tsmiPrices_Click(object sender, EventArgs e)
        {
            try
            {
                log.DebugFormat("Opening Archives prices page: {0}", ARCHIVES_PRICES_PAGE);
                Program.OpenFile(ARCHIVES_PRICES_PAGE);
            }
            catch (Exception ex)
            {
                log.Error("Unable to navigate to Archives prices web page!", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Archiválási díjak", "Nem sikerült megnyitni az archiválási díjak weblapot!", ex);
            }
        }

        /// <summary>
        /// Reuses one debug window while it is alive. Owner makes it an owned form, so it stays
        /// above the main window and closes with it.
        /// </summary>
        private void tsmiShowDebug_Click(object sender, EventArgs e)
        {
            try
            {
                if (mDebugWindow == null || mDebugWindow.IsDisposed)
                {
                    log.Debug("Creating new debug window");
                    mDebugWindow = new DebugWindow();
                    mDebugWindow.DebugFileName = "eArchivum_debug.log";
                    mDebugWindow.Owner = this;
                    mDebugWindow.Show();
                    log.Debug("Debug window is opened.");
                }
                else
                {
                    log.Debug("Set focus to previously opened debug window.");
                    mDebugWindow.Focus();
                }
            }
            catch (Exception ex)
            {
                log.Error("Unable to start debug window.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Hibakereső", "Hiba a hibakereső indítása közben!", ex);
            }
        }

        /// <summary>
        /// Every keystroke rebuilds the list with the new filter. Focus is put back on the box so
        /// typing can go on after the rebuild.
        /// </summary>
        private void tstbSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                log.DebugFormat("Quicksearch: {0}", tstbSearch.Text);
                RefreshView(tstbSearch.Text);
                tstbSearch.Focus();
            }
            catch (Exception ex)
            {
                log.Error("quicksearch failed", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Gyorskeresés", "Hiba a keresés közben.", ex);
            }
        }

        private void tscbSearch_Enter(object sender, EventArgs e)
        {
            EnableShortCutKeys(false);
        }

        private void tscbSearch_Leave(object sender, EventArgs e)
        {
            EnableShortCutKeys(true);
        }

        /// <summary>
        /// The search dialog fills a fresh SearchParameters object. The search runs before its node
        /// is added. Selecting the new node fires AfterSelect, which rebuilds the list to show the
        /// result.
        /// </summary>
        private void tsmiAdvencedSearch_Click(object sender, EventArgs e)
        {
            try
            {
                log.Debug("Showing Search parameters dialog");
                var searchParameters = new SearchParameters(mXSignSession);
                SearchResult searchResult;
                using (var searchDialog = new SearchDialog())
                {
                    if (searchDialog.ShowDialog(this, searchParameters) != DialogResult.OK)
                    {
                        log.Debug("Cancelled.");
                        return;
                    }
                }
                log.Debug("Lets do search.");
                searchResult = new SearchResult(this, mFileManager, searchParameters);
                searchResult.RefreshResultList();
                treeViewFolders.SelectedNode = AddSearchResult(searchResult);

                log.Debug("Search finished.");

            }
            catch (Exception ex)
            {
                log.Error("Advenced search error.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Összetett keresés", "Hiba a keresés közben.", ex);

            }
        }

        /// <summary>
        /// Keeps asking until the chosen path is not the path of a file already in the register, so
        /// a download cannot overwrite a tracked e-file. The filter is built from the offered
        /// extension: for "a.es3" it is "*.es3|*.es3" plus "all files". Returns null on cancel.
        /// </summary>
        private string SaveFile(string offeredPath, string offeredFileName)
        {
            log.DebugFormat("Get filename for saving. offeredPath={0} offeredFileName={1}", offeredPath, offeredFileName);
            using (var saveFileDialog = new SaveFileDialog())
            {
                DSFileMeta.FileMetaRow existingFile;
                do
                {
                    saveFileDialog.FileName = Path.Combine(offeredPath, offeredFileName);
                    saveFileDialog.Filter = string.Format("*{0}|*{0}|Minden típus (*.*)|*.*", Path.GetExtension(offeredFileName));
                    if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                    {
                        log.DebugFormat("SaveFile: Cancelled, returning null.");
                        return null;
                    }
                    existingFile = mFileManager.GetFile(saveFileDialog.FileName);
                    if (existingFile != null)
                    {
                        log.DebugFormat("Selected file path and name exists in local repository: {0} = {1}",
                            existingFile.Path, saveFileDialog.FileName);
                        MessageBox.Show(this, "A kiválasztott elérési út és fájlnév megegyezik egy már a nyilvántartásba is szereplő fájl nevével! Kérem, válasszon másik fájl nevet.",
                            "Fájl mentése", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                } while (existingFile != null);
                return saveFileDialog.FileName;
            }
        }

        /// <summary>
        /// Rows not marked as locally available return false without touching the disk. Otherwise
        /// the cached FileInfo is refreshed from disk. A missing file triggers a rebuild, which
        /// runs the missing-file handling (Confirmed rows drop to Archived), and the earlier
        /// selection index is restored.
        /// </summary>
        private bool CheckFileExists(DSFileMeta.FileMetaRow fileMeta)
        {
            if (fileMeta.IsLocallyAvailable())
            {
                log.DebugFormat("File marked as exists on local machine: {0}", fileMeta.Path);
                fileMeta.FileInfo.Refresh();
            }
            else
            {
                log.DebugFormat("File not exists on local machine: {0}", fileMeta.Path);
                return false;
            }

            if (fileMeta.FileInfo == null || !fileMeta.FileInfo.Exists)
            {
                log.DebugFormat("File not exists on local machine: {0}", fileMeta.Path);
                int selected = -1;
                if (mFileMetaView.SelectedIndices.Count > 0)
                {
                    selected = mFileMetaView.SelectedIndices[0];
                }
                RefreshView(tstbSearch.Text);
                if (selected != -1 && selected < mFileMetaView.Items.Count)
                {
                    // The index is taken from before the rebuild. After the refresh it can point
                    // to a different row, or past the end when the refresh left rows out.
                    mFileMetaView.Items[selected].Selected = true;
                }
                return false;
            }
            log.DebugFormat("File exists: {0}", fileMeta.FileInfo.FullName);
            return true;
        }

        /// <summary>
        /// Also bound to the context menu's Open item. Opens only when exactly one register row is
        /// selected.
        /// </summary>
        private void mFileMetaView_ItemDoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (mFileMetaView.SelectedItems.Count != 1)
                {
                    return;
                }

                var fileMeta = mFileMetaView.SelectedItems[0].Tag as DSFileMeta.FileMetaRow;
                if (fileMeta != null)
                {
                    OpenFile(fileMeta);
                }
            }
            catch (Exception ex)
            {
                log.Error("Unable to open file.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Fájl megnyitása", "Hiba a fájl megnyitása közben!", ex);
            }
        }

        /// <summary>
        /// Opens the scanned file at its full path with the system handler.
        /// </summary>
        private void mFileInfoView_ItemDoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (mFileInfoView.SelectedItems.Count != 1)
                {
                    return;
                }
                Program.OpenFile((mFileInfoView.SelectedItems[0].Tag as FileInfo).FullName);

            }
            catch (Exception ex)
            {
                log.Error("Unable to open file.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Fájl megnyitása", "Hiba a fájl megnyitása közben!", ex);
            }
        }

        /// <summary>
        /// Opens a local file directly. Otherwise it offers to download it. The Delete action
        /// downloads to a random temporary file with the same name and extension; any other action
        /// asks for a save path. The downloaded file is opened in every case that gets that far.
        /// </summary>
        private void OpenFile(DSFileMeta.FileMetaRow sel)
        {
            log.DebugFormat("Trying to open file: {0}", sel.Path);
            if (CheckFileExists(sel))
            {
                Program.OpenFile(sel.FileInfo.FullName);
                return;
            }

            if (MessageBox.Show(this, "A fájl nem érhető el lokálisan az ön számítógépéről, kívánja letölteni az arhívumból?", "Fájl megnyitása",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
            {
                log.DebugFormat("User cancelled downloading file from archives server. {0}", sel.Path);
                return;
            }

            FileDownloadParameters download = null;
            using (var keys = new DownloadRegistryKeys(false))
            {
                if (keys.DownloadAction == DownloadAction.Delete)
                {
                    download = new FileDownloadParameters(sel.CreateFileMeta(),
                        mTempFileManager.NewRandomFile(Path.GetFileNameWithoutExtension(sel.FileName),
                        Path.GetExtension(sel.FileName)));
                }
                else
                {
                    string path = SaveFile(keys.DestinationDirectory, sel.FileName);
                    if (path == null)
                    {                            
                        return;
                    }
                    download = new FileDownloadParameters(sel.CreateFileMeta(), path);
                }

                var downloaderModel = new DownloaderModel(CreateArchivesDownloader(), download);
                log.DebugFormat("Downloading file: {0}", sel.FileName);
                using (var downloadDlg = new DownloadDialog(downloaderModel, mXSign))
                {
                    // The download starts once the dialog has loaded: it asks the dialog for the
                    // decryption certificate.
                    downloadDlg.Load += delegate { downloaderModel.DownloadAsync(); };
                    downloadDlg.ShowCurrentFileName = true;
                    if (downloadDlg.ShowDialog(this) == DialogResult.Cancel)
                    {
                        log.DebugFormat("User cancelled downloading file: {0}", sel.Path);
                        return;
                    }
                }

                // A non-empty failure list means the single file did not arrive, so nothing is
                // recorded or opened.
                if (downloaderModel.UnableToDownload.Count() > 0)
                {
                    log.DebugFormat("Error while downloading file: {0}", sel.Path);
                    MessageBox.Show(this, "A fájl letöltése sikertelen.",
                                    "Letöltés",
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                    return;
                }
                // The receipt path is the download path plus ".et3". For example, "C:\\x\\a.es3"
                // gets "C:\\x\\a.es3.et3". The row becomes Confirmed.
                if (keys.DownloadAction == DownloadAction.Add)
                {
                    log.DebugFormat("Adding downloaded file to local repository: {0}", sel.Path);
                    sel.FileInfo = new FileInfo(download.DestinationPath);
                    sel.AcknowledgementPath = download.DestinationPath + ".et3";
                    sel.Status = FileStatus.Confirmed;

                    RefreshView(tstbSearch.Text);
                }
            }
            Program.OpenFile(download.DestinationPath);
        }

        /// <summary>
        /// Opens the receipt, or for Error rows the error text, of the single selected row.
        /// Program.OpenAcknowledgement decides how.
        /// </summary>
        private void tsmiOpenAck_Click(object sender, EventArgs e)
        {
            DSFileMeta.FileMetaRow fm = mFileMetaView.SelectedFileMeta;
            if (fm != null)
            {
                Program.OpenAcknowledgement(this, fm);
            }
        }

        /// <summary>
        /// The file's existence is checked first, so the details show the current disk state. A
        /// missing file also rebuilds the list before the dialog opens.
        /// </summary>
        private void tsmiFileDetails_Click(object sender, EventArgs e)
        {
            try
            {
                var selected = mFileMetaView.SelectedFileMeta;
                if (selected == null)
                {
                    return;
                }

                CheckFileExists(selected);
                using (var fileDetailsDialog = new FileDetailsDialog())
                {
                    fileDetailsDialog.FileMeta = selected;
                    fileDetailsDialog.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                log.Error("Unable to open file details.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Fájl részletek", "Nem sikerült a fájl részletes információinak megnyitása!", ex);
            }
        }

        /// <summary>
        /// One row asks for a file path, and its folder becomes the target. Several rows ask for a
        /// folder, and each row is added to one model. downloadMap links each download to its row,
        /// so successful downloads can be written back to the register afterwards.
        /// </summary>
        private void tsmiDownloadFile_Click(object sender, EventArgs e)
        {
            try
            {
                if (mFileMetaView.SelectedItems.Count == 0)
                {
                    log.Debug("Download a file: no files were selected. Cancel.");
                    return;
                }

                var downloadMap = new Dictionary<FileDownloadParameters, DSFileMeta.FileMetaRow>(mFileMetaView.SelectedItems.Count);
                string destPath = null;

                using (var keys = new DownloadRegistryKeys(false))
                {
                    log.DebugFormat("Download a file. Default download directory: {0}", keys.DestinationDirectory);
                    destPath = keys.DestinationDirectory;
                }

                DownloaderModel model = null;
                if (mFileMetaView.SelectedItems.Count == 1)
                {
                    var selected = mFileMetaView.SelectedFileMeta;
                    log.DebugFormat("Download a file: one file selected: {0}", selected.Path);
                    var path = SaveFile(destPath, selected.FileName);
                    if (!string.IsNullOrEmpty(path))
                    {
                        var download = new FileDownloadParameters(selected.CreateFileMeta(), path);
                        model = new DownloaderModel(CreateArchivesDownloader(), download);
                        downloadMap.Add(download, selected);

                        destPath = Path.GetDirectoryName(path);

                        log.DebugFormat("Download a file. destination path={0}", destPath);
                    }
                }
                else
                {
                    log.Debug("Download files: several files were selected.");
                    using (var folderBrowserDialog = new FolderBrowserDialog())
                    {
                        folderBrowserDialog.ShowNewFolderButton = true;
                        folderBrowserDialog.Description = "Kérem válassza ki a könyvtárat, ahová a Dalbetec archívumból letöltött aktákat kívánja menteni.";
                        folderBrowserDialog.SelectedPath = destPath;
                        if (folderBrowserDialog.ShowDialog(this) != DialogResult.OK)
                        {
                            return;
                        }
                        destPath = folderBrowserDialog.SelectedPath;
                        model = new DownloaderModel(CreateArchivesDownloader());
                        foreach (ListViewItem item in mFileMetaView.SelectedItems)
                        {
                            var dbrow = item.Tag as DSFileMeta.FileMetaRow;
                            if (dbrow != null)
                            {
                                // The third argument passes whether the row's file is already on
                                // disk, and the downloader decides per row how to treat it.
                                var download
                                    = model.AddDownloadable(dbrow, destPath, dbrow.IsLocallyAvailable());
                                downloadMap.Add(download, dbrow);
                            }
                        }
                    }
                }

                // A cancelled single-file save leaves model null and ends here without a message.
                if (model == null || string.IsNullOrEmpty(destPath))
                {
                    log.DebugFormat("Download files: model or destPath is null destPath={0}", destPath);
                    return;
                }

                log.DebugFormat("Download files: show download dialog");
                using (var downloadDlg = new DownloadDialog(model, mXSign))
                {
                    downloadDlg.ShowCurrentFileName = true;
                    downloadDlg.Load += delegate { model.DownloadAsync(); };
                    if (downloadDlg.ShowDialog(this) == DialogResult.Cancel)
                    {
                        log.DebugFormat("Download files: cancelled downloading by user.");
                        return;
                    }
                }

                // The message reports successes out of the total. For example, with 5 files and 2
                // failures it reports 3 of 5.
                var downloadedCount = model.Total - model.UnableToDownload.Count();
                MessageBox.Show(this,
                    string.Format("{0} aktából {1} sikeresen letöltve és kititkosítva.", model.Total, downloadedCount),
                    "Fájl(ok) letöltése", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                // Failed downloads are dropped from the map, so only files that arrived can update
                // their rows.
                foreach (var download in model.UnableToDownload)
                {
                    log.DebugFormat("Download files: removing file from downloadmap: {0}", download.DestinationPath);
                    downloadMap.Remove(download);
                }

                if (downloadedCount > 0)
                {
                    Dalbetec.OperatingSystem.Shell.Open(destPath);
                    log.DebugFormat("Download files: Show destination directory: {0}", destPath);
                }

                using (var keys = new DownloadRegistryKeys(false))
                {
                    if (keys.DownloadAction != DownloadAction.Add)
                    {
                        log.Debug("Download files: do not save downloaded files path in local repository.");
                        return;
                    }

                    // Only rows with no local copy are pointed at the new file and set to
                    // Confirmed. Rows already on disk keep their existing path.
                    foreach (var pair in downloadMap)
                    {
                        if (!pair.Value.IsLocallyAvailable())
                        {
                            log.DebugFormat("Saving downloaded files path to local repository: {0}", pair.Key.DestinationPath);
                            pair.Value.FileInfo = new FileInfo(pair.Key.DestinationPath);
                            pair.Value.Status = FileStatus.Confirmed;
                        }
                    }


                    RefreshView(tstbSearch.Text);
                }
            }
            catch (Exception ex)
            {
                log.Error("Error while downloading file.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Fájl(ok) letöltése", "Nem sikerült a fájlt letölteni az archívumból!", ex);
            }
        }

        /// <summary>
        /// A drag of files from outside switches the tree to the Sendable folder, so the list shows
        /// where they will land. A drag of list items turns on highlight tracking, so only
        /// highlightable nodes light up as targets.
        /// </summary>
        private void treeViewFolders_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetData(DataFormats.FileDrop) is string[])
            {
                treeViewFolders.SelectedNode = mSendableNode;
                return;
            }
            if (e.Data.GetData(typeof(ListView.SelectedListViewItemCollection)) as ListView.SelectedListViewItemCollection != null)
            {
                treeViewFolders.HighlightTracking = true;
            }
        }

        /// <summary>
        /// Tracking is switched off only for a drag that started in one of the lists.
        /// </summary>
        private void treeViewFolders_DragLeave(object sender, EventArgs e)
        {
            if (mFileMetaView.LVMouseDown || mFileInfoView.LVMouseDown)
            {
                treeViewFolders.HighlightTracking = false;
            }
        }

        /// <summary>
        /// Both files from outside and items from the lists are offered as Copy. Anything else is
        /// refused.
        /// </summary>
        private void treeViewFolders_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else if (e.Data.GetDataPresent(typeof(ListView.SelectedListViewItemCollection)))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Files from outside are added silently. For list items, the highlighted node picks the
        /// action: Sendable adds scan results or resets register rows to Sendable, and Trash
        /// deletes them. The finally block clears the drag flags on both lists and turns off
        /// tracking, even after an error.
        /// </summary>
        private void treeViewFolders_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                var filePaths = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (filePaths != null)
                {
                    AddFiles(filePaths, true);
                    RefreshView(tstbSearch.Text);
                    return;
                }

                var items = e.Data.GetData(typeof(ListView.SelectedListViewItemCollection)) as ListView.SelectedListViewItemCollection;
                if (items == null)
                {
                    return;
                }

                if (treeViewFolders.HighLightedNode == mSendableNode)
                {
                    if (treeViewFolders.SelectedNode == mScanResultNode)
                    {
                        AddFromScanResult(items, true);
                    }
                    else
                    {
                        ChangeStatus(items, FileStatus.Sendable);
                    }                    
                }
                else if (treeViewFolders.HighLightedNode == mTrashNode)
                {
                    Delete(items);
                }

                RefreshView(tstbSearch.Text);
            }
            catch (Exception ex)
            {
                log.Error("Drag & drop error!", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Fájl áthelyezése", "Hiba a fájl(ok) áthelyezése / másolása közben!", ex);
            }
            finally
            {
                mFileMetaView.LVMouseDown = false;
                mFileInfoView.LVMouseDown = false;

                treeViewFolders.HighlightTracking = false;
            }
        }

        /// <summary>
        /// Releasing the mouse over a list ends highlight tracking, so no node stays lit after a
        /// drag.
        /// </summary>
        private void FileViews_ItemMouseUp(object sender, MouseEventArgs e)
        {
            treeViewFolders.HighlightTracking = false;
        }

        /// <summary>
        /// Starts a drag only with the left button held after a press inside a list with a
        /// selection. Any deleted row in the selection cancels the drag. It then sets which folders
        /// accept the drop before DoDragDrop.
        /// </summary>
        private void FileViews_ItemMouseMove(object sender, MouseEventArgs e)
        {
            if (!mFileMetaView.LVMouseDown && !mFileInfoView.LVMouseDown)
            {
                return;
            }

            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            var lv = sender as ListView;
            if (lv == null)
            {
                return;
            }

            if (lv.SelectedItems.Count == 0)
            {
                return;
            }

            foreach (ListViewItem item in lv.SelectedItems)
            {
                var fm = item.Tag as DSFileMeta.FileMetaRow;
                if (fm != null && fm.Deleted)
                {
                    return;
                }
            }

            // From the root, Sendable accepts the drop only if every selected register row is
            // Error. For example, [Error, Error] enables it and [Error, Sent] does not. The Trash
            // setting from the previous drag is left as it was.
            if (treeViewFolders.SelectedNode == mRootNode)
            {
                mSendableNode.Highlightable = true;

                foreach (ListViewItem item in lv.SelectedItems)
                {
                    var fm = item.Tag as DSFileMeta.FileMetaRow;
                    if (fm != null && fm.Status != FileStatus.Error)
                    {
                        mSendableNode.Highlightable = false;
                        break;
                    }
                }
                
            }
            else
            {
                // From other folders, Sendable accepts drops only from the Error folder or the
                // scan list. Trash accepts everything except scan results, which are not register
                // rows.
                mSendableNode.Highlightable = treeViewFolders.SelectedNode == mErrorNode || treeViewFolders.SelectedNode == mScanResultNode;

                
                mTrashNode.Highlightable = treeViewFolders.SelectedNode != mScanResultNode;
            }

            mFileMetaView.DoDragDrop(lv.SelectedItems, DragDropEffects.Copy);
        }

        /// <summary>
        /// Flips the toolbar toggle and saves it at once as AddMode. ApplySettings reads it back on
        /// the next load.
        /// </summary>
        private void tsbtnCreateShellDossierWhenAdd_Click(object sender, EventArgs e)
        {
            try {
                tsbtnCreateShellDossierWhenAdd.Checked = !tsbtnCreateShellDossierWhenAdd.Checked;
                using (var gRegistryKeys = new GeneralRegistryKeys(true))
                {
                    if (tsbtnCreateShellDossierWhenAdd.Checked)
                    {
                        gRegistryKeys.AddMode = AddMode.CreateShellDossier;
                    }
                    else
                    {
                        gRegistryKeys.AddMode = AddMode.Add;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Shell dossier switch failed.", ex);
                    ExceptionDialog.ShowExceptionDialog(this, "Burokakta készítés", "Hiba az automatikus burokakta készítés ki/be kapcsolása közben!", ex);
            }
        }

        /// <summary>
        /// Also called by InvalidateSearchResults for the selected result. Reruns that search and
        /// rebuilds the list with the current filter.
        /// </summary>
        private void ctsmiRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                var searchResult = treeViewFolders.SelectedNode.Tag as SearchResult;
                if (searchResult == null)
                {
                    return;
                }

                searchResult.RefreshResultList();
                RefreshView(tstbSearch.Text);
            }
            catch (Exception ex)
            {
                log.Error("Error while refreshing search result.", ex);
                ExceptionDialog.ShowExceptionDialog(this,
                    "Összetett keresés", "Hiba a keresés közben.", ex);
            }
        }

        /// <summary>
        /// The dialog edits the result's own Parameters object, so OK reruns the same saved search
        /// with the new criteria.
        /// </summary>
        private void ctsmiAdvencedSearch_Click(object sender, EventArgs e)
        {
            try
            {
                var searchResult = treeViewFolders.SelectedNode.Tag as SearchResult;
                if (searchResult == null)
                {
                    return;
                }
                using (var searchDialog = new SearchDialog())
                {
                    if (searchDialog.ShowDialog(this, searchResult.Parameters) == DialogResult.OK)
                    {
                        searchResult.RefreshResultList();
                        RefreshView();
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Advenced search failed.", ex);
                ExceptionDialog.ShowExceptionDialog(this,
                    "Összetett keresés", "Hiba a keresés közben.", ex);
            }
        }

        /// <summary>
        /// Removes only the selected result node. The search root stays even when it has no
        /// children left.
        /// </summary>
        private void ctsmiDeleteSearch_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show(this, "Biztosan el akarja távolítani a kiválasztott keresési eredményt?",
                    "Keresési eredmény eltávolítása", MessageBoxButtons.YesNo, MessageBoxIcon.Question) 
                    == DialogResult.Yes)
                {
                    mSearchResultNode.Nodes.Remove(treeViewFolders.SelectedNode);
                }
            }
            catch (Exception ex)
            {
                log.Error("Unable to remove search result.", ex);
                ExceptionDialog.ShowExceptionDialog(this,
                    "Összetett keresés", "Hiba a keresési eredmények eltávolítása közben.", ex);
            }
        }

        /// <summary>
        /// The new state is written to the registry at once, and the message tells the user it
        /// applies from the next start.
        /// </summary>
        private void tsmiDetailedLogging_Click(object sender, EventArgs e)
        {
            try
            {
                tsmiDetailedLogging.Checked = !tsmiDetailedLogging.Checked;
                using (var regKeys = new DebugRegistryKey(true))
                {
                    regKeys.Debug = tsmiDetailedLogging.Checked;
                }
                MessageBox.Show(this, "A részletes naplózás beállítás csak a program legközelebbi elindításától lép érvénybe!", "Részletes naplózás",
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (Exception ex)
            {                
                log.Error("Unable to on/off detailed logging.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Részletes naplózás", "Hiba a részletes naplózás ki/be kapcsolása közben!", ex);
            }

        }

        /// <summary>
        /// Copies the data file, its backup and every log file into the chosen folder. Refresh
        /// updates the cached Exists flag first. FileInfo.CopyTo without overwrite throws when the
        /// target exists: for a log file this is logged and skipped, while for the data files it
        /// reaches the outer error dialog.
        /// </summary>
        private void tsmiSaveLogs_Click(object sender, EventArgs e)
        {
            try
            {
                using (var folderBrowserDialog = new FolderBrowserDialog())
                {
                    folderBrowserDialog.Description = "Kérem, válassza ki a könyvtárat, ahová a naplófájlokat menteni szeretné.";
                    folderBrowserDialog.ShowNewFolderButton = true;

                    if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                    {

                        // Copy user data
                        Program.DEFAULT_DATAFILE_PATH.Refresh();
                        if (Program.DEFAULT_DATAFILE_PATH.Exists)
                        {
                            Program.DEFAULT_DATAFILE_PATH.CopyTo(Path.Combine(folderBrowserDialog.SelectedPath, Program.DEFAULT_DATAFILE_PATH.Name));
                        }
                        Program.DEFAULT_BACKUPFILE_PATH.Refresh();
                        if (Program.DEFAULT_BACKUPFILE_PATH.Exists)
                        {
                            Program.DEFAULT_BACKUPFILE_PATH.CopyTo(Path.Combine(folderBrowserDialog.SelectedPath, Program.DEFAULT_BACKUPFILE_PATH.Name));
                        }

                        // Copy log directory
                        foreach (var srcFile in Program.LoggingDirectory.GetFiles())
                        {
                            try
                            {
                                srcFile.CopyTo(Path.Combine(folderBrowserDialog.SelectedPath, srcFile.Name));

                            }
                            catch (Exception ex)
                            {
                                log.Warn(string.Format("Unable to copy file: {0}", srcFile.FullName), ex);
                            }
                        }

                        MessageBox.Show(this, "A naplófájlok mentése kész.", "Naplófájlok mentése", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Unable to save log files.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Naplófájlok mentése", "Hiba a naplófájlok mentése közben!", ex);
            }
        }

        /// <summary>
        /// Does nothing while a scan runs. The filter keeps files with the right extensions that
        /// are not already in the register. The directory list is read before the settings dialog
        /// can open, so folders entered there take effect on the next scan. The scan runs at the
        /// lowest thread priority.
        /// </summary>
        private void StartDriveScan()
        {         
            if (mDriveScanner.Busy)
            {
                return;
            }

            var param = new FileCollector.Parameters(FileFilters.ByExtensionAndNotContained(mFileManager), true, true);
            string[] directories = null;
            using (var keys = new DriveScanRegistryKeys(false))
            {
                directories = keys.GetDirectories();
                if (directories.Length == 0)
                {
                    MessageBox.Show(this, "Kérem, adja meg azokat a könyvtárakat, amiben a gyűjtést el kell végezni.",
                        "E-akták gyűjtésének", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ShowSettings(SettingsPage.DriveScan);
                }
            }
            param.AddSearchPath(directories);
            mDriveScanner.WorkAsynch(param, ThreadPriority.Lowest);
            tsmiDriveScan.Text = "E-akták gyűjtésének megszakítása";
        }

        /// <summary>
        /// Matches StartDriveScan so the timer callback can marshal it to the UI thread through
        /// Invoke.
        /// </summary>
        private delegate void StartDriveScanHandler();
        /// <summary>
        /// Runs on a thread-pool thread when the timer fires. Invoke moves the start onto the UI
        /// thread, which owns the dialogs and menu text. Errors are only logged, because no dialog
        /// may block here. The timer has no period, so it fires once for each SetDriveScanSchedule
        /// call.
        /// </summary>
        private void DriveScanCallback(Object state)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new StartDriveScanHandler(StartDriveScan));
                }
                else
                {
                    StartDriveScan();
                }
            }
            catch (Exception ex)
            {
                log.Error("Error while starting automatic drive scan.", ex);
            }
        }



        /// <summary>
        /// The same menu item starts a scan or cancels a running one. StartDriveScan and the
        /// completion handler switch its text between the two actions.
        /// </summary>
        private void tsmiDriveScan_Click(object sender, EventArgs e)
        {
            try
            {
                if (!mDriveScanner.Busy)
                {
                    StartDriveScan();
                }
                else
                {
                    mDriveScanner.Cancel();
                }
            }
            catch (Exception ex)
            {
                log.Error("Error while on/off drive scanning.", ex);
                ExceptionDialog.ShowExceptionDialog(this, "E-akták gyűjtése", "Hiba az e-akták gyűjtésének indítása/leállítása közben!", ex);
            }
        }

        /// <summary>
        /// Shows the folder the scanner is working on in the status bar.
        /// </summary>
        private void mDriveScanner_ProgressChangedEvent(AsyncWorker<FileCollector.Parameters,FileCollector.ProgressChangedArgs,IEnumerable<string>> sender, FileCollector.ProgressChangedArgs progressChangedEventArgs)
        {
            tsslDriveScan.Text = string.Format("E-akták gyűjtése: {0}", progressChangedEventArgs.CurrentDirectory);
        }

        /// <summary>
        /// Contains(null) is false, so the first call, while mScanResultNode is still null, creates
        /// the node. Later calls return once it is in the tree.
        /// </summary>
        private void AddScanResultNode()
        {
            if (treeViewFolders.Nodes.Contains(mScanResultNode))
            {
                log.Debug("Drive scan result node is already added.");
                return;
            }
            log.Debug("Adding drive scan result node.");
            mScanResultNode = new TreeNodeEx("Gyűjtés eredménye", 7, 7);
            mScanResultNode.Highlightable = false;
            treeViewFolders.Nodes.Add(mScanResultNode);
        }

        /// <summary>
        /// The IsDisposed checks cover a scan that finishes after the form has closed. A scan error
        /// is rethrown into the outer catch, which shows an error text in the status bar. New files
        /// are appended to the existing result. A failed save only logs a warning, so the in-memory
        /// result is still shown.
        /// </summary>
        private void mDriveScanner_CompletedEvent(AsyncWorker<FileCollector.Parameters, FileCollector.ProgressChangedArgs, IEnumerable<string>> sender, AsyncWorkResult<IEnumerable<string>> completedEventArgs)
        {
            try
            {
                if (!IsDisposed)
                {
                    tsslDriveScan.Text = string.Empty;
                    tsmiDriveScan.Text = "E-akták gyűjtése";
                }

                if (completedEventArgs.Error != null)
                {
                    throw completedEventArgs.Error;
                }

                foreach (var file in completedEventArgs.Result)
                {
                    mDriveScanResult.Add(new FileInfo(file));
                }

                try
                {
                    log.DebugFormat("Saving drive scan results to {0}", Program.DEFAULT_SCAN_RESULT_PATH);
                    new DriveScanResultPersister().Persist(Program.DEFAULT_SCAN_RESULT_PATH, mDriveScanResult);
                    log.DebugFormat("Drive scan results saved.");
                }
                catch (Exception ex)
                {
                    log.Warn("Unable to save drive scan results.", ex);
                }

                if (!IsDisposed)
                {

                    if (mScanResultNode == null && mDriveScanResult.Count > 0)
                    {
                        AddScanResultNode();
                    }
                    RefreshView(tstbSearch.Text);
                }
            }
            catch (Exception ex)
            {
                log.Error("Drive scanner failed.", ex);
                tsslDriveScan.Text = "E-akták gyűjtése: hiba a gyűjtés során. Kérem, ellenőrizze a beállításokat."; 
            }
        }
        /// <summary>
        /// Adds the scan files through AddFiles, then removes their paths from the scan result
        /// whatever the add dialog did with them, and saves the result file. The direct FileInfo
        /// cast expects items from the scan list.
        /// </summary>
        private void AddFromScanResult(ListView.SelectedListViewItemCollection items, bool silent)
        {
            var fileList = new List<string>();
            foreach (ListViewItem item in items)
            {
                fileList.Add(((FileInfo)item.Tag).FullName);
            }
            AddFiles(fileList, silent);

            foreach (var file in fileList)
            {
                mDriveScanResult.Remove(file);
            }
            new DriveScanResultPersister().Persist(Program.DEFAULT_SCAN_RESULT_PATH, mDriveScanResult);
        }

        /// <summary>
        /// Adds the scan-list selection through the add dialog (not silent) and rebuilds with the
        /// current filter.
        /// </summary>
        private void tsmiAddFromResult_Click(object sender, EventArgs e)
        {
            try
            {
                AddFromScanResult(mFileInfoView.SelectedItems, false);
                RefreshView(tstbSearch.Text);
            }
            catch (Exception ex)
            {
                log.Error("Error while adding files to sendables!", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Hozzáadás", 
                    "Nem sikerült a kijelölt fájlokat hozzáadni az archiválandók listájához!", ex);
            }
        }

        /// <summary>
        /// Never disarms the timer. Any other frequency arms it once for the time left until the
        /// next run. For example, a run due in 3 hours gives 10,800,000 ms. The timer has no
        /// period, so the next run after that needs this method to be called again.
        /// </summary>
        private void SetDriveScanSchedule()
        {
            var scheduler = new Scheduler();

            log.Debug("Setup Drive scan");
            using (var keys = new DriveScanRegistryKeys(false))
            {
               
                if (keys.ScheduleFrequency == ScheduleFrequency.Never)
                {
                    mTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    return;
                }
                                
                scheduler.Frequency = keys.ScheduleFrequency;                
                scheduler.Day = keys.ScheduleDay;
                scheduler.Time = keys.ScheduleTime;                
                var untilNextRun = scheduler.GetNextRun().Subtract(DateTime.Now);
                
                mTimer.Change((int)untilNextRun.TotalMilliseconds, Timeout.Infinite);
            }
            log.Debug("Drive scan settings applied");
        }

        #endregion

        /// <summary>
        /// Removes the selected entries from the scan result only, not from the register, and
        /// writes the result file back before rebuilding.
        /// </summary>
        private void ctsmiDeleteFromScanResult_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ListViewItem item in mFileInfoView.SelectedItems)
                {
                    mDriveScanResult.Remove(((FileInfo)item.Tag).FullName);
                }
                new DriveScanResultPersister().Persist(Program.DEFAULT_SCAN_RESULT_PATH, mDriveScanResult);
                RefreshView(tstbSearch.Text);
            }
            catch (Exception ex)
            {
                log.Error("Error while removing files from scan result!", ex);
                ExceptionDialog.ShowExceptionDialog(this, "Eltávilítás", 
                    "Nem sikerült a kijelölt fájlokat eltávolítani a keresési eredményből!", ex);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds every control, menu, image list and context menu, and wires their events to the
        /// handlers above. InitInstance calls it first, because its own setup uses these controls.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ToolStripLabel toolStripLabel1;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            menuStripMain = new MenuStrip();
            tsmiFile = new ToolStripMenuItem();
            tsmiAdd = new ToolStripMenuItem();
            tsmiAddDir = new ToolStripMenuItem();
            tsmiAddShellDossier = new ToolStripMenuItem();
            tsmiImportAck = new ToolStripMenuItem();
            toolStripSeparator7 = new ToolStripSeparator();
            tsmiOpen = new ToolStripMenuItem();
            tsmiDelete = new ToolStripMenuItem();
            tsmiRecover = new ToolStripMenuItem();
            tsmiFileDetails = new ToolStripMenuItem();
            tsmiOpenAck = new ToolStripMenuItem();
            tsmiMarkToSend = new ToolStripMenuItem();
            toolStripSeparator4 = new ToolStripSeparator();
            tsmiDriveScan = new ToolStripMenuItem();
            toolStripSeparator12 = new ToolStripSeparator();
            tsmiExit = new ToolStripMenuItem();
            tsmiHelp = new ToolStripMenuItem();
            tsmiManual = new ToolStripMenuItem();
            tsmiPrices = new ToolStripMenuItem();
            tsmiAbout = new ToolStripMenuItem();
            toolStripSeparator3 = new ToolStripSeparator();
            tsmiShowDebug = new ToolStripMenuItem();
            tsmiDetailedLogging = new ToolStripMenuItem();
            tsmiSaveLogs = new ToolStripMenuItem();
            tsmiEdit = new ToolStripMenuItem();
            tsmiPaste = new ToolStripMenuItem();
            toolStripSeparator8 = new ToolStripSeparator();
            tsmiSelectAll = new ToolStripMenuItem();
            toolStripSeparator13 = new ToolStripSeparator();
            tsmiAdvencedSearch = new ToolStripMenuItem();
            tsmiSendReceiveMain = new ToolStripMenuItem();
            tsmiSendReceive = new ToolStripMenuItem();
            tsmiSynchronize = new ToolStripMenuItem();
            toolStripSeparator10 = new ToolStripSeparator();
            tsmiSettings = new ToolStripMenuItem();
            statusStripMain = new StatusStrip();
            tsslCount = new ToolStripStatusLabel();
            tsslDriveScan = new ToolStripStatusLabel();
            imageListFolders = new ImageList(components);
            ctxMenuFile = new ContextMenuStrip(components);
            ctsmiOpen = new ToolStripMenuItem();
            ctsmiMarkToSend = new ToolStripMenuItem();
            ctsmiOpenAck = new ToolStripMenuItem();
            ctsmiDelete = new ToolStripMenuItem();
            ctsmiRecover = new ToolStripMenuItem();
            toolStripSeparator5 = new ToolStripSeparator();
            ctsmiDownloadFile = new ToolStripMenuItem();
            toolStripSeparator6 = new ToolStripSeparator();
            ctsmiFileDetails = new ToolStripMenuItem();
            toolStripMain = new ToolStrip();
            tsbAdd = new ToolStripButton();
            tsbAddShellDossier = new ToolStripButton();
            tsbDelete = new ToolStripButton();
            tsbtnMarkToSend = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            tsbSendReceive = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            tsddbViews = new ToolStripDropDownButton();
            tsgmiLargeIcons = new ToolStripGroupedMenuItem();
            tsgmiDetails = new ToolStripGroupedMenuItem();
            tsgmiList = new ToolStripGroupedMenuItem();
            tsgmiCaptions = new ToolStripGroupedMenuItem();
            tsbtnCreateShellDossierWhenAdd = new ToolStripButton();
            toolStripSeparator9 = new ToolStripSeparator();
            tstbSearch = new ToolStripTextBox();
            toolStripSeparator14 = new ToolStripSeparator();
            tsddbtnFilesPerPage = new ToolStripDropDownButton();
            tsmiFilesPPage50 = new ToolStripGroupedMenuItem();
            tsmiFilesPPage100 = new ToolStripGroupedMenuItem();
            tsmiFilesPPage200 = new ToolStripGroupedMenuItem();
            tsmiFilesPPage400 = new ToolStripGroupedMenuItem();
            toolStripSeparator17 = new ToolStripSeparator();
            tsmiFilesPPageCustom = new ToolStripMenuItem();
            splitContainer1 = new SplitContainer();
            treeViewFolders = new TreeViewEx();
            ctxSearchNode = new ContextMenuStrip(components);
            ctsmiAdvencedSearch = new ToolStripMenuItem();
            toolStripSeparator11 = new ToolStripSeparator();
            ctsmiRefresh = new ToolStripMenuItem();
            ctsmiDeleteSearch = new ToolStripMenuItem();
            ctxMenuResultFile = new ContextMenuStrip(components);
            tsmiAddFromResult = new ToolStripMenuItem();
            ctsmiDeleteFromScanResult = new ToolStripMenuItem();
            contextMenuStrip1 = new ContextMenuStrip(components);
            toolStripMenuItem1 = new ToolStripMenuItem();
            toolStripMenuItem2 = new ToolStripMenuItem();
            toolStripMenuItem3 = new ToolStripMenuItem();
            toolStripMenuItem4 = new ToolStripMenuItem();
            toolStripMenuItem5 = new ToolStripMenuItem();
            toolStripSeparator15 = new ToolStripSeparator();
            toolStripMenuItem6 = new ToolStripMenuItem();
            toolStripSeparator16 = new ToolStripSeparator();
            toolStripMenuItem7 = new ToolStripMenuItem();
            toolStripLabel1 = new ToolStripLabel();
            menuStripMain.SuspendLayout();
            statusStripMain.SuspendLayout();
            ctxMenuFile.SuspendLayout();
            toolStripMain.SuspendLayout();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.SuspendLayout();
            ctxSearchNode.SuspendLayout();
            ctxMenuResultFile.SuspendLayout();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // toolStripLabel1
            // 
            toolStripLabel1.Name = "toolStripLabel1";
            toolStripLabel1.Size = new Size(76, 22);
            toolStripLabel1.Text = "Gyorskeresés:";
            // 
            // menuStripMain
            // 
            menuStripMain.Items.AddRange(new ToolStripItem[] { tsmiFile, tsmiHelp, tsmiEdit, tsmiSendReceiveMain });
            menuStripMain.Location = new Point(0, 0);
            menuStripMain.Name = "menuStripMain";
            menuStripMain.Size = new Size(825, 24);
            menuStripMain.TabIndex = 0;
            menuStripMain.Text = "menuStrip1";
            // 
            // tsmiFile
            // 
            tsmiFile.DropDownItems.AddRange(new ToolStripItem[] { tsmiAdd, tsmiAddDir, tsmiAddShellDossier, tsmiImportAck, toolStripSeparator7, tsmiOpen, tsmiDelete, tsmiRecover, tsmiFileDetails, tsmiOpenAck, tsmiMarkToSend, toolStripSeparator4, tsmiDriveScan, toolStripSeparator12, tsmiExit });
            tsmiFile.Name = "tsmiFile";
            tsmiFile.Size = new Size(36, 20);
            tsmiFile.Text = "Fájl";
            // 
            // tsmiAdd
            // 
            tsmiAdd.Image = Properties.Resources.add16x16;
            tsmiAdd.Name = "tsmiAdd";
            tsmiAdd.Size = new Size(265, 22);
            tsmiAdd.Text = "E-akta archiválása...";
            tsmiAdd.Click += tsbAdd_Click;
            // 
            // tsmiAddDir
            // 
            tsmiAddDir.Image = Properties.Resources.add_dir;
            tsmiAddDir.Name = "tsmiAddDir";
            tsmiAddDir.Size = new Size(265, 22);
            tsmiAddDir.Text = "Könyvtár tartalmának archiválása...";
            tsmiAddDir.Click += tsmiAddDir_Click;
            // 
            // tsmiAddShellDossier
            // 
            tsmiAddShellDossier.Image = Properties.Resources.add_csomag16x16;
            tsmiAddShellDossier.Name = "tsmiAddShellDossier";
            tsmiAddShellDossier.Size = new Size(265, 22);
            tsmiAddShellDossier.Text = "Új burokakta készítése és archiválása...";
            tsmiAddShellDossier.Click += tsbAddShellDossier_Click;
            // 
            // tsmiImportAck
            // 
            tsmiImportAck.Name = "tsmiImportAck";
            tsmiImportAck.Size = new Size(265, 22);
            tsmiImportAck.Text = "Átvételi elismervény importálása...";
            tsmiImportAck.Click += tsmiImportAck_Click;
            // 
            // toolStripSeparator7
            // 
            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new Size(262, 6);
            // 
            // tsmiOpen
            // 
            tsmiOpen.Enabled = false;
            tsmiOpen.Name = "tsmiOpen";
            tsmiOpen.Size = new Size(265, 22);
            tsmiOpen.Text = "E-akta megnyitása";
            // 
            // tsmiDelete
            // 
            tsmiDelete.Enabled = false;
            tsmiDelete.Image = Properties.Resources.Delete16x16;
            tsmiDelete.Name = "tsmiDelete";
            tsmiDelete.ShortcutKeys = Keys.Delete;
            tsmiDelete.Size = new Size(265, 22);
            tsmiDelete.Text = "E-akta eltávolítása";
            tsmiDelete.Click += tsbDelete_Click;
            // 
            // tsmiRecover
            // 
            tsmiRecover.Name = "tsmiRecover";
            tsmiRecover.Size = new Size(265, 22);
            tsmiRecover.Text = "E-akta visszaállítása";
            tsmiRecover.Visible = false;
            tsmiRecover.Click += tsmiRecover_Click;
            // 
            // tsmiFileDetails
            // 
            tsmiFileDetails.Enabled = false;
            tsmiFileDetails.Name = "tsmiFileDetails";
            tsmiFileDetails.Size = new Size(265, 22);
            tsmiFileDetails.Text = "E-akta tulajdonságai";
            tsmiFileDetails.Click += tsmiFileDetails_Click;
            // 
            // tsmiOpenAck
            // 
            tsmiOpenAck.Enabled = false;
            tsmiOpenAck.Image = Properties.Resources.Ack16x16;
            tsmiOpenAck.Name = "tsmiOpenAck";
            tsmiOpenAck.Size = new Size(265, 22);
            tsmiOpenAck.Text = "Átvételi elismervény megtekintése";
            tsmiOpenAck.Click += tsmiOpenAck_Click;
            // 
            // tsmiMarkToSend
            // 
            tsmiMarkToSend.Enabled = false;
            tsmiMarkToSend.Image = Properties.Resources.Up;
            tsmiMarkToSend.Name = "tsmiMarkToSend";
            tsmiMarkToSend.Size = new Size(265, 22);
            tsmiMarkToSend.Text = "E-akta megjelölése újraküldésre";
            tsmiMarkToSend.Click += tsbtnMarkToSend_Click;
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new Size(262, 6);
            // 
            // tsmiDriveScan
            // 
            tsmiDriveScan.Name = "tsmiDriveScan";
            tsmiDriveScan.Size = new Size(265, 22);
            tsmiDriveScan.Text = "E-akták gyűjtése";
            tsmiDriveScan.Click += tsmiDriveScan_Click;
            // 
            // toolStripSeparator12
            // 
            toolStripSeparator12.Name = "toolStripSeparator12";
            toolStripSeparator12.Size = new Size(262, 6);
            // 
            // tsmiExit
            // 
            tsmiExit.Name = "tsmiExit";
            tsmiExit.Size = new Size(265, 22);
            tsmiExit.Text = "Kilépés";
            tsmiExit.Click += tsmiExit_Click;
            // 
            // tsmiHelp
            // 
            tsmiHelp.Alignment = ToolStripItemAlignment.Right;
            tsmiHelp.DropDownItems.AddRange(new ToolStripItem[] { tsmiManual, tsmiPrices, tsmiAbout, toolStripSeparator3, tsmiShowDebug, tsmiDetailedLogging, tsmiSaveLogs });
            tsmiHelp.Name = "tsmiHelp";
            tsmiHelp.Size = new Size(60, 20);
            tsmiHelp.Text = "Segítség";
            // 
            // tsmiManual
            // 
            tsmiManual.Name = "tsmiManual";
            tsmiManual.Size = new Size(183, 22);
            tsmiManual.Text = "Felhasználói segédlet";
            tsmiManual.Click += tsmiManual_Click;
            // 
            // tsmiPrices
            // 
            tsmiPrices.Name = "tsmiPrices";
            tsmiPrices.Size = new Size(183, 22);
            tsmiPrices.Text = "Archiválási díjak";
            tsmiPrices.Click += tsmiPrices_Click;
            // 
            // tsmiAbout
            // 
            tsmiAbout.Name = "tsmiAbout";
            tsmiAbout.Size = new Size(183, 22);
            tsmiAbout.Text = "Névjegy";
            tsmiAbout.Click += tsmiAbout_Click;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(180, 6);
            // 
            // tsmiShowDebug
            // 
            tsmiShowDebug.Name = "tsmiShowDebug";
            tsmiShowDebug.Size = new Size(183, 22);
            tsmiShowDebug.Text = "Hibakereső";
            tsmiShowDebug.Click += tsmiShowDebug_Click;
            // 
            // tsmiDetailedLogging
            // 
            tsmiDetailedLogging.Name = "tsmiDetailedLogging";
            tsmiDetailedLogging.Size = new Size(183, 22);
            tsmiDetailedLogging.Text = "Részletes naplózás";
            tsmiDetailedLogging.Click += tsmiDetailedLogging_Click;
            // 
            // tsmiSaveLogs
            // 
            tsmiSaveLogs.Name = "tsmiSaveLogs";
            tsmiSaveLogs.Size = new Size(183, 22);
            tsmiSaveLogs.Text = "Naplófájlok mentése...";
            tsmiSaveLogs.Click += tsmiSaveLogs_Click;
            // 
            // tsmiEdit
            // 
            tsmiEdit.DropDownItems.AddRange(new ToolStripItem[] { tsmiPaste, toolStripSeparator8, tsmiSelectAll, toolStripSeparator13, tsmiAdvencedSearch });
            tsmiEdit.Name = "tsmiEdit";
            tsmiEdit.Size = new Size(76, 20);
            tsmiEdit.Text = "Szerkesztés";
            // 
            // tsmiPaste
            // 
            tsmiPaste.Name = "tsmiPaste";
            tsmiPaste.ShortcutKeys = Keys.Control | Keys.V;
            tsmiPaste.Size = new Size(206, 22);
            tsmiPaste.Text = "Beillesztés";
            tsmiPaste.Click += tsmiPaste_Click;
            // 
            // toolStripSeparator8
            // 
            toolStripSeparator8.Name = "toolStripSeparator8";
            toolStripSeparator8.Size = new Size(203, 6);
            // 
            // tsmiSelectAll
            // 
            tsmiSelectAll.Name = "tsmiSelectAll";
            tsmiSelectAll.ShortcutKeys = Keys.Control | Keys.A;
            tsmiSelectAll.Size = new Size(206, 22);
            tsmiSelectAll.Text = "Az összes kijelölése";
            tsmiSelectAll.Click += tsmiSelectAll_Click;
            // 
            // toolStripSeparator13
            // 
            toolStripSeparator13.Name = "toolStripSeparator13";
            toolStripSeparator13.Size = new Size(203, 6);
            // 
            // tsmiAdvencedSearch
            // 
            tsmiAdvencedSearch.Name = "tsmiAdvencedSearch";
            tsmiAdvencedSearch.Size = new Size(206, 22);
            tsmiAdvencedSearch.Text = "Keresés";
            tsmiAdvencedSearch.Click += tsmiAdvencedSearch_Click;
            // 
            // tsmiSendReceiveMain
            // 
            tsmiSendReceiveMain.DropDownItems.AddRange(new ToolStripItem[] { tsmiSendReceive, tsmiSynchronize, toolStripSeparator10, tsmiSettings });
            tsmiSendReceiveMain.Name = "tsmiSendReceiveMain";
            tsmiSendReceiveMain.Size = new Size(93, 20);
            tsmiSendReceiveMain.Text = "Küldés/fogadás";
            // 
            // tsmiSendReceive
            // 
            tsmiSendReceive.Image = Properties.Resources.Refresh16x16;
            tsmiSendReceive.Name = "tsmiSendReceive";
            tsmiSendReceive.Size = new Size(224, 22);
            tsmiSendReceive.Text = "Küldés/fogadás";
            tsmiSendReceive.Click += tsbSendReceive_Click;
            // 
            // tsmiSynchronize
            // 
            tsmiSynchronize.Name = "tsmiSynchronize";
            tsmiSynchronize.Size = new Size(224, 22);
            tsmiSynchronize.Text = "Nyilvántartás szinkronizálása...";
            tsmiSynchronize.Click += tsmiSynchronize_Click;
            // 
            // toolStripSeparator10
            // 
            toolStripSeparator10.Name = "toolStripSeparator10";
            toolStripSeparator10.Size = new Size(221, 6);
            // 
            // tsmiSettings
            // 
            tsmiSettings.Name = "tsmiSettings";
            tsmiSettings.Size = new Size(224, 22);
            tsmiSettings.Text = "Beállítások...";
            tsmiSettings.Click += tsmiSettings_Click;
            // 
            // statusStripMain
            // 
            statusStripMain.Items.AddRange(new ToolStripItem[] { tsslCount, tsslDriveScan });
            statusStripMain.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            statusStripMain.Location = new Point(0, 393);
            statusStripMain.Name = "statusStripMain";
            statusStripMain.Size = new Size(825, 22);
            statusStripMain.TabIndex = 1;
            statusStripMain.Text = "statusStripMain";
            // 
            // tsslCount
            // 
            tsslCount.Name = "tsslCount";
            tsslCount.Size = new Size(31, 17);
            tsslCount.Text = "0 fájl";
            // 
            // tsslDriveScan
            // 
            tsslDriveScan.Name = "tsslDriveScan";
            tsslDriveScan.Size = new Size(88, 17);
            tsslDriveScan.Text = "E-akták gyűjtése";
            // 
            // imageListFolders
            // 
            imageListFolders.ImageStream = (ImageListStreamer)resources.GetObject("imageListFolders.ImageStream");
            imageListFolders.TransparentColor = Color.White;
            imageListFolders.Images.SetKeyName(0, "SendableFolder16x16.ico");
            imageListFolders.Images.SetKeyName(1, "SentFolder16x16.ico");
            imageListFolders.Images.SetKeyName(2, "ArchFolder16x16.ico");
            imageListFolders.Images.SetKeyName(3, "ErrorFolder16x16.ico");
            imageListFolders.Images.SetKeyName(4, "SearchResultsFolder.ico");
            imageListFolders.Images.SetKeyName(5, "find.PNG");
            imageListFolders.Images.SetKeyName(6, "trash.ico");
            imageListFolders.Images.SetKeyName(7, "scan_drive_16x16.ico");
            // 
            // ctxMenuFile
            // 
            ctxMenuFile.Items.AddRange(new ToolStripItem[] { ctsmiOpen, ctsmiMarkToSend, ctsmiOpenAck, ctsmiDelete, ctsmiRecover, toolStripSeparator5, ctsmiDownloadFile, toolStripSeparator6, ctsmiFileDetails });
            ctxMenuFile.Name = "ctxMenuFile";
            ctxMenuFile.Size = new Size(239, 170);
            // 
            // ctsmiOpen
            // 
            ctsmiOpen.Name = "ctsmiOpen";
            ctsmiOpen.Size = new Size(238, 22);
            ctsmiOpen.Text = "Megnyitás";
            ctsmiOpen.Click += mFileMetaView_ItemDoubleClick;
            // 
            // ctsmiMarkToSend
            // 
            ctsmiMarkToSend.Image = Properties.Resources.Up;
            ctsmiMarkToSend.Name = "ctsmiMarkToSend";
            ctsmiMarkToSend.Size = new Size(238, 22);
            ctsmiMarkToSend.Text = "Megjelölés küldésre";
            ctsmiMarkToSend.Click += tsbtnMarkToSend_Click;
            // 
            // ctsmiOpenAck
            // 
            ctsmiOpenAck.Image = Properties.Resources.Ack16x16;
            ctsmiOpenAck.Name = "ctsmiOpenAck";
            ctsmiOpenAck.Size = new Size(238, 22);
            ctsmiOpenAck.Text = "Átvételi elismervény megtekintése";
            ctsmiOpenAck.Click += tsmiOpenAck_Click;
            // 
            // ctsmiDelete
            // 
            ctsmiDelete.Image = Properties.Resources.Delete16x161;
            ctsmiDelete.Name = "ctsmiDelete";
            ctsmiDelete.Size = new Size(238, 22);
            ctsmiDelete.Text = "Törlés";
            ctsmiDelete.Click += ctsmiDelete_Click;
            // 
            // ctsmiRecover
            // 
            ctsmiRecover.Name = "ctsmiRecover";
            ctsmiRecover.Size = new Size(238, 22);
            ctsmiRecover.Text = "Visszaállítás";
            ctsmiRecover.Visible = false;
            ctsmiRecover.Click += tsmiRecover_Click;
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new Size(235, 6);
            toolStripSeparator5.Visible = false;
            // 
            // ctsmiDownloadFile
            // 
            ctsmiDownloadFile.Name = "ctsmiDownloadFile";
            ctsmiDownloadFile.Size = new Size(238, 22);
            ctsmiDownloadFile.Text = "Akta kikérése az archívumból";
            ctsmiDownloadFile.Click += tsmiDownloadFile_Click;
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new Size(235, 6);
            // 
            // ctsmiFileDetails
            // 
            ctsmiFileDetails.Name = "ctsmiFileDetails";
            ctsmiFileDetails.Size = new Size(238, 22);
            ctsmiFileDetails.Text = "Tulajdonságok";
            ctsmiFileDetails.Click += tsmiFileDetails_Click;
            // 
            // toolStripMain
            // 
            toolStripMain.GripStyle = ToolStripGripStyle.Hidden;
            toolStripMain.Items.AddRange(new ToolStripItem[] { tsbAdd, tsbAddShellDossier, tsbDelete, tsbtnMarkToSend, toolStripSeparator1, tsbSendReceive, toolStripSeparator2, tsddbViews, tsbtnCreateShellDossierWhenAdd, toolStripSeparator9, toolStripLabel1, tstbSearch, toolStripSeparator14, tsddbtnFilesPerPage });
            toolStripMain.Location = new Point(0, 24);
            toolStripMain.Name = "toolStripMain";
            toolStripMain.Size = new Size(825, 25);
            toolStripMain.TabIndex = 3;
            toolStripMain.Text = "toolStrip1";
            // 
            // tsbAdd
            // 
            tsbAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbAdd.Image = (Image)resources.GetObject("tsbAdd.Image");
            tsbAdd.ImageTransparentColor = Color.Magenta;
            tsbAdd.Name = "tsbAdd";
            tsbAdd.Size = new Size(23, 22);
            tsbAdd.Text = "Hozzáadás a küldendőkhöz";
            tsbAdd.Click += tsbAdd_Click;
            // 
            // tsbAddShellDossier
            // 
            tsbAddShellDossier.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbAddShellDossier.Image = (Image)resources.GetObject("tsbAddShellDossier.Image");
            tsbAddShellDossier.ImageTransparentColor = Color.Magenta;
            tsbAddShellDossier.Name = "tsbAddShellDossier";
            tsbAddShellDossier.Size = new Size(23, 22);
            tsbAddShellDossier.Text = "Új burokakta készítése";
            tsbAddShellDossier.ToolTipText = "Burokakta készítése és hozzáadása";
            tsbAddShellDossier.Click += tsbAddShellDossier_Click;
            // 
            // tsbDelete
            // 
            tsbDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbDelete.Image = (Image)resources.GetObject("tsbDelete.Image");
            tsbDelete.ImageTransparentColor = Color.Magenta;
            tsbDelete.Name = "tsbDelete";
            tsbDelete.Size = new Size(23, 22);
            tsbDelete.Text = "Törlés";
            tsbDelete.Click += tsbDelete_Click;
            // 
            // tsbtnMarkToSend
            // 
            tsbtnMarkToSend.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbtnMarkToSend.Image = (Image)resources.GetObject("tsbtnMarkToSend.Image");
            tsbtnMarkToSend.ImageTransparentColor = Color.Magenta;
            tsbtnMarkToSend.Name = "tsbtnMarkToSend";
            tsbtnMarkToSend.Size = new Size(23, 22);
            tsbtnMarkToSend.Text = "toolStripButton1";
            tsbtnMarkToSend.ToolTipText = "Megjelölés küldésre";
            tsbtnMarkToSend.Click += tsbtnMarkToSend_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 25);
            // 
            // tsbSendReceive
            // 
            tsbSendReceive.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsbSendReceive.Image = (Image)resources.GetObject("tsbSendReceive.Image");
            tsbSendReceive.ImageTransparentColor = Color.Magenta;
            tsbSendReceive.Name = "tsbSendReceive";
            tsbSendReceive.Size = new Size(23, 22);
            tsbSendReceive.Text = "Küldés/Fogadás";
            tsbSendReceive.Click += tsbSendReceive_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(6, 25);
            // 
            // tsddbViews
            // 
            tsddbViews.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tsddbViews.DropDownItems.AddRange(new ToolStripItem[] { tsgmiLargeIcons, tsgmiDetails, tsgmiList, tsgmiCaptions });
            tsddbViews.Image = (Image)resources.GetObject("tsddbViews.Image");
            tsddbViews.ImageTransparentColor = Color.Magenta;
            tsddbViews.Name = "tsddbViews";
            tsddbViews.Size = new Size(29, 22);
            tsddbViews.Text = "Nézetek";
            // 
            // tsgmiLargeIcons
            // 
            tsgmiLargeIcons.Checked = true;
            tsgmiLargeIcons.CheckOnClick = true;
            tsgmiLargeIcons.CheckState = CheckState.Checked;
            tsgmiLargeIcons.GroupIndex = 1;
            tsgmiLargeIcons.Name = "tsgmiLargeIcons";
            tsgmiLargeIcons.Size = new Size(132, 22);
            tsgmiLargeIcons.Text = "Nagy ikonok";
            tsgmiLargeIcons.Click += tsgmiLargeIcons_Click;
            // 
            // tsgmiDetails
            // 
            tsgmiDetails.CheckOnClick = true;
            tsgmiDetails.GroupIndex = 1;
            tsgmiDetails.Name = "tsgmiDetails";
            tsgmiDetails.Size = new Size(132, 22);
            tsgmiDetails.Text = "Részletek";
            tsgmiDetails.Click += tsgmiDetails_Click;
            // 
            // tsgmiList
            // 
            tsgmiList.CheckOnClick = true;
            tsgmiList.GroupIndex = 1;
            tsgmiList.Name = "tsgmiList";
            tsgmiList.Size = new Size(132, 22);
            tsgmiList.Text = "Lista";
            tsgmiList.Click += tsgmiList_Click;
            // 
            // tsgmiCaptions
            // 
            tsgmiCaptions.CheckOnClick = true;
            tsgmiCaptions.GroupIndex = 1;
            tsgmiCaptions.Name = "tsgmiCaptions";
            tsgmiCaptions.Size = new Size(132, 22);
            tsgmiCaptions.Text = "Mozaik";
            tsgmiCaptions.Click += tsgmiCaptions_Click;
            // 
            // tsbtnCreateShellDossierWhenAdd
            // 
            tsbtnCreateShellDossierWhenAdd.Alignment = ToolStripItemAlignment.Right;
            tsbtnCreateShellDossierWhenAdd.Image = (Image)resources.GetObject("tsbtnCreateShellDossierWhenAdd.Image");
            tsbtnCreateShellDossierWhenAdd.ImageTransparentColor = Color.Magenta;
            tsbtnCreateShellDossierWhenAdd.Name = "tsbtnCreateShellDossierWhenAdd";
            tsbtnCreateShellDossierWhenAdd.Size = new Size(191, 22);
            tsbtnCreateShellDossierWhenAdd.Text = "Burokakta készítése hozzáadáskor";
            tsbtnCreateShellDossierWhenAdd.Click += tsbtnCreateShellDossierWhenAdd_Click;
            // 
            // toolStripSeparator9
            // 
            toolStripSeparator9.Name = "toolStripSeparator9";
            toolStripSeparator9.Size = new Size(6, 25);
            // 
            // tstbSearch
            // 
            tstbSearch.AutoCompleteMode = AutoCompleteMode.Suggest;
            tstbSearch.BorderStyle = BorderStyle.FixedSingle;
            tstbSearch.Name = "tstbSearch";
            tstbSearch.Size = new Size(150, 25);
            tstbSearch.Leave += tscbSearch_Leave;
            tstbSearch.Enter += tscbSearch_Enter;
            tstbSearch.TextChanged += tstbSearch_TextChanged;
            // 
            // toolStripSeparator14
            // 
            toolStripSeparator14.Alignment = ToolStripItemAlignment.Right;
            toolStripSeparator14.Name = "toolStripSeparator14";
            toolStripSeparator14.Size = new Size(6, 25);
            // 
            // tsddbtnFilesPerPage
            // 
            tsddbtnFilesPerPage.Alignment = ToolStripItemAlignment.Right;
            tsddbtnFilesPerPage.DisplayStyle = ToolStripItemDisplayStyle.Text;
            tsddbtnFilesPerPage.DropDownItems.AddRange(new ToolStripItem[] { tsmiFilesPPage50, tsmiFilesPPage100, tsmiFilesPPage200, tsmiFilesPPage400, toolStripSeparator17, tsmiFilesPPageCustom });
            tsddbtnFilesPerPage.Image = (Image)resources.GetObject("tsddbtnFilesPerPage.Image");
            tsddbtnFilesPerPage.ImageTransparentColor = Color.Magenta;
            tsddbtnFilesPerPage.Name = "tsddbtnFilesPerPage";
            tsddbtnFilesPerPage.Size = new Size(116, 22);
            tsddbtnFilesPerPage.Text = "Akták laponként: 10";
            // 
            // tsmiFilesPPage50
            // 
            tsmiFilesPPage50.CheckOnClick = true;
            tsmiFilesPPage50.GroupIndex = 2;
            tsmiFilesPPage50.Name = "tsmiFilesPPage50";
            tsmiFilesPPage50.Size = new Size(118, 22);
            tsmiFilesPPage50.Text = "50";
            tsmiFilesPPage50.Click += tsmiFilesPPage_Click;
            // 
            // tsmiFilesPPage100
            // 
            tsmiFilesPPage100.CheckOnClick = true;
            tsmiFilesPPage100.GroupIndex = 2;
            tsmiFilesPPage100.Name = "tsmiFilesPPage100";
            tsmiFilesPPage100.Size = new Size(118, 22);
            tsmiFilesPPage100.Text = "100";
            tsmiFilesPPage100.Click += tsmiFilesPPage_Click;
            // 
            // tsmiFilesPPage200
            // 
            tsmiFilesPPage200.CheckOnClick = true;
            tsmiFilesPPage200.GroupIndex = 2;
            tsmiFilesPPage200.Name = "tsmiFilesPPage200";
            tsmiFilesPPage200.Size = new Size(118, 22);
            tsmiFilesPPage200.Text = "200";
            tsmiFilesPPage200.Click += tsmiFilesPPage_Click;
            // 
            // tsmiFilesPPage400
            // 
            tsmiFilesPPage400.CheckOnClick = true;
            tsmiFilesPPage400.GroupIndex = 2;
            tsmiFilesPPage400.Name = "tsmiFilesPPage400";
            tsmiFilesPPage400.Size = new Size(118, 22);
            tsmiFilesPPage400.Text = "400";
            tsmiFilesPPage400.Click += tsmiFilesPPage_Click;
            // 
            // toolStripSeparator17
            // 
            toolStripSeparator17.Name = "toolStripSeparator17";
            toolStripSeparator17.Size = new Size(115, 6);
            // 
            // tsmiFilesPPageCustom
            // 
            tsmiFilesPPageCustom.Name = "tsmiFilesPPageCustom";
            tsmiFilesPPageCustom.Size = new Size(118, 22);
            tsmiFilesPPageCustom.Text = "Egyéni...";
            tsmiFilesPPageCustom.Click += tsmiFilesPPageCustom_Click;
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new Point(0, 49);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Panel1.Controls.Add(treeViewFolders);
            splitContainer1.Size = new Size(825, 344);
            splitContainer1.SplitterDistance = 205;
            splitContainer1.TabIndex = 2;
            // 
            // treeViewFolders
            // 
            treeViewFolders.AllowDrop = true;
            treeViewFolders.Dock = DockStyle.Fill;
            treeViewFolders.HideSelection = false;
            treeViewFolders.HighlightTracking = false;
            treeViewFolders.HotTracking = true;
            treeViewFolders.ImageIndex = 0;
            treeViewFolders.ImageList = imageListFolders;
            treeViewFolders.Location = new Point(0, 0);
            treeViewFolders.Margin = new Padding(0);
            treeViewFolders.Name = "treeViewFolders";
            treeViewFolders.SelectedImageIndex = 0;
            treeViewFolders.ShowRootLines = false;
            treeViewFolders.Size = new Size(205, 344);
            treeViewFolders.TabIndex = 0;
            treeViewFolders.ThreeStateCheckboxes = false;
            treeViewFolders.MouseClick += treeViewFolders_MouseClick;
            treeViewFolders.DragLeave += treeViewFolders_DragLeave;
            treeViewFolders.DragDrop += treeViewFolders_DragDrop;
            treeViewFolders.AfterSelect += treeViewFolders_AfterSelect;
            treeViewFolders.DragEnter += treeViewFolders_DragEnter;
            treeViewFolders.DragOver += treeViewFolders_DragOver;
            // 
            // ctxSearchNode
            // 
            ctxSearchNode.Items.AddRange(new ToolStripItem[] { ctsmiAdvencedSearch, toolStripSeparator11, ctsmiRefresh, ctsmiDeleteSearch });
            ctxSearchNode.Name = "ctxSearchNode";
            ctxSearchNode.Size = new Size(191, 76);
            // 
            // ctsmiAdvencedSearch
            // 
            ctsmiAdvencedSearch.Name = "ctsmiAdvencedSearch";
            ctsmiAdvencedSearch.Size = new Size(190, 22);
            ctsmiAdvencedSearch.Text = "Keresési paraméterek...";
            ctsmiAdvencedSearch.Click += ctsmiAdvencedSearch_Click;
            // 
            // toolStripSeparator11
            // 
            toolStripSeparator11.Name = "toolStripSeparator11";
            toolStripSeparator11.Size = new Size(187, 6);
            // 
            // ctsmiRefresh
            // 
            ctsmiRefresh.Name = "ctsmiRefresh";
            ctsmiRefresh.Size = new Size(190, 22);
            ctsmiRefresh.Text = "Frissít";
            ctsmiRefresh.Click += ctsmiRefresh_Click;
            // 
            // ctsmiDeleteSearch
            // 
            ctsmiDeleteSearch.Name = "ctsmiDeleteSearch";
            ctsmiDeleteSearch.Size = new Size(190, 22);
            ctsmiDeleteSearch.Text = "Törlés";
            ctsmiDeleteSearch.Click += ctsmiDeleteSearch_Click;
            // 
            // ctxMenuResultFile
            // 
            ctxMenuResultFile.Items.AddRange(new ToolStripItem[] { tsmiAddFromResult, ctsmiDeleteFromScanResult });
            ctxMenuResultFile.Name = "ctxMenuResultFile";
            ctxMenuResultFile.Size = new Size(227, 48);
            // 
            // tsmiAddFromResult
            // 
            tsmiAddFromResult.Image = Properties.Resources.add16x16;
            tsmiAddFromResult.Name = "tsmiAddFromResult";
            tsmiAddFromResult.Size = new Size(226, 22);
            tsmiAddFromResult.Text = "Hozzáadás az archiválandókhoz";
            tsmiAddFromResult.Click += tsmiAddFromResult_Click;
            // 
            // ctsmiDeleteFromScanResult
            // 
            ctsmiDeleteFromScanResult.Image = Properties.Resources.Delete16x16;
            ctsmiDeleteFromScanResult.Name = "ctsmiDeleteFromScanResult";
            ctsmiDeleteFromScanResult.Size = new Size(226, 22);
            ctsmiDeleteFromScanResult.Text = "Törlés";
            ctsmiDeleteFromScanResult.Click += ctsmiDeleteFromScanResult_Click;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { toolStripMenuItem1, toolStripMenuItem2, toolStripMenuItem3, toolStripMenuItem4, toolStripMenuItem5, toolStripSeparator15, toolStripMenuItem6, toolStripSeparator16, toolStripMenuItem7 });
            contextMenuStrip1.Name = "ctxMenuFile";
            contextMenuStrip1.Size = new Size(239, 170);
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new Size(238, 22);
            toolStripMenuItem1.Text = "Megnyitás";
            // 
            // toolStripMenuItem2
            // 
            toolStripMenuItem2.Image = Properties.Resources.Up;
            toolStripMenuItem2.Name = "toolStripMenuItem2";
            toolStripMenuItem2.Size = new Size(238, 22);
            toolStripMenuItem2.Text = "Megjelölés küldésre";
            // 
            // toolStripMenuItem3
            // 
            toolStripMenuItem3.Image = Properties.Resources.Ack16x16;
            toolStripMenuItem3.Name = "toolStripMenuItem3";
            toolStripMenuItem3.Size = new Size(238, 22);
            toolStripMenuItem3.Text = "Átvételi elismervény megtekintése";
            // 
            // toolStripMenuItem4
            // 
            toolStripMenuItem4.Image = Properties.Resources.Delete16x161;
            toolStripMenuItem4.Name = "toolStripMenuItem4";
            toolStripMenuItem4.Size = new Size(238, 22);
            toolStripMenuItem4.Text = "Törlés";
            // 
            // toolStripMenuItem5
            // 
            toolStripMenuItem5.Name = "toolStripMenuItem5";
            toolStripMenuItem5.Size = new Size(238, 22);
            toolStripMenuItem5.Text = "Visszaállítás";
            toolStripMenuItem5.Visible = false;
            // 
            // toolStripSeparator15
            // 
            toolStripSeparator15.Name = "toolStripSeparator15";
            toolStripSeparator15.Size = new Size(235, 6);
            toolStripSeparator15.Visible = false;
            // 
            // toolStripMenuItem6
            // 
            toolStripMenuItem6.Name = "toolStripMenuItem6";
            toolStripMenuItem6.Size = new Size(238, 22);
            toolStripMenuItem6.Text = "Akta kikérése az archívumból";
            // 
            // toolStripSeparator16
            // 
            toolStripSeparator16.Name = "toolStripSeparator16";
            toolStripSeparator16.Size = new Size(235, 6);
            // 
            // toolStripMenuItem7
            // 
            toolStripMenuItem7.Name = "toolStripMenuItem7";
            toolStripMenuItem7.Size = new Size(238, 22);
            toolStripMenuItem7.Text = "Tulajdonságok";
            // 
            // MainForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(825, 415);
            Controls.Add(splitContainer1);
            Controls.Add(statusStripMain);
            Controls.Add(toolStripMain);
            Controls.Add(menuStripMain);
            DoubleBuffered = true;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MainMenuStrip = menuStripMain;
            MinimumSize = new Size(380, 230);
            Name = "MainForm";
            Text = "MainForm";
            Load += MainForm_Load;
            Shown += MainForm_Shown;
            FormClosing += MainForm_FormClosing;
            menuStripMain.ResumeLayout(false);
            menuStripMain.PerformLayout();
            statusStripMain.ResumeLayout(false);
            statusStripMain.PerformLayout();
            ctxMenuFile.ResumeLayout(false);
            toolStripMain.ResumeLayout(false);
            toolStripMain.PerformLayout();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            ctxSearchNode.ResumeLayout(false);
            ctxMenuResultFile.ResumeLayout(false);
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
