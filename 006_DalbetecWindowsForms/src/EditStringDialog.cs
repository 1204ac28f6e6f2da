using System.Drawing;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms
{
    /// <summary>
    /// Edits one string value; the window title (Text) says what is edited.
    /// </summary>
    public class EditStringDialog : Form
    {
        private TextBox tbValue;
        private Button btnOK;
        private Button btnCancel;

        public EditStringDialog()
        {
            tbValue = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            tbValue.Location = new Point(12, 12);
            tbValue.Size = new Size(336, 20);
            tbValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(192, 44);
            btnOK.Size = new Size(75, 23);
            btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            btnCancel.Text = "Mégse";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(273, 44);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(360, 78);
            Controls.Add(tbValue);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }

        public string Value
        {
            get { return tbValue.Text; }
            set { tbValue.Text = value; }
        }
    }
}
