/*
 * Builds the settings dialog as a tree of panels. The constructor creates each ISettingsPanel,
 * docks it to fill, attaches it under a tree node through the base dialog's AddSettingsPanel, and
 * records it in a dictionary keyed by SettingsPage. When the form loads, it selects the panel
 * named by InitialSettingsPageIndex, if that panel exists, and then expands the tree. Callers must
 * set InitialSettingsPageIndex before the form is shown, because only the Load handler reads it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Dalbetec.Windows.Forms.Settings;
using Dalbetec.Windows.Forms.X509.PKCS11;

namespace Dalbetec.eArchivum.Winforms.Settings
{
    /// <summary>
    /// Az alkalmazás beállítóablaka. A kliensprogramhoz szükséges beállítási lehetőségeket megjelenítő űrlap, ahol a konfiguráció
    /// pl. a küldéshez használt címek vagy az időzített szkenneléshez használt útvonalak változtathatóak.
    /// </summary>
    public partial class AppSettingsDialog : SettingsDialog
    {
        /// <summary>
        /// Class-wide logger that records each panel as it is registered during construction.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(AppSettingsDialog));

        /// <summary>
        /// Parent node for the top-level panels and the scan group; Load expands everything beneath
        /// it.
        /// </summary>
        private TreeNode mRootNode;
        /// <summary>
        /// Lets Load find a panel from a SettingsPage value. Dictionary.Add throws
        /// ArgumentException on a duplicate key, so each SettingsPage can be registered only once.
        /// </summary>
        private Dictionary<SettingsPage, ISettingsPanel> mSettingsPanels;

        /// <summary>
        /// Kezdeti beállítási lap, amit kiválasztva kell megjeleníteni a beállítás képernyő megnyitákor
        /// </summary>
        public SettingsPage InitialSettingsPageIndex { get; set; }

        /// <summary>
        /// A konstruktor inicializálja a programspecifikus beállítási lapokat
        /// </summary>
        public AppSettingsDialog()
        {
            // Must run first, because later lines use tvSettingPanels and image indexes from the
            // designer-built image list.
            InitializeComponent();

            // With None, Load selects no page and leaves the base dialog's default selection.
            this.InitialSettingsPageIndex = SettingsPage.None;
            this.mSettingsPanels = new Dictionary<SettingsPage, ISettingsPanel>();
            this.Text = AboutDialog.AssemblyTitle;

            // Index 0 in ilSettingsPanelIcons is the general settings icon, so the root shares its
            // image with nothing but the entry list order.
            this.mRootNode = new TreeNode("Beállítások");            
            this.mRootNode.ImageIndex = 0;
            this.mRootNode.SelectedImageIndex = 0;
            tvSettingPanels.Nodes.Add(this.mRootNode);

            // Küldés beállítások
            UploadSettings uploadSettings = new UploadSettings();
            uploadSettings.Dock = DockStyle.Fill;

            // Panels appear in the tree in the order these calls run, so reordering these blocks
            // reorders the tree.
            this.AddSettingsPanel(this.mRootNode, uploadSettings);
            this.mSettingsPanels.Add(SettingsPage.Upload, uploadSettings);

            log.Debug("UploadSettings panel added");

            // Nyugtázás beállítások
            AckonwledgementSettings acknowledgementSettings = new AckonwledgementSettings();
            acknowledgementSettings.Dock = DockStyle.Fill;

            this.AddSettingsPanel(this.mRootNode, acknowledgementSettings);
            this.mSettingsPanels.Add(SettingsPage.Acknowledgement, acknowledgementSettings);

            log.Debug("AckonwledgementSettings panel added");

            // Letöltés
            DownloadSettings downloadSettings = new DownloadSettings();
            downloadSettings.Dock = DockStyle.Fill;

            this.AddSettingsPanel(this.mRootNode, downloadSettings);
            this.mSettingsPanels.Add(SettingsPage.Download, downloadSettings);

            log.Debug("DownloadSettings panel added");

            // Burokakta
            ShellDossierSettings shellDossierSettings = new ShellDossierSettings();
            shellDossierSettings.Dock = DockStyle.Fill;

            this.AddSettingsPanel(this.mRootNode, shellDossierSettings);
            this.mSettingsPanels.Add(SettingsPage.ShellDossier, shellDossierSettings);

            log.Debug("ShellDossierSettings panel added");

            // E-aktagyűjtés
            TreeNode scanSettingNode = new TreeNode("E-akták gyűjtése");
            // This grouping node has no panel and no dictionary entry, so it can never be chosen
            // as the initial page.
            scanSettingNode.ImageIndex = 5;
            mRootNode.Nodes.Add(scanSettingNode);

            // Meghajtók átvizsgálása
            DriveScanSettings driveScanSettings = new DriveScanSettings();
            driveScanSettings.Dock = DockStyle.Fill;

            // The two scan panels hang under the grouping node instead of the root, which gives a
            // second tree level.
            this.AddSettingsPanel(scanSettingNode, driveScanSettings);
            this.mSettingsPanels.Add(SettingsPage.DriveScan, driveScanSettings);

            log.Debug("DriveScanSettings panel added");

            // Ütemezés
            DriveScanScheduleSettings driveScanScheduleSettings = new DriveScanScheduleSettings();
            driveScanScheduleSettings.Dock = DockStyle.Fill;

            this.AddSettingsPanel(scanSettingNode, driveScanScheduleSettings);
            this.mSettingsPanels.Add(SettingsPage.DriveScanSchedule, driveScanScheduleSettings);

            log.Debug("DriveScanScheduleSettings panel added");

            // PKCS#11 platformfüggő beállítások
            if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
            {
                // dll módok megadása
                PKCS11Settings pkcs11Settings = new PKCS11Settings();
                // This panel is built only on Unix or MacOSX. On Windows, SettingsPage.PKCS11 is
                // never added to the dictionary.
                pkcs11Settings.Dock = DockStyle.Fill;
                AddSettingsPanel(mRootNode, pkcs11Settings);
                mSettingsPanels.Add(SettingsPage.PKCS11, pkcs11Settings);

                log.Debug("PKCS11Settings panel added");
            }

            // Általános beállítások
            GeneralSettings generalSettings = new GeneralSettings();
            generalSettings.Dock = DockStyle.Fill;

            // Added last, so it is the final entry under the root.
            this.AddSettingsPanel(this.mRootNode, generalSettings);
            this.mSettingsPanels.Add(SettingsPage.General, generalSettings);

            log.Debug("GeneralSettings panel added");
        }

        /// <summary>
        /// Űrlap betlültés eseménykezelője
        /// </summary>
        private void AppSettingsDialog_Load(object sender, EventArgs e)
        {
            // Kezdeti beállítási lap, amit kell megjeleníteni a beállítás képernyő megnyitákor
            if (this.InitialSettingsPageIndex != SettingsPage.None &&
                this.mSettingsPanels.ContainsKey(this.InitialSettingsPageIndex))
            {
                // The ContainsKey check above keeps the indexer from throwing KeyNotFoundException
                // for pages not registered on this platform, such as PKCS11 on Windows.
                SetSelectedSettingPanel(this.mSettingsPanels[this.InitialSettingsPageIndex]);
            }

            // Expands after selection so nested panels under the scan group are visible at once.
            this.mRootNode.ExpandAll();
        }
    }
}
