using System.Security;
using System.Windows.Forms;
using Dalbetec.Security;

namespace Dalbetec.Windows.Forms
{
    /// <summary>
    /// Asks the user for a password (a token's PIN when a certificate store opens it) with a
    /// PasswordDialog showing Message, over Owner. One shared instance serves the program.
    /// </summary>
    public class PasswordProvider : IPasswordProvider
    {
        private static readonly PasswordProvider sInstance = new PasswordProvider();

        private PasswordProvider()
        {
        }

        public static PasswordProvider Instance
        {
            get { return sInstance; }
        }

        /// <summary>
        /// The text shown above the password box.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The window the dialog belongs to; null shows it without an owner.
        /// </summary>
        public IWin32Window Owner { get; set; }

        /// <summary>
        /// Shows the dialog, on the owner's thread when the owner is a control. Returns null and
        /// sets cancel when the user cancels.
        /// </summary>
        public SecureString EnterPassword(ref bool cancel)
        {
            Control owner = Owner as Control;
            if (owner != null && owner.InvokeRequired)
            {
                object[] args = new object[] { cancel };
                SecureString result = (SecureString)owner.Invoke(new EnterPasswordHandler(EnterPasswordOnThisThread), args);
                cancel = (bool)args[0];
                return result;
            }
            return EnterPasswordOnThisThread(ref cancel);
        }

        private delegate SecureString EnterPasswordHandler(ref bool cancel);

        private SecureString EnterPasswordOnThisThread(ref bool cancel)
        {
            using (PasswordDialog dlg = new PasswordDialog())
            {
                if (Message != null)
                {
                    dlg.Message = Message;
                }
                if (dlg.ShowDialog(Owner) != DialogResult.OK)
                {
                    cancel = true;
                    return null;
                }
                cancel = false;
                return dlg.Password;
            }
        }
    }
}
