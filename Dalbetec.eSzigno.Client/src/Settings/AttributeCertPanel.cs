/*
 * Settings page for attribute certificate use, made of a checkbox and an authority URL text box
 * that are loaded from and saved to AttributeCertSettings. The text box is enabled only while the
 * checkbox is checked. Clicking the checkbox also writes its state straight to the current user's
 * registry, independently of SaveSettings.
 */
using System;
using System.Windows.Forms;

using Microsoft.Win32;

using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Windows.Forms.Settings;

namespace Dalbetec.eSzigno.Client.Settings
{
    public partial class AttributeCertPanel : UserControl, ISettingsPanel
    {
        private LocalizedString mLoc;

        public AttributeCertPanel( IWin32Window parent )
        {            
            InitializeComponent();
            mLoc = LocalizedString.Instance;
			// Sets the initial enabled state directly, since CheckedChanged is raised only when
			// the value changes.
			tbAttributeServerUrl.Enabled = checkBox1.Checked;
        }

		#region ISettingsPanel members
		public int ImageIndex
		{
		    get { return (int)SettingsDialog.ItemType.AttributeCertificateSettings; }
		}
        		
        public void LoadSettings()
        {
            using (AttributeCertSettings attributeCertSettings = new AttributeCertSettings(false))
            {
                tbAttributeServerUrl.Text = attributeCertSettings.AttributeAuthorityURL;
                // If this changes the checked state, CheckedChanged runs and updates the text
                // box's enabled state.
                checkBox1.Checked = attributeCertSettings.UseAttributeCertificate;
            }
		}

        public Control SaveSettings(ref bool cancel)
        {
            using (AttributeCertSettings attributeCertSettings = new AttributeCertSettings(true))
            {
                attributeCertSettings.AttributeAuthorityURL = tbAttributeServerUrl.Text;
                attributeCertSettings.UseAttributeCertificate = checkBox1.Checked;
            }

            return null;
        }

        public Control ThisControl
        {
            get { return this; }
        }

		public string Title
		{
			get { return mLoc.attr_settings; }
		}
		#endregion

		/// <summary>
		/// By the time Click is raised, the checkbox has already toggled, so the new state is
		/// stored as a DWORD under the current user's e-Szigno 3.0 key. CreateSubKey opens the key,
		/// or creates it if it does not exist.
		/// </summary>
		private void checkBox1_Clicked(object sender, EventArgs e)
		{
			using (RegistryKey eszignoKey = Registry.CurrentUser.CreateSubKey(@"Software\Dalbetec\e-Szigno\3.0"))
			{
				eszignoKey.SetValue("UseAttributeCertificate", checkBox1.Checked, RegistryValueKind.DWord);
			}
		}

		private void checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			tbAttributeServerUrl.Enabled = checkBox1.Checked;
		}
    }
}
