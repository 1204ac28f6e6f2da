using System.Drawing;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms
{
    /// <summary>
    /// The OK and Cancel buttons and the fixed window of the small input dialogs.
    /// </summary>
    internal static class DialogButtons
    {
        /// <summary>
        /// Puts OK at (okLeft, top) and Cancel beside it as the form's accept and cancel buttons,
        /// sizes the form, adds the controls and then the buttons, and makes the form a fixed
        /// dialog centred on its parent.
        /// </summary>
        internal static void Add(Form form, int okLeft, int top, Size clientSize, AnchorStyles buttonAnchor, params Control[] controls)
        {
            Button btnOK = new Button();
            Button btnCancel = new Button();

            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(okLeft, top);
            btnOK.Size = new Size(75, 23);
            btnOK.Anchor = buttonAnchor;

            btnCancel.Text = "Mégse";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(okLeft + 81, top);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Anchor = buttonAnchor;

            form.AcceptButton = btnOK;
            form.CancelButton = btnCancel;
            form.ClientSize = clientSize;
            foreach (Control control in controls)
            {
                form.Controls.Add(control);
            }
            form.Controls.Add(btnOK);
            form.Controls.Add(btnCancel);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
        }
    }
}
