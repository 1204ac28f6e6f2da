/*
 * Edits the TSL settings: a three-choice mode drop-down and a cache directory. LoadSettings copies
 * a TSLSettings opened with false into the controls, and SaveSettings writes the controls back
 * through one opened with true, disposing each afterwards. Any mode other than off enables the
 * cache group and, unless loading, runs CertificateManagement.CheckTSLCerts. The clear button
 * removes the cache's "Cache" subfolder after a yes/no prompt.
 */
using Dalbetec.eSzigno.Client;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.Windows.Forms.Settings;
using System;
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Settings
{
    public partial class TSLSettingsPanel : UserControl, ISettingsPanel
    {
        private LocalizedString mLoc;
        /// <summary>
        /// True only inside LoadSettings, so programmatic selection changes skip the certificate
        /// check.
        /// </summary>
        private bool mLoading = false;

        public TSLSettingsPanel()
        {
            InitializeComponent();

            mLoc = LocalizedString.Instance;
            // Insertion order fixes indexes 0, 1 and 2, which are stored as TSLOption; reordering
            // would remap saved values.
            cbChooseOption.Items.Add(mLoc.tsl_settings_off);
            cbChooseOption.Items.Add(mLoc.tsl_settings_only);
            cbChooseOption.Items.Add(mLoc.tsl_settings_on);
        }

        #region ISettingsPanel Members
        public int ImageIndex
        {
            get { return 1; }
        }

        public void LoadSettings()
        {
            mLoading = true;
            try
            {
                Shared.Settings.TSLSettings ts = new Shared.Settings.TSLSettings(false);
                try
                {
                    // This raises SelectedIndexChanged at once, which sets the group's enabled
                    // state; a stored value outside -1 to 2 throws.
                    cbChooseOption.SelectedIndex = ts.TSLOption;
                    tbCacheDir.Text = ts.TSLCacheDir;
                }
                finally
                {
                    ts.Dispose();
                }
            }
            finally
            {
                // Reset in finally so a failed load cannot leave later user changes unchecked.
                mLoading = false;
            }
        }

        public System.Windows.Forms.Control SaveSettings(ref bool cancel)
        {
            Shared.Settings.TSLSettings ts = new Shared.Settings.TSLSettings(true);
            try
            {
                // With nothing selected this saves -1.
                ts.TSLOption = cbChooseOption.SelectedIndex;
                ts.TSLCacheDir = tbCacheDir.Text;
            }
            finally
            {
                ts.Dispose();
            }
            
            // Never sets cancel and returns null, so this panel never blocks a save.
            return null;
        }

        public System.Windows.Forms.Control ThisControl
        {
            get { return this; }
        }

        public string Title
        {
            get { return mLoc.tsl_settings; }
        }
        #endregion ISettingsPanel Members

        private void btnSearchCacheDir_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.Description = mLoc.set_work_dir;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                tbCacheDir.Text = dlg.SelectedPath;
            }
        }

        private void cbChooseOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Compares display text; with no selection SelectedItem is null, which differs, so the
            // group is enabled.
            if ((cbChooseOption.SelectedItem as string) != mLoc.tsl_settings_off)
            {
                gbTSLSettings.Enabled = true;
                if (!mLoading)
                {
                    CertificateManagement.CheckTSLCerts();
                }
            }
            else
            {
                gbTSLSettings.Enabled = false;
            }


        }

        private void btnClearCache_Click(object sender, EventArgs e)
        {
            if (tbCacheDir.Text.Length > 0)
            {
                // Only the "Cache" subfolder of the chosen directory is deleted, recursively; an
                // empty path does nothing.
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(System.IO.Path.Combine(tbCacheDir.Text, "Cache"));
                if (di.Exists)
                {
                    using (YesNoDialog yndlg = new YesNoDialog(mLoc.tsl_cache_clear_prompt, mLoc.tsl_caption, System.Drawing.SystemIcons.Question, default(Localization.Language)))
                    {
                        if (yndlg.ShowDialog(System.Windows.Forms.Application.OpenForms["MainForm"]) == DialogResult.Yes)
                        {
                            di.Delete(true);
                        }
                    }
                }
            }
        }

    }

}
