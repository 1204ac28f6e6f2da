/*
 * Edits the signature settings and keeps the AdES type and level lists in step with the standard
 * chosen on the general settings page. The constructor subscribes to that page's
 * SignatureStandardChanged event, whose handler enables the level list only for the EN standard
 * and the type list otherwise. LoadSettings fills the controls and then calls the same handler
 * once, so the enabled states are right even if the event never fires. Both lists are saved
 * whatever their enabled state.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Windows.Forms.Settings;
using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Settings
{
    /// <summary>
    /// The signature's AdES type (older XAdES standards) or level (the EN standard), the timestamp
    /// before signing and the key usage check. Which of type and level applies follows the
    /// standard chosen on the general page.
    /// </summary>
    public class SignatureSettingsPanel : UserControl, ISettingsPanel
    {
        private LocalizedString mLoc;
        private XSignSession mXSignSession;
        private GeneralSettingsPanel mGeneralSettingsPanel;
        private RevocationSettingsPanel mRevocationSettingsPanel;

        private Label lblAdesType;
        private ComboBox cbAdesType;
        private Label lblSignatureLevel;
        private ComboBox cbSignatureLevel;
        private Label lblIgnoreKeyUsage;
        private ComboBox cbIgnoreKeyUsage;
        private CheckBox chbTimestampBefore;

        public SignatureSettingsPanel(XSignSession xSignSession, GeneralSettingsPanel generalSettingsPanel, RevocationSettingsPanel revocationSettingsPanel)
        {
            InitializeComponent();
            mLoc = LocalizedString.Instance;
            mXSignSession = xSignSession;
            mGeneralSettingsPanel = generalSettingsPanel;
            mRevocationSettingsPanel = revocationSettingsPanel;
            // The handler can fire before LoadSettings has filled the lists; it only toggles
            // Enabled, so empty lists are harmless.
            mGeneralSettingsPanel.SignatureStandardChanged += GeneralSettingsPanel_SignatureStandardChanged;
        }

        private void GeneralSettingsPanel_SignatureStandardChanged(object sender, EventArgs e)
        {
            // Exactly one list is enabled. XS_XADES_VERSION_EN_1_0_0 gives levels = true, which
            // enables the level list and disables the type list; any other version reverses that.
            bool levels = mGeneralSettingsPanel.XAdESVersion == XAdESVersion.XS_XADES_VERSION_EN_1_0_0;
            cbSignatureLevel.Enabled = levels;
            cbAdesType.Enabled = !levels;
        }

        #region ISettingsPanel Members

        public int ImageIndex { get { return 5; } }

        public string Title { get { return mLoc.signature_settings; } }

        public Control ThisControl { get { return this; } }

        public void LoadSettings()
        {
            using (SignatureSettings settings = new SignatureSettings(false))
            {
                EnumComboItem.Fill(cbAdesType, settings.XSignAdesType);
                EnumComboItem.Fill(cbSignatureLevel, settings.XSignSignatureLevel);
                EnumComboItem.Fill(cbIgnoreKeyUsage, settings.IgnoreKeyUsageEx);
                chbTimestampBefore.Checked = settings.TimestampBefore;
            }
            // Called directly because the event fires only on a change, and the general page may
            // already hold its standard when this page loads.
            GeneralSettingsPanel_SignatureStandardChanged(this, EventArgs.Empty);
        }

        public Control SaveSettings(ref bool cancel)
        {
            using (SignatureSettings settings = new SignatureSettings(true))
            {
                // Type and level are both written even while their list is disabled, so the one
                // not in force keeps whatever selection it shows.
                settings.XSignAdesType = EnumComboItem.Selected(cbAdesType, settings.XSignAdesType);
                settings.XSignSignatureLevel = EnumComboItem.Selected(cbSignatureLevel, settings.XSignSignatureLevel);
                settings.IgnoreKeyUsageEx = EnumComboItem.Selected(cbIgnoreKeyUsage, settings.IgnoreKeyUsageEx);
                settings.TimestampBefore = chbTimestampBefore.Checked;
            }
            // Always returns null and never sets cancel.
            return null;
        }

        #endregion

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SignatureSettingsPanel));
            this.SuspendLayout();
            this.lblAdesType = SettingsRows.NewLabel(resources, "lblAdesType", 15);
            this.cbAdesType = SettingsRows.NewList("cbAdesType", 35);
            this.lblSignatureLevel = SettingsRows.NewLabel(resources, "lblSignatureLevel", 70);
            this.cbSignatureLevel = SettingsRows.NewList("cbSignatureLevel", 90);
            this.lblIgnoreKeyUsage = SettingsRows.NewLabel(resources, "lblIgnoreKeyUsage", 125);
            this.cbIgnoreKeyUsage = SettingsRows.NewList("cbIgnoreKeyUsage", 145);
            this.chbTimestampBefore = SettingsRows.NewCheck(resources, "chbTimestampBefore", 185);
            SettingsRows.Fill(this, "SignatureSettingsPanel", this.lblAdesType, this.cbAdesType, this.lblSignatureLevel,
                this.cbSignatureLevel, this.lblIgnoreKeyUsage, this.cbIgnoreKeyUsage, this.chbTimestampBefore);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
