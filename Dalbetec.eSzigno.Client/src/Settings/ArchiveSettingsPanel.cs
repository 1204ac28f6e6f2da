/*
 * Shows and edits the archive service URL and the default authentication certificate as one
 * settings page. LoadSettings copies both values from a new ArchiveSettings into the URL box and
 * the certificate picker. SaveSettings writes them back through another instance, which is
 * disposed at the end of the call. The panel keeps no copy of the values between the two calls, so
 * the controls hold the only pending state.
 */
using System.Windows.Forms;

using Microsoft.Win32;

using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Windows.Forms.Settings;

namespace Dalbetec.eSzigno.Client.Settings
{
    public partial class ArchiveSettingsPanel : UserControl, ISettingsPanel
    {
        private LocalizedString mLoc;

        public ArchiveSettingsPanel()
        {
            InitializeComponent();
            mLoc = LocalizedString.Instance;
            tsCertSelect.Text = mLoc.default_archive_auth_certificate;
            // Limits the picker to certificates whose key usage allows client authentication.
            tsCertSelect.Mask = Shared.X509StoreEx.X509KeyUsageType.X509KeyUsageAuth;
        }

        #region ISettingsPanel members
        public int ImageIndex
        {
            get { return (int)SettingsDialog.ItemType.Archive; }
        }

        public Control ThisControl
        {
            get { return this; }
        }

        public string Title
        {
            get { return mLoc.archive_settings; }
        }
              
        public void LoadSettings()
        {
            using (ArchiveSettings archiveSettings = new ArchiveSettings(true))
            {
                tbArchiveUrl.Text = archiveSettings.ArchiveUrl;
                tsCertSelect.Certificate = archiveSettings.GetDefaultAuthCert();
            }
        }

        public Control SaveSettings(ref bool cancel)
        {
            using (ArchiveSettings archiveSettings = new ArchiveSettings(true))
            {
                archiveSettings.ArchiveUrl = tbArchiveUrl.Text;
                // Passes null when the user cleared the selection with the delete button.
                archiveSettings.SetDefaultAuthCert(tsCertSelect.Certificate);
            }

            // cancel is left unchanged and null is always returned, as in the other panels shown.
            return null;
        }
        #endregion
    }
}
