/*
 * Wizard page that reads a registration key from a text box, accepts hex digits with optional
 * hyphens, and on save registers the client through ClientRegistration with an SDK registration
 * built from the session. PageValid both decides validity and records the message that
 * ValidationMessage returns, so that message reflects the most recent check.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dalbetec.XSign4Net;
using Dalbetec.eSzigno.Client.Shared.WizardForWinForms;
using Dalbetec.eSzigno.Client.Shared;

namespace Dalbetec.eSzigno.Client.Registration
{
    public partial class RegistrationKeyPage : UserControl, IWizardPage
    {
        private XSignSession mSession;
        private WizardHost mHost;
        private LocalizedString mLoc;
        private string mValidationMessage;

        public RegistrationKeyPage(WizardHost host, XSignSession session)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            mHost = host;
            mLoc = LocalizedString.Instance;
            mValidationMessage = mLoc.reg_key_required;

            mSession = session;
        }

        private static bool OnlyHexInString(string test)
        {
            // Anchored match: the whole string must be one or more lowercase hex digits, so "ab12"
            // passes but "ab 12" or "" fail.
            return Regex.IsMatch(test, @"\A\b[0-9a-f]+\b\Z");
        }

        /// <summary>
        /// Trimmed and lowercased, so "  AB-12 " becomes "ab-12"; hyphens stay in the value passed
        /// to Register.
        /// </summary>
        private string RegKey { get { return tbRegKey.Text.Trim().ToLower(); } }

        #region IWizardPage Members

        public UserControl Content { get { return this; } }

        public void LoadPage()
        {
        }

        public void SavePage()
        {
            // Returns without registering when the key is invalid.
            if (!PageValid)
                return;

            try
            {
                // regisztráció
                ClientRegistration.Instance.Register(new RegistrationWithSDK(mSession), RegKey);
            }
            catch (Exception ex)
            {
                // Registration failures are rethrown with the localized message, keeping the
                // original as inner exception.
                throw new Exception(mLoc.unable_reg, ex);
            }
        }

        public bool PageValid
        {
            get
            {
                string regkey = RegKey;
                if (regkey.Length == 0)
                {
                    mValidationMessage = mLoc.reg_key_required;
                    return false;
                }

                // Hyphens are removed only for the check, e.g. "ab-12-cd" is tested as "ab12cd".
                regkey = regkey.Replace("-", "");
                if (!OnlyHexInString(regkey))
                {
                    mValidationMessage = mLoc.allow_hex_digits;
                    return false;
                }

                return true;
            }
        }

        public string ValidationMessage { get { return mValidationMessage; } }

        /// <summary>
        /// Enabled on raw text length, so whitespace-only text enables the button though PageValid
        /// still rejects it.
        /// </summary>
        void SetLastButtonEnabled() { mHost.LastButton.Enabled = tbRegKey.Text.Length > 0; }

        public void NavigationUpdated() { SetLastButtonEnabled(); }

        private void tbRegKey_TextChanged(object sender, EventArgs e) { SetLastButtonEnabled(); }

        #endregion   
    }
}
