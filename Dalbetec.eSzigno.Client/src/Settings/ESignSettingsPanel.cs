/*
 * Lets the user edit the e-signing service settings: a base URL, a flag that turns on manual
 * credentials, a login and password, and a poll timeout. LoadSettings copies stored values from an
 * ESignDataSettings instance into the controls. SaveSettings writes them back through a second
 * instance, and each instance is disposed at the end of its using block. The checkbox handler
 * enables the credential fields only while manual settings are on.
 */
using Dalbetec.Windows.Forms.Settings;
using Dalbetec.eSzigno.Client.Shared.Settings;
using System;

namespace Dalbetec.eSzigno.Client.Settings
{
    public partial class ESignSettingsPanel : System.Windows.Forms.UserControl, ISettingsPanel
    {
        private LocalizedString mLoc;

        public ESignSettingsPanel()
        {
            InitializeComponent();
            mLoc = LocalizedString.Instance;
        }

        #region ISettingsPanel members

        public int ImageIndex
        {
            get { return 1; }
        }

        public System.Windows.Forms.Control ThisControl
        {
            get { return this; }
        }

        public string Title
        {
            get { return mLoc.esign_settings; }
        }

        #endregion

        public void LoadSettings()
        {
            using (var settings = new ESignDataSettings(false))
            {
                tbBaseURL.Text = settings.ProviderAuth;

                timeStampCheckBox.Checked = settings.UseManualSettings;
                // Setting Checked raises CheckedChanged only when the value actually changes, so
                // the handler is called directly to match the credential fields' enabled state to
                // the stored flag even if the flag is unchanged.
                timeStampCheckBox_CheckedChanged(timeStampCheckBox, EventArgs.Empty);

                string login;
                string passwd;
                settings.GetESignAuth(out login, out passwd);

                tbLogin.Text = login;
                tbPassword.Text = passwd;

                // The NumericUpDown setter rejects values outside the control's Minimum..Maximum
                // range, so a stored timeout outside that range throws here.
                nudTimeout.Value = settings.PollTimeout;
            }
        }

        public System.Windows.Forms.Control SaveSettings(ref Boolean cancel)
        {
            using (var settings = new ESignDataSettings(true))
            {
                settings.ProviderAuth = tbBaseURL.Text;
                settings.UseManualSettings = timeStampCheckBox.Checked;
                // When manual settings are off, SetESignAuth is skipped and the login and password
                // boxes are not written.
                if (settings.UseManualSettings)
                {
                    settings.SetESignAuth(tbLogin.Text, tbPassword.Text);
                }
                settings.PollTimeout = (int)nudTimeout.Value;
            }
            return null;
        }

        private void timeStampCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            tbLogin.Enabled = timeStampCheckBox.Checked;
            tbPassword.Enabled = timeStampCheckBox.Checked;
            lLogin.Enabled = timeStampCheckBox.Checked;
            lPassword.Enabled = timeStampCheckBox.Checked;
        }
    }
}
