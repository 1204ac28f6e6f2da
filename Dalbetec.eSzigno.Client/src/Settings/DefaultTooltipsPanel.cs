/*
 * Shows one checkbox row per prompt key. Each row keeps its key name in the hidden row header
 * cell. LoadSettings matches that name against the value names under REG_KEY_DONTASKAGAIN in the
 * current user's registry, and SaveSettings passes it to DefaultToolTipsSettings.
 */
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Windows.Forms.Settings;
using Microsoft.Win32;

namespace Dalbetec.eSzigno.Client.Settings
{
    public partial class DefaultTooltipsPanel : UserControl, ISettingsPanel
    {
        private static readonly string REG_KEY_DONTASKAGAIN = @"SOFTWARE\Dalbetec\e-Szigno\3.0\DontAskAgainSettings";

        private LocalizedString mLoc = LocalizedString.Instance;
        
        public DefaultTooltipsPanel()
        {
            InitializeComponent();

            // Every row starts checked, and LoadSettings only ever unchecks rows. A key with no
            // registry value therefore stays checked. Row headers are not visible, so
            // HeaderCell.Value acts as a hidden key that must equal the registry value name
            // exactly.
            dgView.Rows.Add(true, mLoc.show_newFileDialog);
            dgView.Rows[dgView.Rows.Count - 1].HeaderCell.Value = "NewFileDialog";

            dgView.Rows.Add(true, mLoc.ResourceManager.GetString("show_signMobileInformation"));
            dgView.Rows[dgView.Rows.Count - 1].HeaderCell.Value = "SignMobileInformation";

            dgView.Rows.Add(true, mLoc.default_encryptor_certificate);
            dgView.Rows[dgView.Rows.Count - 1].HeaderCell.Value = "SetEncryptionCertDialog";

            dgView.Rows.Add(true, mLoc.closeDialogAfterSuccess);
            dgView.Rows[dgView.Rows.Count - 1].HeaderCell.Value = "LongProcessWithStatus";
        }

        #region ISettingsPanel

        public int ImageIndex { get { return 16; } }
        public System.Windows.Forms.Control ThisControl { get { return this; } }
        public string Title { get { return mLoc.default_tooltips; } }

        public void LoadSettings()
        {
            using (RegistryKey dontAskKey = Registry.CurrentUser.OpenSubKey(REG_KEY_DONTASKAGAIN))
            {
                if (dontAskKey!=null)
                {
                    // Only the presence of a value name counts; its data is never read. If the key
                    // itself is missing, every row stays checked.
                    string[] names = dontAskKey.GetValueNames();
                    foreach (string name in names)
                    {
                        foreach (DataGridViewRow row in dgView.Rows)
                        {
                            if (row.HeaderCell.Value.ToString() == name)
                            {
                                row.Cells[0].Value = false;
                            }
                        }
                    }
                }
            }
        }

        public Control SaveSettings(ref bool cancel)
        {
            using (DefaultToolTipsSettings def = new DefaultToolTipsSettings(true))
            {
                foreach (DataGridViewRow row in dgView.Rows)
                {
                    // Cells[0] is the chkBox column, since it was added to the grid first. Checked
                    // rows call ResetToolTip with the row's key, and unchecked rows call
                    // SetDefaultValue.
                    if ((bool)row.Cells[0].Value)
                        def.ResetToolTip(row.HeaderCell.Value.ToString());
                    else
                        def.SetDefaultValue(row.HeaderCell.Value.ToString());
                }
            }

            return null;
        }

        #endregion

    }
}
