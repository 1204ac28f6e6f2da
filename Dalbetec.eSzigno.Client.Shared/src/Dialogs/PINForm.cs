using System.Security;
using Dalbetec.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Asks for the PIN of a card or token. PIN holds the entry after OK.
    /// </summary>
    public class PINForm : PasswordDialog
    {
        public PINForm(string message)
        {
            Text = LocalizedString.Instance.pin_title;
            Message = message;
        }

        public SecureString PIN
        {
            get { return Password; }
        }
    }
}
