/*
 * Introductory wizard page with no input: it loads and saves nothing, always reports itself valid
 * with an empty validation message, and ignores navigation updates, so the wizard can always move
 * past it.
 */
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.WizardForWinForms;

namespace Dalbetec.eSzigno.Client.Registration
{
    public partial class RegistrationWelcomePage : UserControl, IWizardPage
    {
        public RegistrationWelcomePage() { InitializeComponent(); Dock = DockStyle.Fill; }

        #region IWizardPage Members

        public UserControl Content { get { return this; } }

        public void LoadPage() { }

        public void SavePage() { }

        public bool PageValid { get { return true; } }

        public string ValidationMessage { get { return string.Empty; } }

        public void NavigationUpdated() { }

        #endregion
    }
}
