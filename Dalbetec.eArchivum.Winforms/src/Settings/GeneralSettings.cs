/*
 * A settings panel with one numeric field, the maximum file name length, read from and written to
 * GeneralRegistryKeys.
 */
using Dalbetec.Windows.Forms.Settings;
using System;
using System.Windows.Forms;

namespace Dalbetec.eArchivum.Winforms.Settings
{
	public partial class GeneralSettings : UserControl, ISettingsPanel
	{
		public GeneralSettings()
		{
			InitializeComponent();
		}

		#region ISettingsPanel members

		public int ImageIndex => 0;

		public void LoadSettings()
		{
			using (GeneralRegistryKeys registryKeys = new GeneralRegistryKeys(false))
			{
				// NumericUpDown throws ArgumentOutOfRangeException if the stored value lies
				// outside its 8–248 range.
				nupMaxFilenameLength.Value = registryKeys.MaxFilenameLength;
			}
		}

		public Control SaveSettings(ref bool cancel)
		{
			using (GeneralRegistryKeys registryKeys = new GeneralRegistryKeys(true))
			{
				// The control's decimal value is converted to the int that the registry property
				// takes.
				registryKeys.MaxFilenameLength = Convert.ToInt32(nupMaxFilenameLength.Value);
			}

			return null;
		}

		public Control ThisControl => this;

		public string Title => "Általános beállítások";

		#endregion ISettingsPanel members
	}
}
