/*
 * A settings panel for the default download directory and for what happens to downloaded files.
 * LoadSettings opens DownloadRegistryKeys read-only and copies its values into the text box and
 * one of three radio buttons. SaveSettings opens it writable and writes the control values back.
 * Checking the delete option disables the directory box and its browse button.
 */
using Dalbetec.Windows.Forms.Settings;
using System;
using System.Windows.Forms;

namespace Dalbetec.eArchivum.Winforms.Settings
{
	public partial class DownloadSettings : UserControl, ISettingsPanel
	{
		public DownloadSettings()
		{
			InitializeComponent();
		}

		#region ISettingsPanel members

		public int ImageIndex => 4;

		public void LoadSettings()
		{
			using (DownloadRegistryKeys registryKeys = new DownloadRegistryKeys(false))
			{
				this.tbDestDir.Text = registryKeys.DestinationDirectory;
				// Any stored action other than DoNotAdd or Delete falls through to the Add button,
				// so an unrecognised value is shown as Add.
				switch (registryKeys.DownloadAction)
				{
					case DownloadAction.DoNotAdd:
						this.rbNotAdd.Checked = true;
						break;
					case DownloadAction.Delete:
						this.rbDelete.Checked = true;
						break;
					case DownloadAction.Add:
					default:
						this.rbAddFile.Checked = true;
						break;
				}
			}
		}

		public Control SaveSettings(ref bool cancel)
		{
			using (DownloadRegistryKeys registryKeys = new DownloadRegistryKeys(true))
			{
				registryKeys.DestinationDirectory = this.tbDestDir.Text;
				// If no radio button is checked, none of these branches runs and the stored
				// DownloadAction is left unchanged.
				if (this.rbAddFile.Checked)
					registryKeys.DownloadAction = DownloadAction.Add;
				else if (this.rbNotAdd.Checked)
					registryKeys.DownloadAction = DownloadAction.DoNotAdd;
				else if (this.rbDelete.Checked)
					registryKeys.DownloadAction = DownloadAction.Delete;
			}

			// Always returns null and never sets cancel.
			return null;
		}

		public Control ThisControl => this;

		public string Title => "Letöltés beállítások";

		#endregion ISettingsPanel members

		private void btnBrowseDestDir_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog browserDialog = new FolderBrowserDialog())
			{
				// The text box changes only when the dialog returns OK, so cancelling keeps
				// whatever path was already there.
				if (browserDialog.ShowDialog(this) == DialogResult.OK)
					this.tbDestDir.Text = browserDialog.SelectedPath;
			}
		}

		private void rbDelete_CheckedChanged(object sender, EventArgs e)
		{
			// Setting rbDelete.Checked in LoadSettings also raises this event, so a stored Delete
			// action disables the directory controls on load.
			tbDestDir.Enabled = !rbDelete.Checked;
			btnBrowseDestDir.Enabled = !rbDelete.Checked;
		}
	}
}
