/*
 * Loads advanced options from an AdvancedSettings object into the page's controls and writes them
 * back on save, mapping the acknowledgement combo box text to the XSign4Net enum in both
 * directions. The service URL and cache path boxes show a gray placeholder text when empty, and a
 * flag per box records that the text is only the placeholder, so SaveSettings stores an empty
 * string for it. The placeholder is added or removed on focus leave and enter, when the checkbox
 * toggles, and when the custom group is enabled or disabled, because the group's EnabledChanged
 * handler reruns the checkbox handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;

using Dalbetec.eSzigno.Client.Settings;
using Dalbetec.eSzigno.Client.Shared.Settings;

using Dalbetec.Windows.Forms.Settings;

namespace Dalbetec.eSzigno.Client.Settings
{
    public partial class AdvancedSettingsPanel : UserControl, ISettingsPanel
    {
        private LocalizedString mLoc;
        public const string ACK_VERSION_1 = "V1";
        public const string ACK_VERSION_2 = "V2";
        /// <summary>
        /// True while tbAlgoCheckerServiceUrl holds the gray placeholder rather than user text;
        /// SaveSettings then stores "" as the URL.
        /// </summary>
        private bool mTbAlgoCheckerURLDefaulted = false;
        /// <summary>
        /// Same as the URL flag, but for tbAlgoCheckerCachePath and the stored cache path.
        /// </summary>
        private bool mTbAlgoCheckerCacheDefaulted = false;
        public AdvancedSettingsPanel()
        {
            InitializeComponent();
            mLoc = LocalizedString.Instance;
            // These strings are the same constants the SaveSettings switch compares against; the
            // combo box is a DropDownList, so its Text can only be one of them or empty.
            cbAcknowledgementVersion.Items.Add(ACK_VERSION_1);
            cbAcknowledgementVersion.Items.Add(ACK_VERSION_2);
        }

        #region ISettingsPanel members
        public int ImageIndex
        {
            // The dialog's item type for this page, returned as an int.
            get { return (int)SettingsDialog.ItemType.AdvancedSettings; }
        }

        public Control ThisControl
        {
            get { return this; }
        }

        public string Title
        {
            get { return LocalizedString.Instance.special; }
        }
              
        public void LoadSettings()
        {
            using (AdvancedSettings advancedSettings = new AdvancedSettings(true))
            {
                var ackVersion = advancedSettings.AcknowledgementVersion;
                // Any stored value other than version 1, including an unrecognised one, is shown
                // as V2.
                switch (ackVersion)
                {
                    case XSign4Net.AcknowledgementVersion.XS_ACKNOWLEDGEMENT_VERSION_1:
                        cbAcknowledgementVersion.Text = ACK_VERSION_1;
                        break;
                    case XSign4Net.AcknowledgementVersion.XS_ACKNOWLEDGEMENT_VERSION_2:
                    default:
                        cbAcknowledgementVersion.Text = ACK_VERSION_2;
                        break;
                }

                tbEncCertSearchUrl.Text = advancedSettings.EncCertSearchUrl;

                cbStatisticsAccepted.Checked = advancedSettings.StatisticsAccepted;

                // Both radio buttons are set explicitly from the one stored flag, so exactly one
                // of them ends up checked.
                rbDefaultAlgoCheckertSettings.Checked = advancedSettings.AlgoCheckerDefaultSettings;
                rbCustomAlgoCheckerSettings.Checked = !advancedSettings.AlgoCheckerDefaultSettings;
                cbUseAlgoChecker.Checked = advancedSettings.AlgoCheckerEnabled;

                // Puts the stored value in black and clears the flag, so text left over from an
                // earlier placeholder is no longer treated as a placeholder.
                setAlgoCheckerTextBox(tbAlgoCheckerServiceUrl, advancedSettings.AlgoCheckerServiceUrl, ref mTbAlgoCheckerURLDefaulted);
                setAlgoCheckerTextBox(tbAlgoCheckerCachePath, advancedSettings.AlgoCheckerCachePath, ref mTbAlgoCheckerCacheDefaulted);
                tbAlgoCheckerLocalJson.Text = advancedSettings.AlgoCheckerLocalJson;


                // Sets the same enabled states the event handlers would set, because a Checked
                // assignment above that leaves the value unchanged raises no event.
                gbCustomAlgoCheckerSettings.Enabled = !advancedSettings.AlgoCheckerDefaultSettings;
                tbAlgoCheckerServiceUrl.Enabled = advancedSettings.AlgoCheckerEnabled;
                tbAlgoCheckerCachePath.Enabled = advancedSettings.AlgoCheckerEnabled;
                btnSearchCacheDir.Enabled = advancedSettings.AlgoCheckerEnabled;

                // With the checker in use under custom settings, an empty stored value is replaced
                // by the placeholder; for example, a stored service URL of "" shows the default
                // text in gray and sets mTbAlgoCheckerURLDefaulted to true.
                if (cbUseAlgoChecker.Checked && gbCustomAlgoCheckerSettings.Enabled)
                {
                    setOnLeaveOrChecked(tbAlgoCheckerServiceUrl, ref mTbAlgoCheckerURLDefaulted);
                    setOnLeaveOrChecked(tbAlgoCheckerCachePath, ref mTbAlgoCheckerCacheDefaulted);
                }
            }
        }

        public Control SaveSettings(ref bool cancel)
        {
            using (AdvancedSettings advancedSettings = new AdvancedSettings(true))
            {
                // If the text matches neither constant (for example "" when nothing is selected),
                // the stored acknowledgement version is left as it was.
                switch( cbAcknowledgementVersion.Text )
                {
                    case ACK_VERSION_1:
                        advancedSettings.AcknowledgementVersion = XSign4Net.AcknowledgementVersion.XS_ACKNOWLEDGEMENT_VERSION_1;
                        break;
                    case ACK_VERSION_2:
                        advancedSettings.AcknowledgementVersion = XSign4Net.AcknowledgementVersion.XS_ACKNOWLEDGEMENT_VERSION_2;
                        break;
                }

                advancedSettings.EncCertSearchUrl = tbEncCertSearchUrl.Text;

                advancedSettings.StatisticsAccepted = cbStatisticsAccepted.Checked;

                // Both values are saved whatever the enabled state of their controls.
                advancedSettings.AlgoCheckerDefaultSettings = rbDefaultAlgoCheckertSettings.Checked;
                advancedSettings.AlgoCheckerEnabled = cbUseAlgoChecker.Checked;
                // Placeholder text is never persisted; a flagged box saves "" instead of its
                // visible text.
                if (!mTbAlgoCheckerURLDefaulted)
                {
                    advancedSettings.AlgoCheckerServiceUrl = tbAlgoCheckerServiceUrl.Text;
                }
                else
                {
                    advancedSettings.AlgoCheckerServiceUrl = "";
                }
                if (!mTbAlgoCheckerCacheDefaulted)
                {
                    advancedSettings.AlgoCheckerCachePath = tbAlgoCheckerCachePath.Text;
                }
                else
                {
                    advancedSettings.AlgoCheckerCachePath = "";
                }
                advancedSettings.AlgoCheckerLocalJson = tbAlgoCheckerLocalJson.Text;
            }

            // Returns null and never sets cancel.
            return null;
        }
        #endregion

        private void btnSearchCacheDir_Click(object sender, EventArgs e)
        {
            var dirDialog = new FolderBrowserDialog();
            dirDialog.Description = mLoc.set_work_dir;
            if (dirDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Goes through setAlgoCheckerTextBox so the chosen path is shown in black and
                // replaces any placeholder, with the flag cleared.
                setAlgoCheckerTextBox(tbAlgoCheckerCachePath, dirDialog.SelectedPath, ref mTbAlgoCheckerCacheDefaulted);
            }
        }

        private void btnSearchLocalJson_Click(object sender, EventArgs e)
        {
            var jsonSearch = new OpenFileDialog();
            jsonSearch.Multiselect = false;
            // The filter has one entry, described as "json", which matches *.json.
            jsonSearch.Filter = "json|*.json";
            if(jsonSearch.ShowDialog(this) == DialogResult.OK)
            {
                tbAlgoCheckerLocalJson.Text = jsonSearch.FileName;
            }
        }

        private void rbDefaultAlgoCheckertSettings_CheckedChanged(object sender, EventArgs e)
        {
            // Changing the group's enabled state raises its EnabledChanged, which reruns the
            // checkbox logic for the placeholders.
            gbCustomAlgoCheckerSettings.Enabled = !rbDefaultAlgoCheckertSettings.Checked;
        }

        /// <summary>
        /// Enables or disables the URL box, the cache path box and the folder button together; the
        /// local JSON box and its button are not affected.
        /// </summary>
        private void cbUseAlgoChecker_CheckedChanged(object sender, EventArgs e)
        {
            tbAlgoCheckerServiceUrl.Enabled = cbUseAlgoChecker.Checked;
            tbAlgoCheckerCachePath.Enabled = cbUseAlgoChecker.Checked;
            btnSearchCacheDir.Enabled = cbUseAlgoChecker.Checked;

            // The placeholder is shown only while the boxes are active under custom settings;
            // otherwise it is removed, so a disabled box never keeps placeholder text.
            if(cbUseAlgoChecker.Checked && gbCustomAlgoCheckerSettings.Enabled)
            {
                setOnLeaveOrChecked(tbAlgoCheckerServiceUrl, ref mTbAlgoCheckerURLDefaulted);
                setOnLeaveOrChecked(tbAlgoCheckerCachePath, ref mTbAlgoCheckerCacheDefaulted);
            }
            else
            {
                setOnEnterOrUnchecked(tbAlgoCheckerServiceUrl, ref mTbAlgoCheckerURLDefaulted);
                setOnEnterOrUnchecked(tbAlgoCheckerCachePath, ref mTbAlgoCheckerCacheDefaulted);
            }
        }

        /// <summary>
        /// Fills only an empty box, leaving existing text as it is, and marks it as defaulted so
        /// that SaveSettings will store "".
        /// </summary>
        private void setOnLeaveOrChecked(TextBox tb, ref bool tbDefaulted)
        {
            if (tb.Text.Length == 0)
            {
                var defText = LocalizedString.Instance.ResourceManager.GetString("default_setting_text");
                tb.Text = defText;
                tb.ForeColor = Color.Gray;
                tbDefaulted = true;
            }
        }

        /// <summary>
        /// Clears the box only when it currently holds the placeholder; user text is left
        /// untouched.
        /// </summary>
        private void setOnEnterOrUnchecked(TextBox tb, ref bool tbDefaulted)
        {
            if (tbDefaulted)
            {
                setAlgoCheckerTextBox(tb, "", ref tbDefaulted);
            }
        }

        /// <summary>
        /// Shared way to put real text in a box: black color and flag cleared.
        /// </summary>
        private void setAlgoCheckerTextBox(TextBox tb, string text, ref bool tbDefaulted)
        {
            tb.Text = text;
            tb.ForeColor = Color.Black;
            tbDefaulted = false;
        }

        /// <summary>
        /// Leaving an empty URL box shows the placeholder.
        /// </summary>
        private void tbAlgoCheckerServiceUrl_Leave(object sender, EventArgs e)
        {
            setOnLeaveOrChecked(tbAlgoCheckerServiceUrl, ref mTbAlgoCheckerURLDefaulted);
        }

        /// <summary>
        /// Entering the URL box removes the placeholder so the user types into an empty box.
        /// </summary>
        private void tbAlgoCheckerServiceUrl_Enter(object sender, EventArgs e)
        {
            setOnEnterOrUnchecked(tbAlgoCheckerServiceUrl, ref mTbAlgoCheckerURLDefaulted);
        }

        /// <summary>
        /// Leaving an empty cache path box shows the placeholder.
        /// </summary>
        private void tbAlgoCheckerCachePath_Leave(object sender, EventArgs e)
        {
            setOnLeaveOrChecked(tbAlgoCheckerCachePath, ref mTbAlgoCheckerCacheDefaulted);
        }

        /// <summary>
        /// Entering the cache path box removes the placeholder.
        /// </summary>
        private void tbAlgoCheckerCachePath_Enter(object sender, EventArgs e)
        {
            setOnEnterOrUnchecked(tbAlgoCheckerCachePath, ref mTbAlgoCheckerCacheDefaulted);
        }

        /// <summary>
        /// Lets enabling or disabling the group by the radio buttons add or remove the placeholders
        /// just as toggling the checkbox does.
        /// </summary>
        private void gbCustomAlgoCheckerSettings_EnabledChanged(object sender, EventArgs e)
        {
            cbUseAlgoChecker_CheckedChanged(sender, e);
        }
    }
}
