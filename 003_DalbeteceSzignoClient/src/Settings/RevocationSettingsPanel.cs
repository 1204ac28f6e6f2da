using System.ComponentModel;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Windows.Forms.Settings;
using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Settings
{
    /// <summary>
    /// How revocation status is checked when validating and when signing, the grace period and
    /// the archive timestamp validation.
    /// </summary>
    public class RevocationSettingsPanel : UserControl, ISettingsPanel
    {
        private LocalizedString mLoc;
        private GeneralSettingsPanel mGeneralSettingsPanel;

        private Label lblRevocationCheck;
        private ComboBox cbRevocationCheck;
        private Label lblRevocationCheckSign;
        private ComboBox cbRevocationCheckSign;
        private CheckBox chbWaitForGraceperiod;
        private CheckBox chbValidateArchiveTS;

        public RevocationSettingsPanel(GeneralSettingsPanel generalSettingsPanel)
        {
            InitializeComponent();
            mLoc = LocalizedString.Instance;
            mGeneralSettingsPanel = generalSettingsPanel;
        }

        /// <summary>
        /// The check chosen for signing, as the page shows it now (not yet saved).
        /// </summary>
        public RevocationCheckingMode RevocationStatusCheckSign
        {
            get { return EnumComboItem.Selected(cbRevocationCheckSign, default(RevocationCheckingMode)); }
        }

        #region ISettingsPanel Members

        public int ImageIndex { get { return 5; } }

        public string Title { get { return mLoc.revocation_info; } }

        public Control ThisControl { get { return this; } }

        public void LoadSettings()
        {
            using (RevocationSettings settings = new RevocationSettings(false))
            {
                EnumComboItem.Fill(cbRevocationCheck, settings.RevocationStatusCheck);
                EnumComboItem.Fill(cbRevocationCheckSign, settings.RevocationStatusCheckSign);
                chbWaitForGraceperiod.Checked = settings.WaitForGraceperiod;
                chbValidateArchiveTS.Checked = settings.ValidateArchiveTS;
            }
        }

        public Control SaveSettings(ref bool cancel)
        {
            using (RevocationSettings settings = new RevocationSettings(true))
            {
                settings.RevocationStatusCheck = EnumComboItem.Selected(cbRevocationCheck, settings.RevocationStatusCheck);
                settings.RevocationStatusCheckSign = EnumComboItem.Selected(cbRevocationCheckSign, settings.RevocationStatusCheckSign);
                settings.WaitForGraceperiod = chbWaitForGraceperiod.Checked;
                settings.ValidateArchiveTS = chbValidateArchiveTS.Checked;
            }
            return null;
        }

        #endregion

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RevocationSettingsPanel));
            this.lblRevocationCheck = new Label();
            this.cbRevocationCheck = new ComboBox();
            this.lblRevocationCheckSign = new Label();
            this.cbRevocationCheckSign = new ComboBox();
            this.chbWaitForGraceperiod = new CheckBox();
            this.chbValidateArchiveTS = new CheckBox();
            this.SuspendLayout();
            this.lblRevocationCheck.AutoSize = true;
            this.lblRevocationCheck.Location = new System.Drawing.Point(12, 15);
            this.lblRevocationCheck.Name = "lblRevocationCheck";
            resources.ApplyResources(this.lblRevocationCheck, "lblRevocationCheck");
            this.cbRevocationCheck.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbRevocationCheck.Location = new System.Drawing.Point(15, 35);
            this.cbRevocationCheck.Name = "cbRevocationCheck";
            this.cbRevocationCheck.Size = new System.Drawing.Size(300, 21);
            this.lblRevocationCheckSign.AutoSize = true;
            this.lblRevocationCheckSign.Location = new System.Drawing.Point(12, 70);
            this.lblRevocationCheckSign.Name = "lblRevocationCheckSign";
            resources.ApplyResources(this.lblRevocationCheckSign, "lblRevocationCheckSign");
            this.cbRevocationCheckSign.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbRevocationCheckSign.Location = new System.Drawing.Point(15, 90);
            this.cbRevocationCheckSign.Name = "cbRevocationCheckSign";
            this.cbRevocationCheckSign.Size = new System.Drawing.Size(300, 21);
            this.chbWaitForGraceperiod.AutoSize = true;
            this.chbWaitForGraceperiod.Location = new System.Drawing.Point(15, 130);
            this.chbWaitForGraceperiod.Name = "chbWaitForGraceperiod";
            resources.ApplyResources(this.chbWaitForGraceperiod, "chbWaitForGraceperiod");
            this.chbValidateArchiveTS.AutoSize = true;
            this.chbValidateArchiveTS.Location = new System.Drawing.Point(15, 155);
            this.chbValidateArchiveTS.Name = "chbValidateArchiveTS";
            resources.ApplyResources(this.chbValidateArchiveTS, "chbValidateArchiveTS");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblRevocationCheck);
            this.Controls.Add(this.cbRevocationCheck);
            this.Controls.Add(this.lblRevocationCheckSign);
            this.Controls.Add(this.cbRevocationCheckSign);
            this.Controls.Add(this.chbWaitForGraceperiod);
            this.Controls.Add(this.chbValidateArchiveTS);
            this.Name = "RevocationSettingsPanel";
            this.Size = new System.Drawing.Size(400, 300);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
