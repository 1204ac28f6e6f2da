using System;
using System.Drawing;
using System.Security;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms
{
    /// <summary>
    /// Asks for a password or PIN. The typed text is masked and handed out only as a read-only
    /// SecureString.
    /// </summary>
    public class PasswordDialog : Form
    {
        private Label lMessage;
        private TextBox tbPassword;

        public PasswordDialog()
        {
            InitializeComponent();
        }

        public string Message
        {
            get { return lMessage.Text; }
            set { lMessage.Text = value; }
        }

        /// <summary>
        /// The typed password; a new read-only copy on every read.
        /// </summary>
        public SecureString Password
        {
            get
            {
                SecureString password = new SecureString();
                foreach (char c in tbPassword.Text)
                {
                    password.AppendChar(c);
                }
                password.MakeReadOnly();
                return password;
            }
        }

        private void InitializeComponent()
        {
            lMessage = new Label();
            tbPassword = new TextBox();
            SuspendLayout();

            lMessage.Location = new Point(12, 9);
            lMessage.Size = new Size(336, 42);
            lMessage.Text = "Jelszó:";

            tbPassword.Location = new Point(12, 56);
            tbPassword.Size = new Size(336, 20);
            tbPassword.PasswordChar = '*';
            tbPassword.UseSystemPasswordChar = true;

            DialogButtons.Add(this, 192, 88, new Size(360, 122), AnchorStyles.Top | AnchorStyles.Left, lMessage, tbPassword);
            Text = "Jelszó";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
