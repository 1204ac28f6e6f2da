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
            mGeneralSettingsPanel.SignatureStandardChanged += GeneralSettingsPanel_SignatureStandardChanged;
        }

        private void GeneralSettingsPanel_SignatureStandardChanged(object sender, EventArgs e)
        {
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
            GeneralSettingsPanel_SignatureStandardChanged(this, EventArgs.Empty);
        }

        public Control SaveSettings(ref bool cancel)
        {
            using (SignatureSettings settings = new SignatureSettings(true))
            {
                settings.XSignAdesType = EnumComboItem.Selected(cbAdesType, settings.XSignAdesType);
                settings.XSignSignatureLevel = EnumComboItem.Selected(cbSignatureLevel, settings.XSignSignatureLevel);
                settings.IgnoreKeyUsageEx = EnumComboItem.Selected(cbIgnoreKeyUsage, settings.IgnoreKeyUsageEx);
                settings.TimestampBefore = chbTimestampBefore.Checked;
            }
            return null;
        }

        #endregion

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SignatureSettingsPanel));
            this.lblAdesType = new Label();
            this.cbAdesType = new ComboBox();
            this.lblSignatureLevel = new Label();
            this.cbSignatureLevel = new ComboBox();
            this.lblIgnoreKeyUsage = new Label();
            this.cbIgnoreKeyUsage = new ComboBox();
            this.chbTimestampBefore = new CheckBox();
            this.SuspendLayout();
            this.lblAdesType.AutoSize = true;
            this.lblAdesType.Location = new System.Drawing.Point(12, 15);
            this.lblAdesType.Name = "lblAdesType";
            resources.ApplyResources(this.lblAdesType, "lblAdesType");
            this.cbAdesType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbAdesType.Location = new System.Drawing.Point(15, 35);
            this.cbAdesType.Name = "cbAdesType";
            this.cbAdesType.Size = new System.Drawing.Size(300, 21);
            this.lblSignatureLevel.AutoSize = true;
            this.lblSignatureLevel.Location = new System.Drawing.Point(12, 70);
            this.lblSignatureLevel.Name = "lblSignatureLevel";
            resources.ApplyResources(this.lblSignatureLevel, "lblSignatureLevel");
            this.cbSignatureLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbSignatureLevel.Location = new System.Drawing.Point(15, 90);
            this.cbSignatureLevel.Name = "cbSignatureLevel";
            this.cbSignatureLevel.Size = new System.Drawing.Size(300, 21);
            this.lblIgnoreKeyUsage.AutoSize = true;
            this.lblIgnoreKeyUsage.Location = new System.Drawing.Point(12, 125);
            this.lblIgnoreKeyUsage.Name = "lblIgnoreKeyUsage";
            resources.ApplyResources(this.lblIgnoreKeyUsage, "lblIgnoreKeyUsage");
            this.cbIgnoreKeyUsage.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbIgnoreKeyUsage.Location = new System.Drawing.Point(15, 145);
            this.cbIgnoreKeyUsage.Name = "cbIgnoreKeyUsage";
            this.cbIgnoreKeyUsage.Size = new System.Drawing.Size(300, 21);
            this.chbTimestampBefore.AutoSize = true;
            this.chbTimestampBefore.Location = new System.Drawing.Point(15, 185);
            this.chbTimestampBefore.Name = "chbTimestampBefore";
            resources.ApplyResources(this.chbTimestampBefore, "chbTimestampBefore");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblAdesType);
            this.Controls.Add(this.cbAdesType);
            this.Controls.Add(this.lblSignatureLevel);
            this.Controls.Add(this.cbSignatureLevel);
            this.Controls.Add(this.lblIgnoreKeyUsage);
            this.Controls.Add(this.cbIgnoreKeyUsage);
            this.Controls.Add(this.chbTimestampBefore);
            this.Name = "SignatureSettingsPanel";
            this.Size = new System.Drawing.Size(400, 300);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
