/*
 * Edits the update reminder interval and the two update URLs. LoadSettings fills the interval list
 * from the stored value and puts both URLs into text boxes. SaveSettings writes the chosen
 * interval back, falling back to the stored one when the list yields none, and stores the URLs
 * trimmed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Windows.Forms.Settings;

namespace Dalbetec.eSzigno.Client.Settings
{
    /// <summary>
    /// How often a newer version is offered, and the addresses the update check reads.
    /// </summary>
    public class UpdaterSettingsPanel : UserControl, ISettingsPanel
    {
        private LocalizedString mLoc;

        private Label lblRemindInterval;
        private ComboBox cbRemindInterval;
        private Label lblVersionUrl;
        private TextBox tbVersionUrl;
        private Label lblInstallerUrl;
        private TextBox tbInstallerUrl;

        public UpdaterSettingsPanel()
        {
            InitializeComponent();
            mLoc = LocalizedString.Instance;
        }

        #region ISettingsPanel Members

        public int ImageIndex { get { return 1; } }

        public string Title { get { return mLoc.updater_settings; } }

        public Control ThisControl { get { return this; } }

        public void LoadSettings()
        {
            using (UpdaterSettings settings = new UpdaterSettings(false))
            {
                EnumComboItem.Fill(cbRemindInterval, settings.RemindInterval);
                tbVersionUrl.Text = settings.VersionUrl;
                tbInstallerUrl.Text = settings.InstallerUrl;
            }
        }

        public Control SaveSettings(ref bool cancel)
        {
            using (UpdaterSettings settings = new UpdaterSettings(true))
            {
                settings.RemindInterval = EnumComboItem.Selected(cbRemindInterval, settings.RemindInterval);
                // Leading and trailing blanks are dropped, so a box holding only spaces saves an
                // empty string; no other check of the address is made here.
                settings.VersionUrl = tbVersionUrl.Text.Trim();
                settings.InstallerUrl = tbInstallerUrl.Text.Trim();
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Lays out the controls by hand: labels at x 12 and inputs at x 15, in rows at y 15/35,
        /// 70/90 and 125/145. The URL boxes stretch with the panel through their anchors. The
        /// interval list is a drop-down list, so only listed intervals can be chosen.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdaterSettingsPanel));
            this.lblRemindInterval = new Label();
            this.cbRemindInterval = new ComboBox();
            this.lblVersionUrl = new Label();
            this.tbVersionUrl = new TextBox();
            this.lblInstallerUrl = new Label();
            this.tbInstallerUrl = new TextBox();
            this.SuspendLayout();
            this.lblRemindInterval.AutoSize = true;
            this.lblRemindInterval.Location = new System.Drawing.Point(12, 15);
            this.lblRemindInterval.Name = "lblRemindInterval";
            resources.ApplyResources(this.lblRemindInterval, "lblRemindInterval");
            this.cbRemindInterval.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbRemindInterval.Location = new System.Drawing.Point(15, 35);
            this.cbRemindInterval.Name = "cbRemindInterval";
            this.cbRemindInterval.Size = new System.Drawing.Size(200, 21);
            this.lblVersionUrl.AutoSize = true;
            this.lblVersionUrl.Location = new System.Drawing.Point(12, 70);
            this.lblVersionUrl.Name = "lblVersionUrl";
            resources.ApplyResources(this.lblVersionUrl, "lblVersionUrl");
            this.tbVersionUrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbVersionUrl.Location = new System.Drawing.Point(15, 90);
            this.tbVersionUrl.Name = "tbVersionUrl";
            this.tbVersionUrl.Size = new System.Drawing.Size(370, 20);
            this.lblInstallerUrl.AutoSize = true;
            this.lblInstallerUrl.Location = new System.Drawing.Point(12, 125);
            this.lblInstallerUrl.Name = "lblInstallerUrl";
            resources.ApplyResources(this.lblInstallerUrl, "lblInstallerUrl");
            this.tbInstallerUrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbInstallerUrl.Location = new System.Drawing.Point(15, 145);
            this.tbInstallerUrl.Name = "tbInstallerUrl";
            this.tbInstallerUrl.Size = new System.Drawing.Size(370, 20);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblRemindInterval);
            this.Controls.Add(this.cbRemindInterval);
            this.Controls.Add(this.lblVersionUrl);
            this.Controls.Add(this.tbVersionUrl);
            this.Controls.Add(this.lblInstallerUrl);
            this.Controls.Add(this.tbInstallerUrl);
            this.Name = "UpdaterSettingsPanel";
            this.Size = new System.Drawing.Size(400, 300);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
