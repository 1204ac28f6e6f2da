using System.Drawing;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms
{
    /// <summary>
    /// Asks for one line of text under a label. A password character other than '\0' masks the
    /// text.
    /// </summary>
    public class InputDialog : Form
    {
        private Label lLabel;
        private TextBox tbInput;
        private Button btnOK;
        private Button btnCancel;

        public InputDialog(string caption, string label, string defaultValue, char passwordChar)
        {
            lLabel = new Label();
            tbInput = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            lLabel.Location = new Point(12, 9);
            lLabel.Size = new Size(336, 30);
            lLabel.Text = label;

            tbInput.Location = new Point(12, 42);
            tbInput.Size = new Size(336, 20);
            tbInput.Text = defaultValue;
            tbInput.PasswordChar = passwordChar;

            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(192, 74);
            btnOK.Size = new Size(75, 23);

            btnCancel.Text = "Mégse";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(273, 74);
            btnCancel.Size = new Size(75, 23);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(360, 108);
            Controls.Add(lLabel);
            Controls.Add(tbInput);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = caption;
            ResumeLayout(false);
            PerformLayout();
        }

        public string ResultText
        {
            get { return tbInput.Text; }
        }
    }
}
