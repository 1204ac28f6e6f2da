/*
 * Edits the HTTP timeout and proxy settings held by ConnectionSettings. LoadSettings fills the
 * controls and then calls the two CheckedChanged handlers itself, so the enabled state of the
 * dependent controls matches the loaded values. SaveSettings reads the controls back. A stored
 * timeout of 0 is shown as an unchecked box, and proxy details are written only while the proxy
 * box is checked.
 */
using System;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.Windows.Forms.Settings;

namespace Dalbetec.eSzigno.Client.Settings
{
    public partial class ConnectionSettingsPanel : UserControl, ISettingsPanel
    {
        private LocalizedString mLoc;

        public ConnectionSettingsPanel()
        {
            InitializeComponent();
            mLoc = LocalizedString.Instance;
        }

        #region ISettingsForm Members

        public int ImageIndex { get { return 4; } }

        public Control ThisControl { get { return this; } }

        public string Title { get { return mLoc.connection_settings; } }

        public void LoadSettings()
        {
            using (ConnectionSettings conn = new ConnectionSettings(true))
            {
                // A stored timeout of 45 checks the box and shows 45. A stored 0 clears the box,
                // and the spinner shows DEFAULT_HTTPTIMEOUT instead.
                cbTimeOut.Checked = (conn.HTTPTimeOut != 0);
                // Setting Checked raises CheckedChanged only when the value actually changes. The
                // handler is called here so the enabled state is updated even when the box already
                // held the loaded value.
                cbTimeOut_CheckedChanged(cbTimeOut, EventArgs.Empty);
                nudHTTPTimeOut.Value = cbTimeOut.Checked ? conn.HTTPTimeOut : ConnectionSettings.DEFAULT_HTTPTIMEOUT;

                cbHTTPUseProxy.Checked = conn.HTTPUseProxy;
                cbHTTPUseProxy_CheckedChanged(cbHTTPUseProxy, EventArgs.Empty);
                tbHTTPProxy.Text = conn.HTTPProxy;
                tbHTTPProxyPort.Text = conn.HTTPProxyPort.ToString();
                cbHTTPBypassProxyForLan.Checked = conn.HTTPBypassProxyForLan;
                tbHTTPProxyUser.Text = conn.HTTPProxyUser;
                tbHTTPProxyPassword.Text = conn.HTTPProxyPwd;
            }
        }

        public Control SaveSettings(ref bool cancel)
        {
            using (ConnectionSettings conn = new ConnectionSettings(true))
            {
                // An unchecked box saves 0, the same value that LoadSettings reads as no timeout.
                if (cbTimeOut.Checked)
                    conn.HTTPTimeOut = decimal.ToInt32(nudHTTPTimeOut.Value);
                else
                    conn.HTTPTimeOut = 0;

                conn.HTTPUseProxy = cbHTTPUseProxy.Checked;
                // When the proxy box is cleared, the stored host, port, bypass flag and
                // credentials are left as they were, so they load again the next time.
                if (conn.HTTPUseProxy)
                {
                    conn.HTTPProxy = tbHTTPProxy.Text;
                    int port;
                    // Port text that does not parse, such as an empty box, leaves the previously
                    // stored port in place.
                    if (int.TryParse(tbHTTPProxyPort.Text, out port))
                        conn.HTTPProxyPort = port;
                    conn.HTTPBypassProxyForLan = cbHTTPBypassProxyForLan.Checked;
                    conn.HTTPProxyUser = tbHTTPProxyUser.Text;
                    conn.HTTPProxyPwd = tbHTTPProxyPassword.Text;
                }
            }
            return null;
        }

        #endregion

        private void tbHTTPProxyPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Setting Handled drops the keystroke. Control characters still pass, so Backspace
            // keeps working.
            if (!(Char.IsControl(e.KeyChar) || Char.IsDigit(e.KeyChar)))
                e.Handled = true;
        }

        private void cbTimeOut_CheckedChanged(object sender, EventArgs e)
        {
            nudHTTPTimeOut.Enabled = cbTimeOut.Checked;
            lTimeOutSeconds.Enabled = cbTimeOut.Checked;

            // Clearing the box resets the spinner, so checking it again starts from
            // DEFAULT_HTTPTIMEOUT.
            if (!cbTimeOut.Checked)
                nudHTTPTimeOut.Value = ConnectionSettings.DEFAULT_HTTPTIMEOUT;
        }

        private void cbHTTPUseProxy_CheckedChanged(object sender, EventArgs e)
        {
            lProxy.Enabled = cbHTTPUseProxy.Checked;
            tbHTTPProxy.Enabled = cbHTTPUseProxy.Checked;
            lPort.Enabled = cbHTTPUseProxy.Checked;
            tbHTTPProxyPort.Enabled = cbHTTPUseProxy.Checked;
            cbHTTPBypassProxyForLan.Enabled = cbHTTPUseProxy.Checked;
            lProxyUser.Enabled = cbHTTPUseProxy.Checked;
            tbHTTPProxyUser.Enabled = cbHTTPUseProxy.Checked;
            lProxyPassword.Enabled = cbHTTPUseProxy.Checked;
            tbHTTPProxyPassword.Enabled = cbHTTPUseProxy.Checked;
        }
    }
}
