/*
 * Modal prompt built entirely from the constructor arguments. ResultText reads the text box
 * directly, so it returns the typed text whether the dialog ended with OK or Cancel, and the
 * caller must check DialogResult.
 */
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

        public InputDialog(string caption, string label, string defaultValue, char passwordChar)
        {
            lLabel = new Label();
            tbInput = new TextBox();
            SuspendLayout();

            lLabel.Location = new Point(12, 9);
            lLabel.Size = new Size(336, 30);
            lLabel.Text = label;

            tbInput.Location = new Point(12, 42);
            tbInput.Size = new Size(336, 20);
            tbInput.Text = defaultValue;
            // Masking changes only the display; ResultText still returns the plain text.
            tbInput.PasswordChar = passwordChar;

            DialogButtons.Add(this, 192, 74, new Size(360, 108), AnchorStyles.Top | AnchorStyles.Left, lLabel, tbInput);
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
