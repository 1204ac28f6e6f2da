/*
 * Shows and stores three default certificates and a username and password, all through
 * DefaultCertSettings. The constructor gives each of the three CertificateSelectorPanel instances
 * a label text and a key-usage Mask. LoadSettings copies the stored certificates and credentials
 * into the controls, and SaveSettings writes every one of them back. The link label opens a web
 * page through the shell.
 */
using System;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Settings;
using static Dalbetec.eSzigno.Client.Shared.X509StoreEx;
using Dalbetec.Windows.Forms.Settings;

namespace Dalbetec.eSzigno.Client.Settings
{
    public partial class DefaultCertSettingsPanel : UserControl, ISettingsPanel
    {
        private LocalizedString mLoc;

        public DefaultCertSettingsPanel()
        {
            InitializeComponent();
            mLoc = LocalizedString.Instance;

            signingCertSelect.Text = mLoc.default_signer_certificate;
            // Each selector gets its own text and mask. Each of the three must stay paired with
            // the getter in LoadSettings and the setter in SaveSettings that use the same
            // selector.
            signingCertSelect.Mask = X509KeyUsageType.X509KeyUsageSigner;
            tsCertSelect.Text = mLoc.default_auth_certificate;
            tsCertSelect.Mask = X509KeyUsageType.X509KeyUsageAuth;
            decryptorCertSelect.Text = mLoc.default_encryptor_certificate;
            decryptorCertSelect.Mask = X509KeyUsageType.X509KeyUsageDecryptor;
        }

        #region ISettingsForm Members

        public int ImageIndex { get { return 2; } }

        public void LoadSettings()
        {
            using (DefaultCertSettings defaultCert = new DefaultCertSettings(false))
            {
                signingCertSelect.Certificate = defaultCert.GetDefaultSigningCert();
                tsCertSelect.Certificate = defaultCert.GetDefaultTSCert();
                decryptorCertSelect.Certificate = defaultCert.GetDefaultPublicEncryptorCertificate();

                String username, password;
                // GetEszHTTPAuth hands back both values through out parameters, and they go
                // straight into the two text boxes.
                defaultCert.GetEszHTTPAuth(out username, out password);           

                tbUsername.Text = username;
                tbPassword.Text = password;
            }
        }

        public Control SaveSettings(ref bool cancel)
        {
            using (DefaultCertSettings defaultCert = new DefaultCertSettings(true))
            {
                // Each selector's current Certificate is saved even if the user left it unchanged.
                // Every save therefore rewrites all three defaults and the credentials.
                defaultCert.SetDefaultSigningCert(signingCertSelect.Certificate);
                defaultCert.SetDefaultTSCert(tsCertSelect.Certificate);
                defaultCert.SetDefaultDecryptorCert(decryptorCertSelect.Certificate);

                defaultCert.SetEszHTTPAuth(tbUsername.Text, tbPassword.Text);
            }
            return null;
        }

        public Control ThisControl { get { return this; } }

        public string Title { get { return mLoc.default_credentials; } }

        private void linkLabelChangePasswordToESzigno_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Shell.Open hands the address to the shell, so the page opens in the default
            // browser.
            Dalbetec.OperatingSystem.Shell.Open("https://srv.signportal.example/index.php?lap=jelszovaltoztatas");
        }

        #endregion
    }
}
