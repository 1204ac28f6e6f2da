/*
 * Single text-box dialog: callers set Text and Value before showing it. Value reads the box
 * directly, so afterwards it holds whatever was typed even after Cancel.
 */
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

        public EditStringDialog()
        {
            tbValue = new TextBox();
            SuspendLayout();

            tbValue.Location = new Point(12, 12);
            tbValue.Size = new Size(336, 20);
            // Anchored on both sides so the box widens with the form.
            tbValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            DialogButtons.Add(this, 192, 44, new Size(360, 78), AnchorStyles.Top | AnchorStyles.Right, tbValue);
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
