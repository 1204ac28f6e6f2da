using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms
{
    /// <summary>
    /// Asks for a whole number between Minimum and Maximum under a message.
    /// </summary>
    public class InputNumberDialog : Form
    {
        private Label lMessage;
        private NumericUpDown nudValue;
        private Button btnOK;
        private Button btnCancel;

        public InputNumberDialog()
        {
            lMessage = new Label();
            nudValue = new NumericUpDown();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            lMessage.Location = new Point(12, 9);
            lMessage.Size = new Size(336, 44);

            nudValue.Location = new Point(12, 58);
            nudValue.Size = new Size(120, 20);
            nudValue.DecimalPlaces = 0;

            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(192, 90);
            btnOK.Size = new Size(75, 23);

            btnCancel.Text = "Mégse";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(273, 90);
            btnCancel.Size = new Size(75, 23);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(360, 124);
            Controls.Add(lMessage);
            Controls.Add(nudValue);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }

        public string Message
        {
            get { return lMessage.Text; }
            set { lMessage.Text = value; }
        }

        public int Minimum
        {
            get { return (int)nudValue.Minimum; }
            set { nudValue.Minimum = value; }
        }

        public int Maximum
        {
            get { return (int)nudValue.Maximum; }
            set { nudValue.Maximum = value; }
        }

        /// <summary>
        /// A value outside Minimum..Maximum is set to the nearer bound.
        /// </summary>
        public int Value
        {
            get { return (int)nudValue.Value; }
            set { nudValue.Value = Math.Max(nudValue.Minimum, Math.Min(nudValue.Maximum, value)); }
        }
    }
}
