using System.Security;
using System.Windows.Forms;
using PasswordDialog = Dalbetec.Windows.Forms.PasswordDialog;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Password for encrypting a document or dossier, asked twice: OK is refused until both
    /// entries match and are not empty. Password holds it after OK.
    /// </summary>
    public class EncryptingPassDialog : DialogLayout
    {
        private readonly TextBox mPassword;
        private readonly TextBox mConfirm;

        public EncryptingPassDialog()
        {
            LocalizedString loc = LocalizedString.Instance;
            Text = loc.document_encryption;
            AddLabel(loc.encrypting_password);
            mPassword = AddRow(new TextBox { UseSystemPasswordChar = true, Width = 260 });
            AddLabel(loc.password_again);
            mConfirm = AddRow(new TextBox { UseSystemPasswordChar = true, Width = 260 });
            AddButton(loc.cancel, DialogResult.Cancel);
            Button ok = AddButton("OK", DialogResult.None);
            ok.Click += (s, e) =>
            {
                if (!Matches(mPassword.Text, mConfirm.Text))
                {
                    MessageBox.Show(this, loc.password_mismatch, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                DialogResult = DialogResult.OK;
            };
        }

        /// <summary>
        /// The two entries are the same password, not empty.
        /// </summary>
        public static bool Matches(string password, string confirmation)
        {
            return password.Length > 0 && password == confirmation;
        }

        public SecureString Password
        {
            get
            {
                var secure = new SecureString();
                foreach (char c in mPassword.Text)
                {
                    secure.AppendChar(c);
                }
                secure.MakeReadOnly();
                return secure;
            }
        }
    }

    /// <summary>
    /// Password of an encrypted document of the dossier.
    /// </summary>
    public class DecryptingPassDialog : PasswordDialog
    {
        public DecryptingPassDialog()
        {
            Text = LocalizedString.Instance.document_decryption;
            Message = LocalizedString.Instance.decrypting_password;
        }
    }

    /// <summary>
    /// Password of an encrypted file (a password-protected PDF).
    /// </summary>
    public class EncryptedFileDialog : PasswordDialog
    {
        public EncryptedFileDialog()
        {
            Text = LocalizedString.Instance.encrypted_file;
            Message = LocalizedString.Instance.encrypted_file_password;
        }
    }
}
