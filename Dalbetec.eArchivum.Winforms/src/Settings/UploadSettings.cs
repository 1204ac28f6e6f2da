/*
 * Settings panel for the archive connection. LoadSettings fills the controls from a read-only
 * ArchivesServerRegistryKeys. SaveSettings first validates both URLs with CheckFenlevelURL and
 * then writes every value through a writable instance. A failed check sets cancel, shows a message
 * and returns the upload text box to the host. The chosen certificate lives in mCertificate until
 * it is saved. The Certificate property keeps that field and its read-only text box in step.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using Dalbetec.Windows.Forms.Settings;
using Dalbetec.Windows.Forms;
using log4net;
using System.Text.RegularExpressions;
using Dalbetec.ArchivesClient;
using Dalbetec.OperatingSystem.Security.Cryptography.X509;
using Dalbetec.Windows.Forms.X509;

namespace Dalbetec.eArchivum.Winforms.Settings
{
	public partial class UploadSettings : UserControl, ISettingsPanel
	{
		private readonly static ILog log = LogManager.GetLogger(typeof(UploadSettings));

		/// <summary>
		/// The pattern needs https, any number of hyphenated host labels, then the fixed domain and
		/// an optional path without whitespace. A plain http address fails, while a subdomain with
		/// a path passes.
		/// </summary>
		public static void CheckFenlevelURL(string url)
		{
			Regex regex = new Regex(@"^https\://([a-zA-Z0-9\-]+\.)*(archive-service.example)(/\S*)?$");

			// A failed check throws ArchivesConfigurationException, which SaveSettings catches and
			// turns into a cancelled save.
			if (!regex.IsMatch(url))
			{
				throw new ArchivesConfigurationException("A program csak a DALBETEC archívummal használható! (https://upload.archive-service.example/submit)");
			}
		}

		#region Private members

		private X509Certificate2 mCertificate;

		#endregion

		#region Properties

		/// <summary>
		/// The setter shows the certificate's simple name, or clears the text box on null, so the
		/// text box always matches mCertificate.
		/// </summary>
		private X509Certificate2 Certificate
		{
			get
			{
				return mCertificate;
			}
			set
			{
				mCertificate = value;

				if (mCertificate != null)
				{
					tbAuthCert.Text = mCertificate.GetNameInfo(X509NameType.SimpleName, false);
				}
				else
				{
					tbAuthCert.Text = string.Empty;
				}
			}
		}

		#endregion

		#region Constructor

		public UploadSettings()
		{
			InitializeComponent();
		}
		#endregion

		#region ISettingsPanel Member

		public string Title
		{
			get
			{
				return "Kapcsolat beállítások";
			}
		}

		public int ImageIndex
		{
			get
			{
                return 1;
			}
		}

		public System.Windows.Forms.Control ThisControl
		{
			get
			{
				return this;
			}
		}

		public void LoadSettings()
		{
            using (ArchivesServerRegistryKeys registryKey = new ArchivesServerRegistryKeys(false))
            {
                tbUploadURL.Text = registryKey.UploadUrl;
                tbDownloadURL.Text = registryKey.ServerUrl;
                // The stored Timeout must lie within the control's range of 1 to 1000000, or this
                // assignment throws.
                nudTimeout.Value = registryKey.Timeout;
                // CheckedChanged fires only on an actual change. A stored false leaves the timeout
                // controls in their default enabled state.
                chbDisableTimeOut.Checked = registryKey.DisableTimeout;

                // This is null when no certificate is stored or when the lookup finds nothing.
                Certificate = registryKey.GetCertificate();
            }
		}

		public System.Windows.Forms.Control SaveSettings(ref bool cancel)
		{
			try
			{
				// Both URLs are checked before the key is opened, so an invalid URL leaves every
				// registry value unchanged.
				CheckFenlevelURL(tbUploadURL.Text);
				CheckFenlevelURL(tbDownloadURL.Text);

                using (ArchivesServerRegistryKeys registryKey = new ArchivesServerRegistryKeys(true))
				{
					registryKey.UploadUrl = tbUploadURL.Text;
					registryKey.ServerUrl = tbDownloadURL.Text;
					registryKey.Timeout = Convert.ToInt32(nudTimeout.Value);
					registryKey.DisableTimeout = chbDisableTimeOut.Checked;
					// A null Certificate, for example after Clear, deletes the stored issuer and
					// serial.
					registryKey.SetCertificate(Certificate);
				}
				// Returning null tells the host that no control needs attention.
				return null;
			}
			catch (ArchivesConfigurationException)
			{
				cancel = true;
				MessageBox.Show(this, "A program csak a DALBETEC archívummal használható! (pl.: https://upload.archive-service.example/submit)", "Hibás URL!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// The upload box is returned even when only the download URL failed the check.
				return tbUploadURL;
			}
		}
		#endregion

		#region Event handlers

		private void btnSelectAuthCert_Click(object sender, EventArgs e)
		{
            using (IX509Store store = Dalbetec.OperatingSystem.Security.Cryptography.X509.X509Store.Open(StoreName.My, StoreLocation.CurrentUser, OpenFlags.OpenExistingOnly, PasswordProvider.Instance))
			{
                X509Certificate2Collection certCollection = store.Certificates.FindAuthenticationCertificates();
				
				X509Certificate2Collection selectedCertCollection =
					X509UI.SelectFromCollection(this, certCollection, "Authentikáció", "Kérem, válassza ki az autentikációs tanúsítványát.", X509SelectionFlag.SingleSelection);
        
				// When the picker is closed without a choice, the collection is empty and the
				// current certificate stays.
				if (selectedCertCollection.Count > 0)
					Certificate = selectedCertCollection[0];
			}
		}

		private void btnClearAuthCert_Click(object sender, EventArgs e)
		{
			// Only the in-memory choice is cleared; the registry values are removed when
			// SaveSettings runs.
			Certificate = null;
		}


		private void chbDisableTimeOut_CheckedChanged(object sender, EventArgs e)
		{
			lTimeOut1.Enabled = !chbDisableTimeOut.Checked;
			lTimeOut2.Enabled = !chbDisableTimeOut.Checked;
			nudTimeout.Enabled = !chbDisableTimeOut.Checked;
		}

		#endregion
	}
}
