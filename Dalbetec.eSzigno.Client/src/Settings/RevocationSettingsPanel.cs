/*
 * Shows the stored revocation-checking settings as one page of the settings dialog and writes them
 * back. LoadSettings opens a RevocationSettings with false and copies its four values into two
 * enum lists and two check boxes. SaveSettings opens one with true and writes the controls back.
 * Both copies happen inside a using block, so every value is read or assigned before the settings
 * object is disposed. LoadSettings must run before the lists hold any items to choose from.
 */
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
            // default(RevocationCheckingMode) is passed as the fallback argument, unlike
            // SaveSettings, which passes the stored value. This property reads the list's current
            // selection, so it can differ from what is saved.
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
                // The stored value is passed as the second argument, so it is the value kept when
                // the list yields no choice.
                settings.RevocationStatusCheck = EnumComboItem.Selected(cbRevocationCheck, settings.RevocationStatusCheck);
                settings.RevocationStatusCheckSign = EnumComboItem.Selected(cbRevocationCheckSign, settings.RevocationStatusCheckSign);
                settings.WaitForGraceperiod = chbWaitForGraceperiod.Checked;
                settings.ValidateArchiveTS = chbValidateArchiveTS.Checked;
            }
            // Always returns null and never sets cancel.
            return null;
        }

        #endregion

        /// <summary>
        /// The numbers given to SettingsRows run 15, 35, 70, 90, 130, 155 down the page, the same
        /// steps as the explicit y positions in UpdaterSettingsPanel.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RevocationSettingsPanel));
            this.SuspendLayout();
            this.lblRevocationCheck = SettingsRows.NewLabel(resources, "lblRevocationCheck", 15);
            this.cbRevocationCheck = SettingsRows.NewList("cbRevocationCheck", 35);
            this.lblRevocationCheckSign = SettingsRows.NewLabel(resources, "lblRevocationCheckSign", 70);
            this.cbRevocationCheckSign = SettingsRows.NewList("cbRevocationCheckSign", 90);
            this.chbWaitForGraceperiod = SettingsRows.NewCheck(resources, "chbWaitForGraceperiod", 130);
            this.chbValidateArchiveTS = SettingsRows.NewCheck(resources, "chbValidateArchiveTS", 155);
            SettingsRows.Fill(this, "RevocationSettingsPanel", this.lblRevocationCheck, this.cbRevocationCheck,
                this.lblRevocationCheckSign, this.cbRevocationCheckSign, this.chbWaitForGraceperiod, this.chbValidateArchiveTS);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
