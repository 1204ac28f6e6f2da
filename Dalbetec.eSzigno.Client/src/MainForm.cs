using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.OperatingSystem;
using Dalbetec.eSzigno.Client.Registration;
using Dalbetec.eSzigno.Client.SchemaManagement;
using Dalbetec.eSzigno.Client.Settings;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.WizardForWinForms;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.XSign4Net;
using log4net;

namespace Dalbetec.eSzigno.Client
{
    /// <summary>
    /// The main window: the document container with its tabs, the main menu and tool strip that
    /// the container and the selected view merge into, and the menus of what belongs to no view
    /// (settings, certificates, signing files, registration, licence, about). Other code finds it
    /// by its name, "MainForm"; a later start hands it files through WM_COPYDATA.
    /// </summary>
    public class MainForm : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MainForm));

        private readonly XSignSession mXSignSession;
        private readonly SchemaLoader mSchemaLoader;
        private readonly string[] mFilesToOpen;
        private LocalizedString mLoc;

        private IContainer components;
        private FileIconCache mFileIconCache16x16;
        private FileIconCache mFileIconCache32x32;
        private MenuStrip mainMenuStrip;
        private ToolStrip mainToolStrip;
        private DocumentViewContainer documentViewContainer;
        private ToolStripMenuItem tsmiFile;
        private ToolStripSeparator tsmiExitSeparator;
        private ToolStripMenuItem tsmiExit;
        private ToolStripMenuItem tsmiTools;
        private ToolStripMenuItem tsmiSettings;
        private ToolStripMenuItem tsmiCertificates;
        private ToolStripMenuItem tsmiSignFiles;
        private ToolStripMenuItem tsmiHelp;
        private ToolStripMenuItem tsmiRegistration;
        private ToolStripMenuItem tsmiLicence;
        private ToolStripMenuItem tsmiAbout;

        /// <param name="files">Files named on the command line, opened once the window shows.</param>
        public MainForm(XSignSession xSignSession, SchemaLoader schemaLoader, string[] files)
        {
            mXSignSession = xSignSession;
            mSchemaLoader = schemaLoader;
            mFilesToOpen = files ?? new string[0];
            // Usage statistics: their key first (no counter is kept without it), then, when the user
            // accepts them (Advanced settings), at most one report a period, sent off the UI thread.
            Statistic.CheckUID();
            if (new Shared.Settings.AdvancedSettings(false).StatisticsAccepted && Statistic.CanSend())
            {
                new System.Threading.Thread(Statistic.Send) { IsBackground = true }.Start();
            }
            InitializeComponent();
            mLoc = LocalizedString.Instance;

            // The container's File menu merges into this one by matching its text.
            tsmiFile.Text = new ComponentResourceManager(typeof(DocumentViewContainer)).GetString("tsmiFile.Text");

            mFileIconCache16x16 = new FileIconCache();
            mFileIconCache16x16.SmallIcons = true;
            mFileIconCache32x32 = new FileIconCache();
            mFileIconCache32x32.SmallIcons = false;

            documentViewContainer.FileIconCache16x16 = mFileIconCache16x16;
            documentViewContainer.FileIconCache32x32 = mFileIconCache32x32;
            documentViewContainer.XSignSession = mXSignSession;
            documentViewContainer.SchemaLoader = mSchemaLoader;
            documentViewContainer.MenuHandler = new MenuHandler(mainMenuStrip, mainToolStrip);
            documentViewContainer.SelectedViewChanged += documentViewContainer_SelectedViewChanged;
            documentViewContainer.AlertMainForm += documentViewContainer_AlertMainForm;

            UpdateTitle();
        }

        public DocumentViewContainer DocumentViewContainer
        {
            get { return documentViewContainer; }
        }

        private void UpdateTitle()
        {
            string title = string.Format("{0} {1}", AboutDialog.AssemblyTitle, AboutDialog.AssemblyVersion);
            IView view = documentViewContainer.SelectedView;
            Text = view != null ? string.Format("{0} - {1}", view.Info.Title, title) : title;
        }

        private void documentViewContainer_SelectedViewChanged(object sender, EventArgs e)
        {
            UpdateTitle();
        }

        /// <summary>
        /// The recent-file list changed or a view was saved under a new name.
        /// </summary>
        private void documentViewContainer_AlertMainForm(object sender, EventArgs e)
        {
            UpdateTitle();
        }

        /// <summary>
        /// Back in the window, the selected view takes in the documents edited outside meanwhile.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            documentViewContainer.Activate();
        }

        /// <summary>
        /// Opens the files of the command line; without any, offers the autosaved documents of an
        /// earlier run that did not end cleanly, then starts a new document as the user chose.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            foreach (string file in mFilesToOpen)
            {
                documentViewContainer.OpenFile(new FileInfo(file));
            }
            if (mFilesToOpen.Length == 0)
            {
                RestoreBackups();
                if (documentViewContainer.Tabs.Count == 0)
                {
                    documentViewContainer.SelectNewFile();
                }
            }
        }

        private void RestoreBackups()
        {
            FileInfo[] backups = Folders.BackupDirectory.GetFiles();
            if (backups.Length == 0)
            {
                return;
            }
            if (MessageBox.Show(this, mLoc.restore_notice, mLoc.restore_backups, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                foreach (FileInfo backup in backups)
                {
                    documentViewContainer.OpenFile(backup);
                }
            }
            else
            {
                Program.DeleteBackupFiles();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel && !documentViewContainer.CloseAllTabs())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A later start sends "OPEN &lt;path&gt;" for each file it was given; the scanner sends the
        /// path of the scanned document under its own command, inserted into the selected view.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == ProcessUtils.WM_COPYDATA)
            {
                var data = (ProcessUtils.COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(ProcessUtils.COPYDATASTRUCT));
                byte[] bytes = new byte[data.cbData];
                Marshal.Copy(data.lpData, bytes, 0, data.cbData);
                HandleCommand(Encoding.Unicode.GetString(bytes));
                m.Result = (IntPtr)1;
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// "&lt;command&gt; &lt;path&gt;": OPEN opens the file in a tab, any other command inserts the
        /// file into the selected view as a scanned document.
        /// </summary>
        public void HandleCommand(string commandLine)
        {
            int space = commandLine.IndexOf(' ');
            if (space < 0)
            {
                log.Warn("Unknown command: " + commandLine);
                return;
            }
            string command = commandLine.Substring(0, space);
            string path = commandLine.Substring(space + 1);
            if (command == Program.OPEN_COMMAND)
            {
                documentViewContainer.OpenFile(new FileInfo(path));
            }
            else if (documentViewContainer.SelectedView != null)
            {
                documentViewContainer.SelectedView.InsertDocFromScanner(path);
            }
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            Activate();
        }

        private void tsmiSettings_Click(object sender, EventArgs e)
        {
            if (sender == tsmiSettings)
            {
                Statistic.IncrementCounter(Statistic.CounterName.SettingsFromMenu);
            }
            using (ESzignoSettingsDialog dialog = new ESzignoSettingsDialog(mXSignSession))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    XSignSessionEx.ApplySettings(mXSignSession, false);
                    documentViewContainer.SetAutoSave();
                }
            }
        }

        private void tsmiCertificates_Click(object sender, EventArgs e)
        {
            using (CertificateManagementDialog dialog = new CertificateManagementDialog())
            {
                dialog.ShowDialog(this);
            }
        }

        private void tsmiSignFiles_Click(object sender, EventArgs e)
        {
            using (SignFilesDialog dialog = new SignFilesDialog(mXSignSession, documentViewContainer, mFileIconCache16x16))
            {
                dialog.ShowDialog(this);
            }
        }

        private void tsmiRegistration_Click(object sender, EventArgs e)
        {
            using (WizardHost host = new WizardHost())
            {
                host.Text = mLoc.registration_wizard;
                host.Pages.Add(new RegistrationWelcomePage());
                host.Pages.Add(new RegistrationKeyPage(host, mXSignSession));
                if (host.ShowDialog(this) == DialogResult.OK)
                {
                    MessageBox.Show(this, mLoc.reg_completed, mLoc.registration_wizard, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void tsmiLicence_Click(object sender, EventArgs e)
        {
            using (LicenceDialog dialog = new LicenceDialog())
            {
                dialog.ShowDialog(this);
            }
        }

        private void tsmiAbout_Click(object sender, EventArgs e)
        {
            if (sender == tsmiAbout)
            {
                Statistic.IncrementCounter(Statistic.CounterName.AboutFromMenu);
            }
            using (AboutDialog dialog = new AboutDialog())
            {
                dialog.ShowDialog(this);
            }
        }

        private void tsmiExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.mainMenuStrip = new MenuStrip();
            this.mainToolStrip = new ToolStrip();
            this.documentViewContainer = new DocumentViewContainer();
            this.tsmiFile = new ToolStripMenuItem();
            this.tsmiExitSeparator = new ToolStripSeparator();
            this.tsmiExit = new ToolStripMenuItem();
            this.tsmiTools = new ToolStripMenuItem();
            this.tsmiSettings = new ToolStripMenuItem();
            this.tsmiCertificates = new ToolStripMenuItem();
            this.tsmiSignFiles = new ToolStripMenuItem();
            this.tsmiHelp = new ToolStripMenuItem();
            this.tsmiRegistration = new ToolStripMenuItem();
            this.tsmiLicence = new ToolStripMenuItem();
            this.tsmiAbout = new ToolStripMenuItem();
            this.mainMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.Items.AddRange(new ToolStripItem[] { this.tsmiFile, this.tsmiTools, this.tsmiHelp });
            this.mainMenuStrip.Name = "mainMenuStrip";
            // 
            // tsmiFile
            // 
            this.tsmiFile.DropDownItems.AddRange(new ToolStripItem[] { this.tsmiExitSeparator, this.tsmiExit });
            this.tsmiFile.Name = "tsmiFile";
            this.tsmiExitSeparator.Name = "tsmiExitSeparator";
            this.tsmiExit.Name = "tsmiExit";
            resources.ApplyResources(this.tsmiExit, "tsmiExit");
            this.tsmiExit.Click += new EventHandler(this.tsmiExit_Click);
            // 
            // tsmiTools
            // 
            this.tsmiTools.DropDownItems.AddRange(new ToolStripItem[] { this.tsmiSettings, this.tsmiCertificates, this.tsmiSignFiles });
            this.tsmiTools.Name = "tsmiTools";
            resources.ApplyResources(this.tsmiTools, "tsmiTools");
            this.tsmiSettings.Name = "tsmiSettings";
            resources.ApplyResources(this.tsmiSettings, "tsmiSettings");
            this.tsmiSettings.Click += new EventHandler(this.tsmiSettings_Click);
            this.tsmiCertificates.Name = "tsmiCertificates";
            resources.ApplyResources(this.tsmiCertificates, "tsmiCertificates");
            this.tsmiCertificates.Click += new EventHandler(this.tsmiCertificates_Click);
            this.tsmiSignFiles.Name = "tsmiSignFiles";
            resources.ApplyResources(this.tsmiSignFiles, "tsmiSignFiles");
            this.tsmiSignFiles.Click += new EventHandler(this.tsmiSignFiles_Click);
            // 
            // tsmiHelp
            // 
            this.tsmiHelp.DropDownItems.AddRange(new ToolStripItem[] { this.tsmiRegistration, this.tsmiLicence, this.tsmiAbout });
            this.tsmiHelp.Name = "tsmiHelp";
            resources.ApplyResources(this.tsmiHelp, "tsmiHelp");
            this.tsmiRegistration.Name = "tsmiRegistration";
            resources.ApplyResources(this.tsmiRegistration, "tsmiRegistration");
            this.tsmiRegistration.Click += new EventHandler(this.tsmiRegistration_Click);
            this.tsmiLicence.Name = "tsmiLicence";
            resources.ApplyResources(this.tsmiLicence, "tsmiLicence");
            this.tsmiLicence.Click += new EventHandler(this.tsmiLicence_Click);
            this.tsmiAbout.Name = "tsmiAbout";
            resources.ApplyResources(this.tsmiAbout, "tsmiAbout");
            this.tsmiAbout.Click += new EventHandler(this.tsmiAbout_Click);
            // 
            // mainToolStrip
            // 
            this.mainToolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mainToolStrip.Name = "mainToolStrip";
            // 
            // documentViewContainer
            // 
            this.documentViewContainer.Dock = DockStyle.Fill;
            this.documentViewContainer.Name = "documentViewContainer";
            // 
            // MainForm
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.documentViewContainer);
            this.Controls.Add(this.mainToolStrip);
            this.Controls.Add(this.mainMenuStrip);
            this.Icon = Properties.Resources.eszigno3;
            this.MainMenuStrip = this.mainMenuStrip;
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
