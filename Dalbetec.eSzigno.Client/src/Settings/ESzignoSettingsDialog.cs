/*
 * Builds the settings dialog's navigation tree in the constructor. Each panel is created, docked
 * to fill its host, and registered through AddSettingsPanel, either at the top level or under a
 * group node. The general, revocation and signature panels are first added at the top level to get
 * a group node, then added again as the first entry under that node. Some panels take earlier
 * panels or the dialog itself as constructor arguments, which fixes the creation order. When the
 * form loads, the whole tree is expanded.
 */
using Dalbetec.Windows.Forms.Settings;
using System;
using System.Windows.Forms;
using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Settings
{
    public partial class ESzignoSettingsDialog : SettingsDialog
	{
        /// <summary>
        /// Group nodes returned by AddSettingsPanel. Later panels are attached beneath them, so
        /// each must be assigned before its children are added.
        /// </summary>
        TreeNode mGeneralRootNode = null;
        TreeNode mRevocationRootNode = null;
        TreeNode mSignatureRootNode = null;
        private LocalizedString mLoc;

        public ESzignoSettingsDialog(XSignSession xSignSession)
		{
			InitializeComponent();

            mLoc = LocalizedString.Instance;
            // Runs after InitializeComponent, so it replaces any title applied from resources.
            this.Text = AboutDialog.AssemblyTitle;

			// Általános
            GeneralSettingsPanel generalSettingsPanel = new GeneralSettingsPanel();
            generalSettingsPanel.Dock = DockStyle.Fill;
            // The returned node becomes the General group. Its image and text are then overridden,
            // and the same panel is added again as its first child.
            mGeneralRootNode = AddSettingsPanel(null, generalSettingsPanel);
            // Index 0 is the slot keyed settings2_16x16.png in ilSettingsPanelIcons.
            mGeneralRootNode.ImageIndex = 0;
            mGeneralRootNode.SelectedImageIndex = 0;
            mGeneralRootNode.Text = mLoc.settings;
            AddSettingsPanel(mGeneralRootNode, generalSettingsPanel);

            //DefaultCert
            DefaultCertSettingsPanel defaultCertPanel = new DefaultCertSettingsPanel();
            defaultCertPanel.Dock = DockStyle.Fill;
            AddSettingsPanel(mGeneralRootNode, defaultCertPanel);

            // Advanced 
            AdvancedSettingsPanel advsettingsPanel = new AdvancedSettingsPanel();
            advsettingsPanel.Dock = DockStyle.Fill;
            AddSettingsPanel(mGeneralRootNode, advsettingsPanel);

            //Connection
            ConnectionSettingsPanel  connSettingsPanel = new ConnectionSettingsPanel();
            connSettingsPanel.Dock = DockStyle.Fill;
            AddSettingsPanel(mGeneralRootNode, connSettingsPanel);

            //Tooltips
            DefaultTooltipsPanel tooltipPanel = new DefaultTooltipsPanel();
            tooltipPanel.Dock = DockStyle.Fill;
            AddSettingsPanel(mGeneralRootNode, tooltipPanel);

            //Updater
            UpdaterSettingsPanel updatePanel = new UpdaterSettingsPanel();
            updatePanel.Dock = DockStyle.Fill;
            AddSettingsPanel(mGeneralRootNode, updatePanel);

            /****************************/
            // Visszavonásinformációk
            RevocationSettingsPanel revocationSettingsPanel = new RevocationSettingsPanel(generalSettingsPanel);
            // The revocation panel is given generalSettingsPanel, so the general panel has to be
            // built first.
            revocationSettingsPanel.Dock = DockStyle.Fill;
            mRevocationRootNode = AddSettingsPanel(null, revocationSettingsPanel);
            // Index 5 is the slot keyed sig1.png in ilSettingsPanelIcons; the signature group
            // below uses the same index.
            mRevocationRootNode.ImageIndex = 5;
            mRevocationRootNode.SelectedImageIndex = 5;
            mRevocationRootNode.Text = mLoc.revocation_info;
            AddSettingsPanel(mRevocationRootNode, revocationSettingsPanel);

            // OCSP
            OCSPSettingsPanel ocspSettingsPanel = new OCSPSettingsPanel(this);
            ocspSettingsPanel.Dock = DockStyle.Fill;
            AddSettingsPanel(mRevocationRootNode, ocspSettingsPanel);

            // CRL
            CRLSettingsPanel crlSettingsPanel = new CRLSettingsPanel(this);
            crlSettingsPanel.Dock = DockStyle.Fill;
            AddSettingsPanel(mRevocationRootNode, crlSettingsPanel);

            //TIMESTAMP
            TimestampSettingsPanel tsSettingsPanel = new TimestampSettingsPanel(xSignSession, this);
            tsSettingsPanel.Dock = DockStyle.Fill;
            // The timestamp panel gets its own top-level node with no children, as do the
            // attribute certificate and archive panels at the end.
            AddSettingsPanel(null, tsSettingsPanel);

            /*****************************************/
            // Aláírás
            SignatureSettingsPanel signatureSettingsPanel = new SignatureSettingsPanel(xSignSession, generalSettingsPanel, revocationSettingsPanel);
            // This panel takes the session and both the general and the revocation panels, so its
            // construction must stay after both of them.
            signatureSettingsPanel.Dock = DockStyle.Fill;
            mSignatureRootNode = AddSettingsPanel(null, signatureSettingsPanel);
            mSignatureRootNode.ImageIndex = 5;
            mSignatureRootNode.SelectedImageIndex = 5;
            AddSettingsPanel(mSignatureRootNode, signatureSettingsPanel);

            // PDF
            PDFSignerSettingsPanelBase pdfSettingsPanel = new PDFSignerSettingsPanelBase(generalSettingsPanel, this);
            pdfSettingsPanel.Dock = DockStyle.Fill;
            AddSettingsPanel(mSignatureRootNode, pdfSettingsPanel);

            // E-Sign
            ESignSettingsPanel eSignPanel = new ESignSettingsPanel();
            eSignPanel.Dock = DockStyle.Fill;
            // The e-signing panel sits under the signature group, after the PDF panel, matching
            // the order of the AddSettingsPanel calls.
            AddSettingsPanel(mSignatureRootNode, eSignPanel);

            //TSL
            TSLSettingsPanel tslSettings = new TSLSettingsPanel();
            tslSettings.Dock = DockStyle.Fill;
            AddSettingsPanel(mSignatureRootNode, tslSettings);

            //Attribute certificate
            AttributeCertPanel acp = new AttributeCertPanel(this);
            acp.Dock = DockStyle.Fill;
            AddSettingsPanel(null, acp);

            //Archive
            ArchiveSettingsPanel aSettingsPanel = new ArchiveSettingsPanel();
            aSettingsPanel.Dock = DockStyle.Fill;
            AddSettingsPanel(null, aSettingsPanel);
        }

        private void ESzignoSettingsDialog_Load(object sender, EventArgs e)
        {
            // Runs on Load, after the constructor has added every node, so all groups open
            // expanded.
            tvSettingPanels.ExpandAll();
        }
    }
}
